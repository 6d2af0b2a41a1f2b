/*
 * Downloads a text file in a coroutine and hands its body to a callback. Network errors are only
 * logged, and the callback is not called.
 */
using System.Collections;
using LorvaTor;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Networking;

public class WWWHelper : MonoBehaviour
{
    private UnityWebRequest m_WWW;
    public void GetFacebookVersion(System.Action<string> i_Callback)
    {
        // The coroutine runs on this MonoBehaviour, so it stops if the object is deactivated or
        // destroyed.
        StartCoroutine(GetText("http://www.gamestudio.example/Version.txt", i_Callback));
    }

    private IEnumerator GetText(string i_URL, System.Action<string> i_Callback)
    {
        m_WWW = UnityWebRequest.Get(i_URL);
        yield return m_WWW.SendWebRequest();
        if (m_WWW.isNetworkError)
        {
            Debug.LogError(m_WWW.error);
        }
        else
        {
            
            // A successful body is logged at error level before it is passed on.
            Debug.LogError(m_WWW.downloadHandler.text);
            i_Callback.InvokeSafe(m_WWW.downloadHandler.text);
        }
    }
}
