/*
 * After a 0.4 s delay, starts the Bmob login flow unless the loading page is playing the opening
 * story.
 */
using UnityEngine;


/// <summary>
/// 只有大厅场景用，连接Bmob
/// </summary>
public class InitPlayerData : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        Invoke("EnterGame", 0.4f);
	}

    void EnterGame()
    {
        LoadingPage curLoading = FindObjectOfType<LoadingPage>();

        if (!curLoading.IsPlayStartStory)
        {
           
            BmobUnityNet.Instance.EnterGame();
        }
    }
	
}
