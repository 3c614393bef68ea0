/*
 * Shows the reply choices for one talk entry and turns the player's pick into points and the next
 * talk entry. LayerAnswer.StartLayer splits the entry's newline-separated message, point, tag and
 * gold columns into parallel arrays and hands one row to each ItemAnswerItem through SetData. An
 * item with a positive price opens the shared ItemBuy layer from OnTouch, passing OnBuyConfirm as
 * the callback, and that callback charges the player before sending OnAnswer. Free items send
 * OnAnswer directly, using the row index parsed from their GameObject name. OnAnswer awards
 * points, closes the layer and asks the parent scene to load the talk entry named by the chosen
 * row's tag, while a bought tip highlights the row with the highest points.
 */
using UnityEngine;

/// <summary>
/// One reply button. Its GameObject name must parse as an int, because that number is sent as the
/// row index into LayerAnswer's parallel arrays.
/// </summary>
public class ItemAnswerItem : MonoBehaviour {
	
	public UILabel LabelText;
	
	public UILabel LabelGold;
	
	public UILabel LabelChip;
	
	public GameObject ObjectGold;
	
	public GameObject ObjectChip;
	
	/// <summary>
	/// Set by SetData only when a gold answer for this tag was already bought, so that OnTouch
	/// treats the free open like a purchase and applies the same one-time reward and memory flag.
	/// </summary>
	private bool _checkBodyTemp;
	
	/// <summary>
	/// Price state: 0 means free to pick, a value at or above Integers.CHIP_ID encodes a chip item
	/// at index _gold - CHIP_ID, and any other positive value is a gold price. SetData may zero it
	/// when the item is already owned.
	/// </summary>
	private int _gold;
	
	private int _tag;
	
	private int _manIndex;
	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="gold">Gold.</param>
	/// <param name="tag">Tag.</param>
	public void SetData(string message, int gold, int tag, int manIndex) {
		
		// Reset first because StartLayer calls SetData again on the same items; a leftover true
		// would make OnTouch grant the reward on an unrelated free row.
		_checkBodyTemp = false;
		
		_gold = gold;
		LabelText.text = message;
		_tag = tag;
		_manIndex = manIndex;

		if(_gold > 0) {
			
			// An answer recorded as a plain bought item is moved to the per-man bought list, so
			// the IsBuyManItem check further down sees it.
			if(Singleton<UserInfoManager>.Instance.IsBuyItem(string.Format("Answer_{0}", tag))) {
				
				Singleton<UserInfoManager>.Instance.RemoveBuyItem(string.Format("Answer_{0}", tag));
				Singleton<UserInfoManager>.Instance.AddBuyManItem(string.Format("Answer_{0}", tag));
			}

			// Chip-priced answer: with _gold = CHIP_ID + 2, for example, the chip at index 2 is
			// looked up; if its item_code is owned the row becomes free, otherwise both the price
			// and the needed-chip label are shown.
			if(_gold >= Integers.CHIP_ID){
				
				int index = _gold - Integers.CHIP_ID;
				
				DataItemChip data = Singleton<JsonDataManager>.Instance.GetItemChipData(index);
				
				if(Singleton<UserInfoManager>.Instance.IsBuyItem(data.item_code)) {
					
					_gold = 0;
					
				} else {
					
					// 이미지 설정
					LabelGold.text = data.price.ToString();
					ObjectGold.SetActive(true);
					ObjectChip.SetActive(true);
					LabelChip.text = Strings.NEED_CHIP[data.index];
				}
				
			} else if(!Singleton<UserInfoManager>.Instance.IsBuyManItem(string.Format("Answer_{0}", tag))) {
				
				// Gold answer not yet bought for this tag: show the gold price without the chip
				// badge.
				LabelGold.text = _gold.ToString();
				ObjectGold.SetActive(true);
				ObjectChip.SetActive(false);
				
			} else {
				
				// 대사 바로 오픈할때는 무료로 표시해준다.
				_gold = 0;
				// A gold answer bought earlier opens for free, and the flag makes OnTouch grant
				// the reward that OnBuyConfirm would have given.
				_checkBodyTemp = true;
				Debug.Log("_checkBodyTemp true");
			}
		} 
		
		// Covers both rows that are free in the data and rows zeroed above, hiding both price
		// badges.
		if(_gold == 0) {
			
			ObjectGold.SetActive(false);
			ObjectChip.SetActive(false);
		} 
	}
	
