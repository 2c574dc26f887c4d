/*
 * Tracks up to two touches, taking a snapshot of Input.touches at most once per frame into
 * per-finger press, release and hold flags plus screen positions, and converts positions to world
 * space through the tk2d screen camera. Every query runs UpdateTouch first, so results agree
 * within a frame whichever query runs first. Movement helpers compare the current position with
 * the press position, while GetHitObj raycasts from the live touch rather than the snapshot.
 */
using UnityEngine;

/// <summary>
/// タッチ入力管理(座標はtk2dカメラのワールド座標)
/// </summary>
public class TouchManager : SingletonCustom<TouchManager>
{
	// タッチの種類
	public enum TOUCH_TYPE
	{
		DOWN,	// 押した
		UP,		// 離した
		MOVE,	// 押している間
		/// <summary>
		/// MAX is not a phase: GetTouchPos treats it, like any value other than DOWN and UP, as the
		/// current position, and CheckTouchFlg returns false for it.
		/// </summary>
		MAX,	// (座標取得時は現在の座標)
	}

	// 座標変換に使うカメラ
	public tk2dCamera mTk2dCamera;
	// 計算用
	public Vector3 mCalcVector3;

	// 指の数
	private const int TOUCH_NUM = (int)MyPhoneTouchSetting.MULTI_TYPE.MAX;

	// このフレームのタッチ状態 [指][種類]
	private bool[,] mTouchFlg = new bool[ TOUCH_NUM, (int)TOUCH_TYPE.MAX ];
	// スクリーン座標(押した時、離した時、現在、前フレーム)
	private Vector2[] mDownPos = new Vector2[ TOUCH_NUM ];
	private Vector2[] mUpPos = new Vector2[ TOUCH_NUM ];
	private Vector2[] mNowPos = new Vector2[ TOUCH_NUM ];
	/// <summary>
	/// mPrevPos holds the previous frame's mNowPos and feeds GetMouseDeltaPos.
	/// </summary>
	private Vector2[] mPrevPos = new Vector2[ TOUCH_NUM ];
	// 最後に更新したフレーム
	private int mUpdateFrame = -1;

	// 押した瞬間か
	public bool CheckTouchDown( int _touchNo )
	{
		return CheckTouchFlg( TOUCH_TYPE.DOWN, (MyPhoneTouchSetting.MULTI_TYPE)_touchNo );
	}

	// 離した瞬間か
	public bool CheckTouchUp( int _touchNo )
	{
		return CheckTouchFlg( TOUCH_TYPE.UP, (MyPhoneTouchSetting.MULTI_TYPE)_touchNo );
	}

	// 離した瞬間か
	public bool CheckTouchUp( MyPhoneTouchSetting.MULTI_TYPE _multi )
	{
		return CheckTouchFlg( TOUCH_TYPE.UP, _multi );
	}

	// 押している間か
	public bool CheckTouchMove( int _touchNo )
	{
		return CheckTouchFlg( TOUCH_TYPE.MOVE, (MyPhoneTouchSetting.MULTI_TYPE)_touchNo );
	}

	// タッチ状態の判定
	public bool CheckTouchFlg( TOUCH_TYPE _type, MyPhoneTouchSetting.MULTI_TYPE _multi = MyPhoneTouchSetting.MULTI_TYPE.MULTI_UNO )
	{
		UpdateTouch();
		int no = (int)_multi;
		// Finger numbers outside 0..1 and the MAX type return false instead of indexing out of
		// range.
		if( no < 0 || no >= TOUCH_NUM || _type == TOUCH_TYPE.MAX )
		{
			return false;
		}
		return mTouchFlg[ no, (int)_type ];
	}

	// タッチしている位置から飛ばしたレイが当たったもの
	public RaycastHit GetHitObj( int _touchNo )
	{
		RaycastHit hit = new RaycastHit();
		// With fewer touches than _touchNo + 1 the default RaycastHit is returned; its collider is
		// null, so CheckHitObject reports no hit.
		if( _touchNo < Input.touchCount )
		{
			Physics.Raycast( GetCamera().ScreenPointToRay( Input.touches[ _touchNo ].position ), out hit );
		}
		return hit;
	}

	// タッチしている位置のレイがオブジェクトのコライダーに当たっているか
	public bool CheckHitObject( GameObject _obj, int _touchNo = 0 )
	{
		Collider hitCollider = GetHitObj( _touchNo ).collider;
		return hitCollider != null && hitCollider.gameObject == _obj;
	}

