/*
 * Drags an object along up to three local axes between a start position (its local position at
 * Start) and an end position. It adds decaying momentum, overshoot that springs back, optional
 * snapping to anchor offsets and optional sync with a ScrollBarManager knob. Update finds the
 * nearest anchor and pushes the scroll percentage to the knob. The class switches between two
 * state methods given to SetState: StateScrollCheck reads touches from the TouchManager singleton,
 * then moves and clamps the object; on release it hands a target to StateAutoScroll, which eases
 * the object there and returns to StateScrollCheck. Start must run first, since it fixes
 * mStartPos, maxScrollLength and the anchor buffer.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;


//  ----------------------------------------------------
///   <summary>
///   スクロールマネージャー
///   </summary>
//  ----------------------------------------------------
public class ScrollManager : StateBaseClass
{

	/// <summary>
	/// Chooses which axis GetNowScrollPer and SetScrollPosPer read or write: VERTIVAL is y,
	/// HORIZONTAL is x and BACK is z.
	/// </summary>
	public enum SCROLL_DIR
	{
		VERTIVAL = 0x2,
		HORIZONTAL = 0x4,
		BACK = 0x8
	}


	/// <summary>
	/// Serves two roles: the per-axis direction setting, where NONE turns that axis off, and the
	/// bit values stored in mOverFlg. Each axis field uses only its own pair: UP/DOWN for vertical,
	/// LEFT/RIGHT for horizontal and FAR/NEAR for depth.
	/// </summary>
	public enum SCROLL_TYPE
	{
		NONE = 0,
		UP = 0x2,
		DOWN = 0x4,
		LEFT = 0x8,
		RIGHT = 0x10,
		NEAR = 0x20,
		FAR = 0x40
	}


	/// <summary>
	/// The clamping in CheckScrollArea expects the end y to be above the start for UP and below it
	/// for DOWN. Likewise the end x must be left of the start for LEFT and right of it for RIGHT,
	/// and the end z must be greater for FAR and smaller for NEAR.
	/// </summary>
	public SCROLL_TYPE	mScrollTypeVertical ;	// スクロールタイプ
	public SCROLL_TYPE	mScrollTypeHorizon ;	// スクロールタイプ
	public SCROLL_TYPE	mScrollTypeDepth ;		// スクロールタイプ

	/// <summary>
	/// When left empty, Start assigns this component's own GameObject.
	/// </summary>
	public GameObject	mScrollObj ;			// スクロールさせるオブジェ（空白で自身）
	private Vector3		mScrollObjPosBuf ;		// 座標保存用

	/// <summary>
	/// When set, its localPosition is the end point and mEndPos is ignored. It is compared directly
	/// with the scroll object's localPosition, so both values are read in local coordinates.
	/// </summary>
	public GameObject	mEndAnchor ;			// 最終座標オブジェ
	private Vector3		mStartPos ;				// 初期座標

	[SerializeField , Header("最終座標")]
	private Vector3		mEndPos ;				// 最終座標
	/// <summary>
	/// Per-axis absolute distance from start to end. It is computed only in Start, so
	/// SetEndAnchorPos changes the clamp range afterwards but not this length or the percentages
	/// built on it.
	/// </summary>
	private Vector3		maxScrollLength ;		// 一番長いスクロール長

	/// <summary>
	/// A drag only counts as a scroll once both the x and the y of the touch movement length reach
	/// these values.
	/// </summary>
	public Vector2		EFFECTIVE_NEED_LENGTH ;	// スクロール感知最低値

	private Vector3[]	CalcPos ;

	/// <summary>
	/// Enables snapping to mAutoScrollAnchor on release.
	/// </summary>
	public bool			AUTO_SCROLL_FLG ;		// オートスクロールフラグ
	/// <summary>
	/// Scales the per-frame fraction of the remaining gap that StateAutoScroll closes, together
	/// with DELTA_TIME.
	/// </summary>
	public float		AUTO_SCROLL_SPEED ;		// オートスクロール速度
	/// <summary>
	/// If the object's x is within this distance of the current anchor on release, it snaps back to
	/// that anchor instead of moving to a neighbour.
	/// </summary>
	public float		AUTO_SCROLL_NEED_LENGTH ;	// オートスクロール必要長


	/// <summary>
	/// With snapping, release settles once the momentum length drops to 30 or less. Without
	/// snapping, it waits until the length drops to 3 (this value × 0.1).
	/// </summary>
	private float		AUTO_SCROLL_CHECK_SPEED = 30.0f ;	// オートスクロールをチェックする速度
	/// <summary>
	/// StateAutoScroll ends once the object is within this distance of its target, then places it
	/// exactly on the target.
	/// </summary>
	private float		STOP_SCROLL_CHECK_LENGTH = 1.0f ;	// 自然停止とみなす長さ

	private bool		mAutoScrollFlg ;				// オートスクロールフラグ
	/// <summary>
	/// Offsets added to mStartPos, not absolute positions. Its length must match
	/// mAutoScrollAnchorBuf; Start and every SetAutoScrollAnchor overload reallocate the buffer to
	/// keep them equal.
	/// </summary>
	public Vector3[]	mAutoScrollAnchor ;				// オートスクロールアンカー
	/// <summary>
	/// Rebuilt each frame by CheckNowScrollAnchorNo as anchor plus start. Axes that do not scroll
	/// take the object's current value, so they add nothing to the distance.
	/// </summary>
	private Vector3[]	mAutoScrollAnchorBuf ;			// オートスクロール比較用アンカー
	/// <summary>
	/// Target position that StateAutoScroll moves toward.
	/// </summary>
	private Vector3		mAutoScrollPos ;				// オートスクロール座標

	/// <summary>
	/// Overshoot allowed past either end while dragging. On release the target is clamped with zero
	/// overshoot, so the object springs back.
	/// </summary>
	public Vector3		SCROLL_OVER_LENGTH ;			// スクロール禁止範囲超過距離
	private Vector3		mScrollOverLength ;				// スクロール禁止範囲超過距離バッファ

	private bool		mTouchFlg ;						// タッチフラグ

	/// <summary>
	/// Per-frame translation. While touching it is overwritten by the pointer delta; afterwards it
	/// shrinks by 0.9 each frame.
	/// </summary>
	private Vector3		mAccele ;						// 移動加速度
	/// <summary>
	/// Only StateScrollCheck checks this flag and mAllDisableFlg, so an auto-scroll already in
	/// progress still finishes.
	/// </summary>
	private bool		mDisableFlg ;					// パネル非対応フラグ
	/// <summary>
	/// Static, so SetAllDisableFlg affects every ScrollManager at once.
	/// </summary>
	private static bool	mAllDisableFlg = false ;		// 全体禁止フラグ

	/// <summary>
	/// Offset from this transform's world position. A touch-down must land in this area, of size
	/// mEffectAreaSize, to start a drag.
	/// </summary>
	public Vector2		mEffectAreaCenter ;				// エフェクト発生範囲
	private Vector3		mEffectAreaCenterBuf ;			// <計算用>発生範囲

	public Vector2		mEffectAreaSize ;				// エフェクト発生範囲サイズ
	private Vector3		mEffectAreaSizeBuf ;			// <計算用>発生範囲サイズ

	/// <summary>
	/// Set once the drag passes EFFECTIVE_NEED_LENGTH. It is cleared only when StateAutoScroll
	/// reaches its target, and it gates the release handling in ScrollOperation.
	/// </summary>
	private bool		mScrollFlg ;					// スクロールしたフラグ		// タッチしてから少しでも移動したフラグ
	/// <summary>
	/// Bit set of SCROLL_TYPE values, rebuilt by each IsOutScrollArea call.
	/// </summary>
	private int			mOverFlg ;						// スクロールの端判定フラグ
	/// <summary>
	/// Index of the nearest anchor, refreshed in every Update before the scroll bar sync.
	/// </summary>
	private int			mNowAnchorNo ;					// 現在のアンカー番号
	private int			mNowAnchorNoTemp ;				// 現在のアンカー番号計算用
	private float		mAutoScrollAnchorDistance ;		// 自動スクロールアンカーの距離
	/// <summary>
	/// Object position at the last touch-down, used by IsScrollMove and GetScrollLength.
	/// </summary>
	private Vector3		mTouchDownObjPos ;				// 初めにタッチされたオブジェ座標


	[SerializeField , Header("タッチエリア表示")]
	private bool		SHOW_TOUCH_AREA ;				// タッチエリアを表示するか

	[SerializeField , Header("スクロール終点座標表示")]
	private bool		SHOW_SCROLL_END_POS ;			// スクロール終点座標を表示するか

	[SerializeField , Header("スクロールバーの有無")]
	private bool		IS_SCROLL_BAR ;					// スクロールバーを表示するか

	[SerializeField , Header("スクロールバー")]
	private ScrollBarManager	scrollBarManager ;		// スクロールバーマネージャ


	/// <summary>
	/// Read from the scroll bar at the end of ScrollBarOperation, so the branches that use it see
	/// the value from the previous call.
	/// </summary>
	private bool		isTouchScrollBarKnob ;			// スクロールバーノブをタッチしたか
	private System.Action	scrollCompleteCallBack;	// スクロールが完了したときのコールバック


	/// <summary>
	/// Translucent fill and opaque outline for the touch-area gizmo.
	/// </summary>
	private Color		mGizmosColor		= new Color( 0.45f , 0.75f , 0.45f , 0.25f ) ;
	private Color		mGizmosWireColor 	= new Color( 0.55f , 0.95f , 0.55f , 1.0f ) ;


	// ============================================================
	// 初期化
	public void Start()
	{
		// オブジェがない場合は自分を代入
		if( mScrollObj == null )
		{
			// Lets the component scroll its own GameObject when no target is assigned.
			mScrollObj	= this.gameObject ;
		}

		// 初期化
		mTouchDownObjPos = mStartPos	= mScrollObj.transform.localPosition ;

		// 終点がある場合はその長さを取得
		if( mEndAnchor != null )
		{
			// Example: start x 0 and anchor x -800 give a length of 800 on x.
			maxScrollLength.x	= Mathf.Abs( mEndAnchor.transform.localPosition.x - mStartPos.x ) ;
			maxScrollLength.y	= Mathf.Abs( mEndAnchor.transform.localPosition.y - mStartPos.y ) ;
			maxScrollLength.z	= Mathf.Abs( mEndAnchor.transform.localPosition.z - mStartPos.z ) ;
		}
		// 終点がない場合は最終座標からの長さ
		else
		{
			// Same distance, using the serialized mEndPos when no end anchor object exists.
			maxScrollLength.x	= Mathf.Abs( mEndPos.x - mStartPos.x ) ;
			maxScrollLength.y	= Mathf.Abs( mEndPos.y - mStartPos.y ) ;
			maxScrollLength.z	= Mathf.Abs( mEndPos.z - mStartPos.z ) ;
		}

		// Clears touch and scroll state, so the first frame starts idle.
		mTouchFlg		= false ;
		mAutoScrollFlg	= false ;
		mDisableFlg		= false ;
		mScrollFlg		= false ;

		// オートスクロールした時の静止位置質装填
		mAutoScrollAnchorBuf	= new Vector3[ mAutoScrollAnchor.Length ] ;

		// No edge bits and anchor 0 until Update computes the real values.
		mOverFlg	= 0 ;
		mNowAnchorNo	= 0 ;


		// スクロールバー初期化
		if( IS_SCROLL_BAR == true )
		{
			// The object sits at mStartPos now, which GetNowScrollPer reports as 0.
			scrollBarManager.SetKnobValue( 0.0f ) ;
		}


		// Starts in the touch-driven state.
		SetState( StateScrollCheck ) ;
	}

	// ============================================================
	void Update()
	{
		// ベーシック
		base.Update() ;

		// 現在のアンカーチェック
		mNowAnchorNo	= CheckNowScrollAnchorNo() ;

		// スクロールバーINIT
		if( IS_SCROLL_BAR == true && isTouchScrollBarKnob == false )
		{
			// Skipped while the knob is held, so the knob drives the position rather than the
			// reverse. Each active axis writes the knob in turn, in the order y, x, z.
			if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP || mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
			{
				// The percentage is 0 at the start and 1 at the end of the range.
				scrollBarManager.SetKnobValue( GetNowScrollPer( ScrollManager.SCROLL_DIR.VERTIVAL ) ) ;
			}

			if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT || mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT )
			{
				scrollBarManager.SetKnobValue( GetNowScrollPer( ScrollManager.SCROLL_DIR.HORIZONTAL ) ) ;
			}

			if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR || mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
			{
				scrollBarManager.SetKnobValue( GetNowScrollPer( ScrollManager.SCROLL_DIR.BACK ) ) ;
			}
		}
	}


	// ============================================================
	// スクロールチェック
	public void StateScrollCheck()
	{
		// Returns before both the scroll bar and the touch handling, so nothing reacts to input
		// while disabled.
		if( mDisableFlg == true || mAllDisableFlg == true )	return ;

		// スクロールバーが動かされた動作
		ScrollBarOperation() ;

		// 通常のスクロール動作
		ScrollOperation() ;
	}


	// ============================================================
	// スクロールバーが動かされた処理
	private void ScrollBarOperation()
	{
		// Without a scroll bar, scrollBarManager is never touched.
		if( IS_SCROLL_BAR == false )	return ;


		// スクロールバーノブを掴んでいた場合
		if( isTouchScrollBarKnob == true )
		{
			// Every active axis reads the same knob value and sets its position by percentage,
			// with no clamping.
			if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP || mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
			{
				SetScrollPosPer( ScrollManager.SCROLL_DIR.VERTIVAL , scrollBarManager.GetScrollValue() ) ;
			}

			if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT || mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT )
			{
				SetScrollPosPer( ScrollManager.SCROLL_DIR.HORIZONTAL , scrollBarManager.GetScrollValue() ) ;
			}

			if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR || mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
			{
				SetScrollPosPer( ScrollManager.SCROLL_DIR.BACK , scrollBarManager.GetScrollValue() ) ;
			}


			// プレス終了時、オート移動か以外のスクロール終了判定
			if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP , MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) )
			{
				// Releasing the knob settles the object the same way a released drag does in
				// ScrollOperation.
				mScrollObjPosBuf	= mScrollObj.transform.localPosition ;

				// Same snap choice as in ScrollOperation: stay on the current anchor if close on
				// x, otherwise move one anchor forward or back.
				if( AUTO_SCROLL_FLG == true )
				{
					// Only the x distance is tested here, whatever axes are configured.
					if( Mathf.Abs( mScrollObj.transform.localPosition.x - mAutoScrollAnchor[ mNowAnchorNo ].x - mStartPos.x ) <= AUTO_SCROLL_NEED_LENGTH )
					{
						ForcingMove( mNowAnchorNo ) ;
					}
					else if( mScrollObj.transform.localPosition.x < mAutoScrollAnchor[ mNowAnchorNo ].x + mStartPos.x )
					{
						// Being left of the current anchor moves to the next index, clamped to the
						// last one.
						ForcingMove( Mathf.Max( 0 , Mathf.Min( mNowAnchorNo + 1 , mAutoScrollAnchor.Length - 1 ) ) ) ;
					}
					else
					{
						// Otherwise it moves to the previous index, clamped to 0.
						ForcingMove( Mathf.Min( mAutoScrollAnchor.Length - 1 , Mathf.Max( mNowAnchorNo - 1 , 0 ) ) ) ;
					}
				}
				else
				{
					// アンカー範囲を超えていた場合、アンカー範囲内へ戻す
					mAutoScrollPos	= CheckScrollArea() ;
					// Without snapping, the target is the current position clamped with no
					// overshoot, so it pulls back into range.
					SetState( StateAutoScroll ) ;
				}
			}
			// プレス中
			else if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE , MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) )
			{
				// Stores the object position while the knob is dragged.
				mScrollObjPosBuf	= mScrollObj.transform.localPosition ;
			}
		}

		// Polled after the handling above, which is why the held-knob branch runs one frame behind
		// the scroll bar.
		isTouchScrollBarKnob	= scrollBarManager.GetIsKnobTouch() ;
	}




	// ============================================================
	// スクロール動作
	private void ScrollOperation()
	{
		// プレス開始
		if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN , MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) )
		{
			// 初期座標代入
			mTouchDownObjPos	= mScrollObj.transform.localPosition ;

			// タッチフラグが立っていなかった場合
			if( mTouchFlg == false )
			{
				// エフェクトエリア建立代入
				mEffectAreaCenterBuf.x	= this.transform.position.x + mEffectAreaCenter.x ;
				// Same area computation as OnDrawGizmos, so the gizmo shows exactly what is tested
				// here.
				mEffectAreaCenterBuf.y	= this.transform.position.y + mEffectAreaCenter.y ;
				mEffectAreaCenterBuf.z	= this.transform.position.z ;

				// 発生範囲サイズ代入
				mEffectAreaSizeBuf.x	= mEffectAreaSize.x ;
				mEffectAreaSizeBuf.y	= mEffectAreaSize.y ;
				mEffectAreaSizeBuf.z	= 0.0f ;

				// タッチしているかいないか
				if(		SingletonCustom<TouchManager>.Instance.CheckTouchInArea( mEffectAreaCenterBuf , mEffectAreaSizeBuf , MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) == true )
				{
					// Set only when the first touch-down lands inside the area; a touch outside
					// leaves the object alone.
					mTouchFlg	= true ;
				}
			}
		}

		// プレス終了
		if( SingletonCustom<TouchManager>.Instance.CheckTouchFlg( TouchManager.TOUCH_TYPE.UP , MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) )
		{
			// Release always ends the drag, even if the scroll threshold was never reached.
			mTouchFlg	= false ;
		}
		// 一定以上移動した場合スクロールとみなす
		else if(	SingletonCustom<TouchManager>.Instance.CheckTouchFlg( TouchManager.TOUCH_TYPE.MOVE , MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) &&
					mTouchFlg == true &&
					mScrollFlg == false )
		{
			// 縦横の長さが一定値を所得していた場合
			if( SingletonCustom<TouchManager>.Instance.MoveVec2Length( MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ).x >= EFFECTIVE_NEED_LENGTH.x )
			{
				// Both axes must pass before mScrollFlg is set. Once set, this branch is skipped
				// until StateAutoScroll clears it.
				if( SingletonCustom<TouchManager>.Instance.MoveVec2Length( MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ).y >= EFFECTIVE_NEED_LENGTH.y )
				{
					// The release handling below only runs after this flag is set, so a tap with
					// little movement never triggers a settle.
					mScrollFlg		= true ;

					// オブジェ座標のみ保存
					mScrollObjPosBuf	= mScrollObj.transform.localPosition ;
				}
			}
		}

		// プレス終了時、オート移動判定
		if( SingletonCustom<TouchManager>.Instance.CheckTouchUp( MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO ) == true )
		{
			if( AUTO_SCROLL_FLG == true )
			{
				// Zeroing the momentum means the snap test below sees a length of 0 on the same
				// release and starts snapping at once.
				mAutoScrollFlg		= true ;
				mAccele			*= 0.0f ;
			}
		}



		// タッチ中かつ持続移動している間
		if( mTouchFlg == true )
		{
			// 入力長さを加算していく
			if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP )
			{
				// The momentum is replaced, not accumulated, by this frame's pointer delta. DOWN,
				// RIGHT and NEAR negate it, and depth is driven by the pointer's y.
				mAccele.y		= SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y ;
			}
			else if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
			{
				mAccele.y		= -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y ;
			}

			if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT )
			{
				mAccele.x		= SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x ;
			}
			else if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT )
			{
				mAccele.x		= -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x ;
			}

			if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR )
			{
				mAccele.z		= SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y ;
			}
			else if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
			{
				mAccele.z		= -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y ;
			}
		}


		// 徐々に加速が弱くしていく
		mAccele	*= 0.9f ;

		// 移動
		mScrollObj.transform.Translate( mAccele ) ;

		// 座標代入
		mScrollObj.transform.localPosition	= CheckScrollArea( true ) ;



		// 端まで行った場合オートスクロールをキャンセルする
		if( IsOutScrollArea() == true )
		{
			// The object has just been moved by mAccele in its own local axes and clamped with
			// SCROLL_OVER_LENGTH of overshoot. Touching or passing either end here drops all
			// momentum, and mOverFlg is refreshed as a side effect.
			mAccele			*= 0.0f ;
		}



		// タッチが離れたとき、オートスクロールするか	かつ	自然停止した場合
		if(		mTouchFlg == false &&
				mScrollFlg == true )					// スクロールしてか
		{
			// Either the setting or the release flag from above selects the snapping branch.
			if( AUTO_SCROLL_FLG == true | mAutoScrollFlg == true )
			{
				// 自然停止に近い数値の場合
				if( SingletonCustom<TouchManager>.Instance.Length( Vector3.zero , mAccele ) <= AUTO_SCROLL_CHECK_SPEED )
				{
					// Example: start x 0, anchor offsets x 0, -600, -1200, object at x -500, so
					// the nearest anchor is 1. A gap of 100 within a need length of 150 snaps to
					// 1. With a need length of 50, -500 is not left of -600, so it moves to anchor
					// 0.
					if( Mathf.Abs( mScrollObj.transform.localPosition.x - mAutoScrollAnchor[ mNowAnchorNo ].x - mStartPos.x ) <= AUTO_SCROLL_NEED_LENGTH )
					{
						ForcingMove( mNowAnchorNo ) ;
					}
					else if( mScrollObj.transform.localPosition.x < mAutoScrollAnchor[ mNowAnchorNo ].x + mStartPos.x )
					{
						ForcingMove( Mathf.Max( 0 , Mathf.Min( mNowAnchorNo + 1 , mAutoScrollAnchor.Length - 1 ) ) ) ;
					}
					else
					{
						ForcingMove( Mathf.Min( mAutoScrollAnchor.Length - 1 , Mathf.Max( mNowAnchorNo - 1 , 0 ) ) ) ;
					}
				}
			}
			else
			{
				// 自然停止に近い数値の場合
				if( SingletonCustom<TouchManager>.Instance.Length( Vector3.zero , mAccele ) <= AUTO_SCROLL_CHECK_SPEED*0.1f )
				{

					// 座標代入
					mAutoScrollPos	= CheckScrollArea() ;

					// If the position is already in range, the target equals the current position,
					// and StateAutoScroll finishes on its next run.
					SetState( StateAutoScroll ) ;
				}
			}
		}

	}


	// ============================================================
	// オート移動
	public void StateAutoScroll()
	{
		// 移動量に合わせてスクロールするXY
		if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP || mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
		{
			// For vertical scrolling, the target takes the object's current x and z, so only y is
			// eased. The other axis blocks do the same for their own axis.
			mAutoScrollPos.x	= mScrollObj.transform.localPosition.x ;
			mAutoScrollPos.z	= mScrollObj.transform.localPosition.z ;
		}

		if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT || mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT )
		{
			mAutoScrollPos.y	= mScrollObj.transform.localPosition.y ;
			mAutoScrollPos.z	= mScrollObj.transform.localPosition.z ;
		}

		// The object then moves by (target − position) × AUTO_SCROLL_SPEED × DELTA_TIME per frame.
		// With speed 10 and 0.016 seconds it closes 16% of the gap each frame, so a 500 gap
		// shrinks to 420, then 353. Within STOP_SCROLL_CHECK_LENGTH it is placed exactly on the
		// target, the flags and momentum are cleared, and StateScrollCheck resumes.
		if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR || mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
		{
			mAutoScrollPos.x	= mScrollObj.transform.localPosition.x ;
			mAutoScrollPos.y	= mScrollObj.transform.localPosition.y ;
		}


		// 移動
		mScrollObj.transform.localPosition	= mScrollObj.transform.localPosition + ( mAutoScrollPos - mScrollObj.transform.localPosition ) * AUTO_SCROLL_SPEED * DELTA_TIME ;

		// 自然停止に近い数値の場合
		if( SingletonCustom<TouchManager>.Instance.Length( mScrollObj.transform.localPosition , mAutoScrollPos ) <= STOP_SCROLL_CHECK_LENGTH )
		{
			// 座標代入
			mScrollObj.transform.localPosition	= mAutoScrollPos ;

			// オートスクロールフラグを消す
			mAutoScrollFlg	= false ;

			// スクロールステートに移行
			SetState( StateScrollCheck ) ;

			// スクロールしたフラグを消す
			mScrollFlg		= false ;

			// アクセルを切る
			mAccele			*= 0.0f ;
		}
	}

	// ============================================================
	// スクロールを超えているかどうか
	private bool IsOutScrollArea()
	{
		// Cleared on every call, so the bits describe only the current position.
		mOverFlg	= 0 ;

		SingletonCustom<TouchManager>.Instance.mCalcVector3	= mScrollObj.transform.localPosition ;

		if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP )
		{
			// Being at or past the end of an UP scroll sets DOWN, and being at or below the start
			// sets UP. Each axis names the bits the same way, by the side that is blocked.
			if( mScrollObj.transform.localPosition.y >= GetEndAnchorLocalPos().y )
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN ;
			}
			else if( mScrollObj.transform.localPosition.y <= mStartPos.y )
			{
				mOverFlg |= (int)SCROLL_TYPE.UP ;
			}
		}
		else if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
		{
			if( mScrollObj.transform.localPosition.y <= GetEndAnchorLocalPos().y )
			{
				mOverFlg |= (int)SCROLL_TYPE.UP ;
			}
			else if( mScrollObj.transform.localPosition.y >= mStartPos.y )
			{
				mOverFlg |= (int)SCROLL_TYPE.DOWN ;
			}
		}

		if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT )
		{
			if( mScrollObj.transform.localPosition.x <= GetEndAnchorLocalPos().x )
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT ;
			}
			else if( mScrollObj.transform.localPosition.x >= mStartPos.x )
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT ;
			}
		}
		else if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT)
		{
			if( mScrollObj.transform.localPosition.x >= GetEndAnchorLocalPos().x )
			{
				mOverFlg |= (int)SCROLL_TYPE.LEFT ;
			}
			else if( mScrollObj.transform.localPosition.x <= mStartPos.x )
			{
				mOverFlg |= (int)SCROLL_TYPE.RIGHT ;
			}
		}

		if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR )
		{
			if( mScrollObj.transform.localPosition.z >= GetEndAnchorLocalPos().z )
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR ;
			}
			else if( mScrollObj.transform.localPosition.z <= mStartPos.z )
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR ;
			}
		}
		else if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
		{
			if( mScrollObj.transform.localPosition.z <= GetEndAnchorLocalPos().z )
			{
				mOverFlg |= (int)SCROLL_TYPE.FAR ;
			}
			else if( mScrollObj.transform.localPosition.z >= mStartPos.z )
			{
				mOverFlg |= (int)SCROLL_TYPE.NEAR ;
			}
		}

		// True if any axis is at or beyond one of its ends, including exactly on a bound.
		return ( mOverFlg == 0 ) ? false : true ;
	}


	// ============================================================
	// タッチ禁止範囲以上であるかどうか
	private Vector3 CheckScrollArea( bool _overFlg = false )
	{
		// Clamps the object's current position; the result is returned, not applied.
		return CheckScrollArea( mScrollObj.transform.localPosition , _overFlg ) ;
	}

	/// <summary>
	/// Returns _pos with each active axis clamped between start and end. With _overFlg, each bound
	/// is widened outward by SCROLL_OVER_LENGTH. Example RIGHT: start 0, end 1000, overshoot 50 and
	/// x 1080 give 1050, or 1000 without _overFlg.
	/// </summary>
	private Vector3 CheckScrollArea( Vector3 _pos , bool _overFlg = false )
	{
		if( _overFlg == true )
		{
			mScrollOverLength	= SCROLL_OVER_LENGTH ;
		}
		else
		{
			mScrollOverLength.x	= 0.0f ;
			mScrollOverLength.y	= 0.0f ;
			mScrollOverLength.z	= 0.0f ;
		}


		// The TouchManager instance's mCalcVector3 serves as a shared scratch vector. The Vector3
		// returned is a copy, but the scratch value itself is overwritten by the next call here or
		// in IsOutScrollArea.
		SingletonCustom<TouchManager>.Instance.mCalcVector3	= _pos ;

		// Axes set to NONE are left untouched by every block below.
		if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP )
		{
			if( SingletonCustom<TouchManager>.Instance.mCalcVector3.y > GetEndAnchorLocalPos().y + mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= GetEndAnchorLocalPos().y + mScrollOverLength.y ;
			}
			else if(	SingletonCustom<TouchManager>.Instance.mCalcVector3.y < mStartPos.y - mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= mStartPos.y - mScrollOverLength.y ;
			}
		}
		else if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
		{
			if( SingletonCustom<TouchManager>.Instance.mCalcVector3.y < GetEndAnchorLocalPos().y - mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= GetEndAnchorLocalPos().y - mScrollOverLength.y ;
			}
			else if(	SingletonCustom<TouchManager>.Instance.mCalcVector3.y > mStartPos.y + mScrollOverLength.y )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.y	= mStartPos.y + mScrollOverLength.y ;
			}
		}

		if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT )
		{
			if( SingletonCustom<TouchManager>.Instance.mCalcVector3.x < GetEndAnchorLocalPos().x - mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= GetEndAnchorLocalPos().x - mScrollOverLength.x ;
			}
			else if(	SingletonCustom<TouchManager>.Instance.mCalcVector3.x > mStartPos.x + mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= mStartPos.x + mScrollOverLength.x ;
			}
		}
		else if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT )
		{
			if( SingletonCustom<TouchManager>.Instance.mCalcVector3.x > GetEndAnchorLocalPos().x + mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= GetEndAnchorLocalPos().x + mScrollOverLength.x ;
			}
			else if(	SingletonCustom<TouchManager>.Instance.mCalcVector3.x < mStartPos.x - mScrollOverLength.x )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.x	= mStartPos.x - mScrollOverLength.x ;
			}
		}

		if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR )
		{
			if( SingletonCustom<TouchManager>.Instance.mCalcVector3.z > GetEndAnchorLocalPos().z + mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= GetEndAnchorLocalPos().z + mScrollOverLength.z ;
			}
			else if(	SingletonCustom<TouchManager>.Instance.mCalcVector3.z < mStartPos.z - mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= mStartPos.z - mScrollOverLength.z ;
			}
		}
		else if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
		{
			if( SingletonCustom<TouchManager>.Instance.mCalcVector3.z < GetEndAnchorLocalPos().z - mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= GetEndAnchorLocalPos().z - mScrollOverLength.z ;
			}
			else if(	SingletonCustom<TouchManager>.Instance.mCalcVector3.z > mStartPos.z + mScrollOverLength.z )
			{
				SingletonCustom<TouchManager>.Instance.mCalcVector3.z	= mStartPos.z + mScrollOverLength.z ;
			}
		}


		return SingletonCustom<TouchManager>.Instance.mCalcVector3 ;
	}






	// ============================================================
	// オートスクロールアンカー座標をオブジェクトリストで指定
	public void SetAutoScrollAnchor( Transform[]	_checkObj )
	{
		// Replaces the anchors and resizes the comparison buffer to the same length, which
		// CheckNowScrollAnchorNo relies on.
		mAutoScrollAnchor	= new Vector3[ _checkObj.Length ] ;
		mAutoScrollAnchorBuf	= new Vector3[ mAutoScrollAnchor.Length ] ;

		for( int i = 0 ; i < mAutoScrollAnchor.Length ; i++ )
		{
			// Each transform's localPosition is stored as an offset that is later added to
			// mStartPos.
			mAutoScrollAnchor[ i ]	= _checkObj[ i ].transform.localPosition ;
		}
	}

	// オートスクロールアンカー座標をアンカー座標で指定
	public void SetAutoScrollAnchor( Vector3[]	_checkPos )
	{
		mAutoScrollAnchor	= new Vector3[ _checkPos.Length ] ;
		mAutoScrollAnchorBuf	= new Vector3[ mAutoScrollAnchor.Length ] ;

		for( int i = 0 ; i < mAutoScrollAnchor.Length ; i++ )
		{
			mAutoScrollAnchor[ i ]	= _checkPos[ i ] ;
		}
	}

	// オートスクロールアンカー座標をアンカー座標で指定
	public void SetAutoScrollAnchor( Vector3[]	_checkPos , int _num )
	{
		// Copies only the first _num entries, so _num must not exceed _checkPos.Length.
		mAutoScrollAnchor	= new Vector3[ _num ] ;
		mAutoScrollAnchorBuf	= new Vector3[ mAutoScrollAnchor.Length ] ;

		for( int i = 0 ; i < mAutoScrollAnchor.Length ; i++ )
		{
			mAutoScrollAnchor[ i ]	= _checkPos[ i ] ;
		}
	}



	// ============================================================
	// 現在どこにいるか
	private int CheckNowScrollAnchorNo()
	{
		// アンチェックとオブジェの座標計算
		for( int i = 0 ; i < mAutoScrollAnchor.Length ; i++ )
		{
			// Example: start (0,0,0), horizontal only, offsets x 0, -600, -1200. With the object
			// at x -500, the unused y and z are copied from the object, so the distances are 500,
			// 100 and 700.
			mAutoScrollAnchorBuf[ i ]	= mAutoScrollAnchor[ i ] + mStartPos ;

			// 縦軸スクロールしていない場合
			if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[ i ].y	= mScrollObj.transform.localPosition.y ;
			}

			// 横軸スクロールしていない場合
			if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[ i ].x	= mScrollObj.transform.localPosition.x ;
			}

			// 奥行軸スクロールしていない場合
			if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NONE )
			{
				mAutoScrollAnchorBuf[ i ].z	= mScrollObj.transform.localPosition.z ;
			}
		}

		// The search starts from the previous index and the full scroll length. If no anchor is
		// that close, or there are no anchors, the previous index is kept.
		mNowAnchorNoTemp	= mNowAnchorNo ;
		mAutoScrollAnchorDistance	= maxScrollLength.magnitude ;

		for( int i = 0 ; i < mAutoScrollAnchor.Length ; i++ )
		{
			// The <= test means a tie goes to the later anchor.
			if( ( mAutoScrollAnchorBuf[ i ] - mScrollObj.transform.localPosition ).magnitude <= mAutoScrollAnchorDistance )
			{
				mAutoScrollAnchorDistance	= ( mAutoScrollAnchorBuf[ i ] - mScrollObj.transform.localPosition ).magnitude ;
				mNowAnchorNoTemp			= i ;
			}
		}

		return mNowAnchorNoTemp ;
	}


	// ============================================================
	// 現在進んだパーセント
	public float GetNowScrollPer( ScrollManager.SCROLL_DIR _dir )
	{
		// Absolute distance from the start divided by the axis length; a zero length divides by 1
		// instead. Example: length 800 and x -200 give 0.25. The result is not clamped, so
		// overshoot can exceed 1.
		switch( _dir )
		{
		case ScrollManager.SCROLL_DIR.HORIZONTAL :	return Mathf.Abs( mStartPos.x - mScrollObj.transform.localPosition.x ) / ( maxScrollLength.x == 0.0f ? 1.0f : maxScrollLength.x ) ;
		case ScrollManager.SCROLL_DIR.VERTIVAL :	return Mathf.Abs( mStartPos.y - mScrollObj.transform.localPosition.y ) / ( maxScrollLength.y == 0.0f ? 1.0f : maxScrollLength.y ) ;
		case ScrollManager.SCROLL_DIR.BACK :		return Mathf.Abs( mStartPos.z - mScrollObj.transform.localPosition.z ) / ( maxScrollLength.z == 0.0f ? 1.0f : maxScrollLength.z ) ;
		}

		// Returned for any value outside the three named directions.
		return 0.0f ;
	}


	// ============================================================
	// 座標指定
	public void SetScrollPosPer( ScrollManager.SCROLL_DIR _dir , float _percent )
	{
		// Inverse of GetNowScrollPer in the configured direction. Example LEFT: start 0, length
		// 800, 0.25 gives x -200. If the axis type does not match the direction, nothing moves.
		switch( _dir )
		{
		case ScrollManager.SCROLL_DIR.HORIZONTAL :
		{
			if(		mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.LEFT )
			{
				mScrollObj.transform.SetLocalPositionX( mStartPos.x - maxScrollLength.x * _percent ) ;
			}
			else if( mScrollTypeHorizon == ScrollManager.SCROLL_TYPE.RIGHT )
			{
				mScrollObj.transform.SetLocalPositionX( mStartPos.x + maxScrollLength.x * _percent ) ;
			}
		}break ;

		case ScrollManager.SCROLL_DIR.VERTIVAL :
		{
			if(		mScrollTypeVertical == ScrollManager.SCROLL_TYPE.UP )
			{
				mScrollObj.transform.SetLocalPositionY( mStartPos.y + maxScrollLength.y * _percent ) ;
			}
			else if( mScrollTypeVertical == ScrollManager.SCROLL_TYPE.DOWN )
			{
				mScrollObj.transform.SetLocalPositionY( mStartPos.y - maxScrollLength.y * _percent ) ;
			}
		}break ;

		case ScrollManager.SCROLL_DIR.BACK :
		{
			if(		mScrollTypeDepth == ScrollManager.SCROLL_TYPE.FAR )
			{
				mScrollObj.transform.SetLocalPositionZ( mStartPos.z + maxScrollLength.z * _percent ) ;
			}
			else if( mScrollTypeDepth == ScrollManager.SCROLL_TYPE.NEAR )
			{
				mScrollObj.transform.SetLocalPositionZ( mStartPos.z - maxScrollLength.z * _percent ) ;
			}
		}break ;
		}
	}





	// ============================================================
	// スクロール強制移動
	public void ForcingMove( Vector3 _pos )
	{
		// アンカー座標代入
		mAutoScrollPos	= _pos ;

		// 自動スクロール状態に移行
		SetState( StateAutoScroll ) ;
	}

	/// <summary>
	/// Sets an unclamped target. StateAutoScroll still replaces the non-scrolling axes with the
	/// current position.
	/// </summary>
	public void ForcingMove( float _x , float _y , float _z )
	{
		// アンカー座標代入
		mAutoScrollPos.x	= _x ;
		mAutoScrollPos.y	= _y ;
		mAutoScrollPos.z	= _z ;

		// 自動スクロール状態に移行
		SetState( StateAutoScroll ) ;
	}

	/// <summary>
	/// An out-of-range index is logged and then clamped, so -1 becomes 0 and 5 with three anchors
	/// becomes 2. At least one anchor must exist. The target is the anchor offset plus mStartPos.
	/// </summary>
	public void ForcingMove( int _anchorNo )
	{
		// 配列外
		if( _anchorNo < 0 || _anchorNo >= mAutoScrollAnchor.Length )
		{
			Debug.Log( "アンカーがありません" ) ;
		}

		// アンカー座標代入
		_anchorNo	= Mathf.Min( Mathf.Max( _anchorNo , 0 ) , mAutoScrollAnchor.Length - 1 ) ;
		mAutoScrollPos	= mAutoScrollAnchor[ _anchorNo ] + mStartPos ;

		// 自動スクロール状態に移行
		SetState( StateAutoScroll ) ;
	}




	// ============================================================
	// スクロール移動
	public void MovePos( Vector3 _pos )
	{
		// アンカー座標代入
		mAutoScrollPos	= _pos ;

		// スクロールエリアオーバー判定
		mAutoScrollPos	= CheckScrollArea( mAutoScrollPos ) ;

		// 自動スクロール状態に移行
		SetState( StateAutoScroll ) ;
	}

	/// <summary>
	/// Clamps without overshoot and places the object at once, without entering StateAutoScroll.
	/// </summary>
	public void MovePos( float _x , float _y , float _z )
	{
		// アンカー座標代入
		mAutoScrollPos.x	= _x ;
		mAutoScrollPos.y	= _y ;
		mAutoScrollPos.z	= _z ;

		// スクロールエリアオーバー判定
		mAutoScrollPos	= CheckScrollArea( mAutoScrollPos ) ;

		// 代入
		mScrollObj.transform.localPosition	= mAutoScrollPos ;
	}

	/// <summary>
	/// Clamps the index like ForcingMove(int), but places the object at the stored anchor value
	/// directly, without adding mStartPos and without easing.
	/// </summary>
	public void MovePos( int _anchorNo )
	{
		// 配列外
		if( _anchorNo < 0 || _anchorNo >= mAutoScrollAnchor.Length )
		{
			Debug.Log( "アンカーがありません" ) ;
		}

		// アンカー座標代入
		_anchorNo	= Mathf.Min( Mathf.Max( _anchorNo , 0 ) , mAutoScrollAnchor.Length - 1 ) ;
		mAutoScrollPos	= mAutoScrollAnchor[ _anchorNo ] ;

		// 代入
		mScrollObj.transform.localPosition	= mAutoScrollPos ;
	}


	// ============================================================
	// スクロールの禁止
	public void SetDisableFlg( bool _flg )
	{
		// Blocks only this instance's touch and scroll bar handling.
		mDisableFlg		= _flg ;
	}


	// ============================================================
	// 全体スクロールの禁止
	public static void SetAllDisableFlg( bool _flg )
	{
		// Shared by every instance; the per-instance flag is checked alongside it.
		mAllDisableFlg	= _flg ;
	}


	// ============================================================
	// スクロールしているか
	public bool IsScrollFlg()
	{
		// True from passing the drag threshold until an auto-scroll completes.
		return mScrollFlg ;
	}


	// ============================================================
	// スクロールの移動しているかどうか
	public bool IsScrollMove()
	{
		// True once the object is 50 or more units from where it was at the last touch-down.
		return SingletonCustom<TouchManager>.Instance.Length( mTouchDownObjPos , mScrollObj.transform.localPosition ) >= 50.0f ;
	}


	// ============================================================
	// スクロールの限界かどうか
	public bool IsOverScroll( ScrollManager.SCROLL_TYPE _flg )
	{
		// フラグが立っていなかった場合
		return ( mOverFlg & (int)_flg ) == 0 ? false : true ;
	}

	/// <summary>
	/// The raw bit mask from the latest IsOutScrollArea call, which runs each frame while in
	/// StateScrollCheck. IsOverScroll tests a single bit of it.
	/// </summary>
	public int IsOverScrollFlg()
	{
		return mOverFlg ;
	}


	// ============================================================
	// 現在のアンカー番号
	public int GetNowAnchorNo()
	{
		// The value cached in Update, not recomputed here.
		return mNowAnchorNo ;
	}


	// ============================================================
	// タッチ開始時の座標から現在座標までの距離
	public float GetScrollLength()
	{
		// The same distance that IsScrollMove compares with 50.
		return SingletonCustom<TouchManager>.Instance.Length( mTouchDownObjPos , mScrollObj.transform.localPosition ) ;
	}


	// ============================================================
	// スクロールの終点座標を強制的に設定する
	public void SetEndAnchorPos( Vector3 _localPos )
	{
		// Forwards to the component overload.
		SetEndAnchorPos( _localPos.x , _localPos.y , _localPos.z ) ;
	}

	/// <summary>
	/// Moves the end anchor object if one exists, otherwise overwrites mEndPos. maxScrollLength
	/// keeps its Start value.
	/// </summary>
	public void SetEndAnchorPos( float _localx , float _localy , float _localz )
	{
		// アンカーがある場合
		if( mEndAnchor != null )
		{
			mEndAnchor.transform.SetLocalPosition( _localx , _localy , _localz ) ;
		}
		else
		{
			mEndPos.x	= _localx ;
			mEndPos.y	= _localy ;
			mEndPos.z	= _localz ;
		}
	}

	/// <summary>
	/// The anchor object takes priority over mEndPos, as in Start and CheckScrollArea.
	/// </summary>
	public Vector3 GetEndAnchorLocalPos()
	{
		// アンカーがある場合
		if( mEndAnchor != null )
		{
			// Local position, matching the space of the scroll object's localPosition.
			return mEndAnchor.transform.localPosition ;
		}

		return mEndPos ;
	}

	public Transform GetScrollObj()
	{
		// Valid only after Start has filled mScrollObj when it was left empty.
		return mScrollObj.transform ;
	}


	// ============================================================
	// スクロールポジションをスクロール位置に合わせて変更
	private void SettingsScrollPos()
	{
	}


	// ============================================================
	// コールバック設定
	public void SetScrollCompleteCallBack( System.Action _callBack )
	{
	}

	
	// ============================================================
	// エディター描画
	private void OnDrawGizmos()
	{
		// タッチ範囲表示
		if( SHOW_TOUCH_AREA == true )
		{
			// エフェクトエリア建立代入
			mEffectAreaCenterBuf.x	= this.transform.position.x + mEffectAreaCenter.x ;
			// Same area test as ScrollOperation, drawn as a filled box with an outline.
			mEffectAreaCenterBuf.y	= this.transform.position.y + mEffectAreaCenter.y ;
			mEffectAreaCenterBuf.z	= this.transform.position.z ;

			// 発生範囲サイズ代入
			mEffectAreaSizeBuf.x	= mEffectAreaSize.x ;
			mEffectAreaSizeBuf.y	= mEffectAreaSize.y ;
			mEffectAreaSizeBuf.z	= 0.0f ;

			Gizmos.color	= mGizmosColor ;
			Gizmos.DrawCube( mEffectAreaCenterBuf , mEffectAreaSizeBuf ) ;
			Gizmos.color	= mGizmosWireColor ;
			Gizmos.DrawWireCube( mEffectAreaCenterBuf , mEffectAreaSizeBuf ) ;
		}


		// スクロール終点座標を表示
		if( SHOW_SCROLL_END_POS == true )
		{
			if( mEndAnchor != null )
			{
				// Drawn at the anchor's world position.
				Gizmos.DrawSphere( mEndAnchor.transform.position , 10.0f ) ;
			}
			else if( mScrollObj != null )
			{
				// Without an anchor, mEndPos is drawn as an offset from the scroll object's world
				// position.
				Gizmos.DrawSphere( mScrollObj.transform.position + mEndPos , 10.0f ) ;
			}
			else
			{
				// Used in the editor when the scroll object is still unassigned.
				Gizmos.DrawSphere( this.transform.position + mEndPos , 10.0f ) ;
			}
		}
	}


}