	/// <summary>
	/// Ons the buy confirm.
	/// </summary>
	public void OnBuyConfirm() {
		
		// Runs as the ItemBuy callback set by OnTouch and decodes _gold the same way SetData does;
		// a free row does nothing here.
		if(_gold > 0) {
			
			if(_gold >= Integers.CHIP_ID) {
				
				int chipIndex = _gold - Integers.CHIP_ID;
				
				DataItemChip data = Singleton<JsonDataManager>.Instance.GetItemChipData(chipIndex);
				
				// Chip purchase: deducts the chip's price and records its item_code, which is the
				// key SetData's ownership check looks up next time.
				Singleton<UserInfoManager>.Instance.MinusGold(data.price);
				
				Singleton<UserInfoManager>.Instance.AddBuyItem(data.item_code);
				
				Singleton<AudioManager>.Instance.Play("effect_2");
				
				BecomeOfferwallAds.Instance.SendRetention("감정칩_" + data.name);
				
			} else {
				
				// Gold purchase is recorded per man under Answer_{tag}, so SetData shows this
				// answer as free the next time it appears.
				Singleton<UserInfoManager>.Instance.MinusGold(_gold);

				Singleton<UserInfoManager>.Instance.AddBuyManItem(string.Format("Answer_{0}", _tag));
				
				Singleton<AudioManager>.Instance.Play("effect_2");
				
				// The boost is skipped once the check-list slot BODY_TEMP_INDEX_NORMAL_DATE +
				// _manIndex is set, and this block sets it right after, so each man gets it once
				// through this path; it is also skipped when _manIndex is 5.
				if(_manIndex != 5 && !Singleton<UserInfoManager>.Instance.GetBodyTempCheckList(Integers.BODY_TEMP_INDEX_NORMAL_DATE + _manIndex)) {

					// 그 남자의 테마 채널을 30% 높인다.
					float current = Singleton<UserInfoManager>.Instance.GetHeroinBodyTemp();
					float value = Integers.BODY_TEMP_LIST[Integers.BODY_TEMP_INDEX_NORMAL_DATE + _manIndex];
					
					SceneBase.Instance.BodyTempUp.SetData(current, value);
					BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.BodyTempUp);
					
					// 남자별 테마 채널 chek
					Singleton<UserInfoManager>.Instance.SetBodyTempCheckList(Integers.BODY_TEMP_INDEX_NORMAL_DATE + _manIndex, true);
				}
				
				// The DATE_MINICUT memory is marked cleared on every gold purchase, whether or not
				// the boost above was granted.
				Singleton<UserInfoManager>.Instance.SetManMemoryClear(_manIndex, Integers.Memory.DATE_MINICUT, true);
				
				DataMan data = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
				BecomeOfferwallAds.Instance.SendRetention("과금데이트_" + data.info.name);
			}
			
			// Listeners are optional, hence the null check before raising the gold refresh.
			if(Singleton<EventManager>.Instance.ActionGoldRefresh != null) {
				
				Singleton<EventManager>.Instance.ActionGoldRefresh();
			}
			
			// The row index comes from the GameObject name, so an item named 2 answers with row 2;
			// SendMessage delivers it to LayerAnswer.OnAnswer as a boxed int.
			int selectAnswer = int.Parse(gameObject.name);
			gameObject.GetComponentInParent<LayerAnswer>().SendMessage("OnAnswer", selectAnswer);
		}
	}
	
	/// <summary>
	/// Paid rows only open the ItemBuy confirmation and answer later through OnBuyConfirm, while
	/// free rows answer at once.
	/// </summary>
	public void OnTouch() {
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		if(_gold > 0) {
			
			if(_gold >= Integers.CHIP_ID){
				
				int index = _gold - Integers.CHIP_ID;
				
				DataItemChip data = Singleton<JsonDataManager>.Instance.GetItemChipData(index);
				
				// Chip rows show the chip's own name, price and icon, taken from the room UI
				// atlas.
				SceneBase.Instance.ItemBuy.SetItemInfo(data.name, data.price, "Scene/Room/RoomUI", data.icon, OnBuyConfirm);
				
				BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.ItemBuy);
				
			} else {
				
				// Gold rows use the answer text as the item name and a profile icon chosen by
				// _manIndex + 1, so index 0 uses folder_profile_1_1.
				SceneBase.Instance.ItemBuy.SetItemInfo(LabelText.text, _gold, "Common/Common_UI", string.Format("folder_profile_1_{0}", (_manIndex+1)), OnBuyConfirm);
				BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.ItemBuy);
			}
			
		} else {
			
			// 바로보기 클릭을 체크한다.
			if(_checkBodyTemp){
				
				// Only a row already paid for (flag set in SetData) repeats the boost and
				// memory-clear steps of OnBuyConfirm; plain free rows skip them.
				if(_manIndex != 5 && !Singleton<UserInfoManager>.Instance.GetBodyTempCheckList(Integers.BODY_TEMP_INDEX_NORMAL_DATE + _manIndex)) {
					
					// 그 남자의 테마 채널을 30% 높인다.
					Debug.Log("add bodytemp");
					float current = Singleton<UserInfoManager>.Instance.GetHeroinBodyTemp();
					float value = Integers.BODY_TEMP_LIST[Integers.BODY_TEMP_INDEX_NORMAL_DATE + _manIndex];
					
					SceneBase.Instance.BodyTempUp.SetData(current, value);
					BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.BodyTempUp);
					
					// 남자별 테마 채널 chek
					Singleton<UserInfoManager>.Instance.SetBodyTempCheckList(Integers.BODY_TEMP_INDEX_NORMAL_DATE + _manIndex, true);
				}
				
				Singleton<UserInfoManager>.Instance.SetManMemoryClear(_manIndex, Integers.Memory.DATE_MINICUT, true);
			}
			
			// Same name-to-index rule as in OnBuyConfirm.
			int selectAnswer = int.Parse(gameObject.name);
			gameObject.GetComponentInParent<LayerAnswer>().SendMessage("OnAnswer", selectAnswer);
		}
	}
}

