/*
 * Wraps the tk2dSprite on the same object with members for position, scale, color and sprite name,
 * reached through the cached Sprite property. Start records the current sprite name as the default
 * unless one is already set. When English is active and ENGLISH_CHANGE_FLG is set, Start then
 * switches to the English variant. OnEnable redoes that choice whenever the object is re-enabled.
 * TextureName caches the name in mTextureName, which subclasses share.
 */
using UnityEngine;

public class tk2dSpriteController : MonoBehaviour {

	/// <summary>
	/// When true, the sprite name follows the language: the default name, or the default plus
	/// Define.TEXTURE_ENGLISH_NAME.
	/// </summary>
	public bool	ENGLISH_CHANGE_FLG	= false;
	
	protected string					mDefTextureName;
	protected tk2dSprite				mThisSprite;
	protected string					mTextureName;
	
	void Start(){
		// Skips recording when a default name is already present.
		if( string.IsNullOrEmpty( mDefTextureName ) )
		{
			mDefTextureName = TextureName;
		}
		if( Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG )
		{
			TextureName = mDefTextureName + Define.TEXTURE_ENGLISH_NAME;
			Debug.Log( "TextureName = " + TextureName );
		}
	}
	
	private void OnEnable(){
		// Skipped on the first enable, which comes before Start while the default is still null.
		// After that it renames only when the name is wrong for the current language.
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
	///
	/// 大きさ
	/// 
	/// </summary>
	/// <value>設置値</value>
	public Vector3 GetSize()
	{
		return Sprite.GetBounds().size;
	}
	
	/// <summary>
	///
	/// 座標Ｘ
	/// 
	/// </summary>
	/// <value>設置値</value>
	public void SetPositionX(float x)
	{
		// Sets the world position of the sprite's transform; only the given axis changes.
		Vector3 pos = Sprite.transform.position;
		pos.x = x;
		Sprite.transform.position = pos;
	}
	
	/// <summary>
	///
	/// 座標Ｙ
	/// 
	/// </summary>
	/// <value>設置値</value>
	public void SetPositionY(float y)
	{
		Vector3 pos = Sprite.transform.position;
		pos.y = y;
		Sprite.transform.position = pos;
	}
	
	/// <summary>
	///
	/// 座標Ｚ
	/// 
	/// </summary>
	/// <value>設置値</value>
	public void SetPositionZ(float z)
	{
		Vector3 pos = Sprite.transform.position;
		pos.z = z;
		Sprite.transform.position = pos;
	}
	
	/// <summary>
	///
	/// スケール
	/// 
	/// </summary>
	/// <value>設置値</value>
	public void SetScale(float scale)
	{
		// Sets x and y to the same value and keeps z; for example, 1.5 on (1, 1, 1) gives (1.5,
		// 1.5, 1).
		Vector3 scl = Sprite.scale;
		scl.x = scl.y = scale;
		Sprite.scale = scl;
	}
	
	public void SetScale( float width, float height )
	{
		Vector3 scale = Sprite.scale;
		scale.x = width;
		scale.y = height;
		Sprite.scale = scale;
	}
	
	public void SetScale( Vector2 scale )
	{
		// The Vector2 converts to a Vector3 with z = 0, so (2, 3) sets scale to (2, 3, 0). The
		// Scale setter goes through here.
		Sprite.scale = scale;
	}
	
	/// <summary>
	///
	/// スプライトデータ差し替え
	/// 
	/// </summary>
	/// <param name="newCollection">変更するスプライトデータ</param>
	public void SetCollectionData( tk2dSpriteCollectionData newCollection )
	{
		// Switches to sprite id 0 of the new collection.
		Sprite.SetSprite(newCollection, 0);
	}
	
	/// <summary>
	///
	/// スプライト
	/// 
	/// </summary>
	/// <value>設定値</value>
	public tk2dSprite Sprite{
		get{
			if(null == mThisSprite) {
				mThisSprite = this.transform.GetComponent<tk2dSprite>();
			}
			return mThisSprite;
		}
	}
	
	/// <summary>
	///
	/// 赤色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorR{
		get{ return Sprite.color.r; }
		set{
			Color c = Sprite.color;
			c.r 	= value;
			Sprite.color = c;
		}
	}
	
	/// <summary>
	///
	/// 緑色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorG{
		get{ return Sprite.color.g; }
		set{
			Color c = Sprite.color;
			c.g 	= value;
			Sprite.color = c;
		}
	}
	
	/// <summary>
	///
	/// 青色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorB{
		get{ return Sprite.color.b; }
		set{
			Color c = Sprite.color;
			c.b 	= value;
			Sprite.color = c;
		}
	}
	
	/// <summary>
	///
	/// アルファ調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorA{
		get{ return Sprite.color.a; }
		set{
			Color c = Sprite.color;
			c.a 	= value;
			Sprite.color = c;
		}
	}
	
	/// <summary>
	///
	/// 色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Color Color{
		get{ return Sprite.color; }
		set{ 
			Sprite.color = value;
		}
	}
	public Color SpriteColor{
		get{ return Sprite.color; }
		set { Sprite.color = value; }
	}
	
	/// <summary>
	/// スプライト名
	/// </summary>
	public string TextureName
	{
		get {
			// Re-reads from the sprite whenever the cache is null or empty, so a failed lookup is
			// retried on the next read. A NullReferenceException anywhere along the chain gives an
			// empty string.
			if (mTextureName == null || mTextureName == string.Empty) {
				//取得できない時は空文字にする
				try
				{
					mTextureName = Sprite.Collection.inst.spriteDefinitions[ Sprite.spriteId ].name;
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
			// Updates only spriteId; unlike the clipped subclass, no SetSprite call follows.
			Sprite.spriteId = Sprite.GetSpriteIdByName(value);
		}
	}
	
	/// <summary>
	///
	/// スケール
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Vector2 Scale{
		get{ return Sprite.scale; }
		set{ SetScale( value ); }
	}
	
	/// <summary>
	/// 横スケール
	/// </summary>
	public float ScaleX{
		get{ return Sprite.scale.x; }
		set{ 
			Vector3 scl = Sprite.scale;
			scl.x = value;
			Sprite.scale = scl;
		}
	}
	
	/// <summary>
	/// 縦スケール
	/// </summary>
	public float ScaleY{
		get{ return Sprite.scale.y; }
		set{
			Vector3 scl = Sprite.scale;
			scl.y = value;
			Sprite.scale = scl;
		}
	}
	
	/// <summary>
	///
	/// 大きさ
	/// 
	/// </summary>
	/// <value>設置値</value>
	public Vector3 Size
	{
		get{ return Sprite.GetBounds().size; }
	}
	
	/// <summary>
	/// 使用中のスプライトデータを参照することが出来ます
	/// </summary>
	public tk2dSpriteCollectionData CollectionData
	{
		get{ return Sprite.Collection; }
	}

}
