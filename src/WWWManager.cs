/*
 * Runs GET and form POST requests with Unity's WWW as coroutines, reporting each finished request
 * with the caller's id through OnHttpRequest. The WWW object is disposed right after handlers
 * return, so listeners must read its data during the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WWWManager : Singleton<WWWManager>
{
    public delegate void HttpRequestDelegate(int id, WWW www);
    public event HttpRequestDelegate OnHttpRequest;

    public void get(int id, string url)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(id, www));
    }

    public void post(int id, string url, IDictionary<string, string> data)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in data)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url, form);

        StartCoroutine(WaitForRequest(id, www));
    }

    private IEnumerator WaitForRequest(int id, WWW www)
    {
        yield return www;
        bool hasCompleteListener = OnHttpRequest != null;

        if (hasCompleteListener)
        {
            OnHttpRequest(id, www);
        }

        www.Dispose(); 
    }

}
