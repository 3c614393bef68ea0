using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every scene: a stack of open layers (the last one is on top) and a queue of layers
/// waiting until no layer is open. A layer shows and hides itself in StartLayer/EndLayer.
/// </summary>
public class BCScene : MonoBehaviour
{
	// 대기 레이어가 열리기 전 기다리는 시간(초)
	public float waitLayerTime = 0f;

	List<BCLayer> _layers = new List<BCLayer>();
	List<BCLayer> _waitLayers = new List<BCLayer>();

	/// <summary>
	/// Called by BCSceneManager once the scene is loaded; datas may be null.
	/// </summary>
	public virtual void StartWithData(Dictionary<string, object> datas)
	{
	}

	/// <summary>
	/// A layer that is already open moves to the top and starts again.
	/// </summary>
	public virtual void AddLayer(BCLayer layer)
	{
		_layers.Remove(layer);
		_layers.Add(layer);
		layer.parentScene = this;
		layer.StartLayer();
	}

	/// <summary>
	/// Called by BCLayer.EndLayer. When no layer is left open, the next waiting layer opens after
	/// waitLayerTime (at least a frame later, so the closing layer has finished hiding itself).
	/// </summary>
	public virtual void RemoveLayer(BCLayer layer)
	{
		_layers.Remove(layer);

		if (_layers.Count == 0 && _waitLayers.Count > 0)
		{
			StartCoroutine(OpenWaitLayer());
		}
	}

	/// <summary>
	/// Opens the layer at once when nothing is open or waiting, else queues it.
	/// </summary>
	public void AddWaitLayer(BCLayer layer)
	{
		if (_layers.Count == 0 && _waitLayers.Count == 0)
		{
			AddLayer(layer);
		}
		else
		{
			_waitLayers.Add(layer);
		}
	}

	IEnumerator OpenWaitLayer()
	{
		yield return new WaitForSeconds(waitLayerTime);

		if (_layers.Count == 0 && _waitLayers.Count > 0)
		{
			BCLayer layer = _waitLayers[0];
			_waitLayers.RemoveAt(0);
			AddLayer(layer);
		}
	}

	public int GetLayerCount()
	{
		return _layers.Count;
	}

	public int GetWaitLayerCount()
	{
		return _waitLayers.Count;
	}

	/// <summary>
	/// Back key: closes the top layer if it allows it; with no layer open, leaves the scene (at
	/// the last scene BCSceneManager raises Exit instead).
	/// </summary>
	public virtual void BackPressed()
	{
		if (_layers.Count > 0)
		{
			BCLayer layer = _layers[_layers.Count - 1];
			if (layer.backKeyEnable)
			{
				layer.EndLayer();
			}
			return;
		}

		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
	}
}
