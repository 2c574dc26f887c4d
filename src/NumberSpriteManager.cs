/*
 * Lays out a string as a row of cloned sprites, one per character, placed from this object's
 * position according to the anchor type. SetNumber reuses or regrows mSprite, computes the first
 * sprite's centre, then steps right by each sprite's width plus spacing. It saves the digit count
 * and scale that DigitsCorrection uses to shrink the row to a digit budget. The other methods act
 * on the sprites already in mSprite, so SetNumber must run first.
 */
using UnityEngine;

public class NumberSpriteManager : MonoBehaviour
{
	public enum ANCHOR_TYPE
	{
		LEFT = 0,
		RIGHT,
		CENTER,
	}

	/// <summary>
	/// MAX is not a font; SetNumber reads it as "keep the current mFontType". mFont is indexed by
	/// these values.
	/// </summary>
	public enum FONT_TYPE
	{
		NORMAL = 0,
		MAX,
	}

	[SerializeField]
	int DIGITS_NUM = -1;

	[SerializeField]
	Color FONT_COLOR = Color.white;

	public FONT_TYPE mFontType;
	public tk2dSpriteCollectionData[] mFont;
	public tk2dSpriteController mSpritePref;
	/// <summary>
	/// Grows only when a longer string arrives; shorter strings reuse it and leave the extra slots
	/// hidden.
	/// </summary>
	[SerializeField]
	tk2dSpriteController[] mSprite;
	Vector3 mCalcVector3;
	public ANCHOR_TYPE mAnchorType;
	public float SIZE;
	[SerializeField]
	float STR_SPACE;
	float mStrSpace;
	public string NUM;
	public bool CREATE_FLG;

	// 桁数(スプライトの桁数と異なる可能性有り)
	int mDigitsNum;		// スプライト作成時にどれだけ使っているか
	float mFontScale;	// スプライト作成時のスケール保存(桁修正に使用)


	/// <summary>
	/// 初期化(使用座標のみ指定)
	/// </summary>
	void Awake()
	{
		if(CREATE_FLG)
		{
			// Sentinel arguments make every value come from NUM, SIZE, STR_SPACE and the current
			// font.
			SetNumber("null", -1f, -1f, FONT_TYPE.MAX);
		}
	}

