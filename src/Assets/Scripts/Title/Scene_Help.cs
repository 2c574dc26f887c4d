/*
 * Shows a titled help panel over the current scene and hands control back through a close
 * callback. ShowHelp can skip panels already seen, using a PlayerPrefs flag stored per help type.
 * While open, LayerEnd is registered as the SceneManager's top layer close callback, so the back
 * key and the close button both end in Close. Close tells the SceneManager the layer is done and
 * then runs the caller's callback. On a scene change, only CloseComplete is needed, to hide the
 * panel.
 */
using UnityEngine;

/// <summary>
/// ヘルプ画面(どのシーンからも上に重ねて表示する)
/// </summary>
public class Scene_Help : SingletonCustom<Scene_Help>
{
	// ヘルプの種類
	public enum HelpType
	{
		/// <summary>
		/// ShowHelp indexes HELP_TITLE by the numeric value of these members, so their order must
		/// match that array; adding a member without a title makes ShowHelp throw.
		/// </summary>
		ALL,				// 全体
		MODE_DESC,			// モード説明
		PLAY_DESC,			// 遊び方
		SCHOOL_EDIT_MODE,	// 学校編集
	}

	// 表示済み保存キー(後ろにヘルプの種類が付く)
	private const string PREF_HELP_SHOWN = "PREF_HELP_SHOWN_";
	// 見出し
	private static readonly string[] HELP_TITLE = {
		"ヘルプ",
		"モード説明",
		"遊び方",
		"学校編集",
	};

	// ヘルプ画面のルート
	[SerializeField,HeaderAttribute("ヘルプ画面")]
	private GameObject mHelpRoot = null;
	// 見出し
	[SerializeField,HeaderAttribute("見出し")]
	private TextMesh mTitleText = null;

	// 開いているか
	private bool mIsOpen;
	// 閉じた時の処理
	private System.Action mCallBackClose;

	void Awake()
	{
		SetVisible( false );
	}

	/// <summary>
	/// ヘルプを表示
	/// </summary>
	/// <param name="_type">ヘルプの種類</param>
	/// <param name="_callBackClose">閉じた時の処理</param>
	/// <param name="_firstTimeOnly">true:まだ見ていない時だけ表示(見ていたらすぐ閉じた時の処理)</param>
	public void ShowHelp( HelpType _type, System.Action _callBackClose, bool _firstTimeOnly )
	{
		if( mIsOpen )
		{
			return;
		}

		// The key includes the enum name, e.g. PREF_HELP_SHOWN_PLAY_DESC, so renaming a member
		// makes that help count as unseen. When the help was already seen, the callback runs at
		// once and nothing opens.
		if( _firstTimeOnly && PlayerPrefs.GetInt( PREF_HELP_SHOWN + _type.ToString(), 0 ) != 0 )
		{
			if( _callBackClose != null )
			{
				_callBackClose();
			}
			return;
		}
		// The flag is written even when _firstTimeOnly is false, so any display marks the help as
		// seen for later first-time-only requests.
		PlayerPrefs.SetInt( PREF_HELP_SHOWN + _type.ToString(), 1 );
		PlayerPrefs.Save();

		mCallBackClose = _callBackClose;
		mTitleText.text = HELP_TITLE[ (int)_type ];
		SetVisible( true );
		mIsOpen = true;
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
	}

	// 開いているか
	public bool IsOpen()
	{
		return mIsOpen;
	}

	// 閉じるボタン
	public void ClickCloseBtn()
	{
		if( !IsActive() )
		{
			return;
		}
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
		Close();
	}

	// バックキー
	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		Close();
	}

	// 一番上のレイヤーか
	bool IsActive()
	{
		// Delegates compare equal when target and method match, so this is true only while this
		// panel's LayerEnd is the top registered callback; clicks made while another layer sits
		// above it are ignored.
		return mIsOpen && SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	// 閉じてレイヤーを戻し、閉じた時の処理を呼ぶ
	void Close()
	{
		// The callback is copied first because CloseComplete clears mCallBackClose. It runs last,
		// when mIsOpen is already false, so the callback may open the help again.
		System.Action callBack = mCallBackClose;
		CloseComplete();
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		if( callBack != null )
		{
			callBack();
		}
	}

	// 閉じる(シーン切り替え時はレイヤーごと消されるのでここでは表示だけ閉じる)
	public void CloseComplete()
	{
		mIsOpen = false;
		mCallBackClose = null;
		SetVisible( false );
	}

	// 表示切替
	void SetVisible( bool _visible )
	{
		mHelpRoot.SetActive( _visible );
		mTitleText.gameObject.SetActive( _visible );
	}
}
