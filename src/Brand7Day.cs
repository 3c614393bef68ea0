/*
 * Plays a four-step brand intro as a coroutine: the cover fades in, the circle fills, the 7-day
 * sprite fades in, then the cover fades out. Each step is a do-while loop, so it runs at least
 * once even if its target is already reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Brand7Day : MonoBehaviour
{
	public UI2DSprite SpriteCover;
	public UI2DSprite SpriteCircle;
	public UI2DSprite Sprite7Day;

	public IEnumerator BrandAnimation() 
	{
		float fillValue = 0f;
		float addValue = 0.015f;
		SpriteCover.color = new Color(1, 1, 1, 0);
		
		do {
			SpriteCover.alpha += addValue;
			yield return new WaitForSeconds(0.01f);
		} while (SpriteCover.alpha < 1f);
		
		yield return new WaitForSeconds(0.5f);
		addValue = 0.0625f;
		
		// Steps of 0.0625 are exact in binary, so fillAmount is set to 0, 0.0625 and so on up to
		// 1.0 in 17 passes, about 1.7 seconds; the value is assigned before it is increased.
		do {
			SpriteCircle.fillAmount = fillValue;
			fillValue += addValue;
			yield return new WaitForSeconds(0.1f);
		} while (SpriteCircle.fillAmount < 1);
		
		addValue = 0.05f;
		
		do {
			Sprite7Day.alpha += addValue;
			yield return new WaitForSeconds(0.1f);
		} while (Sprite7Day.alpha < 1f);
		
		addValue = 0.015f;
		
		do {
			SpriteCover.alpha -= addValue;
			yield return new WaitForSeconds(0.01f);
		} while (SpriteCover.alpha > 0f);
	}
}
