/*
 * Keeps a server-synchronised clock by fetching a server timestamp over HTTP and adding the local
 * time elapsed since that fetch. startGetServerTime begins the fetch, and returning from the
 * background starts it again. isSuccess stays false until a response is parsed. A failed attempt
 * restarts the coroutine, so fetching repeats, one second apart, until one succeeds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
 
 
public class TimeManager : Singleton<TimeManager> {
 
    bool mIsBackground;
    bool mIsSuccess;
 
    //서버 시간
    DateTime mServerTime;
    //서버에서 받아온 시간을 저장할 당시의 로컬 시간
    DateTime mLocalTime;

    public bool isSuccess
    {
        get { return mIsSuccess; }
    }
 
    public void startGetServerTime() 
    {
        StartCoroutine(getServerTime());
    }
 
    public DateTime Date
    {
        //날짜만 얻습니다.. 시간은 00:00:00
        get
        {
			DateTime now = this.Now;
            return new DateTime(now.Year, now.Month, now.Day);
        }
    }
 
    public DateTime Now
    {
        get {
            // Example: server time 12:00:00 is stored when local time is 09:00:00, so at local
            // 09:05:30 this returns 12:05:30. Before any success, both fields are
            // DateTime.MinValue, so this equals the local clock.
            TimeSpan ts = DateTime.Now.Subtract(mLocalTime);
            return mServerTime.Add(ts);
        }
    }
    
    
    /// <summary>
    /// Pausing marks the synced time as stale. Resuming refetches only if a pause was seen first.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if ( pause ) {
            mIsBackground = true;
            mIsSuccess = false;
        } else {
            if ( mIsBackground ) {
                StartCoroutine(getServerTime());
            }
            mIsBackground = false;
        }
    }


    IEnumerator getServerTime() {

		yield return new WaitForSeconds(1f);

        // The finally runs on every exit, including yield break and a parse exception. It restarts
        // the fetch whenever mIsSuccess is still false.
        try{
            WWW www = new WWW("http://billing.example/GetServerTimer");
            yield return www;
 
            if ( www.error != null ) {
                Debug.Log("www error:" + www.error);
                yield break;
            }
            
            if ( string.IsNullOrEmpty(www.text) ) {
                Debug.Log("TimeManager www.text Empty.");
                yield break;
            }

            string strUnescape = System.Text.RegularExpressions.Regex.Unescape(www.text);
            JSONObject json = new JSONObject(strUnescape);
            if ( json == null ) {
                Debug.Log("Failed Result:" + strUnescape);
                yield break;
            }
 
            // Expects a body like {"Item":[{"servertime":"..."}]} whose first item's servertime
            // string DateTime.Parse accepts.
            var jsonFirst = json["Item"][0];
            var strServerTime = jsonFirst["servertime"].str;
            mServerTime = DateTime.Parse(strServerTime);
            mLocalTime = DateTime.Now;
            mIsSuccess = true;
 
        }finally {
            if ( mIsSuccess == false ) {
                StartCoroutine(getServerTime());
            }
        }
 
    }
}
