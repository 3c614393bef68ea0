// Stand-in for Twitter Kit for Unity (TwitterKit.Unity): sign-in succeeds, a tweet is written to GAME_DATA_DIR/posts.
using System;
using System.IO;
using UnityEngine;

/// <summary>Posts land in EngineHost.DataDir/posts as N.txt (and N.png or the picture file's copy) and show as "post:".</summary>
internal static class SocialPosts
{
	public static void Write(string text, Texture2D picture, string picturePath)
	{
		string dir = Path.Combine(EngineHost.DataDir, "posts");
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, (Directory.GetFiles(dir, "*.txt").Length + 1).ToString());
		File.WriteAllText(file + ".txt", text ?? "");
		if (picture != null)
			File.WriteAllBytes(file + ".png", picture.EncodeToPNG());
		else if (!string.IsNullOrEmpty(picturePath) && File.Exists(picturePath))
			File.Copy(picturePath, file + Path.GetExtension(picturePath), true);
		EngineHost.Report("post", text);
	}
}

namespace TwitterKit.Unity
{
	public class TwitterSession
	{
		public long id;
	}

	public class ApiError
	{
		public int code;
		public string message;

		public override string ToString() { return code + " " + message; }
	}

	public static class Twitter
	{
		public static TwitterSession Session { get; private set; }

		public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
		{
			Session = new TwitterSession { id = 1 };
			successCallback(Session);
		}

		public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags,
			Action<string> successCallback, Action<ApiError> failureCallback, Action cancelCallback)
		{
			SocialPosts.Write(text, null, imageUri);
			successCallback("tweet posted");
		}
	}
}
