/*
 * Wraps a tk2d button so callers can attach click listeners and recolor or retexture it without
 * knowing which sprite type is on the object. Awake, or any earlier read of Button, gets or adds a
 * tk2dButton and copies the scale and wait settings into it. It also sets the button's target to
 * this object and its message name to ButtonClick, the method here that invokes clickEvent.
 * Texture and color members pick a tk2dSpriteController or tk2dSlicedController on first use and
 * forward to it. When neither sprite kind is present, those members return defaults and ignore
 * writes.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class tk2dButtonController : MonoBehaviour {
	/// <summary>
	/// Set once by ButtonInit; other code reads it through Button, so it exists even before Awake.
	/// </summary>
	private tk2dButton button;									//機能管理
	private tk2dSpriteController sprite = null;					//スプライトコントローラー
	private tk2dSlicedController  slicedSprite = null; 			//スライスコントローラー
	[Header("ボタンテキスト")]
	public TextMeshPro text;									//該当ボタンに設定されているテキスト
	[Header("ボタンテキスト")]
	public tk2dSprite textSprite;									//ボタンスプライトtk2dスプライト
	[Header("クリックイベント")]
	public UnityEngine.UI.Button.ButtonClickedEvent clickEvent;
	
	[Header("拡大率")]
	public float	targetScale				= 1.100f;
	[Header("拡大時間")]
	public float	scaleTime				= 0.050f;
	[Header("クリックインターバル")]
	public float	pressedWaitTime			= 0.300f;

	/// <summary>
	/// Stays NONE until SpriteInit finds a tk2dSprite or tk2dSlicedSprite; every texture and color
	/// member switches on it.
	/// </summary>
	SPRITE_TYPE	spriteType = SPRITE_TYPE.NONE;		//スプライトコントローラーの種類
	/// <summary>
	/// Scratch value reused by the ColorA setter; Color is a struct, so it has to be copied,
	/// changed and assigned back.
	/// </summary>
	Color	colorTemp;									//色管理用変数

	enum SPRITE_TYPE
	{
		NONE,		//未設定
		SPRITE,		//スプライトコントローラー
		SLICED,		//スライスコントローラー
	};
	
	private void Awake()
	{
		ButtonInit();
	}
	
	/// <summary>
	///
	/// ボタン初期化
	/// 
	/// </summary>
	private void ButtonInit()
	{
		// The body runs only once, and the inspector values are copied at that moment, so later
		// edits to targetScale, scaleTime or pressedWaitTime here are not passed on. With the
		// defaults the button gets 1.1, 0.05 and 0.3.
		if ( button == null ) {
            button = transform.GetComponent<tk2dButton>();
            if ( button == null ) {
                button = this.gameObject.AddComponent<tk2dButton>();
			}

			button.pressedWaitTime		= pressedWaitTime;
			button.scaleTime			= scaleTime;
			button.targetScale			= targetScale;
			
			//制御先
			button.targetObject		= this.gameObject;
			button.messageName		= "ButtonClick";

			// Starts with empty sprite names; TextureNameDown, TextureNamePressed and
			// TextureNameUp fill them in later.
			button.buttonPressedSprite	= string.Empty;
			button.buttonDownSprite		= string.Empty;
			button.buttonUpSprite		= string.Empty;
		}
	}

	private void SpriteInit()
	{
		// Probes only while still NONE, so each controller is added at most once; with neither
		// sprite present the probe repeats on every call. If both sprite kinds exist, both
		// controllers are added and SLICED wins because it is assigned last.
		if( spriteType == SPRITE_TYPE.NONE )
		{
			if( sprite == null  && this.GetComponent<tk2dSprite>() != null )
			{
				sprite = this.gameObject.AddComponent<tk2dSpriteController>();
				spriteType = SPRITE_TYPE.SPRITE;
			}
			if( slicedSprite == null  && this.GetComponent<tk2dSlicedSprite>() != null )
			{
				slicedSprite = this.gameObject.AddComponent<tk2dSlicedController>();
				spriteType = SPRITE_TYPE.SLICED;
			}
		}
	}

	/// <summary>
	///
	/// 該当ボタン
	/// 
	/// </summary>
	public tk2dButton Button {
		get{
			ButtonInit();
			return button;
		}
	}
	

	/// <summary>
	///
	/// ボタンテキスト
	/// 
	/// </summary>
	public TextMeshPro Text {
		get{
			return text;
		}
	}

	/// <summary>
	///
	/// ボタンスプライトtk2d
	/// 
	/// </summary>
	public tk2dSprite TextSprite {
		get{
			return textSprite;
		}
	}

	public string TextureName
	{
		get{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: return sprite.TextureName;
			case SPRITE_TYPE.SLICED: return slicedSprite.TextureName;
			}
			return string.Empty;
		}
		set{ 
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: sprite.TextureName = value;		break;
			case SPRITE_TYPE.SLICED: slicedSprite.TextureName = value; 	break;
			}
		}
	}



	/// <summary>
	/// Write-only; going through Button makes sure the tk2dButton exists before its sprite name is
	/// set.
	/// </summary>
	public string TextureNameDown
	{
		set{
			Button.buttonDownSprite = value;
			Button.UpdateSpriteIds();
		}
	}
	
	public string TextureNamePressed
	{
		set{
			Button.buttonPressedSprite = value;
			Button.UpdateSpriteIds();
		}
	}
	
	public string TextureNameUp
	{
		set{
			Button.buttonUpSprite = value;
			Button.UpdateSpriteIds();
		}
	}
	
	public void SetTartget( GameObject _target )
	{
		Button.targetObject = _target;
	}
	
	public void SetMessageName( string _name )
	{
		Button.messageName = _name;
	}
	
	/// <summary>
	/// 指定されたデリゲートを取り除きます。(_callBackを指定しない場合は全て削除)
	/// </summary>
	/// <param name="_callBack">指定されたデリゲート。</param>
	public void RemoveClickEvent( UnityAction _callBack = null )
	{
		// RemoveAllListeners clears only listeners added from script; listeners set in the
		// inspector stay.
		if(_callBack != null)
		{
			clickEvent.RemoveListener( _callBack );
		}
		else
		{
			clickEvent.RemoveAllListeners();
		}
	}
	
	/// <summary>
	/// クリック時に処理するデリゲートを追加。
	/// </summary>
	/// <param name="_callBack">処理する関数</param>
	public void AddClickEvent( UnityAction _callBack )
	{
		clickEvent.AddListener( _callBack );
	}
	
	/// <summary>
	/// Matches the message name set in ButtonInit and runs every listener on clickEvent.
	/// </summary>
	void ButtonClick()
	{
		clickEvent.Invoke();
	}
	
	/// <summary>
	///
	/// 赤色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorR{
		get{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: return sprite.ColorR;
			case SPRITE_TYPE.SLICED: return slicedSprite.ColorR;
			}
			// No sprite of either kind: reads give 0 and writes are dropped.
			return 0;
		}
		set{ 
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: sprite.ColorR = value;		break;
			case SPRITE_TYPE.SLICED: slicedSprite.ColorR = value; 	break;
			}
		}
	}

	/// <summary>
	///
	/// 緑色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorG{
		get{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: return sprite.ColorG;
			case SPRITE_TYPE.SLICED: return slicedSprite.ColorG;
			}
			return 0;
		}
		set{ 
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: sprite.ColorG = value;		break;
			case SPRITE_TYPE.SLICED: slicedSprite.ColorG = value; 	break;
			}
		}
	}

	/// <summary>
	///
	/// 青色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorB{
		get{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: return sprite.ColorB;
			case SPRITE_TYPE.SLICED: return slicedSprite.ColorB;
			}
			return 0;
		}
		set{ 
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: sprite.ColorB = value;		break;
			case SPRITE_TYPE.SLICED: slicedSprite.ColorB = value; 	break;
			}
		}
	}

	/// <summary>
	///
	/// アルファ調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public float ColorA{
		get{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: return sprite.ColorA;
			case SPRITE_TYPE.SLICED: return slicedSprite.ColorA;
			}
			return 0;
		}
		set{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: sprite.ColorA = value;		break;
			case SPRITE_TYPE.SLICED: slicedSprite.ColorA = value; 	break;
			}

			// Alpha also goes to the label and text sprite, keeping their RGB. For example, 0.5 on
			// a text colored (1, 0, 0, 1) gives (1, 0, 0, 0.5). The other color members leave both
			// untouched.
			if( Text != null )
			{
				colorTemp	= Text.color;
				colorTemp.a	= value;
				Text.color	= colorTemp;
			}

			if( TextSprite != null )
			{
				colorTemp	= TextSprite.color;
				colorTemp.a	= value;
				TextSprite.color	= colorTemp;
			}
			
		}
	}

	/// <summary>
	///
	/// 色調整
	/// 
	/// </summary>
	/// <value>設定値</value>
	public Color Color{
		get{
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: return sprite.Color;
			case SPRITE_TYPE.SLICED: return slicedSprite.Color;
			}
			// White is returned when no sprite controller could be set up.
			return Color.white;
		}
		set{ 
			SpriteInit();
			switch( spriteType )
			{
			case SPRITE_TYPE.SPRITE: sprite.Color = value;		break;
			case SPRITE_TYPE.SLICED: slicedSprite.Color = value; 	break;
			}
		}
	}
}