	/// <summary>
	/// 必要なスプライトを生成
	/// スプライトは左からでも右からでも、生成されるスプライト自体が続き番号になるように生成
	/// Instantiateは遅いので基本的には作成済みのスプライトを再利用
	/// 文字数自体が変化する場合(99->100)などは再生成
	/// 使用するのが1個でも１２個で作った物を再利用するので表示したくないスプライトは位置修正後、非表示にする
	/// 座標はオブジェクトの中央で固定
	/// </summary>
	public void SetNumber(string _num = "null", float _scale = -1f, float _strSpace = -1f, FONT_TYPE _fontType = FONT_TYPE.MAX)
	{
		if (_fontType != FONT_TYPE.MAX)
		{
			mFontType = _fontType;
		}

		// 大きさ
		if (_scale < 0f)
		{
			_scale = SIZE;
		}

		// 表示したい数字
		if (_num == "null")
		{
			_num = NUM;
		}

		// 数字間のスペース
		if(_strSpace < 0f)
		{
			_strSpace = STR_SPACE;
		}
		mStrSpace = _strSpace;

		// 現在の座標をベースに計算
		mCalcVector3 = transform.position;

		if(mSprite == null)
		{
			mSprite = new tk2dSpriteController[_num.Length];
		}
		else
		{
			if(mSprite.Length < _num.Length)
			{
				// スプライトの作り直し(文字数から無効になるスプライトが多くなりかぶる為)
				for(int i = 0; i < mSprite.Length; i++)
				{
					if(mSprite[i] != null)
					{
						GameObject.Destroy(mSprite[i].gameObject);
					}
				}
				mSprite = new tk2dSpriteController[_num.Length];
			}
			else
			{
				for(int i = 0; i < mSprite.Length; i++)
				{
					if(mSprite[i] != null)
					{
						// スケール修正
						mSprite[i].gameObject.SetActive(false);
						// Dividing the whole scale by its x component resets x to 1 and keeps the
						// y/x ratio, so the multiply below starts from a fixed base instead of
						// compounding.
						mSprite[i].Scale = mSprite[i].Scale / mSprite[i].Scale.x;
					}
				}
			}
		}

		// サイズ計算
		switch(mAnchorType)
		{
		case ANCHOR_TYPE.LEFT:
			mCalcVector3.x += mSpritePref.GetSize().x * _scale * 0.5f;
			break;
		case ANCHOR_TYPE.RIGHT:
			// Moves left by the full row (n widths plus n spaces), then forward half a width. For
			// example, width 10, scale 1, spacing 2 and three digits give 12*3 - 5 = 31 to the
			// left.
			mCalcVector3.x -= (mSpritePref.GetSize().x * _scale+ mStrSpace) * _num.Length - mSpritePref.GetSize().x * _scale * 0.5f;
			break;
		case ANCHOR_TYPE.CENTER:
			// Odd counts centre the middle sprite on the origin; even counts centre the gap
			// between the two middle ones. For example, a step of 12 with four digits gives 24 - 6
			// = 18, so the centres land at -18, -6, 6 and 18 if each step is 12.
			if(_num.Length % 2 == 0)
			{
				mCalcVector3.x -= (mSpritePref.GetSize().x * _scale + mStrSpace) * (_num.Length / 2) - (mSpritePref.GetSize().x * _scale + mStrSpace) * 0.5f;
			}
			else
			{
				mCalcVector3.x -= (mSpritePref.GetSize().x * _scale + mStrSpace) * (_num.Length / 2);
			}
			break;
		}

		// スプライトを生成する
		for(int i = 0; i < _num.Length; i++)
		{
			if(mSprite[i] == null)
			{
				// The font goes onto the prefab before cloning, so the new sprite starts with the
				// current collection.
				mSpritePref.SetCollectionData(mFont[(int)mFontType]);
				mSprite[i] = (tk2dSpriteController)Instantiate(mSpritePref, mCalcVector3, Quaternion.identity);
				mSprite[i].SpriteColor = FONT_COLOR;
			}
			else
			{
				mSprite[i].transform.position = mCalcVector3;
				mSprite[i].gameObject.SetActive(true);
				mSprite[i].SetCollectionData(mFont[(int)mFontType]);
			}
			mSprite[i].transform.parent = transform;
			mSprite[i].TextureName = _num[i].ToString();
			mSprite[i].Scale *= _scale;

			// 座標の計算
			mCalcVector3.x += mSprite[i].Size.x + mStrSpace;
		}

		// 桁の保存
		mDigitsNum = _num.Length;
		mFontScale = _scale;

		// 強制桁数修正がある場合は修正
		if(DIGITS_NUM > 0)
		{
			DigitsCorrection(DIGITS_NUM);
		}
	}

