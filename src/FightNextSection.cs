/*
 * Click handler that has the EnemyControl object launch its next section and then hides this
 * button.
 */
using UnityEngine;

public class FightNextSection : MonoBehaviour
{
	
	public void OnClick()
	{
		EnemyControl enemyControl = GameObject.Find("EnemyControl").GetComponent<EnemyControl>();
		enemyControl.LaunchNextSection();
		gameObject.SetActive(false);
	}
}
