/*
 * Opens a touch-screen keyboard when the field is tapped and writes the confirmed text back into a
 * TextMeshPro label. Only one field owns the keyboard at a time, through the shared static
 * mKeyboardField and mKeyboard. Each field's Update returns early unless it is that owner. The
 * owner then ends input on the global disable flag, on Done, or when the keyboard is no longer
 * visible. Confirmed text is checked for unusable characters before OnInputComplete is raised.
 */
using UnityEngine;

/// <summary>
/// 文字入力フィールド(タップでキーボードを開き、キーボードの確定で入力完了)
/// </summary>
public class InputFieldCustom : MonoBehaviour
{
	// 全ての入力フィールドを使用不可にする(入力中なら中止)
	public static bool AllDisableFlg;
	// キーボードを開いている入力フィールド(キーボードは1つ)
	private static InputFieldCustom mKeyboardField;
	// 開いているキーボード
	private static TouchScreenKeyboard mKeyboard;

	// 表示テキスト
	[SerializeField, HeaderAttribute("テキスト")]
	private TMPro.TextMeshPro mText;

	// 入力開始時
	public System.Action OnInputStart;
	// 入力完了時(入力された文字)
	public System.Action<string> OnInputComplete;
	// 使用不可の時にタップされた
	public System.Action OnInputOpenCancel;

	// この入力フィールドを使用不可にする
	public bool DisableFlg { get; set; }
	// 最後の入力に使用できない文字(絵文字、特殊な記号等)が含まれていたか
	public bool IsCanNotUseCharcterIncude { get; private set; }

	// 入力されている文字
	public string Text
	{
		get { return mText.text; }
		set { mText.text = value; }
	}

	void Update()
	{
		// Opening the keyboard from another field moves ownership, so the previous field stops
		// polling without any callback.
		if( mKeyboardField != this )
		{
			return;
		}
		// 入力中の中止
		if( AllDisableFlg )
		{
			// Aborting on AllDisableFlg raises neither OnInputComplete nor OnInputOpenCancel, and
			// Text keeps its old value.
			mKeyboard.active = false;
			mKeyboardField = null;
		}
		// キーボードで文字を確定した
		else if( mKeyboard.status == TouchScreenKeyboard.Status.Done )
		{
			KeyboardDone( mKeyboard.text );
		}
		// キーボードが閉じられた(キャンセル)
		else if( mKeyboard.status != TouchScreenKeyboard.Status.Visible )
		{
			// Any other status, such as Canceled or LostFocus, drops ownership and leaves Text
			// unchanged.
			mKeyboardField = null;
		}
	}

	/// <summary>
	/// 入力フィールドがタップされた
	/// </summary>
	public void ClickInputField()
	{
		if( AllDisableFlg )
		{
			return;
		}
		if( DisableFlg )
		{
			if( OnInputOpenCancel != null )
			{
				OnInputOpenCancel();
			}
			return;
		}
		OpenKeyboard();
	}

	/// <summary>
	/// キーボードを開いて入力開始
	/// </summary>
	public void OpenKeyboard()
	{
		if( AllDisableFlg || DisableFlg )
		{
			return;
		}
		mKeyboardField = this;
		// The keyboard opens with the field's current text already filled in.
		mKeyboard = TouchScreenKeyboard.Open( Text );
		if( OnInputStart != null )
		{
			OnInputStart();
		}
	}

	/// <summary>
	/// キーボードで文字を確定した
	/// </summary>
	void KeyboardDone( string _text )
	{
		mKeyboardField = null;
		// The text is stored even when it contains unusable characters; callers read
		// IsCanNotUseCharcterIncude to reject it.
		IsCanNotUseCharcterIncude = IncludeCanNotUseCharacter( _text );
		Text = _text;
		if( OnInputComplete != null )
		{
			OnInputComplete( _text );
		}
	}

	/// <summary>
	/// 空白文字(全角含む)だけか
	/// </summary>
	public bool CheckBlankOnly( string _text )
	{
		return string.IsNullOrWhiteSpace( _text );
	}

	// 使用できない文字(絵文字、特殊な記号、制御文字等)が含まれているか
	static bool IncludeCanNotUseCharacter( string _text )
	{
		foreach( char c in _text )
		{
			switch( char.GetUnicodeCategory( c ) )
			{
			// Surrogate matches each half of a pair, so any character outside the Basic
			// Multilingual Plane, including most emoji, counts as unusable.
			case System.Globalization.UnicodeCategory.Surrogate:
			case System.Globalization.UnicodeCategory.OtherSymbol:
			case System.Globalization.UnicodeCategory.PrivateUse:
			case System.Globalization.UnicodeCategory.Control:
			case System.Globalization.UnicodeCategory.Format:
				return true;
			}
		}
		return false;
	}
}
