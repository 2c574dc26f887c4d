/*
 * Shows the reward panel that matches the tournament type and help flag and writes the reward
 * points into every point label. It also turns on a light that stays on until closing finishes.
 */
using UnityEngine;
using TMPro;

public class TournamentRewardDialog : SimpleDialogBase {
	[SerializeField,Header("ダイアログリスト")]
	GameObject[] dialogList;

	[SerializeField,Header("light")]
	Light light;

	[SerializeField,Header("ポイントテキスト")]
	TextMeshPro[] pointText;

	public static readonly int[] REWARD_POINT = new int[]
	{
		500, 1000, 1500,
	};

	private void Awake() {
		// Closing always ends by switching the light back off.
		OnCloseComplete = LightClose;
	}

	public void Open(GameSaveData.TournamentType _type, bool _help) {
		switch(_type) {
			case GameSaveData.TournamentType.PREFECTURAL_COMPE:
				if(_help) {
					SetDialog(dialogList[0]);
				} else {
					SetDialog(dialogList[2]);
				}

				break;
			case GameSaveData.TournamentType.REGIONAL_COMPE:
				if (_help) {
					SetDialog(dialogList[0]);
				} else {
					SetDialog(dialogList[2]);
				}

				break;
			case GameSaveData.TournamentType.NATIONAL_COMPE:
				if(_help) {
					SetDialog(dialogList[1]);
				} else {
					SetDialog(dialogList[3]);
				}

				break;
		}

		for (int i = 0; i < pointText.Length; ++i) {
			// The points are indexed by the enum's integer value, so any type passed must cast to
			// 0, 1 or 2.
			pointText[i].text = REWARD_POINT[(int)_type] + "P";
		}

		light.gameObject.SetActive(true);

		Open();
	}

	public void LightClose() {
		light.gameObject.SetActive(false);
	}
}
