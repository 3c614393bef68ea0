using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

    protected Singleton()
    {

    }

	public static T Instance
	{
        #if (UNITY_WP_8_1 || UNITY_WINRT) && !UNITY_EDITOR
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType(typeof(T)) as T;

                if (_instance == null)
                {
                    string typeString = typeof(T).ToString();
                    GameObject go = GameObject.Find(typeString);
                    if (go == null)
                    {
                        go = new GameObject();
                        go.name = typeString;
                    }
                    _instance = go.AddComponent<T>();
                }
            }

            return _instance;
        }
        #else
		[MethodImpl(MethodImplOptions.Synchronized)]
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;

                if (_instance == null)
                {
                    String typeString = typeof(T).ToString();
                    GameObject go = GameObject.Find(typeString);
                    if (go == null)
                    {
                        go = new GameObject();
                        go.name = typeString;
                    }
                    _instance = go.AddComponent<T>(); ;
                }
            }

            return _instance;
        }
        #endif
	}

    public virtual void OnApplicationQuit()
    {
        _instance = null;
    }


    protected void SetParent(String parentGOName)
    {
        if(parentGOName != null)
        {
            GameObject parentGO = GameObject.Find(parentGOName);
            if(parentGO == null)
            {
                parentGO = new GameObject();
                parentGO.name = parentGOName;
            }

            transform.parent = parentGO.transform;
        }
    }
}
