/*
 * Requests a URL from a coroutine on this component and reports the outcome through
 * PostCompleteEvent. Failures pass false, the error text and NetState.NetWorkError; successes pass
 * true, the response text and NetState.OK.
 */
using UnityEngine;
using System.Collections;
using LitJson;


public class HttpTool : MonoBehaviour {
	
    public event PostComplete PostCompleteEvent;
    public delegate void PostComplete(bool isSuccess, string error_message, string result, NetState netstate);

    public enum NetState
    {
        OK = 200,
        NetWorkError = 201
        
    }

	public HttpTool (){
		
	}

	public void Post(string url)
    {
        StartCoroutine(TryPost(url));       
    }

    IEnumerator TryPost(string url)
    {

        WWW www = new WWW(url);
        yield return www;
        // A non-empty error string decides failure, so subscribers get a null result on failure
        // and a null error on success.
        if (!string.IsNullOrEmpty(www.error))
        {
            LogCat.Log("error is :" + www.error);
            if (PostCompleteEvent != null)
            {
                PostCompleteEvent(false, www.error, null, NetState.NetWorkError);
            }

            
        }
        else
        {
            LogCat.Log("request ok : " + www.text);
            if (PostCompleteEvent != null)
            {
                PostCompleteEvent(true, null, www.text,NetState.OK);
            }

        }
       
    }
	
 
}