	// 押した位置が範囲内か(_center:中心のワールド座標 _size:範囲の大きさ)
	public bool CheckTouchInArea( Vector3 _center, Vector3 _size, MyPhoneTouchSetting.MULTI_TYPE _multi )
	{
		Vector3 pos = GetTouchPos( TOUCH_TYPE.DOWN, (int)_multi );
		// Inclusive half-size test: centre (0,0) and size (2,4) accept a press at (1,-2) but not
		// at (1.1,0).
		return Mathf.Abs( pos.x - _center.x ) <= _size.x * 0.5f && Mathf.Abs( pos.y - _center.y ) <= _size.y * 0.5f;
	}

	// タッチ座標(ワールド座標) DOWN:押した位置 UP:離した位置 それ以外:現在の位置
	public Vector3 GetTouchPos( TOUCH_TYPE _type, int _touchNo = 0 )
	{
		UpdateTouch();
		switch( _type )
		{
		case TOUCH_TYPE.DOWN:	return ScreenToWorld( mDownPos[ _touchNo ] );
		case TOUCH_TYPE.UP:		return ScreenToWorld( mUpPos[ _touchNo ] );
		default:				return ScreenToWorld( mNowPos[ _touchNo ] );
		}
	}

	// 押した位置からの縦横の移動量(絶対値)
	public Vector2 MoveVec2Length( MyPhoneTouchSetting.MULTI_TYPE _multi )
	{
		// Example: pressed at (1,2) and now at (4,-2) gives (3,4); MoveLength for the same touch
		// gives 5.
		Vector3 move = GetTouchPos( TOUCH_TYPE.MAX, (int)_multi ) - GetTouchPos( TOUCH_TYPE.DOWN, (int)_multi );
		return new Vector2( Mathf.Abs( move.x ), Mathf.Abs( move.y ) );
	}

	// 押した位置からの移動方向
	public Vector3 MoveDir( int _touchNo )
	{
		// With no movement the difference is zero and normalized yields a zero vector.
		return ( GetTouchPos( TOUCH_TYPE.MAX, _touchNo ) - GetTouchPos( TOUCH_TYPE.DOWN, _touchNo ) ).normalized;
	}

	// 押した位置からの移動距離
	public float MoveLength( int _touchNo )
	{
		return Length( GetTouchPos( TOUCH_TYPE.DOWN, _touchNo ), GetTouchPos( TOUCH_TYPE.MAX, _touchNo ) );
	}

	// 1本目の指の前フレームからの移動量
	public Vector3 GetMouseDeltaPos()
	{
		UpdateTouch();
		// Finger slot 0 only.
		return ScreenToWorld( mNowPos[ 0 ] ) - ScreenToWorld( mPrevPos[ 0 ] );
	}

	// 2点間の距離
	public float Length( Vector3 _a, Vector3 _b )
	{
		return Vector3.Distance( _a, _b );
	}

	// このフレームのタッチ状態を更新(フレームに一度)
	void UpdateTouch()
	{
		// Time.frameCount gates the refresh so several queries in one frame share one snapshot and
		// previous positions are not shifted twice.
		if( mUpdateFrame == Time.frameCount )
		{
			return;
		}
		mUpdateFrame = Time.frameCount;

		Touch[] touches = Input.touches;
		for( int no = 0; no < TOUCH_NUM; no++ )
		{
			for( int type = 0; type < (int)TOUCH_TYPE.MAX; type++ )
			{
				// Flags are cleared for every slot each frame, so DOWN and UP are true only in the
				// frame of that phase.
				mTouchFlg[ no, type ] = false;
			}
			mPrevPos[ no ] = mNowPos[ no ];
			// A slot with no touch keeps its old current position, just copied into mPrevPos, so
			// its delta reads zero.
			if( no >= touches.Length )
			{
				continue;
			}

			// Slots are indexes into Input.touches, not finger IDs.
			mNowPos[ no ] = touches[ no ].position;
			switch( touches[ no ].phase )
			{
			case TouchPhase.Began:
				mTouchFlg[ no, (int)TOUCH_TYPE.DOWN ] = true;
				// Resetting the previous position too keeps the jump from the last touch's
				// position from showing as movement on the first frame.
				mDownPos[ no ] = mPrevPos[ no ] = mNowPos[ no ];
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				mTouchFlg[ no, (int)TOUCH_TYPE.MOVE ] = true;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				mTouchFlg[ no, (int)TOUCH_TYPE.UP ] = true;
				mUpPos[ no ] = mNowPos[ no ];
				break;
			}
		}
	}

	// tk2dカメラのカメラ
	Camera GetCamera()
	{
		return mTk2dCamera.ScreenCamera;
	}

	// スクリーン座標からワールド座標へ
	Vector3 ScreenToWorld( Vector2 _pos )
	{
		Camera camera = GetCamera();
		// The near clip plane distance is the depth used for the conversion.
		return camera.ScreenToWorldPoint( new Vector3( _pos.x, _pos.y, camera.nearClipPlane ) );
	}
}
