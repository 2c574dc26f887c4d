/*
 * Singleton that splits touch input into the lower and upper halves of the screen and builds
 * press, release and double-tap queries on top of TouchManager. CheckTouchDown and CheckTouchUp
 * ask TouchManager about touch indices 0 and 1. Outside the single, tutorial, network and
 * tournament modes, they also test which half the touch-down position lies in. Update runs a
 * double-tap state machine for each half over CheckTouchDown, and CheckDoubleTouch reads and
 * clears its result. While the GAME pause level is set, every bool query returns false and Update
 * does nothing.
 */
using UnityEngine;

//=========================
// 
// ユニティーのInputクラスを直接使わず
// タッチ情報を取得、振り分けを行う
// タイトル、ゲーム、リザルト全てのタッチ入力はこのクラスにて行う
//
//=========================
public class TouchHelper : SingletonCustom<TouchHelper> {
	/// <summary>
	/// The values double as indices into the per-half arrays: BOTTOM is 0 and TOP is 1, matching
	/// the loop counter cast in Update.
	/// </summary>
	public enum TouchType{
		BOTTOM,
		TOP,
	}
		
	//画面解像度
	private Vector2 screenSize;
	
	// タッチ種別ごとの前回タッチからの経過時間を保持する配列
    private float[] arrayPrevTouchTime;
	/// <summary>
	/// True once a first tap on that half has been seen and the window for a second tap is open.
	/// </summary>
	private bool[] arrayStartDoubleTap;

	/// <summary>
	/// Set when a second tap lands inside the window, and cleared when CheckDoubleTouch reads it or
	/// when a new first tap arms the window.
	/// </summary>
	private bool[] arrayIsDoubleTap;

	/// <summary>
	/// タッチ最大数
	/// </summary>
	private readonly int TOUCH_MAX = 2;

	private readonly float DOUBLE_TAP_CHECK_TIME = 0.2f;

	/// <summary>
	/// タッチ入力を行っているか
	/// </summary>
	public bool IsTouchInput()
	{
		return Input.touchCount > 0;
	}

	/// <summary>
	/// タッチ入力を行っている数を取得
	/// </summary>
	public int GetTouchCount() {
		return Input.touchCount;
	}

	//指定タップ箇所のタッチポジション取得
	public Vector3 GetTouchPos(TouchType _type) {
		// Compares against screenSize captured in Awake, using strict inequalities, and returns
		// the first touch on the requested half. If none matches, touches[0] is returned whatever
		// its half.
		for (int touchForCnt = 0; touchForCnt < GetTouchCount(); touchForCnt++){
	
			switch(_type){
			case TouchType.BOTTOM:
				if(Input.touches[touchForCnt].position.y < screenSize.y/2.0f){
					return (Vector3)Input.touches[touchForCnt].position;	
				}		
				break;

			case TouchType.TOP:
				if(Input.touches[touchForCnt].position.y > screenSize.y/2.0f){
					return (Vector3)Input.touches[touchForCnt].position;	
				}				
				break;
			}
		}
		return (Vector3)Input.touches[0].position;
	}

	public bool CheckTouchDown(TouchType _type)
	{
		if(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)){
			return false;
		}