/// <summary>
/// Answer popup for one TalkData entry. SetData must run before StartLayer, because StartLayer
/// reads _data and _manIndex.
/// </summary>
public class LayerAnswer : BCLayer {
	
	// 애니메이션.
	public Animation Anim;
	
	public ItemAnswerItem[] Items;
	
	public GameObject ObjectTip;
	
	/// <summary>
	/// Message, Points, Tags and Golds are parallel arrays filled by StartLayer, one element per
	/// line of the matching TalkData column, so element i of each describes answer i.
	/// </summary>
	private string[] Message;
	
	private string[] Points;
	
	private string[] Tags;
	
	private string[] Golds;
	
	private TalkData _data;
	
	private int _manIndex;
	
	/// <summary>
	/// Two panels swapped by OnBuyTip, OnBuy and OnCancel: the answer list and the tip purchase
	/// prompt.
	/// </summary>
	public GameObject ObjectSelect;
	public GameObject ObjectBuy;
	
	public UI2DSprite SpriteManBg;
	
	public UILabel LabelText;
	
	public UILabel LabelPrice;
	
	public void SetData(TalkData talkData) {
		
		_data = talkData;
		// The man index comes from the talk's character code and is used for tip item keys, point
		// awards and sprite names.
		_manIndex = Integers.ManCodeToIndex(talkData.character);

		// Picks the tip button sprite by system language; only Traditional Chinese gets its own
		// sprite.
		if(UnityEngine.Application.systemLanguage.Equals(SystemLanguage.English)) {

			ObjectTip.GetComponent<UIButton>().normalSprite = "btn_p4_antenna_en";

		} else if(UnityEngine.Application.systemLanguage.Equals(SystemLanguage.Korean)) {
			
			ObjectTip.GetComponent<UIButton>().normalSprite = "btn_p4_antenna_en";
			
		} else if(UnityEngine.Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional)) {
			
			ObjectTip.GetComponent<UIButton>().normalSprite = "btn_p4_antenna_tw";

		}
		else {
			
			ObjectTip.GetComponent<UIButton>().normalSprite = "btn_p4_antenna_en";
		}
	}
	
	/// <summary>
	/// Starts the layer.
	/// </summary>
	public override void StartLayer() {
		
		base.StartLayer();
		
		// 여주인 이름 변경
		string heroinName = Singleton<UserInfoManager>.Instance.GetHeroinName();
		// The ### placeholder is replaced with the heroine's name before splitting, and every
		// column is split on CRLF, LF or CR so that mixed line endings give the same rows.
		Message = System.Text.RegularExpressions.Regex.Split(_data.s_messages.Replace("###", heroinName), "(?:\r\n|\n|\r)");
		Points = System.Text.RegularExpressions.Regex.Split(_data.s_points, "(?:\r\n|\n|\r)");
		Tags = System.Text.RegularExpressions.Regex.Split(_data.s_tags, "(?:\r\n|\n|\r)");
		Golds = System.Text.RegularExpressions.Regex.Split(_data.s_golds, "(?:\r\n|\n|\r)");
		
		// Items beyond the message count are hidden. Golds and Tags need at least as many numeric
		// rows as Message, since each shown row parses both.
		for(int i=0; i < Items.Length; i++) {
			
			if(i < Message.Length) {
				
				Items[i].gameObject.SetActive(true);
				Items[i].SetData(Message[i], int.Parse(Golds[i]), int.Parse(Tags[i]), _manIndex);
				
			} else {
				
				Items[i].gameObject.SetActive(false);
			}
			
			// Every button is reset to the normal sprite before FindRightAnswer marks the best
			// one, so a highlight from an earlier talk does not carry over.
			Items[i].GetComponent<UIButton>().normalSprite = "btn_p4_2";
		}
		
		// 정답 표시.
		FindRightAnswer();
		
		// 시작
		Anim.Play("Answer_Intro");
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 정답 표시
	/// </summary>
	private void FindRightAnswer() {
		
		// As with answers, a tip bought as a plain item is first moved to the per-man list.
		if(Singleton<UserInfoManager>.Instance.IsBuyItem("man_tip_" + _manIndex)) {
			
			Singleton<UserInfoManager>.Instance.RemoveBuyItem("man_tip_" + _manIndex);
			Singleton<UserInfoManager>.Instance.AddBuyManItem("man_tip_" + _manIndex);
		}
		
		if(Singleton<UserInfoManager>.Instance.IsBuyManItem("man_tip_" + _manIndex)) {
			
			ObjectTip.SetActive(false);
			
			// 가장 포인트가 큰 답 찾기
			int sel = 0;
			// Linear scan for the highest point value where ties keep the earliest row, so points
			// 3, 5, 5 select row 1.
			int point = int.Parse(Points[0]);
			
			for(int i=1; i < Points.Length; i++) {
				
				if(int.Parse(Points[i]) > point) {
					
					sel = i;
					point = int.Parse(Points[i]);
				}
			}
			
			Items[sel].GetComponent<UIButton>().normalSprite = "btn_p4_1";
			
		} else {
			
			// Without a tip, the tip button stays visible so that OnBuyTip can be reached.
			ObjectTip.SetActive(true);
		}
	}
	
	/// <summary>
	/// Ends the layer.
	/// </summary>
	public override void EndLayer() {
		
		base.EndLayer();
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Raises the close event.
	/// </summary>
	public void OnClose() {
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		EndLayer();
	}
	
	/// <summary>
	/// Receives the row index from ItemAnswerItem through SendMessage and unboxes it as int.
	/// </summary>
	public void OnAnswer(object sender) {

		int selectAnswer = (int)sender;
		
		int point = int.Parse(Points[selectAnswer]);
		
		// Rows with zero or negative points award nothing and show no love-up layer. For example,
		// a gold row worth 10 points with a man add-point of 3 awards 13.
		if(point > 0) {

			// 골드를 사용하고 선택한 답일 경우 애정도 +10%
			if(!string.IsNullOrEmpty(Golds[selectAnswer])) {

				int gold = int.Parse(Golds[selectAnswer]);

				// The man's bonus points are added only for answers bought with gold, never for
				// free or chip answers; a missing gold column gives no bonus.
				if(gold > 0 && gold < Integers.CHIP_ID) {

					point += Singleton<UserInfoManager>.Instance.GetManAddPoint(_manIndex);
				}
			}
			
			Singleton<UserInfoManager>.Instance.AddManPoint(_manIndex, point);
			
			SceneBase.Instance.ManLoveUp.SetData(_manIndex, point);
			BCSceneManager.Instance.AddWaitLayerForCurrentScene(SceneBase.Instance.ManLoveUp);
		}
		
		// The layer is closed before the scene is asked to load the next talk entry, whose id is
		// the chosen row's tag.
		EndLayer();
		
		gameObject.GetComponentInParent<BCScene>().SendMessage("LoadTalkData", int.Parse(Tags[selectAnswer]));
	}
	
	/// <summary>
	/// Switches to the buy prompt only when the tip is owned in neither list; otherwise the tap
	/// does nothing.
	/// </summary>
	public void OnBuyTip() {
		
		if(!Singleton<UserInfoManager>.Instance.IsBuyManItem("man_tip_" + _manIndex) && 
		   !Singleton<UserInfoManager>.Instance.IsBuyItem("man_tip_" + _manIndex)) {
			
			DataMan data = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
			
			// The background sprite uses _manIndex + 1, so index 0 loads Common/popup_p0_1_c1.
			SpriteManBg.sprite2D = (Sprite)Resources.Load(string.Format("Common/popup_p0_1_c{0}", (_manIndex + 1)), typeof(Sprite));
			
			// The same GOLD_TIP that OnBuy checks and charges.
			LabelPrice.text = Integers.GOLD_TIP.ToString();
			LabelText.text = string.Format(Localization.Get("TALK_LABEL_1"), data.info.name);
			
			ObjectSelect.SetActive(false);
			ObjectBuy.SetActive(true);
		}
	}
	
	public void OnBuy() {
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		
		int gold = Singleton<UserInfoManager>.Instance.GetGold();
		
		// The balance is checked here rather than by ItemBuy. A short balance shows a one-button
		// message and leaves the buy prompt open.
		if(gold >= Integers.GOLD_TIP) {
			
			Singleton<UserInfoManager>.Instance.MinusGold(Integers.GOLD_TIP);
			Singleton<UserInfoManager>.Instance.AddBuyManItem("man_tip_" + _manIndex);
			
			Singleton<AudioManager>.Instance.Play("effect_2");
			
			if(Singleton<EventManager>.Instance.ActionGoldRefresh != null) {
				
				Singleton<EventManager>.Instance.ActionGoldRefresh();
			}
			
			ObjectSelect.SetActive(true);
			ObjectBuy.SetActive(false);
			// Run again so that the tip button hides and the best answer is highlighted right
			// after purchase.
			FindRightAnswer();
			
			DataMan data = Singleton<JsonDataManager>.Instance.GetManData(_manIndex);
			BecomeOfferwallAds.Instance.SendRetention("안테나_" + data.info.name);
			
		} else {
			
			SceneBase.Instance.MessageBox.ShowOneButton(Strings.STRING_OK);
			SceneBase.Instance.MessageBox.SetMessage(Strings.STRING_ROW_GOLD);
			BCSceneManager.Instance.AddLayerForCurrentScene(SceneBase.Instance.MessageBox);
		}
	}
	
	/// <summary>
	/// Returns to the answer list without charging.
	/// </summary>
	public void OnCancel() {
		
		Singleton<AudioManager>.Instance.Play("effect_1");
		ObjectSelect.SetActive(true);
		ObjectBuy.SetActive(false);
	}
}
