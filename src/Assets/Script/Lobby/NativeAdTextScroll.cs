/*
 * Scrolls a title text horizontally when it is wider than its rect: after an initial delay it
 * moves left at SCROLL_SPEED and wraps around once fully past its start. Enabling the object or
 * changing the text resets the delay and puts the text back at the x captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeAdTextScroll : MonoBehaviour {

	[SerializeField, Header("タイトルテキスト")]
	private Text			mText = null;

	[SerializeField, Header("スクロール速度")]
	private float SCROLL_SPEED;

	[SerializeField, Header("初期遅延時間")]
	private float START_INTERVAL;

	private float	mTextLength;
	private float	mPosXDef;
	private float	mStartInterval;

	private string	mShowText;


	private void Awake()
	{
		//--- 初期の座標を取得
		mPosXDef = mText.rectTransform.localPosition.x;
	}

	private void OnEnable()
	{
		//--- 初期遅延時間を設定
		mStartInterval = START_INTERVAL;

		//--- 表示している文字
		mShowText = mText.text;

		//--- 位置を初期化
		mText.rectTransform.localPosition = new Vector3( 
			mPosXDef, 
			0f, 
			mText.rectTransform.localPosition.z );
	}

	// Update is called once per frame
	private void Update ()
	{
		// 文字が変わったら初期化
		if( mShowText != mText.text )
		{
			//--- 初期遅延時間を設定
			mStartInterval = START_INTERVAL;

			//--- 表示している文字
			mShowText = mText.text;

			//--- 位置を初期化
			mText.rectTransform.localPosition = new Vector3( 
				mPosXDef, 
				0f, 
				mText.rectTransform.localPosition.z );

			return;
		}


		// Text that fits inside its rect stays still.
		if( mText.preferredWidth < mText.rectTransform.rect.width )
		{
			return;
		}

		// 初期遅延時間が終わったらスクロールさせる
		if( mStartInterval >= 0f )
		{
			mStartInterval -= Time.deltaTime;
			return;
		}

		//--- 文章を移動
		mText.rectTransform.Translate( -SCROLL_SPEED * Time.deltaTime, 0f, 0f );

		// 一周したら初期位置
		if(mText.rectTransform.localPosition.x - mPosXDef <= -mText.preferredWidth )
		{
			// Reached once the text has moved left by its full preferred width, e.g. 300 units for
			// a 300-wide text; it then re-enters from the rect's right edge.
			mText.rectTransform.localPosition = new Vector3( 
				mText.rectTransform.rect.width, 
				0f, 
				mText.rectTransform.localPosition.z);
		}
	}
}