	/// <summary>
	/// 強制的に桁を修正する
	/// </summary>
	public void DigitsCorrection(int _digits)
	{
		// Does nothing when the row already fits. Otherwise scale and spacing both shrink by
		// digits/mDigitsNum; for example, five digits limited to four turn scale 1 into 0.8.
		if(mDigitsNum <= _digits)
		{
			return;
		}

		mFontScale = mFontScale * (float)_digits / (float)mDigitsNum;
		mStrSpace = mStrSpace * (float)_digits / (float)mDigitsNum;

		mCalcVector3 = transform.position;

		// サイズ計算
		switch(mAnchorType)
		{
		case ANCHOR_TYPE.LEFT:
			mCalcVector3.x += mSpritePref.GetSize().x * mFontScale * 0.5f;
			break;
		case ANCHOR_TYPE.RIGHT:
			mCalcVector3.x -= (mSpritePref.GetSize().x * mFontScale + mStrSpace) * mDigitsNum - mSpritePref.GetSize().x * mFontScale * 0.5f;
			break;
		case ANCHOR_TYPE.CENTER:
			if(mDigitsNum % 2 == 0)
			{
				mCalcVector3.x -= (mSpritePref.GetSize().x * mFontScale + mStrSpace) * (mDigitsNum / 2) - (mSpritePref.GetSize().x * mFontScale + mStrSpace) * 0.5f;
			}
			else
			{
				mCalcVector3.x -= (mSpritePref.GetSize().x * mFontScale + mStrSpace) * (mDigitsNum / 2);
			}
			break;
		}
		for(int i = 0; i < mDigitsNum; i++)
		{
			mSprite[i].transform.position = mCalcVector3;
			mSprite[i].Scale = mSprite[i].Scale / mSprite[i].Scale.x;
			mSprite[i].Scale *= mFontScale;
			mCalcVector3.x += mSprite[i].Size.x + mStrSpace;
		}
	}

	/// <summary>
	/// フォントの変更
	/// </summary>
	public void SetFont(FONT_TYPE _font)
	{
		// 違うフォントの場合は変更
		if(mSprite != null)
		{
			// Covers every allocated sprite, hidden ones included; the stored type is also used by
			// the next SetNumber.
			for(int i = 0; i < mSprite.Length; i++)
			{
				if(mSprite[i] != null)
				{
					mSprite[i].SetCollectionData(mFont[(int)_font]);
				}
			}
		}

		mFontType = _font;
	}

	/// <summary>
	/// アルファの設定
	/// </summary>
	public void SetAlpha(float _alpha)
	{
		// Walks every slot without a null check, so it relies on SetNumber having filled the whole
		// array; hidden sprites change too.
		for(int i = 0; i < mSprite.Length; i++)
		{
			mSprite[i].ColorA = _alpha;
		}
	}

	/// <summary>
	/// カラーの設定
	/// </summary>
	public void SetColor(Color _color)
	{
		for(int i = 0; i < mSprite.Length; i++)
		{
			mSprite[i].SpriteColor = _color;
		}
	}

	/// <summary>
	/// Transformの取得(初期化されていない場合はではthis)
	/// 外からTransform呼んでチェックするのめんどくさい為まとめた物
	/// </summary>
	public Transform GetTransform(int _no = -1)
	{
		// Returns a sprite's transform only for an in-range index whose sprite is active;
		// otherwise it falls back to this object.
		if(mSprite != null && _no != -1 && _no < mSprite.Length)
		{
			if(mSprite[_no] != null && mSprite[_no].gameObject.activeSelf)
			{
				return mSprite[_no].transform;
			}
		}
		return transform;
	}

	/// <summary>
	/// 数字の取得(初期化されていない場合はでは0)
	/// 外から数字取りたい(現在はstring型)
	/// </summary>
	public int GetNumber(int _no = -1)
	{
		if(mSprite != null && _no != -1 && _no < mSprite.Length)
		{
			if(mSprite[_no] != null && mSprite[_no].gameObject.activeSelf)
			{
				return int.Parse(mSprite[_no].TextureName);
			}
		}
		return 0;
	}

