/*
 * Fills and opens a dialog with one school's name, uniform material, player plates and
 * breaking-ball gauges, all read from SchoolData for the given school number and data type.
 */
using UnityEngine;
using TMPro;

public class UserSchoolDetailsDialog : SimpleDialogBase {
	[SerializeField, Header("選手データ")]
	CharacterDataPlate[] characterDataPlate;

	[SerializeField,Header("学校名")]
	TextMeshPro schoolName;

	[SerializeField, Header("ユニフォーム")]
	MeshRenderer uniformImage;

	[SerializeField,Header("球種")]
	PitchTypeParam[] pitchTypeParamList;

	tk2dSprite sprite;

	/// <summary>
	/// There is one color per gauge segment, so no gauge may have more than five segments.
	/// </summary>
	Color[] gaugeColor = new Color[]
	{
		new Color(254 / 255.0f, 245 / 255.0f, 0.0f, 1.0f),
		new Color(255 / 255.0f, 174 / 255.0f, 0.0f, 1.0f),
		new Color(255 / 255.0f, 127 / 255.0f, 0.0f, 1.0f),
		new Color(255 / 255.0f, 96 / 255.0f, 14 / 255.0f, 1.0f),
		new Color(255 / 255.0f, 36 / 255.0f, 0.0f, 1.0f),
	};

	public void OpenDialog(int _schoolNo, SchoolData.DataType _dataType = SchoolData.DataType.OWN) {
		schoolName.text = SchoolData.GetSchoolName(_schoolNo, SchoolData.SchoolNameType.NORMAL, _dataType);
		uniformImage.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(SchoolData.GetUniformNo(_schoolNo, _dataType));

		//	選手の能力値を設定
		for (int i= 0; i < characterDataPlate.Length;++i) {
			characterDataPlate[i].Init(i, null, null, null, null, null);
			characterDataPlate[i].SetCharacterData(_schoolNo, _dataType);
		}

		//	変化球のゲージ表示選定
		for (int i = 0; i < pitchTypeParamList.Length;++i) {

			//	変化球の種類
			if (SchoolData.GetPitchTypeParams(_schoolNo, _dataType)[i] != 0) {
				// A level above 0 hides the none marker; level 0 shows it.
				pitchTypeParamList[i].none.SetActive(false);
			} else {
				pitchTypeParamList[i].none.SetActive(true);
			}

			//	何段階なのかを調べ、選手の能力値に応じて表示
			for (int j = 0; j < pitchTypeParamList[i].param.Length; ++j) {
				pitchTypeParamList[i].param[j].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				// Segment j lights when the level reaches j+1; level 3 lights segments 0 to 2 and
				// leaves the rest gray.
				if (SchoolData.GetPitchTypeParams(_schoolNo, _dataType)[i] >= j + 1) {
					pitchTypeParamList[i].param[j].color = gaugeColor[j];
				} else {
					pitchTypeParamList[i].param[j].color = new Color(0.5f , 0.5f, 0.5f, 1.0f);
				}
			}
		}

		Open();
	}

	public void ClickCloseBtn() {
		// Clicks are ignored while the dialog's buttons are inactive, so the sound plays only when
		// the dialog actually closes.
		if (!IsBtnActive()) {
			return;
		}
		Close();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// One gauge row: its segment sprites and the marker shown when the level is 0.
	/// </summary>
	[System.Serializable]
	public struct PitchTypeParam {
		public tk2dSprite[] param;
		public GameObject none;
	}
}