		for (int touchForCnt = 0; touchForCnt < TOUCH_MAX; touchForCnt++) {
			// In these modes the half is ignored, so a touch-down anywhere answers true for both
			// BOTTOM and TOP.
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL) ||
				GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){
				if(SingletonCustom<TouchManager>.Instance.CheckTouchDown(touchForCnt)){
					return true;
				}
				continue;
			}
			switch(_type){
			case TouchType.BOTTOM:
				if(SingletonCustom<TouchManager>.Instance.CheckTouchDown(touchForCnt)){
					// The halves are split at half of the tk2d camera's native resolution height,
					// so a touch exactly on the line counts as TOP.
					if(SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, touchForCnt).y < SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight/2.0f){
						return true;
					}
				}
				break;
				
			case TouchType.TOP:
				if(SingletonCustom<TouchManager>.Instance.CheckTouchDown(touchForCnt)){
					if(SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, touchForCnt).y >= SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight/2.0f){
						return true;
					}
				}
				break;
			}
		}
		return false;
	}

	public bool CheckTouchUp(TouchType _type)
	{
		if(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)){
			return false;
		}

		for (int touchForCnt = 0; touchForCnt < TOUCH_MAX; touchForCnt++) {
			//1プレイ時および TUTORIAL と NETWORK はシングル、トーナメントはタッチ関係なくスキップ操作とする
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TUTORIAL) ||
					GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){
				if(SingletonCustom<TouchManager>.Instance.CheckTouchUp(touchForCnt)){
					return true;
				}
				continue;
			}
			switch(_type){
			case TouchType.BOTTOM:
				if(SingletonCustom<TouchManager>.Instance.CheckTouchUp(touchForCnt)){
					// The half is decided by the recorded touch-down position, not the release
					// point, so a touch that moves across the middle counts for the half it
					// started in.
					if(SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, touchForCnt).y < SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight/2.0f){
						return true;
					}
				}
				break;
				
			case TouchType.TOP:
				if(SingletonCustom<TouchManager>.Instance.CheckTouchUp(touchForCnt)){
					if(SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN, touchForCnt).y >= SingletonCustom<TouchManager>.Instance.mTk2dCamera.nativeResolutionHeight/2.0f){
						return true;
					}
				}
				break;
			}
		}
		return false;
	}

	/// <summary>
	/// ダブルタップ検知
	/// </summary>
	public bool CheckDoubleTouch(TouchType _type)
	{
		if(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)){
			return false;
		}

		// Reading consumes the flag, so each detected double tap returns true once.
		if(arrayIsDoubleTap[(int)_type]){
			arrayIsDoubleTap[(int)_type] = false;
			return true;
		}

		return false;
	}

	void Update()
	{

		if(StateBaseClass.CheckPauseFlg(StateBaseClass.PAUSE_LEVEL.GAME)){
			return;
		}

	    // タッチ検知中なら前回からの経過時間足して、0.2秒以上ならキャンセル

		for (int touchForCnt = 0; touchForCnt < TOUCH_MAX; touchForCnt++) {

			// No window is open, so a touch-down on this half arms one.
			if(arrayStartDoubleTap[touchForCnt] == false)
			{
				// タッチ開始検知開始
				if(CheckTouchDown((TouchType)touchForCnt))
				{
					arrayIsDoubleTap[touchForCnt] = false;
					arrayStartDoubleTap[touchForCnt] = true;
				}
			}
			else
			{
				// Time is accumulated with scaled Time.deltaTime. A second touch-down before it
				// reaches 0.2 s marks a double tap and disarms the window; otherwise the window
				// closes and the flags and timer reset.
				arrayPrevTouchTime[touchForCnt] += Time.deltaTime;
			
				if (arrayPrevTouchTime[touchForCnt] < DOUBLE_TAP_CHECK_TIME) {
					if(CheckTouchDown((TouchType)touchForCnt)) {
						// ダブルタップ検知
						arrayIsDoubleTap[touchForCnt] = true;

						arrayStartDoubleTap[touchForCnt] = false;
						arrayPrevTouchTime[touchForCnt] = 0.0f;
					}
				} 
				else {
					// ダブルタップじゃない
					arrayIsDoubleTap[touchForCnt] = false;
					arrayStartDoubleTap[touchForCnt] = false;
					arrayPrevTouchTime[ touchForCnt ] = 0.0f;
				}
			}	
	    }
		
	}

    void Awake()
    {		
		// The screen size is captured once here, so GetTouchPos keeps using the startup
		// resolution.
		screenSize = new Vector2 (Screen.width, Screen.height);
        arrayPrevTouchTime = new float[TOUCH_MAX];
		arrayIsDoubleTap = new bool[TOUCH_MAX];
		arrayStartDoubleTap = new bool[TOUCH_MAX];

		for (int touchForCnt = 0; touchForCnt < arrayPrevTouchTime.Length; touchForCnt++) {
        	arrayPrevTouchTime [touchForCnt] = DOUBLE_TAP_CHECK_TIME;
			arrayIsDoubleTap [touchForCnt] = false;
			arrayStartDoubleTap [touchForCnt] = false;
		}
    }
}