	/// <summary>
	/// スプライトの中心位置を指定の物 or 全体の物を出す
	/// </summary>
	public Vector3 GetCenterPos(int _no = -1)
	{
		if(mSprite != null)
		{
			// A valid index whose sprite is null or inactive falls through to this object's
			// position; -1 or an index past the end takes the whole-row branch.
			if(_no != -1 && _no < mSprite.Length)
			{
				if(mSprite[_no] != null && mSprite[_no].gameObject.activeSelf)
				{
					return mSprite[_no].transform.position;
				}
			}
			else
			{
				// 配列ないのスプライトが設定されていない時、座標が同じ時は[0]に依存する
				for(int i = 0; i < mSprite.Length; i++)
				{
					if(mSprite[i] == null || !mSprite[i].gameObject.activeSelf)
					{
						if(i != 0)
						{
							// a - (a - b) / 2 is the midpoint of a and b, here the first sprite
							// and the last active one before the gap. If slot 0 is already
							// inactive, the object's own position is used instead.
							return mSprite[0].transform.position - (mSprite[0].transform.position - mSprite[i - 1].transform.position) / 2f;
						}
						return transform.position;
					}
					if(i == mSprite.Length - 1)
					{
						return mSprite[0].transform.position - (mSprite[0].transform.position - mSprite[mSprite.Length - 1].transform.position) / 2f;
					}
				}
			}
		}

		// mSpriteがnullとかの場合はtransform座標を返す
		return transform.position;
	}

	/// <summary>
	/// 横幅を任意の大きさに指定
	/// </summary>
	public void SetWidthScale(float _scale)
	{
		for(int i = 0; i < mSprite.Length; i++)
		{
			// Each shift uses the sprite's width before ScaleX changes below; d = Size.x * (1 -
			// _scale) is how much one sprite narrows.
			mCalcVector3 = mSprite[i].transform.position;

			// スケールから座標の計算
			switch(mAnchorType)
			{
			case ANCHOR_TYPE.LEFT:
				// Sprite 0 stays put and sprite i moves left by i*d; for example, width 10 and
				// scale 0.5 give d = 5, so sprite 2 moves 10.
				mCalcVector3.x -= (float)i * (mSprite[i].Size.x - mSprite[i].Size.x * _scale);
				break;
			case ANCHOR_TYPE.CENTER:
				// Odd counts keep the middle sprite fixed; even counts move the two middle sprites
				// half a step each and the outer ones by further half-steps.
				if(mSprite.Length % 2 == 0)
				{
					if(i <= mSprite.Length / 2 - 1)
					{
						mCalcVector3.x += ((float)(mSprite.Length/2 - 1 - i) + 0.5f) * (mSprite[i].Size.x - mSprite[i].Size.x * _scale);
					}
					else
					{
						mCalcVector3.x -= ((float)(i - mSprite.Length/2) + 0.5f) * (mSprite[i].Size.x - mSprite[i].Size.x * _scale);
					}
				}
				else
				{
					if(i < mSprite.Length/2)
					{
						mCalcVector3.x += (float)(mSprite.Length/2 - i) * (mSprite[i].Size.x - mSprite[i].Size.x * _scale);
					}
					else if(i > mSprite.Length/2)
					{
						mCalcVector3.x -= (float)(i - mSprite.Length/2) * (mSprite[i].Size.x - mSprite[i].Size.x * _scale);
					}
				}
				break;
			case ANCHOR_TYPE.RIGHT:
				mCalcVector3.x += (float)((mSprite.Length - 1) - i) * (mSprite[i].Size.x - mSprite[i].Size.x * _scale);
				break;
			}

			mSprite[i].transform.position = mCalcVector3;
			mSprite[i].ScaleX *= _scale;
		}
	}

	/// <summary>
	/// 高さを任意の大きさに指定
	/// </summary>
	public void SetHeightScale(float _scale, int _no = -1)
	{
		if(_no == -1)
		{
			for(int i = 0; i < mSprite.Length; i++)
			{
				mSprite[i].ScaleY *= _scale;
			}
		}
		else if(_no < mSprite.Length)
		{
			mSprite[_no].ScaleY *= _scale;
		}
	}

	/// <summary>
	/// 中心座標をリセット
	/// </summary>
	public void SetAnchorType(ANCHOR_TYPE _type)
	{
		// Only stored; positions change at the next SetNumber or DigitsCorrection.
		mAnchorType = _type;
	}
}
