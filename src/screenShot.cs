/*
 * Renders the attached camera once into a screen-sized render texture and returns its pixels as a
 * new Texture2D.
 */
using UnityEngine;

/// <summary>
/// On a camera: renders it into a screen-sized texture.
/// </summary>
public class screenShot : MonoBehaviour
{
	public Texture2D takeScreenShotTexture(TextureFormat format)
	{
		Camera shotCamera = GetComponent<Camera>();
		RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);

		shotCamera.targetTexture = renderTexture;
		shotCamera.Render();
		// ReadPixels copies from the active render texture, so this must be set first.
		RenderTexture.active = renderTexture;

		Texture2D texture = new Texture2D(Screen.width, Screen.height, format, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		// Restores on-screen rendering before the temporary texture is destroyed.
		shotCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(renderTexture);

		return texture;
	}
}
