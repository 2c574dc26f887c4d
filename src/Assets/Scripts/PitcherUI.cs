/*
 * Drives the pitcher's on-screen controls: a row of pitch-type buttons with stamina-style gauges,
 * a pitcher arrow and a ball-direction arrow. Start records each pitch-type object's resting x,
 * and Update reads touches from TouchManager to pick a type. Pressing an available type slides
 * every button onto its x with iTween. Releasing slides them back, and iTween's completion
 * callback re-enables touch. Gauges and availability circles come from SchoolData's per-type value
 * for the current defending player, and other scripts show the arrows and read the selected type
 * and touch state.
 */
using UnityEngine;
using System.Collections;

public class PitcherUI : SingletonCustom<PitcherUI> {
	/// <summary>
	/// ピッチャー矢印オブジェクト
	/// </summary>
	[SerializeField][Header("ピッチャー矢印")]
	private tk2dSprite pitcherArrow = null;
	/// <summary>
	/// ボール矢印オブジェクト
	/// </summary>
	[SerializeField][Header("ボール矢印")]
	private tk2dSprite ballArrow = null;
	/// <summary>
	/// ステージカメラ
	/// </summary>
	[SerializeField][Header("ステージカメラ")]
	private Camera stageCamera = null;

	/// <summary>
	/// ボール矢印最小スケール
	/// </summary>
	private const float BALL_ARROW_SCALE_MIN = 0.5f;
	/// <summary>
	/// ボール矢印最大スケール
	/// </summary>
	private const float BALL_ARROW_SCALE_MAX = 2f;

	/// <summary>
	/// ピッチャーデータ
	/// </summary>
	[SerializeField][Header("ピッチャーデータ")]
	private PitchTypeData[] pitchData = null;

	/// <summary>
	/// 表示しているスタミナの色
	/// </summary>
	private Color[] gaugeColor = new Color[]{ new Color(254f/255f, 245f/255f, 0f, 1f)
											, new Color(255f/255f, 174f/255f, 0f, 1f)
											, new Color(255f/255f, 127f/255f, 0f, 1f)
											, new Color(255f/255f, 96f/255f, 14f/255f, 1f)
											, new Color(255f/255f, 36f/255f, 0f, 1f)
											};
	/// <summary>
	/// X of the touch that selected a pitch type, taken when the touch goes down.
	/// </summary>
	private float touchPosX = 0f;

	/// <summary>
	/// True from a touch-down on a pitch-type object until the next touch-up, and reported by
	/// IsTouchPitcherArrow.
	/// </summary>
	private bool isTouchPitcherArrow = false;
	/// <summary>
	/// Cleared while a slide animation runs and set again in OnCompletePitchTypeObjAnim, so touches
	/// that start mid-animation select nothing.
	/// </summary>
	private bool isCanTouch = true;
	/// <summary>
	/// Index into pitchData, so pitchData must be ordered like the PitchType enum.
	/// </summary>
	private GameDataParams.PitchType touchPitchType = GameDataParams.PitchType.STRAIGHT;
	/// <summary>
	/// Width of the pitcher arrow's BoxCollider, taken in Start.
	/// </summary>
	private float maxTouchPosX = 0f;
	/// <summary>
	/// Resting local x of each pitch-type object, by pitchData index, used as the open and closed
	/// targets of the slide animation.
	/// </summary>
	private float[] initTypeObjPosX = null;

	// Use this for initialization
	void Start () {
		// Both arrows start hidden until SetActivePitcherArrow or SetActiveBallArrow shows them.
		this.pitcherArrow.gameObject.SetActive(false);
		this.ballArrow.gameObject.SetActive(false);
		this.maxTouchPosX = this.pitcherArrow.GetComponent<BoxCollider>().size.x;
		// Reads the current defending player from MainGameManager, so that manager must already
		// hold a valid player here.
		this.SetParameterGauge();
		this.initTypeObjPosX = new float[this.pitchData.Length];
		for(int i = 0;i < this.initTypeObjPosX.Length;i++){
			// Captured before any animation moves the objects, so these x values are the layout's
			// open positions.
			this.initTypeObjPosX[i] = this.pitchData[i].typeObj.transform.localPosition.x;
		}
	}

