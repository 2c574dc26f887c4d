/*
 * Drives one reusable dialog. OpenDialog reads key/value pairs from its arguments, then fills in
 * the text and frame size. It also fills a pool of buttons cloned from a hidden prefab and lays
 * them out centered in one row. LayerEnd is registered with SceneManager once per opening. A press
 * goes through ButtonCallBack and PushButton, which close the dialog before running the chosen
 * action. DialogClose reports the close to SceneManager. Awake must run first, because it records
 * the frame size OpenDialog falls back to.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 汎用ダイアログ管理
/// OpenDialog( DM.PARAM_LIST.DIALOG_TEXT , "文字" , DM.PARAM_LIST.BUTTON_TEXT , DM.List( "はい" , "いいえ" ) , ... ) のようにキーと値を交互に渡す
/// </summary>
public class DM : SingletonCustom<DM>
{
	// パラメータのキー
	public enum PARAM_LIST
	{
		DIALOG_TEXT,		// 本文(string)
		CHAR_SIZE,			// 本文の文字サイズ(float)
		BUTTON_TEXT,		// ボタンの文字(DM.List)
		CALL_BACK,			// ボタンを押した時の処理(System.Action または DM.List)
		BUTTON_CHAR_SIZE,	// ボタンの文字サイズ(float)
		SHOW_BACK_FADE,		// 背景を暗くするか(bool)
		DIALOG_SIZE_W,		// ダイアログの横幅(float)
		DIALOG_SIZE_H,		// ダイアログの縦幅(float)
	}

	// ボタンのオブジェクト名(後ろに番号が付く)
	public static readonly string BUTTON_BASE_NAME = "DMButton_";
	// 本文の標準文字サイズ
	public static readonly float DEF_CHAR_SIZE = 7f;
	// ボタンの間隔
	private const float BUTTON_SPACE = 30f;

	// 本文
	[SerializeField,HeaderAttribute("本文")]
	private TextMesh mDialogText = null;
	// ダイアログの枠
	[SerializeField,HeaderAttribute("ダイアログ枠")]
	private tk2dSlicedSprite mDialogFrame = null;
	// 背景フェード
	[SerializeField,HeaderAttribute("背景フェード")]
	private GameObject mBackFade = null;
	// ボタンのプレハブ
	[SerializeField,HeaderAttribute("ボタン")]
	private DMButton mButtonPrefab = null;

	// 作成したボタン
	private List<DMButton> mButtonList = new List<DMButton>();
	// 表示中のボタンの処理
	private System.Action[] mCallBack = new System.Action[0];
	// 表示中のボタン数
	private int mButtonNum;
	// 開いているか
	private bool mIsOpen;
	// ダイアログ枠の標準サイズ
	private Vector2 mDefDialogSize;

	// 値をまとめる(ボタンの文字など)
	public static T[] List<T>( params T[] _list )
	{
		return _list;
	}

	// 処理をまとめる(メソッド名をそのまま渡せるように)
	public static System.Action[] List( params System.Action[] _list )
	{
		return _list;
	}

	void Awake()
	{
		// The frame's size at startup is the default used when DIALOG_SIZE_W or DIALOG_SIZE_H is
		// not given.
		mDefDialogSize = mDialogFrame.dimensions;
		// The prefab stays inactive as a template; each clone is activated on its own.
		mButtonPrefab.gameObject.SetActive( false );
		SetVisible( false );
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public void OpenDialog( params object[] _params )
	{
		string text = string.Empty;
		float charSize = DEF_CHAR_SIZE;
		string[] buttonText = null;
		System.Action[] callBack = null;
		float buttonCharSize = DMButton.DEF_CHAR_SIZE;
		bool showBackFade = false;
		Vector2 size = mDefDialogSize;

		// Pairs are read in order, so a later repeat of a key wins. A trailing key with no value
		// is skipped. A value of the wrong type throws in the cast or conversion.
		for( int i = 0; i + 1 < _params.Length; i += 2 )
		{
			object value = _params[ i + 1 ];
			switch( (PARAM_LIST)_params[ i ] )
			{
			case PARAM_LIST.DIALOG_TEXT:		text = (string)value;								break;
			case PARAM_LIST.CHAR_SIZE:			charSize = System.Convert.ToSingle( value );		break;
			case PARAM_LIST.BUTTON_TEXT:		buttonText = (string[])value;						break;
			case PARAM_LIST.CALL_BACK:
				// A single System.Action is wrapped in a one-element array, so both forms are
				// accepted.
				callBack = value as System.Action[];
				if( callBack == null )
				{
					callBack = new System.Action[]{ (System.Action)value };
				}
				break;
			case PARAM_LIST.BUTTON_CHAR_SIZE:	buttonCharSize = System.Convert.ToSingle( value );	break;
			case PARAM_LIST.SHOW_BACK_FADE:		showBackFade = (bool)value;							break;
			case PARAM_LIST.DIALOG_SIZE_W:		size.x = System.Convert.ToSingle( value );			break;
			case PARAM_LIST.DIALOG_SIZE_H:		size.y = System.Convert.ToSingle( value );			break;
			}
		}

		// ボタンの文字が無い場合は処理の数(無ければ1つ)
		if( buttonText == null )
		{
			// Without button texts, zero or one action gives a single OK button. Two or more
			// actions give the two buttons はい and いいえ, so a third action gets no button.
			int num = ( callBack != null && callBack.Length > 1 ) ? callBack.Length : 1;
			buttonText = ( num == 1 ) ? new string[]{ "OK" } : new string[]{ "はい", "いいえ" };
		}
		mButtonNum = buttonText.Length;
		mCallBack = new System.Action[ mButtonNum ];
		if( callBack != null )
		{
			// Actions beyond the button count are dropped, and a button with no action just closes
			// the dialog.
			for( int i = 0; i < mButtonNum && i < callBack.Length; i++ )
			{
				mCallBack[ i ] = callBack[ i ];
			}
		}

		// 本文
		mDialogText.text = text;
		mDialogText.characterSize = charSize;
		mDialogFrame.dimensions = size;

		// ボタン作成
		while( mButtonList.Count < mButtonNum )
		{
			// Buttons are only added here, never destroyed, so the pool grows to the largest count
			// requested and later dialogs reuse it.
			GameObject obj = Instantiate( mButtonPrefab.gameObject );
			obj.transform.SetParent( mButtonPrefab.transform.parent, false );
			obj.name = BUTTON_BASE_NAME + mButtonList.Count;
			obj.SetActive( true );
			mButtonList.Add( obj.GetComponent<DMButton>() );
		}
		for( int i = 0; i < mButtonNum; i++ )
		{
			mButtonList[ i ].SetButtonData( buttonText[ i ], buttonCharSize, ButtonCallBack );
		}

		// 横に並べる
		float width = 0.0f;
		for( int i = 0; i < mButtonNum; i++ )
		{
			// Example: widths 100 and 80 give 100 + 30 + 80 = 210. So x starts at -105, and the
			// centres land at -55 and 65, spanning -105 to 105.
			width += mButtonList[ i ].GetWidth() + ( i > 0 ? BUTTON_SPACE : 0.0f );
		}
		float x = -width * 0.5f;
		for( int i = 0; i < mButtonNum; i++ )
		{
			mButtonList[ i ].transform.SetLocalPositionX( x + mButtonList[ i ].GetWidth() * 0.5f );
			x += mButtonList[ i ].GetWidth() + BUTTON_SPACE;
		}

		// 開いていなければレイヤー登録
		if( !mIsOpen )
		{
			// Reopening while already open replaces the content but does not register a second
			// close callback.
			SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
		}
		mIsOpen = true;
		SetVisible( true );
		// SetVisible always hides the fade, so the fade is set only after that call.
		mBackFade.SetActive( showBackFade );
	}

	// 開いているか
	public bool IsOpen()
	{
		return mIsOpen;
	}

	// ダイアログを閉じる
	public void DialogClose( SceneManager.LayerCloseType _closeType )
	{
		if( !mIsOpen )
		{
			return;
		}
		mIsOpen = false;
		SetVisible( false );
		// DialogClose ignores _closeType. The early return keeps CloseComplete from being reported
		// twice for one opening.
		SingletonCustom<SceneManager>.Instance.CloseComplete();
	}

	// ボタンが押された時(閉じたダイアログのボタンは反応しないので、使い回せるようにボタンはロックしない)
	bool ButtonCallBack( int _no )
	{
		// Presses after closing, or on pooled buttons past the current count, are ignored; the
		// method always returns false.
		if( mIsOpen && _no < mButtonNum )
		{
			SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
			PushButton( _no, SceneManager.LayerCloseType.NORMAL );
		}
		return false;
	}

	// 閉じてから押したボタンの処理を呼ぶ(処理の中で次のダイアログを開けるように)
	void PushButton( int _no, SceneManager.LayerCloseType _closeType )
	{
		System.Action callBack = mCallBack[ _no ];
		DialogClose( _closeType );
		if( callBack != null )
		{
			callBack();
		}
	}

	// バックキー ボタンが1つならそのボタン、複数ならどれかが押されるまで開いたまま
	void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		if( mButtonNum == 1 )
		{
			PushButton( 0, _closeType );
		}
	}

	// 表示切替
	void SetVisible( bool _visible )
	{
		mDialogText.gameObject.SetActive( _visible );
		mDialogFrame.gameObject.SetActive( _visible );
		mBackFade.SetActive( false );
		for( int i = 0; i < mButtonList.Count; i++ )
		{
			// Pooled buttons past the current count stay hidden.
			mButtonList[ i ].gameObject.SetActive( _visible && i < mButtonNum );
		}
	}
}
