/*
 * Runs the school edit screen, where the player changes one of their own schools: its name and
 * name type, uniform, batting order, positions, bats and pitch type settings. On enable it builds
 * nine character plates once. When arriving from the edit list, inning select or online battle, it
 * loads the selected school into working copies: the plates, uniformNo, the name texts and
 * pitchTypeParams. When coming back from the bat or uniform select scenes, editType tells it which
 * result to pull back in. Nothing reaches SchoolData until ClickDecisionBtn writes the working
 * copies and saves PlayerPrefs; ClickReturnBtn compares them with stored data and asks before
 * discarding them. Every handler depends on IsActive, which holds only while LayerEnd is the scene
 * manager's current layer close callback.
 */
using UnityEngine;
using System.Collections;

public class Scene_SchoolEdit : MonoBehaviour
{
	/// <summary>
	/// 編集制御の前後
	/// </summary>
	public enum EDIT_TIMING
	{
		BEFOR,      //編集前
		AFTER,      //編集後
	}

	/// <summary>
	/// BATTING_ORDER and POSITION_TYPE mean the first of a two-click swap has been made; BAT and
	/// UNIFORM are kept across the scene change so the next SchoolDataSettings knows which select
	/// scene's result to apply, after which it is reset to NONE.
	/// </summary>
	public enum EDIT_TYPE
	{
		NONE,               //なし
		BATTING_ORDER,      //打順編集所
		POSITION_TYPE,      //ポジション編集中
		BAT,                //バット編集中
		UNIFORM,            //ユニフォーム編集中
	}

	/// <summary>
	/// 現在の編集タイプ
	/// </summary>
	EDIT_TYPE editType;

	/// <summary>
	/// 編集が加わった数
	/// </summary>
	int changeCnt;

	/// <summary>
	/// 編集しようとしてた選手番号
	/// </summary>
	int editCharacterNo;

	/// <summary>
	/// 値を入れ替えるときの仮置き先
	/// </summary>
	SchoolData.CharacterData characterDataTemp = new SchoolData.CharacterData();

	/// <summary>
	/// Reparented onto the anchor of the plate picked by the first click of a swap, and hidden
	/// again by the second click or by starting a name edit.
	/// </summary>
	[SerializeField, Header("選択フレーム(前後)")]
	Transform selectFrame;

	/// <summary>
	/// スクロールマネージャー
	/// </summary>
	[SerializeField, Header("スクロールマネージャー")]
	ScrollManager scrollManager;

	/// <summary>
	/// ユニフォームのイメージ
	/// </summary>
	[SerializeField, Header("ユニフォームキャラ")]
	MeshRenderer uniformImage;

	/// <summary>
	/// 直前までのシーンタイプ取得用
	/// </summary>
	SceneManager.SceneType prevSceneType;

	/// <summary>
	/// タッチでチェンジの説明
	/// </summary>
	[SerializeField, Header("タッチでチェンジ説明")]
	tk2dSpriteController touchChangeDesc;

	/// <summary>
	/// 初期化が終わったかどうか
	/// </summary>
	bool isInit = false;

	/// <summary>
	/// Index of the school being edited, read on every entry; the bat and uniform handlers compare
	/// it against schools 0 to 3 so the working values replace stored ones for this school.
	/// </summary>
	int schoolNo;    //現在の学校番号

	/// <summary>
	/// 学校名テキストフィールド
	/// </summary>
	[SerializeField, Header("学校名")]
	InputFieldCustom schoolName;

	/// <summary>
	/// 入力学校名のバックアップ
	/// </summary>
	string schoolNameBackUp;

	/// <summary>
	/// キャラデータ素
	/// </summary>
	[SerializeField, Header("キャラデータ素")]
	CharacterDataPlate characterDataPlatePref;

	/// <summary>
	/// キャラデータ
	/// </summary>
	CharacterDataPlate[] characterDataPlates = new CharacterDataPlate[9];

	/// <summary>
	/// ユニフォームNo
	/// </summary>
	int uniformNo;

	/// <summary>
	/// 球種パラメータ設定
	/// </summary>
	[SerializeField, Header("球種設定")]
	PitchTypeParamsSetting pitchTypeParamsSetting;

	/// <summary>
	/// 球種設定パラメータ
	/// </summary>
	int[] pitchTypeParams = new int[5];

	/// <summary>
	/// Counts running swap tweens: a batting order swap sets it to 2 and each tween's end callback
	/// subtracts one, so buttons stay blocked until both plates have landed.
	/// </summary>
	int isReplaceAnimation;     //名前前後移動中かどうか

	/// <summary>
	/// Vertical gap between plates: plate a rests at local y = -a * 155 and z = -a * 50, so plate 3
	/// sits at y -465, z -150.
	/// </summary>
	float BUTTON_SPACE = 155f;

	/// <summary>
	/// PlayerPrefs key that stays 0 until a bat or uniform button is first used; while it is 0, the
	/// touch-to-change hint is shown and faded on each entry.
	/// </summary>
	string PREF_CHANGE_BAT_OR_UNIFORM = "PREF_CHANGE_BAT_OR_UNIFORM";

	[SerializeField, Header("学校名プルダウン")]
	GameObject[] schoolNamePulldownList;

	[SerializeField, Header("学校名編集不可フェード")]
	GameObject schoolNameLockFade;

	[SerializeField, Header("学校タイプテキスト")]
	TMPro.TextMeshPro schoolTypeText;

