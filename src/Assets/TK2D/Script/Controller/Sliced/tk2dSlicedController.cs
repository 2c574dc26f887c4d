/*
 * Exposes a tk2dSlicedSprite on the same GameObject through properties for sprite name, size,
 * color, borders and scale, and swaps in an English variant of the sprite by name suffix. The
 * sprite component is fetched once and cached by Sliced, which every other property goes through.
 * Start records the default sprite name and applies the suffix; OnEnable repeats the choice on
 * later enables so a language change is picked up. Setters that change one part of a struct read
 * the current value, change it and write the whole value back.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSlicedSprite))]
public class tk2dSlicedController : tk2dSpriteController {

	protected tk2dSlicedSprite		mThisSliced;

	void Start(){
		// The default name is captured before any suffix is added, so both variants can be rebuilt
		// from it.
		mDefTextureName = TextureName;
		if( Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG )
		{
			TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
		}
	}
	
	private void OnEnable(){
		// Unity runs OnEnable before Start on the first enable, so the null check skips the swap
		// until Start has recorded the default name.
		if( ENGLISH_CHANGE_FLG && mDefTextureName != null )
		{
			if( Define.IsEnglishLanguage() )
			{
				if( TextureName != mDefTextureName + Define.TEXTURE_ENGLISH_NAME )
				{
					TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
				}
			}
			else
			{
				if( TextureName != mDefTextureName )
				{
					TextureName = mDefTextureName;
				}
			}
		}
	}

	/// <summary>
	/// スプライト名
	/// </summary>
	public string TextureName
	{
		get {
			// The name is cached after the first lookup, and the setter overwrites that cache.
			if (mTextureName == null) {
				//取得できない時は空文字にする
				try
				{
					mTextureName = Sliced.Collection.inst.spriteDefinitions[ Sliced.spriteId ].name;
				}
				catch( System.NullReferenceException ) 
				{
					// A null anywhere along the chain leaves the name empty, and the empty value
					// stays cached.
					mTextureName = string.Empty;
				}
			}
			return mTextureName;
		}
		set { 
			mTextureName	= value;
			// The id is looked up by name and then applied, so the cached name and the shown
			// sprite change together.
			Sliced.spriteId = Sliced.GetSpriteIdByName(value);
			Sliced.SetSprite( Sliced.spriteId );
		}
	}
	
	/// <summary>
	///
	/// 寸法
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Vector2 Dimensions{
		get{ return Sliced.dimensions; }
		set{ 
			// A shared scratch vector on CalcManager carries the value; DimensionsX and
			// DimensionsY first fill the other axis from the current size.
			CalcManager.mCalcVector2	= value;
			Sliced.dimensions = CalcManager.mCalcVector2;
		}
	}

	/// <summary>
	///
	/// 寸法X
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float DimensionsX{
		get{ return Sliced.dimensions.x; }
		set{ 
			CalcManager.mCalcVector2.x	= value;
			CalcManager.mCalcVector2.y	= Sliced.dimensions.y;
			Sliced.dimensions = CalcManager.mCalcVector2; 
		}
	}

	/// <summary>
	///
	/// 寸法Y
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float DimensionsY{
		get{ return Sliced.dimensions.y; }
		set{ 
			CalcManager.mCalcVector2.x	= Sliced.dimensions.x;
			CalcManager.mCalcVector2.y	= value;
			Sliced.dimensions = CalcManager.mCalcVector2; 
		}
	}

	public tk2dSlicedSprite Sliced
	{
		get{
			// GetComponent runs only while the cache is null; RequireComponent adds the sliced
			// sprite whenever this component is added.
			if (null == mThisSliced) {
				mThisSliced = GetComponent<tk2dSlicedSprite>();
			}
			return mThisSliced;
		}
	}
	
	/// <summary>
	///
	/// 赤色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorR{
		get{ return Sliced.color.r; }
		set{
			// The channel is changed on a copy and the whole color assigned back, so the sprite's
			// own setter sees the change.
			Color c = Sliced.color;
			c.r 	= value;
			Sliced.color = c;
		}
	}
	
	/// <summary>
	///
	/// 緑色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorG{
		get{ return Sliced.color.g; }
		set{
			Color c = Sliced.color;
			c.g 	= value;
			Sliced.color = c;
		}
	}
	
	/// <summary>
	///
	/// 青色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorB{
		get{ return Sliced.color.b; }
		set{
			Color c = Sliced.color;
			c.b 	= value;
			Sliced.color = c;
		}
	}

	/// <summary>
	///
	/// アルファ調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorA{
		get{ return Sliced.color.a; }
		set{
			Color c = Sliced.color;
			c.a 	= value;
			Sliced.color = c;
		}
	}

	/// <summary>
	///
	/// 色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Color Color{
		get{ return Sliced.color; }
		set{ 
			Sliced.color = value;
		}
	}
	/// <summary>
	/// Color32での色の取得、設定
	/// </summary>
	public Color32 Color32{
		// Unity converts implicitly between Color and Color32, so this reads and writes the same
		// color as bytes in 0..255.
		get{ return Sliced.color; }
		set{ Sliced.color = value; }
	}

	
	/// <summary>
	///
	/// ボーダー左
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float BorderLeft{
		get{ return Sliced.borderLeft; }
		set{ Sliced.borderLeft = value; }
	}
	
	/// <summary>
	///
	/// ボーダー右
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float BorderRight{
		get{ return Sliced.borderRight; }
		set{ Sliced.borderRight = value; }
	}
	
	/// <summary>
	///
	/// ボーダー上
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float BorderTop{
		get{ return Sliced.borderTop; }
		set{ Sliced.borderTop = value; }
	}
	
	/// <summary>
	///
	/// ボーダー下
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float BorderBottom{
		get{ return Sliced.borderBottom; }
		set{ Sliced.borderBottom = value; }
	}
	
	/// <summary>
	///
	/// スケール
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Vector2 Scale{
		get{ return Sliced.scale; }
		// Z of the current scale is kept, since this property carries only X and Y.
		set{ Sliced.scale = new Vector3( value.x, value.y, Sliced.scale.z ); }
	}
	
	/// <summary>
	/// 横スケール
	/// </summary>
	public float ScaleX{
		get{ return Sliced.scale.x; }
		set{ 
			// Same copy-and-assign pattern as the color channels, keeping Y and Z unchanged.
			Vector3 scl = Sliced.scale;
			scl.x = value;
			Sliced.scale = scl;
		}
	}
	
	/// <summary>
	/// 縦スケール
	/// </summary>
	public float ScaleY{
		get{ return Sliced.scale.y; }
		set{ 
			Vector3 scl = Sliced.scale;
			scl.y = value;
			Sliced.scale = scl;
		}
	}
}
