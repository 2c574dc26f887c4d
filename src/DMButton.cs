/*
 * Wraps a text mesh and sliced texture as a button: SetButtonData sets its label and callback, and
 * ClickButton later calls that callback with a number parsed from the object's name.
 */
using UnityEngine;

public class DMButton : MonoBehaviour
{
	public delegate bool ButtonCallBack(int _no);
	public static readonly float DEF_CHAR_SIZE = 7f;
	public TextMesh mText;
	public tk2dSlicedController mTexture;

	// クリックしてたらクリックできないように
	bool mIsClick;
	ButtonCallBack mCallBack;
	Vector2 mDefDimensions;


	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		mDefDimensions = mTexture.Dimensions;
	}

	/// <summary>
	/// ボタンの初期化に使用
	/// </summary>
	public void SetButtonData(string _text, float _charSize, ButtonCallBack _callBack)
	{
		SetButtonText(_text, _charSize);
		mCallBack = _callBack;
	}

	/// <summary>
	/// ボタンを押した時
	/// </summary>
	public void ClickButton()
	{
		if(!mIsClick)
		{
			// The name must be the base name followed by digits (base name plus "3" gives 3);
			// anything else makes int.Parse throw.
			int _no = int.Parse(gameObject.name.Replace(DM.BUTTON_BASE_NAME, string.Empty));
			// Once the callback returns true, later clicks are ignored, since nothing resets the
			// flag.
			mIsClick = mCallBack(_no);
		}
	}

	/// <summary>
	/// テキストの変更
	/// </summary>
	public void SetButtonText(string _text, float _charSize)
	{
		mText.characterSize = _charSize;
		mText.text = _text;
	}

	/// <summary>
	/// 横幅の取得
	/// </summary>
	public float GetWidth()
	{
		return mTexture.DimensionsX;
	}

	/// <summary>
	/// サイズの取得
	/// </summary>
	public Vector2 GetSize()
	{
		return mTexture.Dimensions;
	}
}
