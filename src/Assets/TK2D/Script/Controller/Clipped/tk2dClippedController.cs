/*
 * Gives a tk2dClippedSprite the same name, color and scale members as tk2dSpriteController, plus
 * access to its clip rectangle. Start records the current sprite name. When English is active and
 * ENGLISH_CHANGE_FLG is set, it switches to that name plus Define.TEXTURE_ENGLISH_NAME. OnEnable
 * repeats the language choice each time the object is re-enabled. Members read and write through
 * the cached Clipped component.
 */
using UnityEngine;
 
[RequireComponent(typeof(tk2dClippedSprite))]
public class tk2dClippedController : tk2dSpriteController {

	protected tk2dClippedSprite		mThisSliced;
	/// <summary>
	/// Scratch copy for the Region setters; Rect is a struct, so ClipRect must be read, changed and
	/// written back whole.
	/// </summary>
	private Rect region;
	
	void Start(){
		mDefTextureName = TextureName;
		if( Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG )
		{
			TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
		}
	}
	
	private void OnEnable(){
		// The first OnEnable runs before Start, while mDefTextureName is still null, so this acts
		// only on later re-enables. It renames only when the current name differs; for example,
		// default A in English mode becomes A followed by the English suffix.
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
			// Cached after the first read and refreshed only when null, so an empty result from a
			// failed lookup stays cached.
			if (mTextureName == null) {
				//取得できない時は空文字にする
				try
				{
					mTextureName = Clipped.Collection.inst.spriteDefinitions[ Clipped.spriteId ].name;
				}
				catch( System.NullReferenceException ) 
				{
					mTextureName = string.Empty;
				}
			}
			return mTextureName;
		}
		set { 
			mTextureName	= value;
			// Unlike the base setter, this also calls SetSprite with the new id.
			Clipped.spriteId = Clipped.GetSpriteIdByName(value);
			Clipped.SetSprite( Clipped.spriteId );
		}
	}

	public tk2dClippedSprite Clipped
	{
		get{
			// Looked up once with GetComponent; RequireComponent keeps the component on this
			// object.
			if(null == mThisSliced ) {
				mThisSliced = GetComponent<tk2dClippedSprite>();
			}
			return mThisSliced;
		}
	}

	/// <summary>
	///
	/// 切り取りX
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float RegionX{
		get{ return Clipped.ClipRect.x; }
		set{
			region		= Clipped.ClipRect;
			region.x	= value;
			Clipped.ClipRect	= region;
		}
	}

	/// <summary>
	///
	/// 切り取りY
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float RegionY{
		get{ return Clipped.ClipRect.y; }
		set{
			region		= Clipped.ClipRect;
			region.y	= value;
			Clipped.ClipRect	= region;
		}
	}

	/// <summary>
	///
	/// 切り取りW
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float RegionW{
		get{ return Clipped.ClipRect.width; }
		set{
			region		= Clipped.ClipRect;
			region.width	= value;
			Clipped.ClipRect	= region;
		}
	}

	/// <summary>
	///
	/// 切り取りH
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float RegionH{
		get{ return Clipped.ClipRect.height; }
		set{
			region		= Clipped.ClipRect;
			region.height	= value;
			Clipped.ClipRect	= region;
		}
	}
	
	/// <summary>
	///
	/// 赤色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorR{
		get{ return Clipped.color.r; }
		set{
			Color c = Clipped.color;
			c.r 	= value;
			Clipped.color = c;
		}
	}
	
	/// <summary>
	///
	/// 緑色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorG{
		get{ return Clipped.color.g; }
		set{
			Color c = Clipped.color;
			c.g 	= value;
			Clipped.color = c;
		}
	}
	
	/// <summary>
	///
	/// 青色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorB{
		get{ return Clipped.color.b; }
		set{
			Color c = Clipped.color;
			c.b 	= value;
			Clipped.color = c;
		}
	}

	/// <summary>
	///
	/// アルファ調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorA{
		get{ return Clipped.color.a; }
		set{
			Color c = Clipped.color;
			c.a 	= value;
			Clipped.color = c;
		}
	}

	/// <summary>
	///
	/// 色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Color Color{
		get{ return Clipped.color; }
		set{ 
			Clipped.color = value;
		}
	}
	/// <summary>
	/// Color32での色の取得、設定
	/// </summary>
	public Color32 Color32{
		// Color32 and Color convert implicitly, so channels move between 0 to 255 bytes and 0 to 1
		// floats; for example, 255 maps to 1.
		get{ return Clipped.color; }
		set{ Clipped.color = value; }
	}
	
	/// <summary>
	///
	/// スケール
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Vector2 Scale{
		get{ return Clipped.scale; }
		set{ SetScale( value ); }
	}
	
	/// <summary>
	/// 横スケール
	/// </summary>
	public float ScaleX{
		get{ return Clipped.scale.x; }
		set{ 
			Vector3 scl = Clipped.scale;
			scl.x = value;
			Clipped.scale = scl;
		}
	}
	
	/// <summary>
	/// 縦スケール
	/// </summary>
	public float ScaleY{
		get{ return Clipped.scale.y; }
		set{ 
			Vector3 scl = Clipped.scale;
			scl.y = value;
			Clipped.scale = scl;
		}
	}
}
