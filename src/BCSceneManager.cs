using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A stack of scenes over the scene that is open when the manager is first used (Base), which
/// stays loaded and shown under them. Scenes are loaded additively; one below the top is hidden
/// (push) or left shown (push for add). Actions run one after another in the order asked, so an
/// action asked while a change runs waits for it.
/// </summary>
public class BCSceneManager : Singleton<BCSceneManager>
{
	public enum ACTION
	{
		ACTION_PUSH,		// 위에 올리고 아래 씬은 숨김
		ACTION_POP,			// 맨 위 씬을 내림, 마지막 씬이면 Exit
		ACTION_REPLACE,		// 맨 위 씬을 바꿈
		ACTION_POPFORNAME,	// 이름의 씬까지 내림
		ACTION_REFRESH,		// 맨 위 씬을 새 데이터로 다시 읽음
		ACTION_PUSHFORADD,	// 위에 올리고 아래 씬도 보임
	}

	public class SceneInfo
	{
		public string name;
		public GameObject scene;	// 씬의 루트 (BCScene 을 가진 오브젝트)
	}

	public event Action<string> SceneChageStart;
	public event Action<string> SceneChageEnd;
	public event Action Exit;

	/// <summary>
	/// Seconds between SceneChageStart and the change itself; read after SceneChageStart is raised.
	/// </summary>
	public float sceneChageStartDelay = 0f;
	/// <summary>
	/// Unloads unused assets after each change.
	/// </summary>
	public bool resourceAutoUnLoad = false;

	List<SceneInfo> _scenes = new List<SceneInfo>();
	Queue<IEnumerator> _actions = new Queue<IEnumerator>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_scenes.Add(Find(SceneManager.GetActiveScene().name));
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && _actions.Count == 0)
		{
			CurrentScene().scene.GetComponent<BCScene>().BackPressed();
		}
	}

	public SceneInfo CurrentScene()
	{
		return _scenes[_scenes.Count - 1];
	}

	public void AddLayerForCurrentScene(BCLayer layer)
	{
		CurrentScene().scene.GetComponent<BCScene>().AddLayer(layer);
	}

	public void AddWaitLayerForCurrentScene(BCLayer layer)
	{
		CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(layer);
	}

	public void Action(ACTION action, string name = null, Dictionary<string, object> datas = null)
	{
		_actions.Enqueue(Change(action, name, datas));
		if (_actions.Count == 1)
		{
			StartCoroutine(RunActions());
		}
	}

	IEnumerator RunActions()
	{
		while (_actions.Count > 0)
		{
			yield return StartCoroutine(_actions.Peek());
			_actions.Dequeue();
		}
	}

	/// <summary>
	/// SceneChageStart(target), the delay, the scenes above the target unloaded (pop, replace,
	/// refresh), the new scene loaded and pushed, the one below hidden (push), StartWithData on
	/// the new scene, SceneChageEnd(target).
	/// </summary>
	IEnumerator Change(ACTION action, string name, Dictionary<string, object> datas)
	{
		bool isPop = action == ACTION.ACTION_POP || action == ACTION.ACTION_POPFORNAME;
		int keep = _scenes.Count - 1;	// 남길 씬 개수

		if (action == ACTION.ACTION_POP)
		{
			// 베이스 위의 마지막 씬이면 게임 종료
			if (_scenes.Count <= 2)
			{
				if (Exit != null)
				{
					Exit();
				}
				yield break;
			}
			name = _scenes[keep - 1].name;
		}
		else if (action == ACTION.ACTION_POPFORNAME)
		{
			keep = _scenes.FindLastIndex(s => s.name == name) + 1;
			if (keep == 0)
			{
				yield break;
			}
		}
		else if (action == ACTION.ACTION_PUSH || action == ACTION.ACTION_PUSHFORADD)
		{
			keep = _scenes.Count;
		}

		if (SceneChageStart != null)
		{
			SceneChageStart(name);
		}
		yield return new WaitForSeconds(sceneChageStartDelay);

		while (_scenes.Count > keep)
		{
			SceneInfo top = CurrentScene();
			_scenes.RemoveAt(_scenes.Count - 1);
			yield return SceneManager.UnloadSceneAsync(top.name);
		}

		if (isPop)
		{
			CurrentScene().scene.SetActive(true);
		}
		else
		{
			yield return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);

			// 베이스는 항상 보임
			if (action == ACTION.ACTION_PUSH && _scenes.Count > 1)
			{
				CurrentScene().scene.SetActive(false);
			}
			_scenes.Add(Find(name));
			CurrentScene().scene.GetComponent<BCScene>().StartWithData(datas);
		}

		if (resourceAutoUnLoad)
		{
			yield return Resources.UnloadUnusedAssets();
		}

		if (SceneChageEnd != null)
		{
			SceneChageEnd(name);
		}
	}

	/// <summary>
	/// The loaded scene's root object that carries its BCScene.
	/// </summary>
	SceneInfo Find(string name)
	{
		SceneInfo info = new SceneInfo();
		info.name = name;
		foreach (GameObject root in SceneManager.GetSceneByName(name).GetRootGameObjects())
		{
			if (root.GetComponent<BCScene>() != null)
			{
				info.scene = root;
			}
		}
		return info;
	}
}
