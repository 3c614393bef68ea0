using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads a list of T written by XmlSerializer: &lt;ArrayOfT&gt;&lt;T&gt;...&lt;/T&gt;&lt;/ArrayOfT&gt;, each
/// field an element of its own name (e.g. &lt;ArrayOfTalkData&gt;&lt;TalkData&gt;&lt;type&gt;10&lt;/type&gt;...).
/// </summary>
public class XmlParser
{
	public static List<T> Read<T>(string path)
	{
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		return Parse<T>(textAsset.text);
	}

	/// <summary>
	/// The callback gets the list only when the download succeeded.
	/// </summary>
	public static IEnumerator ReadFromUrl<T>(string url, Action<List<T>> complete)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			complete(Parse<T>(www.text));
		}
		else
		{
			Debug.LogError("XmlParser download error : " + www.error);
		}
		www.Dispose();
	}

	static List<T> Parse<T>(string text)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));
		using (StringReader reader = new StringReader(text))
		{
			return (List<T>)serializer.Deserialize(reader);
		}
	}
}