	/// <summary>
	/// Pulldown spacing measured from the authored layout: [0] is item 0's y, [1] is the step from
	/// item 0 to item 1, so open item a goes to [0] + a * [1].
	/// </summary>
	float[] pulldownSpace = new float[2];

	/// <summary>
	/// Open state and in-animation lock of the school name type pulldown; both are updated only
	/// through ShowSchoolNamePulldown and its completion coroutine.
	/// </summary>
	bool isShowSchoolNamePulldown;
	bool isAnimationPulldown;

	/// <summary>
	/// Duration of each pulldown tween; the state flags are released halfway through, at 0.25 s.
	/// </summary>
	float PULLDOWN_ANI_TIME = 0.5f;

	/// <summary>
	/// 非起動時呼び出し
	/// </summary>
	void OnDisable()
	{
		//呼び出すメソッドをすべて停止
		CancelInvoke();
	}

	/// <summary>
	/// 戻る
	/// </summary>
	/// <param name="_closeType"></param>
	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		// Whatever the close type, the screen leaves through ReturnScene directly, without the
		// unsaved-changes confirmation that ClickReturnBtn shows.
		ReturnScene();
	}

	/// <summary>
	/// レイヤーを開けたときに呼び出し
	/// </summary>
	void OpenLayer()
	{
		// Registering LayerEnd is also what makes IsActive true, since IsActive compares the
		// current close callback with this method.
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	/// <summary>
	/// このシーンがアクティブ状態かどうか
	/// </summary>
	/// <returns></returns>
	bool IsActive()
	{
		// Delegate equality matches on method and target, so a fresh LayerEnd delegate still
		// compares equal; once another layer has put its own callback on top, this returns false
		// and the handlers return early.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// 起動時呼び出し
	/// </summary>
	void OnEnable()
	{
		//BGM変更
		if ( !SingletonCustom<AudioManager>.Instance.IsBgmPlaying( AudioManager.BGM_INDEX.MENU ) )
		{
			// The menu track is only restarted when it is not already playing, so coming back from
			// bat or uniform select keeps the music running.
			SingletonCustom<AudioManager>.Instance.BgmStop( AudioManager.BGM_INDEX.MAX_NUM, true );
			SingletonCustom<AudioManager>.Instance.BgmPlay( AudioManager.BGM_INDEX.MENU, true, 0f, 0.85f, 1f, 0f );
		}

		OpenLayer();

		// Loads or restores the working data and sets the lock state; it runs on every enable, not
		// only the first.
		SchoolDataSettings();

		// The hint starts fully visible and fades out; once the flag has been set, it is simply
		// kept invisible.
		if ( PlayerPrefs.GetInt( PREF_CHANGE_BAT_OR_UNIFORM, 0 ) == 0 )
		{
			touchChangeDesc.ColorA = 1f;
			StartCoroutine( _HideTouchChangeDesc() );
		}
		else
		{
			touchChangeDesc.ColorA = 0f;
		}

		//学校編集一覧・ネット対戦から来たときは広告表示
		if ( SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT ) ||
			SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.ONLINE_BATTLE ) )
		{
			// Ads are shown only when entering from the edit list or online battle, not when
			// coming back from the bat or uniform select scenes.
			AdManager.Instance.ShowFullScreen( 0 );
			AdManager.Instance.ShowBanner( AdManager.BANNER_POS.BOTTOM, true );
		}
	}

	/// <summary>
	/// Waits while the help screen is open, which happens on the first entry, then fades the hint
	/// to transparent over one second after a two second delay.
	/// </summary>
	IEnumerator _HideTouchChangeDesc()
	{
		//ヘルプ画面が出てる間は待つ
		while ( SingletonCustom<Scene_Help>.Instance.IsOpen() )
		{
			yield return null;
		}

		iTween.ColorTo( touchChangeDesc.gameObject, iTween.Hash( iTween.PARAM_LIST.COLOR, new Color( 1f, 1f, 1f, 0f ), iTween.PARAM_LIST.TIME, 1f, iTween.PARAM_LIST.DELAY, 2f ) );
	}

	/// <summary>
	/// 学校のデータ設定
	/// </summary>
	public void SchoolDataSettings()
	{
		//初期化前なら
		if ( !isInit )
		{
			//スクロールオブジェクトの自信の位置を取得
			CalcManager.mCalcVector3 = scrollManager.GetScrollObj().position;

			//キャラのデータプレート作成
			for ( int a = 0; a < characterDataPlates.Length; a++ )
			{
				//生成
				characterDataPlates[a] = Instantiate( characterDataPlatePref, CalcManager.mCalcVector3, Quaternion.identity, scrollManager.GetScrollObj() );

				//次生成位置をオフセット
				CalcManager.mCalcVector3.y -= BUTTON_SPACE;
				// CalcManager.mCalcVector3 is a shared scratch vector: the first plate spawns at
				// the scroll object's position and each next one 155 lower and 50 nearer in z,
				// matching the rest layout reapplied below; Init hands each plate its index and
				// the click handlers of this class.
				CalcManager.mCalcVector3.z -= 50f;

				//初期化
				characterDataPlates[a].Init(
					a,                                                      //キャラNo
					ClickBattingOrderBtn,                                   //打順ボタンが押されたとき
					ClickPositionTypeBtn,                                   //ポジションタイプボタン
					ClickBatBtn,                                            //バットボタン
					StartEditCharacterName,                                 //キャラの名前を編集
					DontEditCharacterName                                   //キャラの名前を編集不可
					);
			}

			// These offsets must be read before the items are collapsed to y 0 further down, or
			// the open layout would be lost; e.g. item 0 at -60 and item 1 at -120 give [0] = -60,
			// [1] = -60.
			pulldownSpace[0] = schoolNamePulldownList[0].transform.localPosition.y;
			pulldownSpace[1] = -( (pulldownSpace[0] - schoolNamePulldownList[1].transform.localPosition.y) );

			// Start backs up the name, Complete validates it, and OpenCancel shows the locked-name
			// explanation when the disabled field is tapped.
			schoolName.OnInputStart = OnInputStart;
			schoolName.OnInputComplete = OnInputComplete;
			schoolName.OnInputOpenCancel = DontEditSchoolName;

			// Help is shown here only once, on the first initialisation.
			SingletonCustom<Scene_Help>.Instance.ShowHelp( Scene_Help.HelpType.SCHOOL_EDIT_MODE, null, true );

			//初期化終了時
			isInit = true;
		}

		//現在の学校番号取得
		schoolNo = SchoolData.GetSelectSchoolNo( 2 );

		//学校編集一覧から来たとき・イニング選択から来たとき・ネット対戦から来たとき初期化
		if ( SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT ) ||
			SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.INNING_SELECT ) ||
			SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.ONLINE_BATTLE ) )
		{
			//キャラデータ設定
			for ( int a = 0; a < characterDataPlates.Length; a++ )
			{
				// Fresh data is loaded only when entering from these three scenes; returning from
				// bat or uniform select skips this block so unsaved edits on the plates survive
				// the round trip, and prevSceneType keeps the scene the session started from.
				characterDataPlates[a].SetCharacterData( schoolNo, SchoolData.DataType.OWN );
			}

			//ユニフォーム設定
			uniformNo = SchoolData.GetUniformNo( schoolNo, SchoolData.DataType.OWN );

			// The stored name is split into the editable input part and the type part;
			// ClickDecisionBtn joins them back together when saving.
			schoolName.Text = SchoolData.GetSchoolName( schoolNo, SchoolData.SchoolNameType.INPUT_NAME, SchoolData.DataType.OWN );

			((TMPro.TMP_Text)schoolTypeText).text = SchoolData.GetSchoolName( schoolNo, SchoolData.SchoolNameType.SCHOOL_TYPE, SchoolData.DataType.OWN );

			//球種パラメータ設定
			SchoolData.GetPitcher( schoolNo, SchoolData.DataType.OWN ).pitchTypeParams.CopyTo( pitchTypeParams, 0 );

			//直前のシーン取得
			prevSceneType = SingletonCustom<SceneManager>.Instance.GetPrevScene();

			//ポジションの場所リセット
			scrollManager.MovePos( 0, 0, 0 );

		}

		//キャラデータ位置戻し
		for ( int a = 0; a < characterDataPlates.Length; a++ )
		{
			// Stops any swap tweens cut off by a scene change and snaps each plate to its rest
			// position; the swap counter is then reset, because stopped tweens never fire their
			// end callbacks.
			iTween.Stop( characterDataPlates[a].gameObject );

			characterDataPlates[a].transform.SetLocalPositionY( -a * BUTTON_SPACE );
			characterDataPlates[a].transform.SetLocalPositionZ( -a * 50 );
		}

		//アニメーションオブジェクト初期化
		isReplaceAnimation = 0;

		//編集フラグかどうか
		switch ( editType )
		{
			//バット選択から復帰で
			case EDIT_TYPE.BAT:

				// The bat result is applied only when actually coming back from bat select, onto
				// the plate that ClickBatBtn recorded in editCharacterNo.
				if ( SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.BAT_SELECT ) )
				{
					characterDataPlates[editCharacterNo].UpdateBatData( GameSaveData.GetSchoolEditSelectBatNo(), (int)GameSaveData.GetSchoolEditSelectBatColor() );
					Debug.Log( "更新 : バットNo." + characterDataPlates[0].GetCharacterData().batNo + " : 色" + characterDataPlates[0].GetCharacterData().batColor );
				}

				break;

			//ユニフォーム選択から復帰で
			case EDIT_TYPE.UNIFORM:
			
				// Same pattern for the uniform: the choice made in uniform select replaces the
				// working uniformNo, which is only saved by ClickDecisionBtn.
				if ( SingletonCustom<SceneManager>.Instance.CheckPrevScene( SceneManager.SceneType.UNIFORM_SELECT ) )
				{
					uniformNo = GameSaveData.GetSchoolEditSelectUniformNo();
				}

				break;
		}

		// Clearing the edit state after its result has been consumed keeps it from being applied
		// again on a later entry.
		editType = EDIT_TYPE.NONE;
		editCharacterNo = 0;

		//ユニフォーム反映
		uniformImage.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial( uniformNo );

		for ( int a = 0; a < schoolNamePulldownList.Length; a++ )
		{
			// Collapses every pulldown item to y 0, the closed layout, matching the flags reset
			// below.
			schoolNamePulldownList[a].transform.SetLocalPositionY( 0 );
		}

		isShowSchoolNamePulldown = false;
		isAnimationPulldown = false;

		//イベントに使用しているとき・高校編集できない状態にする
		if ( SchoolData.IsUseNationalExpedition( SchoolData.GetSelectSchoolNo( 2 ), SchoolData.DataType.OWN ) || SchoolData.IsUseTournament( SchoolData.GetSelectSchoolNo( 2 ), SchoolData.DataType.OWN ) )
		{
			// A school used in the national expedition or a tournament cannot be renamed: the name
			// field is disabled, the names on all nine plates are locked and the lock fade is
			// shown.
			schoolName.DisableFlg = true;

			for ( int a = 0; a < 9; a++ )
			{
				characterDataPlates[a].LockEditCharacterName( true );
			}

			//学校名編集できないフェードを表示
			schoolNameLockFade.SetActive( true );
		}
		//編集できる状態にする
		else
		{
			// Otherwise every lock is lifted again, since the same component is reused for schools
			// with different lock states.
			schoolName.DisableFlg = false;

			for ( int a = 0; a < 9; a++)
			{
				characterDataPlates[a].LockEditCharacterName( false );
			}

			//学校名編集できないフェードを非表示
			schoolNameLockFade.SetActive( false );
		}

		//学校編集中フラグ設定
		GameSaveData.SetEditSchoolData( true );
	}

	/// <summary>
	/// Recomputed every frame, so the scroll and input locks follow IsActive, scrolling and swap
	/// animations without explicit unlock calls; AllDisableFlg is static and affects all input
	/// fields.
	/// </summary>
	void Update()
	{
		//スクロール不可状態にする
		scrollManager.SetDisableFlg( !IsActive() || isReplaceAnimation > 0 );

		//入力中の中止
		InputFieldCustom.AllDisableFlg = ( !IsActive() || scrollManager.IsScrollMove() || isReplaceAnimation > 0 );

		//プルダウン外をタッチしたら閉じる
		if ( !IsTouchPulldown() && SingletonCustom<TouchManager>.Instance.CheckTouchUp( 0 ) )
		{
			// Release outside the pulldown closes it; when it is already closed or animating, the
			// call does nothing.
			ShowSchoolNamePulldown( false );
		}
	}

	/// <summary>
	/// インプットフィールド名前入力開始時
	/// </summary>
	public void OnInputStart()
	{
		//テキストバックアップ
		schoolNameBackUp = schoolName.Text;
	}

	/// <summary>
	/// インプットフィールド終了時
	/// </summary>
	/// <param name="_text"></param>
	public void OnInputComplete( string _text )
	{
		//使用禁止文字が入力されているかチェック(絵文字、特殊な記号等)
		if ( schoolName.IsCanNotUseCharcterIncude )
		{
			// Forbidden characters bring up a dialog whose callback reopens the keyboard, and the
			// name reverts to the value backed up in OnInputStart.
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "使用できない文字が" + System.Environment.NewLine + "入力されています" + System.Environment.NewLine + "(例:絵文字、特殊な記号等)", DM.PARAM_LIST.CALL_BACK, new System.Action( ReopenNameInput ) );

			schoolName.Text = schoolNameBackUp;
		}
		//入力文字が空白文字のみかの
		else if ( schoolName.CheckBlankOnly( _text ) )
		{
			// Blank-only input is handled the same way: a dialog, a reverted name and a reopened
			// keyboard.
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "空白文字以外の文字を" + System.Environment.NewLine + "入力してください", DM.PARAM_LIST.CALL_BACK, new System.Action( ReopenNameInput ) );

			schoolName.Text = schoolNameBackUp;
		}
	}

	/// <summary>
	/// ディレイ開放のキーボードオープン
	/// </summary>
	public void ReopenNameInput()
	{
		//入力フィールド使用可能状態に変更
		InputFieldCustom.AllDisableFlg = false;

		// The static input lock is cleared first because Update may have set it while the dialog
		// was up; Update recomputes it again on the next frame.
		schoolName.OpenKeyboard();
	}

	/// <summary>
	/// ユニフォームボタンがクリックされたとき
	/// </summary>
	public void ClickUniformBtn()
	{
		if ( !IsActive() )
		{
			return;
		}

		// Marks the bat/uniform feature as used so the hint stops appearing.
		PlayerPrefs.SetInt( PREF_CHANGE_BAT_OR_UNIFORM, 1 );

		//使用しているユニフォームNoリセット
		GameSaveData.ResetUniformUseNumList();

		//使用しているユニフォームをセット
		for ( int a = 0; a < 4; a++ )
		{
			//選択できないように、使用しているユニフォームに加える
			if ( a == schoolNo )
			{
				// For the school being edited, the working uniformNo, possibly unsaved, is listed
				// instead of the stored one; e.g. with schoolNo 1, schools 0, 2 and 3 come from
				// SchoolData.
				GameSaveData.AddUniformUseNumList( a, uniformNo );
			}
			else
			{
				GameSaveData.AddUniformUseNumList( a, SchoolData.GetUniformNo( a, SchoolData.DataType.OWN ) );
			}
		}

		//選択ユニフォームNo保存
		GameSaveData.SetSchoolEditSelectUniformNo( uniformNo );

		//編集中ステスにする
		editType = EDIT_TYPE.UNIFORM;

		//ユニフォーム選択シーンへ
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.UNIFORM_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0 );

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// プルダウンオープンボタンが押されたとき
	/// </summary>
	public void ClickOpenPulldownBtn()
	{
		if ( !IsActive() )
		{
			return;
		}

		// While the name is locked, the open button explains why instead of opening the pulldown.
		if ( schoolName.DisableFlg )
		{
			DontEditSchoolName();
		}
		else
		{
			ShowSchoolNamePulldown( true );

			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
		}
	}

	/// <summary>
	/// プルダウンボタンが押されたとき
	/// </summary>
	/// <param name="_no"></param>
	public void ClickPulldownBtn( int _no )
	{
		if ( !IsActive() )
		{
			return;
		}

		// Returns true only when an open, non-animating pulldown starts closing, so the type text
		// changes only on a real choice; _no indexes SchoolData.schoolNameTypeList.
		if ( ShowSchoolNamePulldown(false) )
		{
			Debug.Log( "学校タイプ文字設定" );

			((TMPro.TMP_Text)schoolTypeText).text = SchoolData.schoolNameTypeList[_no];
		}

		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// プルダウン表示
	/// </summary>
	bool ShowSchoolNamePulldown( bool _show )
	{
		// While a pulldown tween is still locked, open and close requests are ignored and report
		// false.
		if ( isAnimationPulldown )
		{
			return false;
		}

		//表示されていないかつ開くようなら
		if ( _show && !isShowSchoolNamePulldown )
		{
			Debug.Log( "学校名プルダウン表示" );

			// Running sum of offsets: item 0 targets [0] and each further item one [1] step beyond
			// the previous, e.g. -60, -120, -180.
			CalcManager.mCalcFloat = 0;

			for ( int a = 0; a < schoolNamePulldownList.Length; a++ )
			{
				iTween.Stop( schoolNamePulldownList[a] );

				if (a == 0 )
				{
					CalcManager.mCalcFloat += pulldownSpace[0];
				}
				else
				{
					CalcManager.mCalcFloat += pulldownSpace[1];
				}

				iTween.MoveTo( schoolNamePulldownList[a], iTween.Hash
					(
						iTween.PARAM_LIST.IS_LOCAL, true,
						iTween.PARAM_LIST.Y, CalcManager.mCalcFloat,
						iTween.PARAM_LIST.TIME, PULLDOWN_ANI_TIME
					));

				StartCoroutine( _ShowCompSchoolNamePulldown(true) );
			}

			isAnimationPulldown = true;

			return true;
		}
		//表示されているかつ閉じるようなら
		else if ( isShowSchoolNamePulldown )
		{
			// Reached both for a close request and for an open request while already open, so the
			// open button toggles the pulldown.
			Debug.Log( "学校名プルダウン閉じる" );

			for ( int a = 0; a < schoolNamePulldownList.Length; a++ )
			{
				iTween.Stop( schoolNamePulldownList[a] );

				iTween.MoveTo( schoolNamePulldownList[a], iTween.Hash
				(
					iTween.PARAM_LIST.IS_LOCAL, true,
					iTween.PARAM_LIST.Y, 0,
					iTween.PARAM_LIST.TIME, PULLDOWN_ANI_TIME
				) );

				StartCoroutine(_ShowCompSchoolNamePulldown(false) );
			}

			isAnimationPulldown = true;

			return true;
		}

		return false;
	}

	/// <summary>
	/// プルダウン表示完了
	/// </summary>
	/// <returns></returns>
	IEnumerator _ShowCompSchoolNamePulldown( bool _show )
	{
		// The flags flip after half the tween time, so the pulldown accepts the next toggle before
		// its items finish moving.
		yield return new WaitForSeconds( PULLDOWN_ANI_TIME * 0.5f );

		isShowSchoolNamePulldown = _show;
		isAnimationPulldown = false;
	}

	/// <summary>
	/// プルダウン上にタッチしているかどうか
	/// </summary>
	/// <returns></returns>
	bool IsTouchPulldown()
	{
		// True when touch 0 hits any pulldown item; Update uses it to tell outside touches apart.
		for ( int a = 0; a < schoolNamePulldownList.Length; a++ )
		{
			if ( SingletonCustom<TouchManager>.Instance.CheckHitObject( schoolNamePulldownList[a], 0 ) )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 打順ボタンが押されたとき
	/// </summary>
	/// <param name="_characterNo">対象番号</param>
	public void ClickBattingOrderBtn( int _characterNo )
	{
		// Blocked during swap animations, scrolling, or while another layer is on top.
		if ( !IsButtonActive() )
		{
			return;
		}

		Debug.Log( _characterNo + "番の打順ボタンを押したとき" );

		//編集中でなければ編集開始する
		if ( editType != EDIT_TYPE.BATTING_ORDER )
		{
			//編集しようとしてた選手番号
			editCharacterNo = _characterNo;

			//置き換え先指定
			selectFrame.parent = characterDataPlates[editCharacterNo].GetBattingOrderAnchor();

			// Zeroing the local position puts the frame exactly on the chosen plate's batting
			// order anchor.
			selectFrame.SetLocalPosition( 0, 0, 0 );

			//選択フレーム表示
			selectFrame.gameObject.SetActive( true );

			// With this set, the next batting order click ends the edit: the same plate just
			// cancels, while another plate swaps name, bat, bat colour and position, so the whole
			// player moves to the other slot and both plates animate.
			editType = EDIT_TYPE.BATTING_ORDER;
		}
		//編集中だったら編集終了
		else
		{
			//相手のボタン編集終了ボタンでなければ
			if ( editCharacterNo != _characterNo )
			{
				//2人のデータ入れ替え
				{
					//打者のデータを一度退避
					characterDataTemp.Copy( characterDataPlates[editCharacterNo].GetCharacterData() );

					//デスティネーションに供給元データを供給
					characterDataPlates[editCharacterNo].UpdateCharacterData
						(
						characterDataPlates[_characterNo].GetCharacterData().name,
						characterDataPlates[_characterNo].GetCharacterData().batNo,
						characterDataPlates[_characterNo].GetCharacterData().batColor,
						characterDataPlates[_characterNo].GetCharacterData().positionType
						);

					//供給元に退避したデータを供給
					characterDataPlates[_characterNo].UpdateCharacterData
						(
						characterDataTemp.name,
						characterDataTemp.batNo,
						characterDataTemp.batColor,
						characterDataTemp.positionType
						);
				}

				//当編集中のオブジェクトの場所取得
				CalcManager.mCalcFloat = characterDataPlates[editCharacterNo].transform.localPosition.y;

				//編集するオブジェクトに編集しようとしたオブジェクトの位置をフォーカス
				iTween.MoveFrom( characterDataPlates[editCharacterNo].gameObject, iTween.Hash
					(
						iTween.PARAM_LIST.IS_LOCAL, true,
						iTween.PARAM_LIST.Y, characterDataPlates[_characterNo].transform.localPosition.y,
						iTween.PARAM_LIST.TIME, 0.75f,
						iTween.PARAM_LIST.CALL_END_METHOD, new System.Action( () => { FinishReplaceAnimation(); } ),
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart,
						iTween.PARAM_LIST.DELAY, 0.2f
					) );

				//編集しようとしたオブジェクトのオブジェクトに編集オブジェクトの位置をフォーカス
				iTween.MoveFrom( characterDataPlates[_characterNo].gameObject, iTween.Hash
					(
						iTween.PARAM_LIST.IS_LOCAL, true,
						iTween.PARAM_LIST.Y, CalcManager.mCalcFloat,
						iTween.PARAM_LIST.TIME, 0.75f,
						iTween.PARAM_LIST.CALL_END_METHOD, new System.Action( () => { FinishReplaceAnimation(); } ),
						iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuart,
						iTween.PARAM_LIST.DELAY, 0.2f
					) );

				//アニメーションが終了するまで操作不可状態に
				isReplaceAnimation = 2;
			}

			//フレームを非表示に
			selectFrame.gameObject.SetActive( false );

			//編集終了
			editType = EDIT_TYPE.NONE;
		}

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// 置き換えアニメーション終了時
	/// </summary>
	public void FinishReplaceAnimation()
	{
		// Each of the two swap tweens calls this when done, so the counter goes 2, 1, 0; the
		// tweens use MoveFrom, starting each plate at the other's y and easing back to its own
		// after 0.2 s over 0.75 s.
		isReplaceAnimation--;
	}

	/// <summary>
	/// ポジションボタンが押されたとき
	/// </summary>
	/// <param name="_characterNo">対象番号</param>
	public void ClickPositionTypeBtn( int _characterNo )
	{
		if ( !IsButtonActive() )
		{
			return;
		}

		// Unlike the batting order swap, only positionType is exchanged and there is no animation,
		// so the swap counter is untouched.
		Debug.Log( _characterNo + "番の守備ボタンを押したとき" );

		//編集中でなければ編集開始する
		if ( editType != EDIT_TYPE.POSITION_TYPE )
		{
			//編集しようとしてた選手番号
			editCharacterNo = _characterNo;

			//置き換え先指定
			selectFrame.parent = characterDataPlates[editCharacterNo].GetPositionTypeAnchor();
			selectFrame.SetLocalPosition( 0, 0, 0 );

			//選択フレーム表示
			selectFrame.gameObject.SetActive( true );

			// A first click here also replaces any pending batting order selection, since editType
			// can hold only one edit.
			editType = EDIT_TYPE.POSITION_TYPE;
		}
		//編集中だったら編集終了
		else
		{
			//ポジション入れ替え
			characterDataTemp.positionType = characterDataPlates[editCharacterNo].GetCharacterData().positionType;
			// The first plate's position is parked in characterDataTemp before being overwritten;
			// clicking the same plate twice exchanges the value with itself and changes nothing.
			characterDataPlates[editCharacterNo].UpdatePositionType( characterDataPlates[_characterNo].GetCharacterData().positionType );
			characterDataPlates[_characterNo].UpdatePositionType( characterDataTemp.positionType );

			//フレームを非表示に
			selectFrame.gameObject.SetActive( false );

			//編集終了
			editType = EDIT_TYPE.NONE;
		}

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// バットボタンが押されたとき
	/// </summary>
	/// <param name="_characterNo">バット設定キャラNo</param>
	public void ClickBatBtn( int _characterNo )
	{
		if ( !IsButtonActive() )
		{
			return;
		}

		Debug.Log( _characterNo + "番のバットボタンを押したとき" );

		// Records the plate, lists the bats in use, seeds bat select with this plate's bat, then
		// leaves with editType BAT so SchoolDataSettings writes the result back into plate
		// editCharacterNo.
		PlayerPrefs.SetInt( PREF_CHANGE_BAT_OR_UNIFORM, 1 );

		//編集しようとしてた選手番号
		editCharacterNo = _characterNo;

		//使用しているバットNoとバットカラーのリストを作成
		{
			//バットリスト全消し
			GameSaveData.ResetBatUseNumList();

			//バットリストを作成
			for ( int a = 0; a < 4; a++ )
			{
				//選択できないように、使用しているバットに加える
				for ( int i = 0; i < 9; i++ )
				{
					// Covers four schools with nine players each; the school being edited
					// contributes its working plates, so unsaved bat changes count as in use.
					if ( a == schoolNo )
					{
						GameSaveData.SetBatUseNumList(
							a,
							characterDataPlates[i].GetCharacterData().batNo,
							characterDataPlates[i].GetCharacterData().batColor
							);
					}
					else
					{
						// Other schools contribute their stored bat number and colour.
						GameSaveData.SetBatUseNumList(
							a,
							SchoolData.GetCharacterBatNo( a, i, SchoolData.DataType.OWN ),
							SchoolData.GetCharacterBatColor( a, i, SchoolData.DataType.OWN )
							);
					}
				}
			}
		}

		//選択バットデータ更新
		GameSaveData.SetSchoolEditSelectBatData( characterDataPlates[_characterNo].GetCharacterData().batNo, (GameSaveData.BAT_COLOR_TYPE)characterDataPlates[_characterNo].GetCharacterData().batColor );

		//編集中ステスにする
		editType = EDIT_TYPE.BAT;

		//バット選択シーンへ
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.BAT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0 );

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// Plate callback when a name edit begins; it drops any pending swap by resetting editType and
	/// hiding the frame.
	/// </summary>
	public void StartEditCharacterName( int _characterNo )
	{
		if ( !IsButtonActive() )
		{
			return;
		}

		Debug.Log( _characterNo + "番の名前を編集" );

		editCharacterNo = _characterNo;

		//フレームを非表示に
		editType = EDIT_TYPE.NONE;
		selectFrame.gameObject.SetActive( false );

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// キャラの名前を編集不可
	/// </summary>
	public void DontEditCharacterName( int _characterNo )
	{
        // Taps that are part of a scroll are ignored; otherwise a dialog explains the lock when
        // the school is in the national expedition or a tournament, both with the same message.
        if (scrollManager.IsScrollMove())
        {
            return;
        }

        //ナショナル遠征で使っているなら
        if ( SchoolData.IsUseNationalExpedition( SchoolData.GetSelectSchoolNo( 2 ), SchoolData.DataType.OWN ) )
        {
            SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "選手名を変更できません" );

            //共通ボタンSE再生
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
        }
        //トーナメントに参加している
        else if ( SchoolData.IsUseTournament( SchoolData.GetSelectSchoolNo( 2 ), SchoolData.DataType.OWN ) )
        {
            SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "選手名を変更できません" );

            //共通ボタンSE再生
            SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
        }
    }

	/// <summary>
	/// 学校名を編集不可
	/// </summary>
	public void DontEditSchoolName()
	{
		// Same checks and messages as DontEditCharacterName, but for the school name; it is
		// reached through the input field's open-cancel and the pulldown open button.
		if ( scrollManager.IsScrollMove() )
		{
			return;
		}

		//ナショナル遠征で使っているなら
		if ( SchoolData.IsUseNationalExpedition( SchoolData.GetSelectSchoolNo( 2 ), SchoolData.DataType.OWN ) )
		{
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "学校名を変更できません" );

			//共通ボタンSE再生
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
		}

		//トーナメントに参加している
		else if ( SchoolData.IsUseTournament( SchoolData.GetSelectSchoolNo( 2 ), SchoolData.DataType.OWN ) )
		{
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "イベント参加中のため" + System.Environment.NewLine + "学校名を変更できません" );

			//共通ボタンSE再生
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
		}
	}

	/// <summary>
	/// 球種パラメータ設定ボタンが押されたとき
	/// </summary>
	public void ClickPitchTypeParamBtn()
	{
		if ( !IsButtonActive() )
		{
			return;
		}

		// The panel gets the working array and returns its result through
		// ClosePitchTypeParamsSetting; stored data is only updated by ClickDecisionBtn.
		pitchTypeParamsSetting.Open( pitchTypeParams, ClosePitchTypeParamsSetting );

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// 球種パラメータを閉じたとき
	/// </summary>
	/// <param name="_pichTypeParams"></param>
	public void ClosePitchTypeParamsSetting( int[] _pichTypeParams )
	{
		// Copies into the five-entry working array; CopyTo throws if the returned array is longer.
		_pichTypeParams.CopyTo( pitchTypeParams, 0 );
	}

	/// <summary>
	/// ボタンを押せる静的
	/// </summary>
	/// <returns></returns>
	bool IsButtonActive()
	{
		//アニメーションしていないか・アクティブ状態か・スクロール中か
		return ( isReplaceAnimation == 0 && IsActive() && !scrollManager.IsScrollMove() );
	}

	/// <summary>
	/// ヘルプボタンが押されたとき
	/// </summary>
	public void ClickHelpBtn()
	{
		if ( !IsActive() )
		{
			return;
		}

		SingletonCustom<Scene_Help>.Instance.ShowHelp( Scene_Help.HelpType.SCHOOL_EDIT_MODE, null, false );

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// もどるボタンが押されたとき
	/// </summary>
	public void ClickReturnBtn()
	{
		if ( !IsActive() )
		{
			return;
		}

		//データ編集されたかチェック
		if ( CheckEditSchoolData() )
		{
			// The two buttons map in order to OkReturnScene and CnacelReturnScene; choosing いいえ
			// closes the dialog and leaves the screen as it is.
			SingletonCustom<DM>.Instance.OpenDialog( DM.PARAM_LIST.DIALOG_TEXT, "編集した内容が" + System.Environment.NewLine + "反映されませんが" + System.Environment.NewLine + "よろしいですか？", DM.PARAM_LIST.BUTTON_TEXT, DM.List( new string[] { "はい", "いいえ" } ), DM.PARAM_LIST.CALL_BACK, DM.List( new System.Action[] { OkReturnScene, CnacelReturnScene } ) );
		}
		else
		{
			// With nothing changed, the screen leaves at once.
			ReturnScene();
		}

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// シーンを戻す(ダイアログで確認で「はい」を押したとき)
	/// </summary>
	void OkReturnScene()
	{
		ReturnScene();
	}

	/// <summary>
	/// シーンを戻さない(ダイアログで確認で「いいえ」を押したとき)
	/// </summary>
	void CnacelReturnScene()
	{

	}

	/// <summary>
	/// 決定ボタンが押されたとき
	/// </summary>
	public void ClickDecisionBtn()
	{
		if ( !IsActive() )
		{
			return;
		}

        // The saved name joins the input part and the type text, the same form CheckEditSchoolData
        // compares against the stored NORMAL name.
        SchoolData.SetSchoolName( schoolNo, schoolName.Text + ((TMPro.TMP_Text)schoolTypeText).text, SchoolData.DataType.OWN, false );        //選択高校名更新
        SchoolData.SetUniformNo( schoolNo, uniformNo, SchoolData.DataType.OWN, false );                                                                       //選択高校のユニフォームNo更新

		//キャラデータ更新
		for ( int a = 0; a < characterDataPlates.Length; a++ )
		{
			// Plate index a is the batting slot, so a swapped order is saved by writing each plate
			// back in sequence.
			SchoolData.SetCharacterData
				(
				schoolNo,
				a,
				characterDataPlates[a].GetCharacterData().name,
				characterDataPlates[a].GetCharacterData().batNo,
				characterDataPlates[a].GetCharacterData().batColor,
				characterDataPlates[a].GetCharacterData().positionType,
				SchoolData.DataType.OWN,
				false
				);
		}

		//球種パラメータ更新
		SchoolData.SetPitchTypeParams( schoolNo, pitchTypeParams, SchoolData.DataType.OWN, false );

		//学校データ保存
		PlayerPrefs.Save();

		//学校編集中フラグ解除
		GameSaveData.SetEditSchoolData( false );

		//学校編集一覧から来たとき
		if ( prevSceneType == SceneManager.SceneType.SCHOOL_EDIT_SELECT )
		{
			// The destination follows prevSceneType, which is recorded only on a fresh load, so a
			// detour through bat or uniform select does not change where saving returns to.
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		}
		//ネット対戦から来たとき
		else if ( prevSceneType == SceneManager.SceneType.ONLINE_BATTLE )
		{
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		}
		else
		{
			//スタートシーンならスタートへ
			AdManager.Instance.ShowNativeAd( AdManager.AD_TIMING.SCHOOL_EDIT, true );
			// For any other origin, a native ad is shown and StartCallBack moves on to the main
			// game once loading reports back.
			AdManager.Instance.NativeLoadStart( StartCallBack );
		}

		//共通ボタンSE再生
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1, 1, 0 );
	}

	/// <summary>
	/// 編集した学校データかチェック
	/// </summary>
	/// <returns></returns>
	bool CheckEditSchoolData()
	{
        //学校名確認
        if ( schoolName.Text + ((TMPro.TMP_Text)schoolTypeText).text != SchoolData.GetSchoolName( schoolNo, SchoolData.SchoolNameType.NORMAL, SchoolData.DataType.OWN ) )
		{
			// Checks return at the first difference, in order: name, uniform, the nine characters,
			// then pitch parameters.
			Debug.Log( "学校名編集" );

			return true;
		}

		//ユニフォームNo確認
		if ( uniformNo != SchoolData.GetUniformNo( schoolNo, SchoolData.DataType.OWN ) )
		{
			Debug.Log( "ユニフォーム編集" );

			return true;
		}

		//キャラデータ確認
		for ( int a = 0; a < characterDataPlates.Length; a++ )
		{
			// EqualsValue compares stored character a with the data on plate a, so a swap counts
			// as an edit.
			if ( !SchoolData.GetCharacters( schoolNo, SchoolData.DataType.OWN )[a].EqualsValue( characterDataPlates[a].GetCharacterData() ) )
			{
				Debug.Log( "選手データ編集[" + a + "] : " );

				return true;
			}
		}

		//球種パラメータを確認
		for ( int a = 0; a < SchoolData.GetPitcher( schoolNo, SchoolData.DataType.OWN ).pitchTypeParams.Length; a++ )
		{
			// The bound is the stored array's length, compared entry by entry with the five-entry
			// working array.
			if ( SchoolData.GetPitcher( schoolNo, SchoolData.DataType.OWN ).pitchTypeParams[a] != pitchTypeParams[a] )
			{
				Debug.Log( "球種編集[" + a + "]" );

				return true;
			}
		}

		// False only when every checked value matches the stored data.
		return false;
	}

	/// <summary>
	/// シーンを戻す
	/// </summary>
	void ReturnScene()
	{
		// The destination here follows the main game mode, not prevSceneType; when neither mode
		// matches, no scene change is requested, but the editing flag is still cleared.
		if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.SCHOOL_EDIT ) )
		{
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		}
		else if ( GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.NETWORK ) )
		{
			SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
		}

		//学校編集中フラグ解除
		GameSaveData.SetEditSchoolData( false );
	}

	/// <summary>
	/// Runs when the native ad load calls back, hiding the loading text before starting the main
	/// game.
	/// </summary>
	void StartCallBack()
	{
		SingletonCustom<SceneManager>.Instance.HideLoadingText();
		SingletonCustom<SceneManager>.Instance.NextScene( SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false, 0.0f );
	}
}
