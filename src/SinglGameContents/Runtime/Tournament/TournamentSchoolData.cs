/*
 * Drives one school slot on the tournament board: its name labels, button background, region
 * label, and a flip-card roulette that cycles through names before landing on the slot's own
 * school. SetData must run first, since Update does nothing until it sets isInit. SetRouletteData
 * then loads the name pool and step count, and StartRoulette lets Update spin the button. Each
 * flip swaps names at a quarter turn and the background at three quarters; when the steps run out,
 * the slot shows its real school, reveals its region text and calls the stop callback. Lose and
 * StartLoseAnimation gray the slot out, either at once or as a delayed fade.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class TournamentSchoolData : MonoBehaviour {
	[SerializeField, Header("学校名")]
	TextMeshPro[] schoolNameText;
	string schoolName;

	[SerializeField, Header("ボタン")]
	tk2dButtonController button;
	int btnNo;
	UnityAction<int> clickCallBack;

	[SerializeField, Header("情報背景")]
	tk2dSlicedController dataBack;
	[SerializeField, Header("情報テキスト")]
	TextMeshPro dataText;
	string data;

	bool loseAnimation;
	float loseAnimationDelay;

	bool isRouletteAnimation;
	string[] rouletteNameList;
	int[] rouletteNoList;
	int[] schoolNo = new int[2];

	/// <summary>
	/// With ROT_TIME 0.5, rotTime grows by 1.75 per second, so one full flip takes about 0.29 s.
	/// </summary>
	float ROULETTE_SPEED = 1.75f;
	readonly float ROT_TIME = 0.5f;

	float rotTime;
	float rotSeTime;

	bool isRouletteChangeName;
	bool isRouletteChangeColor;

	int rouletteNum;

	float ROULETTE_DELAY_TIME;
	float rouletteDelayTime;
	int rouletteNo;

	bool isInit;

	int ownPtNo;

	System.Action<string> OnStopRoulette;

	/// <summary>
	/// Resets the slot for a new board; with _init set, it shows blank names and placeholder region
	/// text instead of real data.
	/// </summary>
	public void SetData(int _no, string _schoolName, int _prefecturesNo, int _rank, System.Action<int> _clickCallBack, System.Action<string> _OnStopRoulette, bool _own, bool _init, GameSaveData.TournamentType _tournamentType) { 
		btnNo = _no;
		schoolName = _schoolName;

        if (_init) {
			for(int i = 0; i < schoolNameText.Length; ++i) {
				schoolNameText[i].text = string.Empty;
			}

			button.TextureName = "underlay00";
		} else {
			for (int i = 0; i < schoolNameText.Length; ++i) {
				schoolNameText[i].text = schoolName;
			}

			if (_own) {
				button.TextureName = "underlay16";
			} else {
				button.TextureName = "underlay00";
			}
		}

		button.RemoveClickEvent();
		// The lambda reads the btnNo field at click time, so it reports whatever number the latest
		// SetData stored.
		button.AddClickEvent(() => {
			_clickCallBack(btnNo);
		});

		ownPtNo = GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX);

		for (int i = 0; i < schoolNameText.Length; ++i) {
			schoolNameText[i].color = ColorPalet.white;
		}

		button.Color = ColorPalet.white;
		dataText.color = ColorPalet.white;
		loseAnimation = false;

		isInit = true;

		button.transform.SetEulerAngles(0.0f, 0.0f, 0.0f);

		OnStopRoulette = _OnStopRoulette;

		// Prefectural boards hide the region box, so data is only filled for regional and national
		// boards.
		dataBack.gameObject.SetActive(_tournamentType != GameSaveData.TournamentType.PREFECTURAL_COMPE);

		if(_tournamentType == GameSaveData.TournamentType.REGIONAL_COMPE) {
			data = OnlineUserData.AddressList[_prefecturesNo] + "代表";
		} else if(_tournamentType == GameSaveData.TournamentType.NATIONAL_COMPE) {
			// Number 0 gets its own fixed label instead of a regional name lookup.
			if( _prefecturesNo == 0) {
				data = "北海道東北代表";
			} else {
				data = GameDataParams.GetRegionalName(_prefecturesNo) + "代表";
			}
		}

		if (dataBack.gameObject.activeSelf) {
			if (_init) {
				dataBack.DimensionsX = 211;
				dataText.text = "ーーーー";
			} else {
				dataText.text = data;
				// The box width follows the text length: 6 or more characters get 332, exactly 5
				// get 250, and fewer get 211.
				if (dataText.text.Length > 5) {
					dataBack.DimensionsX = 332;

				} else if (dataText.text.Length == 5) {
					dataBack.DimensionsX = 250;
				} else {
					dataBack.DimensionsX = 211;
				}
			}
		}
	}

	/// <summary>
	/// Without animation the slot grays at once; with animation the colors stay until
	/// StartLoseAnimation runs.
	/// </summary>
	public void Lose(bool _animation, float _delay = 0.0f) {
		loseAnimation = _animation;

		loseAnimationDelay = _delay;

        if (!loseAnimation) {
			schoolNameText[0].color = ColorPalet.gray;
			button.Color = ColorPalet.gray;
			dataText.color = ColorPalet.gray;
		}
	}

	/// <summary>
	/// Each part is snapped to white and its running tween is stopped, so the 0.5 s fade to gray
	/// always starts from the same color after the stored delay.
	/// </summary>
	public void StartLoseAnimation() {
		if(loseAnimation) {
			schoolNameText[0].color = ColorPalet.white;
			iTween.Stop(schoolNameText[0].gameObject);
			iTween.ColorTo(schoolNameText[0].gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.gray, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.DELAY, loseAnimationDelay));

			button.Color = ColorPalet.white;
			iTween.Stop(button.gameObject);
			iTween.ColorTo(button.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.gray, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.DELAY, loseAnimationDelay));

			dataText.color = ColorPalet.white;
			iTween.Stop(dataText.gameObject);
			iTween.ColorTo(dataText.gameObject, iTween.Hash(iTween.PARAM_LIST.COLOR, ColorPalet.gray, iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.DELAY, loseAnimationDelay));
		}
	}

	/// <summary>
	/// The roulette starts stopped, and StartRoulette must follow. _ptNo is the starting position
	/// in the name pool, and _rouletteNum is the number of name changes before landing.
	/// </summary>
	public void SetRouletteData(int _ptNo, string _schoolName, int _rouletteNum, string[] _nameList, int[] _noList) {
		rouletteNum = _rouletteNum;
		rouletteNameList = _nameList;
		rouletteNoList = _noList;

		rouletteNo = _ptNo;

		rouletteDelayTime = ROULETTE_DELAY_TIME;
		isRouletteChangeName = false;
		rotTime = 0.0f;

		isRouletteChangeColor = false;

		isRouletteAnimation = false;
	}

	public void StartRoulette() {
		isRouletteAnimation = true;
	}

	public bool IsRouletteAnimation() {
		return isRouletteAnimation;
	}

	/// <summary>
	/// Replaces the pools, even mid-spin; both arrays must share a length, since one index reads
	/// both.
	/// </summary>
	public void SetRouletteNameList(int[] _rouletteNoList, string[] _rouletteNameList) {
		rouletteNoList = _rouletteNoList;
		rouletteNameList = _rouletteNameList;
	}

	void Update() {
		if (isInit == false) {
			return;
		}

		if (isRouletteAnimation) {
			// The delay counts down before the first flip and is not restored between flips.
			rouletteDelayTime -= Time.deltaTime;

			if (rouletteDelayTime > 0) {
				return;
			}

			rotTime += ROULETTE_SPEED * Time.deltaTime;

			// Only slot 7 plays the flip sound, once per half flip of accumulated time.
			if (btnNo == 7) {
				rotSeTime += ROULETTE_SPEED * Time.deltaTime;

				if (rotSeTime >= ROT_TIME * 0.5f) {
					rotSeTime = 0.0f;
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_TURN_OVER);
				}
			}

			// Rotates around X by rotTime's share of a full turn; for example, rotTime 0.25 gives
			// -180 degrees.
			button.transform.SetEulerAngles(-360.0f * (rotTime / ROT_TIME), 0.0f, 0.0f);

			// The names change at a quarter turn, when the card is edge-on. If a frame overshoots,
			// both the quarter and three-quarter steps can fire in the same frame, in that order.
			if (isRouletteChangeName == false && rotTime >= ROT_TIME * 0.25f) {
				rouletteNum--;
				// Advancing by 2 matches the two labels per step: label 0 takes entry n and label
				// 1 takes n+1. In a pool of 8 starting at 6, the next step shows entries 0 and 1.
				rouletteNo = (rouletteNo + 2) % rouletteNameList.Length;

				// On the last step only label 0 and schoolNo[0] change, so schoolNo[1] keeps the
				// previous step's value.
				if (rouletteNum <= 0) {
					schoolNameText[0].text = schoolName;
					schoolNo[0] = btnNo;
				} else {
					schoolNameText[0].text = rouletteNameList[rouletteNo];
					schoolNo[0] = rouletteNoList[rouletteNo];

					schoolNameText[1].text = rouletteNameList[(rouletteNo + 1) % rouletteNameList.Length];
					schoolNo[1] = rouletteNoList[(rouletteNo + 1) % rouletteNoList.Length];
				}

				// The player's background is chosen from label 1's school here and from label 0's
				// school at three quarters.
				if (GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) == schoolNo[1]) {
					button.TextureName = "underlay16";
				} else {
					button.TextureName = "underlay00";
				}

				isRouletteChangeName = true;
				isRouletteChangeColor = false;
			}


			if (isRouletteChangeColor == false && rotTime >= ROT_TIME * 0.75f) {
				if (GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) == schoolNo[0]) {
					button.TextureName = "underlay16";
				} else {
					button.TextureName = "underlay00";
				}

				isRouletteChangeColor = true;
			}

			// A flip is done; rotTime restarts at zero and any overshoot is discarded.
			if (rotTime >= ROT_TIME) {
				isRouletteChangeName = false;
				rotTime = 0.0f;

				button.transform.SetEulerAngles(0.0f, 0.0f, 0.0f);

				if (GameSaveData.GetTournamentPtNo(GameSaveData.TournamentType.MAX) == schoolNo[0]) {
					button.TextureName = "underlay16";
				} else {
					button.TextureName = "underlay00";
				}
			
				// The roulette stops only once the steps are used up and label 0 already shows the
				// slot's own school.
				if (rouletteNum <= 0  && schoolNameText[0].text == schoolName) {
					if (dataBack.gameObject.activeSelf) {
						dataText.text = data;
						if (dataText.text.Length > 5) {
							dataBack.DimensionsX = 332;

						} else if (dataText.text.Length == 5) {
							dataBack.DimensionsX = 250;
						} else {
							dataBack.DimensionsX = 211;
						}

					}

					OnStopRoulette?.Invoke(schoolName);

					isRouletteAnimation = false;
				}
			}
		}
	}

	/// <summary>
	/// Disabling halts the spin; enabling again does not resume it until StartRoulette is called.
	/// </summary>
	private void OnDisable() {
		isRouletteAnimation = false;
	}
}
