/*
 * Presents a paged grid of the rackets unlocked in their base color for the online scene, and
 * previews the one the player clicks along with its name and an animated row of rarity marks. Show
 * builds openPenList from save data, derives pageMax and calls ChangePage, which hands one racket
 * number to each OnlineSelectList slot using a page stride of 12. The arrow handlers move page
 * with wraparound and then call ChangePage again. Each ClickListN handler reads the racket number
 * stored in slot N and passes it to CreateSelectPen, which builds or reuses a cached preview
 * object and restarts the rarity animation. Show and Hide slide four frames in and out with iTween
 * and finish through Invoke-delayed methods.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// オンラインラケット選択クラス.
/// </summary>
public class OnlineSelect : MonoBehaviour {

	/// <summary>
	/// Root object for this screen: Show activates it, HideInvoke deactivates it, and IsActive
	/// reports its activeSelf.
	/// </summary>
	[SerializeField]
	private GameObject Frame = null;	//! オンラインシーンアンカー

	[SerializeField]
	private Scene_Online sceneOnline = null;	//! オンラインシーン

	/// <summary>
	/// Grid slots. ClickList0 to ClickList11 index entries 0 to 11 directly, so this array needs at
	/// least twelve entries for those handlers to run.
	/// </summary>
	[SerializeField]
	private OnlineSelectList[] onlineSelectList = null;

	/// <summary>
	/// Racket numbers unlocked in their base color, in ascending order. Show rebuilds it on every
	/// call, and ChangePage reads it page by page.
	/// </summary>
	public List<int>	openPenList;
	private int			workPen = 0;

	/// <summary>
	/// Zero-based page currently shown. The arrow handlers keep it between 0 and pageMax.
	/// </summary>
	private int			page = 0;
	/// <summary>
	/// Last page index, computed as openPenList.Count / 12 with integer division. For example, 30
	/// rackets give 2, which allows pages 0, 1 and 2.
	/// </summary>
	private int			pageMax = 0;
	private enum PLAYER_TYPE
	{
		NONE = -1,		//! なし
		PLAYER_1,		//! プレイヤー1
		PLAYER_2,		//! プレイヤー2
		PLAYER_3,		//! プレイヤー3
		PLAYER_4		//! プレイヤー4
	};

	/// <summary>
	/// Cache of preview objects indexed by racket number, sized from GameDataParams.GetRacketNum()
	/// when the component is constructed. CreateSelectPen fills entries on first use and keeps them
	/// for later selections.
	/// </summary>
	private GameObject[] selectPenObj = new GameObject[GameDataParams.GetRacketNum()];	//! 表示ペンオブジェクト

	[SerializeField]
	private MeshRenderer selectObjRenderer = null;	//! 選択エフェクト

	[SerializeField]
	private GameObject textFrame = null;

	[SerializeField]
	private GameObject eraserFrame = null;

	[SerializeField]
	private GameObject selectFrame = null;

	[SerializeField]
	private GameObject buttonFrame = null;

	/// <summary>
	/// Parent of every preview object that CreateSelectPen creates.
	/// </summary>
	[SerializeField]
	private Transform selectRacketAnchor = null;	//!	作成したラケットを格納しておく

	[SerializeField]
	private BatListManager racketListManager = null;	//! ラケットリストマネージャー

	[SerializeField, Header("ラケット名テキスト")]
	private TextMesh racketNameText = null;		//! ラケット名テキスト

	[SerializeField, Header("パワー")]
	private TextMesh power = null;

	[SerializeField, Header("コントロールゲージ")]
	private ParamGauge controlGauge = null;

	/// <summary>
	/// Rarity marks animated by AnimationRarity. SetRarityAlpha0 to SetRarityAlpha4 address entries
	/// 0 to 4.
	/// </summary>
	[SerializeField, Header("レア度")]
	private GameObject[] rarity = null;
	/// <summary>
	/// Rest positions of the rarity marks, captured on first use in CreateSelectPen. A zero vector
	/// means the position has not been read yet.
	/// </summary>
	private Vector3[] rarityDefaultPos = new Vector3[5];
	private const float POWER_ANIM_TIME = 0.2f;
	private const float CONTROL_ANIM_TIME = 0.3f;
	private const float RARITY_ANIM_TIME = 0.3f;
	/// <summary>
	/// Start delay between successive rarity marks. For example, mark 3 begins 0.24 s after mark 0.
	/// </summary>
	private const float RARITY_ANIM_INTERVAL = 0.08f;
	private int nowAnimRarityNo = 0;

	/// <summary>
	/// 戻るボタン.
	/// </summary>
	private void ClickReturn()
	{
		// The sound plays before the access check, so the click is heard even when it is ignored.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		// The click is ignored while SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg() is
		// true.
		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}

		sceneOnline.ToProfile(0.5f);
	}

	/// <summary>
	/// 変更ボタン.
	/// </summary>
	private void ClickChange()
	{
		// Same sequence as ClickReturn: sound, then the access-flag guard, then ToProfile with
		// 0.5f.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		if (SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg())
		{
			return;
		}
		sceneOnline.ToProfile(0.5f);
	}

	/// <summary>
	/// Moves forward one page and wraps from pageMax back to 0.
	/// </summary>
	private void ClickArrowRight()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		page++;
		if (page > pageMax)
		{
			page = 0;
		}

		ChangePage();
	}
	
	/// <summary>
	/// Jumps forward two pages. An overshoot clamps to pageMax, unless the current page is already
	/// pageMax, in which case it wraps to 0. With pageMax 2, page 1 goes to 2 and page 2 goes to 0.
	/// </summary>
	private void ClickArrowRight2()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		int before = page;
		page += 2;
		if (page > pageMax)
		{
			if (before == pageMax)
			{
				page = 0;
			}
			else
			{
				page = pageMax;
			}
		}
		
		ChangePage();
	}

	/// <summary>
	/// Moves back one page and wraps from 0 to pageMax.
	/// </summary>
	private void ClickArrowLeft()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		page--;
		if (page < 0)
		{
			page = pageMax;
		}
		
		ChangePage();
	}
	
	/// <summary>
	/// Jumps back two pages. An undershoot clamps to 0, unless the current page is already 0, in
	/// which case it wraps to pageMax. With pageMax 3, page 1 goes to 0 and page 0 goes to 3.
	/// </summary>
	private void ClickArrowLeft2()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		int before = page;
		page -= 2;
		if (page < 0)
		{
			if (before == 0)
			{
				page = pageMax;
			}
			else
			{
				page = 0;
			}
		}
		
		ChangePage();
	}

	private void ChangePage()
	{
		// Each slot is deactivated first. A slot comes back only if its computed position lies
		// within both OnlineEraserSetting.EraserTable and openPenList.
		selectObjRenderer.enabled = false;
		for (int i = 0; i < onlineSelectList.Length; i++)
		{
			onlineSelectList[i].gameObject.SetActive(false);
			// The stride is fixed at 12, whatever onlineSelectList.Length is. For example, slot 4
			// on page 1 reads openPenList[16], and with 14 unlocked rackets that slot stays
			// hidden.
			int no = i + page * 12;
			if (OnlineEraserSetting.EraserTable.Length <= no)
			{
				continue;
			}
			if (openPenList.Count <= no)
			{
				continue;
			}
			onlineSelectList[i].gameObject.SetActive(true);
			// The slot receives the racket number itself, not its position in the list. The click
			// handlers read that number back through GetIndex.
			onlineSelectList[i].SetRacket(openPenList[no]);
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Show()
	{
		Frame.SetActive(true);

		// ShowInit places the frames offscreen before the delayed slide-in, so every Show starts
		// from the same positions.
		ShowInit();
		Invoke("ShowInvoke", 0.5f);

		// The current state is saved as StateTypeBefore before this screen switches the scene to
		// SELECT.
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.SELECT;

		// 使用可能なペンリスト作成
		openPenList = new List<int>();
		for (int i = 0; i < GameDataParams.GetRacketNum(); i++)
		{
			// Only the COLOR_0 unlock decides whether a racket appears in the list.
			if (GameSaveData.IsUnlockBat(i, GameSaveData.BAT_COLOR_TYPE.COLOR_0))
			{
				openPenList.Add(i);
			}
		}
		// For example, 11 unlocked rackets give pageMax 0, and 12 give 1.
		pageMax = openPenList.Count / 12;

		// page is not reset here, so ChangePage renders whichever page was viewed last.
		ChangePage();
	}

	/// <summary>
	/// 表示の初期位置.
	/// </summary>
	private void ShowInit()
	{
		// These offsets match the targets Hide tweens to. Each frame keeps its current z.
		textFrame.transform.localPosition = new Vector3(0.0f, 400.0f, textFrame.transform.localPosition.z);
		eraserFrame.transform.localPosition = new Vector3(0.0f, 640.0f, eraserFrame.transform.localPosition.z);
		selectFrame.transform.localPosition = new Vector3(0.0f, -800.0f, selectFrame.transform.localPosition.z);
		buttonFrame.transform.localPosition = new Vector3(0.0f, -300.0f, buttonFrame.transform.localPosition.z);
	}

	/// <summary>
	/// 表示遅延呼び出し.
	/// </summary>
	private void ShowInvoke()
	{
		// Runs 0.5 s after Show through Invoke. It slides all four frames to local (0, 0) over 0.4
		// s with easeOutQuad.
		iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 0,
		                                     "time", 0.4f,
		                                     "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 0,
		                                       "time", 0.4f, 
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(selectFrame, iTween.Hash("x", 0, "y", 0,
		                                       "time", 0.4f,
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", 0,
		                                       "time", 0.4f, 
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	/// <summary>
	/// 非表示.
	/// </summary>
	/// <param name="time">非表示までの時間.</param>
	public void Hide(float time)
	{
		// Sends the frames back to the same offsets ShowInit uses. Frame stays active until
		// HideInvoke runs after time seconds, so a time under 0.4 s deactivates it before the
		// slide ends.
		iTween.MoveTo(textFrame, iTween.Hash("x", 0, "y", 400.0f,
		                                     "time", 0.4f,
		                                     "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(eraserFrame, iTween.Hash("x", 0, "y", 640.0f,
		                                       "time", 0.4f, 
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(selectFrame, iTween.Hash("x", 0, "y", -800.0f,
		                                       "time", 0.4f,
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveTo(buttonFrame, iTween.Hash("x", 0, "y", -300.0f,
		                                       "time", 0.4f, 
		                                       "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		Invoke("HideInvoke", time);
	}

	/// <summary>
	/// 非表示遅延呼び出し.
	/// </summary>
	private void HideInvoke()
	{
		Frame.SetActive(false);
	}

	/// <summary>
	/// ClickList0 to ClickList11 share one pattern. Each plays the sound, passes its slot's stored
	/// racket number to ChangeColor and CreateSelectPen, and then moves the selection effect onto
	/// that slot.
	/// </summary>
	private void ClickList0()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[0].GetIndex());
		CreateSelectPen(onlineSelectList[0].GetIndex());
		// Only x and y come from the slot. The effect's own z is kept so its depth ordering does
		// not change.
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[0].transform.position.x,
		                                                    onlineSelectList[0].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList1()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[1].GetIndex());
		CreateSelectPen(onlineSelectList[1].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[1].transform.position.x,
		                                                    onlineSelectList[1].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList2()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[2].GetIndex());
		CreateSelectPen(onlineSelectList[2].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[2].transform.position.x,
		                                                    onlineSelectList[2].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList3()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[3].GetIndex());
		CreateSelectPen(onlineSelectList[3].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[3].transform.position.x,
		                                                    onlineSelectList[3].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList4()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[4].GetIndex());
		CreateSelectPen(onlineSelectList[4].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[4].transform.position.x,
		                                                    onlineSelectList[4].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList5()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[5].GetIndex());
		CreateSelectPen(onlineSelectList[5].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[5].transform.position.x,
		                                                    onlineSelectList[5].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList6()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[6].GetIndex());
		CreateSelectPen(onlineSelectList[6].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[6].transform.position.x,
		                                                    onlineSelectList[6].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList7()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[7].GetIndex());
		CreateSelectPen(onlineSelectList[7].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[7].transform.position.x,
		                                                    onlineSelectList[7].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList8()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[8].GetIndex());
		CreateSelectPen(onlineSelectList[8].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[8].transform.position.x,
		                                                    onlineSelectList[8].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList9()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[9].GetIndex());
		CreateSelectPen(onlineSelectList[9].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[9].transform.position.x,
		                                                    onlineSelectList[9].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList10()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[10].GetIndex());
		CreateSelectPen(onlineSelectList[10].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[10].transform.position.x,
		                                                    onlineSelectList[10].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}

	private void ClickList11()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		ChangeColor(onlineSelectList[11].GetIndex());
		CreateSelectPen(onlineSelectList[11].GetIndex());
		selectObjRenderer.transform.position = new Vector3(onlineSelectList[11].transform.position.x,
		                                                    onlineSelectList[11].transform.position.y,
		                                                    selectObjRenderer.transform.position.z);
	}


	/// <summary>
	/// 色変更.
	/// </summary>
	/// <param name="index">リストインデックス.</param>
	private void ChangeColor(int index)
	{

	}

	/// <summary>
	/// ラケットオブジェクトの生成.
	/// </summary>
	/// <param name="_no">ラケットの番号.</param>
	/// <remarks>
	/// 1.全てのラケットをまず一度描画。
	/// 2.選択されたラケット以外は非表示にして選択されたラケットだけを表示.
	/// </remarks>
	private void CreateSelectPen(int _no)
	{
		//生成されていない場合は生成
		if (selectPenObj[_no] == null)
		{
			// The object is created only when the cache entry is empty, so each racket number is
			// instantiated at most once per component.
			selectPenObj[_no] = racketListManager.InstantiateObj<GameObject>(_no, selectRacketAnchor.position, Quaternion.identity);
			// Parenting happens before the local values are set, so the scale and position below
			// are relative to selectRacketAnchor.
			selectPenObj[_no].transform.parent = selectRacketAnchor;
			// The preview is shown at 0.6 times the racket's selectScale.
			selectPenObj[_no].transform.localScale = GameDataParams.GetRacketData(_no).selectScale * 0.6f;
			selectPenObj[_no].transform.eulerAngles = GameDataParams.GetRacketData(_no).eulerAngles;
			selectPenObj[_no].transform.localPosition = GameDataParams.GetRacketData(_no).buttonOffset;
			// The position starts at buttonOffset, then x and y are scaled by 2.2 and z is
			// flattened to 0. An offset of (10, -5, 3) ends at (22, -11, 0).
			selectPenObj[_no].transform.SetLocalPositionX(selectPenObj[_no].transform.localPosition.x * 2.2f);
			selectPenObj[_no].transform.SetLocalPositionY(selectPenObj[_no].transform.localPosition.y * 2.2f);
			selectPenObj[_no].transform.SetLocalPositionZ(0.0f);
		}

		//表示するラケット以外はfalse
		for (int i = 0; i < selectPenObj.Length; i++)
		{
			if (selectPenObj[i] != null)
			{
				// Only the chosen racket stays active. The other cached previews are hidden but
				// kept.
				selectPenObj[i].SetActive(i == _no);
			}
		}

		// ラケット名設定
		racketNameText.text = GameDataParams.GetRacketData(_no).name;

		// レア度の位置設定
		for (int i = 0; i < rarity.Length; i++)
		{
			// Rest positions must be captured before AnimationRarity lifts the marks by 20. Any
			// entry still equal to the zero vector is read again from the mark's current local
			// position.
			if (rarityDefaultPos[i] == new Vector3(0.0f, 0.0f, 0.0f))
			{
				rarityDefaultPos[i] = rarity[i].transform.localPosition;
			}
		}

		// アニメーション開始
		AnimationRarity((int)GameDataParams.GetRacketData(_no).rarity);
	}

	/// <summary>
	/// パワーを上げるアニメーション
	/// </summary>
	private void AnimationPower(float _power)
	{
		// Stops any tween running on the power text, then counts up from 0 to _power over 0.2 s.
		// Each update writes the value converted to an integer.
		iTween.Stop(power.gameObject);
		iTween.ValueTo(power.gameObject, iTween.Hash(
			"from", 0,
			"to", _power,
			"time", POWER_ANIM_TIME,
			"easetype", iTween.EaseType.linear,
			"onupdate", (System.Action<object>)((value) => {
				power.text = System.Convert.ToInt32(value).ToString();
			})
		));
	}

	/// <summary>
	/// コントロールゲージを上げるアニメーション
	/// </summary>
	private void AnimationControl(float _control)
	{
		// Same pattern as AnimationPower, applied to the gauge over 0.3 s with easeOutQuad,
		// passing each value to ParamGauge.SetData.
		iTween.Stop(controlGauge.gameObject);
		iTween.ValueTo(controlGauge.gameObject, iTween.Hash(
			"from", 0,
			"to", _control,
			"time", CONTROL_ANIM_TIME,
			"easetype", iTween.EaseType.easeOutQuad,
			"onupdate", (System.Action<object>)((value) => {
				controlGauge.SetData((float)value);
			})
		));
	}

	/// <summary>
	/// レアリティを上げるアニメーション
	/// </summary>
	private void AnimationRarity(int _rarity)
	{
		// 止めてから初期化
		iTween.Stop(gameObject);
		// The tweens on this object were stopped just above. Every mark is then reset to fully
		// transparent and placed 20 units above its rest position, so a new selection restarts the
		// row from scratch.
		for (int i = 0; i < rarity.Length; i++)
		{
			rarity[i].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, 0.0f);
			rarity[i].transform.localPosition = rarityDefaultPos[i];
			rarity[i].transform.AddLocalPositionY(20.0f);
		}
		// The counter is reset to 0 on every restart.
		nowAnimRarityNo = 0;

		// Runs _rarity + 1 times. Rarity 2 fades in marks 0, 1 and 2, starting at 0, 0.08 and 0.16
		// s, each over 0.3 s. Higher marks stay transparent.
		for (int i = 0; i < _rarity + 1; i++)
		{
			// The onupdate value is a method name, so iTween calls SetRarityAlphaN on this object
			// with values from 0 to 1. This is why there is one alpha setter per mark index.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", 0,
				"to", 1.0f,
				"delay", RARITY_ANIM_INTERVAL * i,
				"time", RARITY_ANIM_TIME,
				"easetype", iTween.EaseType.linear,
				"onupdate", "SetRarityAlpha" + i
			));

			// Each mark drops back to its captured rest y with the same delay and duration as its
			// fade.
			iTween.MoveTo(rarity[i], iTween.Hash(
				"y", rarityDefaultPos[i].y,
				"delay", RARITY_ANIM_INTERVAL * i,
				"time", RARITY_ANIM_TIME,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutQuad
			));
		}
	}

	/// <summary>
	/// 同期アニメーション用
	/// </summary>
	private void SetRarityAlpha0(float _value)
	{
		// Keeps the RGB used at reset and changes only the alpha, which comes from the tween
		// value.
		rarity[0].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	/// <summary>
	/// 同期アニメーション用
	/// </summary>
	private void SetRarityAlpha1(float _value)
	{
		rarity[1].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	/// <summary>
	/// 同期アニメーション用
	/// </summary>
	private void SetRarityAlpha2(float _value)
	{
		rarity[2].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	/// <summary>
	/// 同期アニメーション用
	/// </summary>
	private void SetRarityAlpha3(float _value)
	{
		rarity[3].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}
	/// <summary>
	/// 同期アニメーション用
	/// </summary>
	private void SetRarityAlpha4(float _value)
	{
		rarity[4].GetComponent<TextMesh>().color = new Color(0.98f, 0.88f, 0.07f, _value);
	}

	/// <summary>
	/// ?ボタンをクリックした際、実行される処理.
	/// </summary>
	public void ClickAbilityHelpButton()
	{
		// The click is ignored while SceneManager reports a fade. Otherwise it only plays the
		// button sound.
		if (SingletonCustom<SceneManager>.Instance.GetFadeFlg())
		{
			return;
		}

		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Stays true during the Hide slide until HideInvoke deactivates Frame.
	/// </summary>
	public bool IsActive() { return Frame.activeSelf; }
}