	// Update is called once per frame
	void Update () {
		if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN)){
			for(int i = 0;i < this.pitchData.Length;i++){
				// Every type is pushed back to z 3 first, and only the touched, available type is
				// then brought forward to -0.3.
				pitchData[i].typeObj.transform.SetLocalPositionZ(3);
				if(SingletonCustom<TouchManager>.Instance.CheckHitObject(this.pitchData[i].typeObj) && this.isCanTouch){
					this.isTouchPitcherArrow = true;
					this.touchPosX = SingletonCustom<TouchManager>.Instance.GetTouchPos(TouchManager.TOUCH_TYPE.DOWN).x;
					this.touchPitchType = (GameDataParams.PitchType)i;
					// A value of 0 marks the type unavailable: it is still selected, but no circle
					// appears and no collapse animation plays.
					if(SchoolData.GetCommonPitchTypeParam(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo(),i) != 0){
						this.pitchData[i].circle.gameObject.SetActive(true);
						pitchData[i].typeObj.transform.SetLocalPositionZ(-0.3f);
						// Collapses all buttons onto the touched type's x. The other types are
						// hidden when the animation completes.
						this.PlayPitchTypeObjAnim(false,0.1f);
					}
				}
			}
		}else if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP)){
			this.isTouchPitcherArrow = false;
			// Uses the type chosen at touch-down, which stays selected after release.
			if(SchoolData.GetCommonPitchTypeParam(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo(),(int)this.touchPitchType) != 0){
				this.pitchData[(int)this.touchPitchType].circle.gameObject.SetActive(false);
				this.PlayPitchTypeObjAnim(true,0.1f);
			}
			for(int i = 0;i < this.pitchData.Length;i++){
				if(i != (int)this.touchPitchType){
					// Other types are shown again at once, before the opening slide moves them
					// back to their own x.
					this.pitchData[i].typeObj.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Closing moves every object to the x of _pitchType, and opening moves each back to its own
	/// resting x. PitchType.MAX means "use the touched type".
	/// </summary>
	private void PlayPitchTypeObjAnim(bool _isOpen,float _time = 0.1f,float _delay = 0f,GameDataParams.PitchType _pitchType = GameDataParams.PitchType.MAX){
		if(_pitchType == GameDataParams.PitchType.MAX){
			_pitchType = this.touchPitchType;
		}
		this.isCanTouch = false;
		for(int i = 0;i < this.pitchData.Length;i++){
			// Stopping any running tween first lets a new open or close replace an unfinished one
			// rather than fight it.
			iTween.Stop(this.pitchData[i].typeObj);
			iTween.MoveTo(this.pitchData[i].typeObj,iTween.Hash(
				"x",		_isOpen ? this.initTypeObjPosX[i] : this.initTypeObjPosX[(int)_pitchType],
				"delay",	_delay,
				"time",		_time,
				"easetype",	iTween.EaseType.easeOutQuad,
				"islocal",	true,
				"oncomplete","OnCompletePitchTypeObjAnim",
				"oncompleteparams",_isOpen,
				"oncompletetarget",this.gameObject
			));
		}
	}

	/// <summary>
	/// Runs once per animated object. When closing, it hides all but the selected type. Every call
	/// restores isCanTouch.
	/// </summary>
	private void OnCompletePitchTypeObjAnim(bool _isOpen){
		if(!_isOpen){
			for(int i = 0;i < this.pitchData.Length;i++){
				if(i != (int)this.touchPitchType){
					this.pitchData[i].typeObj.SetActive(false);
				}
			}
		}
		this.isCanTouch = true;
	}

	private void InitPitchTypeObj(){
		for(int i = 0;i < this.pitchData.Length;i++){
			// Stacks every button on the x of index 2 with index 2 in front, so the opening slide
			// fans them out from there.
			this.pitchData[i].typeObj.transform.SetLocalPositionX(this.initTypeObjPosX[2]);
			this.pitchData[i].typeObj.transform.SetLocalPositionZ(i == 2 ? -0.3f : 3f);
		}
		this.PlayGaugeAnim(0.5f);
		// Starts 0.25s later and takes 0.2s. The STRAIGHT type only matters for closing, and this
		// call opens.
		this.PlayPitchTypeObjAnim(true,0.2f,0.25f,GameDataParams.PitchType.STRAIGHT);
	}

	/// <summary>
	/// Greys every gauge segment, then lights them one by one. Segment k of each type appears k ×
	/// 0.05s after _delay. For example, a value of 3 with delay 0.5 lights segments 0, 1 and 2 at
	/// 0.5s, 0.55s and 0.6s, and the rest stay grey.
	/// </summary>
	private void PlayGaugeAnim(float _delay = 0){
		for(int i = 0;i < this.pitchData.Length;i++){
			for(int k = 0;k < this.pitchData[i].gauge.Length;k++){
				this.pitchData[i].gauge[k].color = new Color(0.5f,0.5f,0.5f,1f);
				this.StartCoroutine(this.DelayShowGauge(i,k,(k * 0.05f) + _delay));
			}
		}
	}

	private IEnumerator DelayShowGauge(int _typeNo,int _no,float _delayTime){
		yield return new WaitForSeconds(_delayTime);
		// Lights segment _no only if the type's value is at least _no + 1. The check runs after
		// the wait, so it uses the defending player at that moment.
		if(SchoolData.GetCommonPitchTypeParam(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo(),_typeNo) >= _no + 1){
			// gaugeColor has five entries, so any segment index the value can reach must be below
			// five.
			this.pitchData[_typeNo].gauge[_no].color = this.gaugeColor[_no];
		}
	}

	public void SetParameterGauge(){
		for(int i = 0;i < this.pitchData.Length;i++){
			// An available type gets a yellow circle, hidden until touched. An unavailable type
			// gets a dark translucent circle kept visible at z -0.3 in front of its button.
			if(SchoolData.GetCommonPitchTypeParam(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo(),i) != 0){
				this.pitchData[i].circle.color = new Color(254f/255f, 245f/255f, 0f, 1f);
				this.pitchData[i].circle.transform.SetLocalPositionZ(-0.1f);
				this.pitchData[i].circle.gameObject.SetActive(false);
			}else{
				this.pitchData[i].circle.color = new Color(0f, 0f, 0f, 190f/255f);
				this.pitchData[i].circle.transform.SetLocalPositionZ(-0.3f);
				this.pitchData[i].circle.gameObject.SetActive(true);
			}
			// Same lighting rule as DelayShowGauge, applied at once with no animation.
			for(int k = 0;k < this.pitchData[i].gauge.Length;k++){
				this.pitchData[i].gauge[k].color = new Color(0.5f,0.5f,0.5f,1f);
				if(SchoolData.GetCommonPitchTypeParam(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo(),i) >= k + 1){
					this.pitchData[i].gauge[k].color = this.gaugeColor[k];
				}else{
					this.pitchData[i].gauge[k].color = new Color(0.5f,0.5f,0.5f,1);
				}
			}
		}
	}

	public void SetActivePitcherArrow(bool _value){
		this.pitcherArrow.gameObject.SetActive(_value);
		// Showing the arrow also resets and replays the button layout and gauge animation.
		if(_value){
			this.InitPitchTypeObj();
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
				if(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0){
					this.pitcherArrow.transform.SetLocalPositionY(-303);	
				}
			}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)){
				if(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0){
					this.pitcherArrow.transform.SetLocalPositionY(-390);	
					this.pitcherArrow.transform.SetLocalEulerAnglesZ(0);
				}else{
					this.pitcherArrow.transform.SetLocalPositionY(387);
					this.pitcherArrow.transform.SetLocalEulerAnglesZ(180);
				}
			}else{
				if(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0){
					this.pitcherArrow.transform.SetLocalPositionY(-303);	
				}
			}
		}
	}

	public void SetActiveBallArrow(bool _value){
		this.ballArrow.gameObject.SetActive(_value);
		if(_value){
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
				if(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0){
					this.ballArrow.transform.SetLocalPositionY(-155f);	
				}
			}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)){
				if(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0){
					this.ballArrow.transform.SetLocalPositionY(-390f);	
				}else{
					this.ballArrow.transform.SetLocalPositionY(387f);
				}
				// In MULTI mode the arrow is placed for the defending side and then left inactive.
				this.ballArrow.gameObject.SetActive(false);
			}else{
				if(SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0){
					this.ballArrow.transform.SetLocalPositionY(-155f);	
				}
			}
		}
	}

	public void BallArrowSetting(float _nowLength,float _minLength,float _maxLength,Vector3 _touchDir){
		// Maps the drag length linearly: 1.5 / (max − min) × now + 0.25. For example, with min 0,
		// max 3 and now 3, scaleY = 0.5 × 3 + 0.25 = 1.75, and with now 0 it is 0.25. max equal to
		// min divides by zero.
		float scaleY = (1.5f / (_maxLength - _minLength)) * _nowLength + 0.25f;
		this.ballArrow.scale = new Vector3(1,scaleY, 1);
		// Adds 90° to the drag direction's angle so the sprite's axis follows the drag. For
		// example, direction (0, −1) gives −90 + 90 = 0°.
		var angle = Quaternion.Euler(0,0,(Mathf.Atan2(_touchDir.y,_touchDir.x) * Mathf.Rad2Deg) + 90);
		this.ballArrow.transform.rotation = angle;
	}

	public bool IsTouchPitcherArrow(){
		return this.isTouchPitcherArrow;
	}

	/// <summary>
	/// Returns the resting (open) x of the given type, not its current animated position.
	/// </summary>
	public float GetPitchTypeObjPosX(GameDataParams.PitchType _type){
		return this.initTypeObjPosX[(int)_type];
	}

	public GameDataParams.PitchType GetPicthType(){
		return this.touchPitchType;
	}

}
