/*
 * Builds a layered character portrait by loading body, hair, face and outfit sprites from
 * Resources under paths keyed by a character code, then placing the hair, face and outfit layers
 * on the body using per-character offsets from JsonDataManager. Init picks its branch by code.
 * "g1" is checked first and dresses the heroine in the hair, dress and accessories that
 * UserInfoManager reports as equipped. Codes starting with "b" use the man's equipped item or the
 * index-1 default images. Codes starting with "c_" show only one body image and return early.
 * Codes starting with "n1" show body, face and hair with no outfit. InitBType does the same layout
 * with caller-given hair and outfit names. The Change* methods swap single layers afterwards and
 * reuse the code stored by Init.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour
{
	public UI2DSprite SpriteBody;
	public UI2DSprite SpriteHair;
	public UI2DSprite SpriteFace;
	public UI2DSprite SpriteSet;
	public UI2DSprite SpriteHairAccOut;
	public UI2DSprite SpriteHairAccIn;
	public UI2DSprite SpriteBackAcc;
	public UI2DSprite SpriteBodyAccOut;
	public UI2DSprite SpriteBodyAccIn;
	public UI2DSprite SpriteAcc4;
	public UI2DSprite SpriteAcc5;

	/// <summary>
	/// Character code from the last successful Init or InitBType; ChangeHeroinHair and
	/// ChangeHeroinDress build their paths from it, so call one of those first.
	/// </summary>
	private string _chCode;
	/// <summary>
	/// Blink frames, filled only when Init runs for "g1" with isHeroinAnimation set;
	/// HeroinAnimation compares against slot 0 and plays the slots in order.
	/// </summary>
	private Sprite[] _spriteFace = new Sprite[3];

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	/// <summary>
	/// Reloads only the hair layer and re-syncs hair accessory visibility; the layer keeps the
	/// position Init gave it.
	/// </summary>
	public void ChangeHeroinHair()
	{
		string hairFileName = Singleton<UserInfoManager>.Instance.GetHeroinEquipHairFileName();
		SpriteHair.sprite2D = Resources.Load(string.Format("Charecter/{0}/hair/{1}", _chCode, hairFileName), typeof(Sprite)) as Sprite;

		// Init applies the same rule, so equipping this hair file hides both hair accessory layers
		// and any other hair shows them.
		if ("g1_hair_6".Equals(hairFileName))
		{
			SpriteHairAccOut.gameObject.SetActive(false);
			SpriteHairAccIn.gameObject.SetActive(false);
		}
		else
		{
			SpriteHairAccOut.gameObject.SetActive(true);
			SpriteHairAccIn.gameObject.SetActive(true);
		}

		SpriteHair.MakePixelPerfect();
	}

	/// <summary>
	/// Swaps only the outfit layer, resized by MakePixelPerfect but left at the position from Init.
	/// </summary>
	public void ChangeHeroinDress()
	{
		string setFileName = Singleton<UserInfoManager>.Instance.GetHeroinEquipDressFileName();
		SpriteSet.sprite2D = Resources.Load(string.Format("Charecter/{0}/set/{1}", _chCode, setFileName), typeof(Sprite)) as Sprite;
		SpriteSet.MakePixelPerfect();
	}

	/// <summary>
	/// Only "acc_4" and "acc_5" are recognised and any other code is ignored; visibility follows
	/// GetHeroinEquipAcc for that code.
	/// </summary>
	public void ChangeHeroinAcc(string itemCode)
	{
		if (itemCode.Equals("acc_4"))
		{
			SpriteAcc4.gameObject.SetActive(Singleton<UserInfoManager>.Instance.GetHeroinEquipAcc(itemCode));
		}
		else if (itemCode.Equals("acc_5"))
		{
			SpriteAcc5.gameObject.SetActive(Singleton<UserInfoManager>.Instance.GetHeroinEquipAcc(itemCode));
		}
	}

 	// 프롤로그 캐릭터 애니메이션
	private IEnumerator HeroinAnimation()
	{
		// Waits one frame before the first delay, so the loop never starts inside the same frame
		// as StartCoroutine.
		yield return null;

		// Indices into _spriteFace: open to frame 1, to frame 2, back to frame 1, then rest on
		// frame 0.
		int[] animationIndex = new int[] { 0, 1, 2, 1, 0 };

		while (true)
		{
			// Int overload with an exclusive upper bound, so each pause is a whole 1 to 9 seconds.
			yield return new WaitForSeconds(Random.Range(1,10));

			// 주인공 눈 감고 있을때에만 애니메이션이 가능하다
			if (SpriteFace.sprite2D.Equals(_spriteFace[0]))
			{
				// One blink is five frames at 0.1 s, about 0.5 s. It runs only while the face
				// still shows frame 0, so another expression set in the meantime is never
				// overwritten.
				for (int i = 0; i < animationIndex.Length; i++)
				{
					SpriteFace.sprite2D = _spriteFace[animationIndex[i]];
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
	}

	/// <summary>
	/// Always loads from the "g1" face folder whatever _chCode holds. Face 1 restarts the blink
	/// loop and any other face stops it.
	/// </summary>
	public void ChangeHeroinFace(int faceIndex)
	{
		if (faceIndex == 1) // 마음에 드는 추얼 들어왔을때에만 애니메이션.
		{
			// Also stops any other coroutine on this behaviour, so only one blink loop ever runs.
			StopAllCoroutines();
			StartCoroutine(HeroinAnimation());
			SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", "g1", faceIndex), typeof(Sprite)) as Sprite;
		}
		else
		{
			StopAllCoroutines();
			SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", "g1", faceIndex), typeof(Sprite)) as Sprite;
		}
	}

	/// <summary>
	/// Assigns sprites and visibility per branch, then runs a shared tail (except for "c_") that
	/// sizes the layers, finds the body's top-left corner relative to its pivot and moves hair,
	/// face and outfit there. A code matching no branch still runs the tail on whatever sprites are
	/// already assigned.
	/// </summary>
	public void Init(string chCode, int faceIndex, bool isRoom = false, bool isHeroinAnimation = false)
	{
		// A null or empty code leaves every layer and _chCode unchanged.
		if (string.IsNullOrEmpty(chCode)) return;
		_chCode = chCode;

		// Default image numbers for a "b" character with no equipped item, giving file names like
		// "b2_hair_1".
		int hairIndex = 1;
		int setIndex = 1;

		// 주인공 인경우.
		if ("g1".Equals(chCode))
		{
			SpriteHairAccOut.gameObject.SetActive(true);
			SpriteBodyAccOut.gameObject.SetActive(true);
			// The back accessory is only switched on here and is never hidden in this branch.
			if(isRoom) SpriteBackAcc.gameObject.SetActive(true);
			SpriteHair.gameObject.SetActive(true);
			SpriteFace.gameObject.SetActive(true);
			SpriteSet.gameObject.SetActive(true);

			string hairFileName = Singleton<UserInfoManager>.Instance.GetHeroinEquipHairFileName();
			string setFileName = Singleton<UserInfoManager>.Instance.GetHeroinEquipDressFileName();

			SpriteHair.sprite2D = Resources.Load(string.Format("Charecter/{0}/hair/{1}", chCode, hairFileName), typeof(Sprite)) as Sprite;
			SpriteSet.sprite2D = Resources.Load(string.Format("Charecter/{0}/set/{1}", chCode, setFileName), typeof(Sprite)) as Sprite;

			SpriteBody.sprite2D = Resources.Load(string.Format("Charecter/{0}/body/{0}_body", chCode), typeof(Sprite)) as Sprite;
			SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", chCode, faceIndex), typeof(Sprite)) as Sprite;

			if ("g1_hair_6".Equals(hairFileName))
			{
				SpriteHairAccOut.gameObject.SetActive(false);
				SpriteHairAccIn.gameObject.SetActive(false);
			}
			else
			{
				SpriteHairAccOut.gameObject.SetActive(true);
				SpriteHairAccIn.gameObject.SetActive(true);
			}

			// Same visibility rule as ChangeHeroinAcc, so accessory state matches the user's
			// equipment after each Init.
			ChangeHeroinAcc("acc_4");
			ChangeHeroinAcc("acc_5");

			if (isHeroinAnimation) // 프롤로그 주인공 눈 깜빡임
			{
				// Loads faces 1, 8 and 9 into the blink slots; slot 0 must be the same asset as
				// the open face for HeroinAnimation to act.
				_spriteFace[0] = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_1", chCode), typeof(Sprite)) as Sprite;
				_spriteFace[1] = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_8", chCode), typeof(Sprite)) as Sprite;
				_spriteFace[2] = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_9", chCode), typeof(Sprite)) as Sprite;

				StartCoroutine(HeroinAnimation());
			}
		}
		else if(chCode.StartsWith("b")) // 공략 캐릭터인경우.
		{
			SpriteAcc4.gameObject.SetActive(false);
			SpriteAcc5.gameObject.SetActive(false);
			SpriteHairAccOut.gameObject.SetActive(false);
			SpriteBodyAccOut.gameObject.SetActive(false);
			SpriteBackAcc.gameObject.SetActive(false);
			SpriteHair.gameObject.SetActive(true);
			SpriteFace.gameObject.SetActive(true);
			SpriteSet.gameObject.SetActive(true);

			string itemCode = Singleton<UserInfoManager>.Instance.GetManEquipItem(chCode);
			DataItemMan itemData = Singleton<JsonDataManager>.Instance.GetItemManData(itemCode);

			// No equipped item data falls back to the index-1 hair and outfit; otherwise the item
			// supplies both file names.
			if (itemData == null)
			{
				SpriteHair.sprite2D = Resources.Load(string.Format("Charecter/{0}/hair/{0}_hair_{1}", chCode, hairIndex), typeof(Sprite)) as Sprite;
				SpriteSet.sprite2D = Resources.Load(string.Format("Charecter/{0}/set/{0}_set_{1}", chCode, setIndex), typeof(Sprite)) as Sprite;
			}
			else
			{
				SpriteHair.sprite2D = Resources.Load(string.Format("Charecter/{0}/hair/{1}", chCode, itemData.hair_image), typeof(Sprite)) as Sprite;
				SpriteSet.sprite2D = Resources.Load(string.Format("Charecter/{0}/set/{1}", chCode, itemData.set_image), typeof(Sprite)) as Sprite;
			}

			SpriteBody.sprite2D = Resources.Load(string.Format("Charecter/{0}/body/{0}_body", chCode), typeof(Sprite)) as Sprite;
			SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", chCode, faceIndex), typeof(Sprite)) as Sprite;
		}
		else //토큰배틀 전용 캐릭터
		if (chCode.StartsWith("c_"))
		{
			SpriteAcc4.gameObject.SetActive(false);
			SpriteAcc5.gameObject.SetActive(false);
			SpriteHairAccOut.gameObject.SetActive(false);
			SpriteBodyAccOut.gameObject.SetActive(false);
			SpriteBackAcc.gameObject.SetActive(false);
			SpriteHair.gameObject.SetActive(false);
			SpriteFace.gameObject.SetActive(false);
			SpriteSet.gameObject.SetActive(false);

			// A single full image from a shared folder, so no offsets are needed and the shared
			// positioning tail is skipped.
			SpriteBody.sprite2D = Resources.Load(string.Format("Charecter/c/{0}", chCode), typeof(Sprite)) as Sprite;
			SpriteBody.MakePixelPerfect();
			return;
		}
		else
		if (chCode.StartsWith("n1"))// PUZZLE
		{
			SpriteAcc4.gameObject.SetActive(false);
			SpriteAcc5.gameObject.SetActive(false);
			SpriteHairAccOut.gameObject.SetActive(false);
			SpriteBodyAccOut.gameObject.SetActive(false);
			SpriteBackAcc.gameObject.SetActive(false);
			SpriteHair.gameObject.SetActive(true);
			SpriteFace.gameObject.SetActive(true);
			// Outfit layer hidden, so its sprite and position below are left over from any earlier
			// Init.
			SpriteSet.gameObject.SetActive(false);

			SpriteBody.sprite2D = Resources.Load(string.Format("Charecter/{0}/body/{0}_body", chCode), typeof(Sprite)) as Sprite;
			SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", chCode, faceIndex), typeof(Sprite)) as Sprite;
			SpriteHair.sprite2D = Resources.Load(string.Format("Charecter/{0}/hair/{0}_hair", chCode), typeof(Sprite)) as Sprite;
		}

		// Sizes each widget to its sprite before positioning; the offsets below assume native
		// pixel sizes.
		SpriteBody.MakePixelPerfect();
		SpriteHair.MakePixelPerfect();
		SpriteFace.MakePixelPerfect();
		SpriteSet.MakePixelPerfect();

		// Offset of the body's top-left corner from its pivot, in the body's own pixels. With
		// Pivot.Center and a 400×800 body the corner is at (-200, +400), so oriX=200 and oriY=400.
		float oriX = 0.0f;
		float oriY = 0.0f;

		UIWidget widget = SpriteBody.GetComponent<UIWidget>();

		// Pivots not listed, such as Left or TopLeft, leave both values at 0, treating the pivot
		// itself as the top-left corner.
		switch (widget.pivot)
		{
			case UIWidget.Pivot.Center:
				oriX = SpriteBody.sprite2D.rect.width / 2f;
				oriY = SpriteBody.sprite2D.rect.height / 2f;
				break;

			case UIWidget.Pivot.Top:
				oriX = SpriteBody.sprite2D.rect.width / 2f;
				oriY = 0f;
				break;

			case UIWidget.Pivot.Bottom:
				oriX = SpriteBody.sprite2D.rect.width / 2f;
				oriY = SpriteBody.sprite2D.rect.height;
				break;

			case UIWidget.Pivot.BottomLeft:
				oriX = 0f;
				oriY = SpriteBody.sprite2D.rect.height;
				break;

			case UIWidget.Pivot.BottomRight:
				oriX = SpriteBody.sprite2D.rect.width;
				oriY = SpriteBody.sprite2D.rect.height;
				break;
		}

		// Offsets are in body-image pixels measured from its top-left with y growing downward,
		// hence x - oriX and oriY - y. Hair at (120, 60) on the 400×800 example lands at (-80,
		// 340).
		DataChItemPos data = Singleton<JsonDataManager>.Instance.GetChItemPos(chCode);

		// 스프라이트 위치 처리
		SpriteHair.transform.localPosition = new Vector3(data.hair.x - oriX, oriY - data.hair.y, 0f);
		// The face offset is its top-left corner shifted to its centre. A 100×120 face at (150,
		// 200) gives x = 150 - (200 - 50) = 0 and y = 400 - 60 - 200 = 140.
		SpriteFace.transform.localPosition = new Vector3(data.face.x - (oriX - SpriteFace.sprite2D.rect.width / 2f), oriY - (SpriteFace.sprite2D.rect.height / 2f) - data.face.y, 0f);
		SpriteSet.transform.localPosition = new Vector3(data.set.x - oriX, oriY - data.set.y, 0f);

		// Widgets with higher depth draw on top, so these two values decide whether hair covers
		// the face.
		if (chCode.Equals("b3")) // 아수로는 머리와 얼굴 위치를 바꿔준다.
		{
			SpriteHair.depth = 11; // 뒷머리 처리.
			SpriteFace.depth = 13; // 얼굴
		}
		else
		{
			SpriteHair.depth = 13; // 앞머리 처리.
			SpriteFace.depth = 11; // 얼굴 
		}
	}

	/// <summary>
	/// Same layout as Init's "b" branch but with caller-chosen hair and outfit file names; it
	/// leaves SpriteAcc4 and SpriteAcc5 visibility as they were.
	/// </summary>
	public void InitBType(string chCode, int faceIndex, string hairImage, string setImage)
	{
		if (string.IsNullOrEmpty(chCode)) return;
		_chCode = chCode;

		SpriteHairAccOut.gameObject.SetActive(false);
		SpriteBodyAccOut.gameObject.SetActive(false);
		SpriteBackAcc.gameObject.SetActive(false);
		SpriteHair.gameObject.SetActive(true);
		SpriteFace.gameObject.SetActive(true);
		SpriteSet.gameObject.SetActive(true);

		SpriteHair.sprite2D = Resources.Load(string.Format("Charecter/{0}/hair/{1}", chCode, hairImage), typeof(Sprite)) as Sprite;
		SpriteSet.sprite2D = Resources.Load(string.Format("Charecter/{0}/set/{1}", chCode, setImage), typeof(Sprite)) as Sprite;

		SpriteBody.sprite2D = Resources.Load(string.Format("Charecter/{0}/body/{0}_body", chCode), typeof(Sprite)) as Sprite;
		SpriteFace.sprite2D = Resources.Load(string.Format("Charecter/{0}/face/{0}_face_{1}", chCode, faceIndex), typeof(Sprite)) as Sprite;

		SpriteBody.MakePixelPerfect();
		SpriteHair.MakePixelPerfect();
		SpriteFace.MakePixelPerfect();
		SpriteSet.MakePixelPerfect();

		float oriX = 0.0f;
		float oriY = 0.0f;

		UIWidget widget = SpriteBody.GetComponent<UIWidget>();

		switch (widget.pivot)
		{
			case UIWidget.Pivot.Center:
				oriX = SpriteBody.sprite2D.rect.width / 2f;
				oriY = SpriteBody.sprite2D.rect.height / 2f;
				break;

			case UIWidget.Pivot.Top:
				oriX = SpriteBody.sprite2D.rect.width / 2f;
				oriY = 0f;
				break;

			case UIWidget.Pivot.Bottom:
				oriX = SpriteBody.sprite2D.rect.width / 2f;
				oriY = SpriteBody.sprite2D.rect.height;
				break;

			case UIWidget.Pivot.BottomLeft:
				oriX = 0f;
				oriY = SpriteBody.sprite2D.rect.height;
				break;

			case UIWidget.Pivot.BottomRight:
				oriX = SpriteBody.sprite2D.rect.width;
				oriY = SpriteBody.sprite2D.rect.height;
				break;
		}

		DataChItemPos data = Singleton<JsonDataManager>.Instance.GetChItemPos(chCode);

		// 스프라이트 위치 처리
		SpriteHair.transform.localPosition = new Vector3(data.hair.x - oriX, oriY - data.hair.y, 0f);
		SpriteFace.transform.localPosition = new Vector3(data.face.x - (oriX - SpriteFace.sprite2D.rect.width / 2f), oriY - (SpriteFace.sprite2D.rect.height / 2f) - data.face.y, 0f);
		SpriteSet.transform.localPosition = new Vector3(data.set.x - oriX, oriY - data.set.y, 0f);

		if (chCode.Equals("b6") && setImage.Equals("b6_prologue")) // 부스
		{
			// Runs after the generic placement, so it shifts the already computed outfit position
			// rather than replacing the data offset.
			SpriteSet.transform.localPosition = new Vector3(SpriteSet.transform.localPosition.x-95, SpriteSet.transform.localPosition.y, SpriteSet.transform.localPosition.z);
		}

		if (chCode.Equals("b3")) // 아수로는 머리와 얼굴 위치를 바꿔준다.
		{
			SpriteHair.depth = 11; // 뒷머리 처리.
			SpriteFace.depth = 13; // 얼굴
		}
		else
		{
			SpriteHair.depth = 13; // 앞머리 처리.
			SpriteFace.depth = 11; // 얼굴 
		}
	}
}
