/*
 * Shows queued messages one at a time. ShowToast appends to a list and, if the list was empty,
 * sets the text and starts fading in. Update fades the background alpha up to FADE_ALPHA, holds it
 * for FADE_INTERVAL, fades it out, then drops the finished message and starts the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ToastManager : SingletonCustom<ToastManager>
{
	enum FADE_STATE
	{
		IN,
		OUT,
	}

	FADE_STATE mFadeState;
	public float FADE_TIME;
	public float FADE_ALPHA;
	public float FADE_INTERVAL;

	public SpriteRenderer mBackFade;
	public TextMesh mToastText;
	Color mColor;

	List<string> mTextList;

	float mFadeTime;
	float mIntervalTime;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		mTextList = new List<string>();
		mColor = mBackFade.color;
		mIntervalTime = 0f;
	}

	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update()
	{
		mIntervalTime -= Time.deltaTime;
		if(mTextList.Count <= 0 ||	// リスト内に入っていない
			mIntervalTime > 0f)		// 待機中
		{
			return;
		}

		mFadeTime += Time.deltaTime;
		switch(mFadeState)
		{
		case FADE_STATE.IN:
			// Alpha is recomputed from mFadeTime every frame, so the rescale at the end of Update
			// never compounds.
			mColor.a = (mFadeTime / FADE_TIME) * FADE_ALPHA;
			if(mFadeTime >= FADE_TIME)
			{
				mFadeTime = 0f;
				mColor.a = (float)FADE_ALPHA;
				mFadeState = FADE_STATE.OUT;
				mIntervalTime = FADE_INTERVAL;
			}
			break;
		case FADE_STATE.OUT:
			mColor.a = (1f - (mFadeTime / FADE_TIME)) * FADE_ALPHA;
			if(mFadeTime >= FADE_TIME)
			{
				mFadeTime = 0f;
				mColor.a = 0f;

				mTextList.RemoveAt(0);
				if(mTextList.Count > 0)
				{
					mFadeState = FADE_STATE.IN;
					mToastText.text = mTextList[0];
				}
			}
			break;
		}
		mBackFade.color = mColor;
		// Text alpha is stretched to the full range, so FADE_ALPHA 0.5 with the background at 0.25
		// gives the text 0.5.
		mColor.a = mColor.a / FADE_ALPHA;
		mToastText.color = mColor;
	}

	/// <summary>
	/// テキストの表示
	/// フェード中の場合はリストに追加するだけ
	/// </summary>
	public void ShowToast(string _text)
	{
		if(mTextList.Count <= 0)
		{
			mToastText.text = _text;
			mFadeState = FADE_STATE.IN;
		}
		mTextList.Add(_text);
	}
}
