/*
 * Runs a per-object state machine from Update: a state is a delegate called every frame,
 * optionally preceded by an init delegate that runs once after a delay in state time. One static
 * pause level is shared by every instance; while it is GAME, Update returns early and DELTA_TIME
 * reads zero, so state time stops.
 */
using UnityEngine;

/// <summary>
/// ステート管理基底クラス(現在のステート関数を毎フレーム呼び出す)
/// </summary>
public class StateBaseClass : MonoBehaviour
{
	// ポーズレベル
	public enum PAUSE_LEVEL
	{
		NONE,	// ポーズなし
		GAME,	// ゲーム停止(シーン遷移中など)
	}

	// 現在のポーズレベル(全体共通)
	private static PAUSE_LEVEL mPauseLevel = PAUSE_LEVEL.NONE;

	// 現在のステートの経過時間
	protected float mStateTime;
	// ステート開始時に一度だけ呼ぶ関数
	private System.Action mStateInit;
	// 毎フレーム呼ぶステート関数
	private System.Action mState;
	// 初期化関数を呼ぶまでの待ち時間
	private float mStateDelay;

	// ポーズを考慮したフレーム時間
	public static float DELTA_TIME
	{
		get
		{
			return CheckPauseFlg( PAUSE_LEVEL.GAME ) ? 0.0f : Time.deltaTime;
		}
	}

	// ポーズ設定
	public static void SetPauseFlg( PAUSE_LEVEL _level )
	{
		mPauseLevel = _level;
	}

	// 指定レベル以上でポーズ中か
	public static bool CheckPauseFlg( PAUSE_LEVEL _level )
	{
		// NONE never counts as paused; a GAME level reports paused for checks at NONE or GAME.
		return mPauseLevel != PAUSE_LEVEL.NONE && mPauseLevel >= _level;
	}

	// 有効になった時(シーンを開いた時)に再開処理を呼ぶ
	void OnEnable()
	{
		Resume();
	}

	// シーン再開時の処理(継承先で記述)
	public virtual void Resume()
	{
	}

	// ステート設定(初期化なし)
	public void SetState( System.Action _state )
	{
		mStateInit = null;
		mState = _state;
		mStateDelay = 0.0f;
		mStateTime = 0.0f;
	}

	// ステート設定(_delay秒後に初期化関数を一度呼んでから毎フレームステート関数)
	public void SetState( System.Action _init, System.Action _state, float _delay )
	{
		mStateInit = _init;
		mState = _state;
		mStateDelay = _delay;
		mStateTime = 0.0f;
	}

	// 現在のステートか
	public bool IsState( System.Action _state )
	{
		return mState == _state;
	}

	// 毎フレーム 現在のステートを実行
	protected virtual void Update()
	{
		// ポーズ中は止める
		if( CheckPauseFlg( PAUSE_LEVEL.GAME ) )
		{
			return;
		}

		mStateTime += DELTA_TIME;

		// 初期化待ち
		if( mStateInit != null )
		{
			if( mStateTime < mStateDelay )
			{
				return;
			}
			// Init is cleared and state time reset before it runs, so init may call SetState; e.g.
			// with a 0.5 s delay, init runs on the first frame state time reaches 0.5 and the
			// state counts from zero again.
			System.Action init = mStateInit;
			System.Action state = mState;
			mStateInit = null;
			mStateTime = 0.0f;
			init();
			// 初期化中に別のステートに変わった場合は次のフレームから
			if( mStateInit != null || mState != state )
			{
				return;
			}
		}

		if( mState != null )
		{
			// A SetState made inside this call takes effect on the next Update.
			mState();
		}
	}
}
