/*
 * Fills a detail dialog for one school, looked up through SchoolData with an optional data type
 * (default OWN), then opens it through the base class. Each character plate is initialised with
 * its slot index and then given the school. Each pitch-type row shows a "not owned" object when
 * its value is 0 and lights the first N gauge segments for a value of N. The close button is
 * ignored while the base class reports buttons inactive.
 */
using UnityEngine;

/// <summary>
/// 学校詳細ダイアログ.
/// </summary>
public class SchoolDetailsDialog : SimpleDialogBase{
	/// <summary>選手データプレート</summary>
    [SerializeField][Header("選手データ")]
    CharacterDataPlate[] characterDataPlate;
    /// <summary>学校名</summary>
    [SerializeField][Header("学校名")]
    TMPro.TextMeshPro schoolName;
	/// <summary>ユニフォーム画像</summary>
    [SerializeField][Header("ユニフォーム")]
    MeshRenderer uniformImage;

    /// <summary>パラメータ構造体</summary>
    [System.Serializable]
    public struct PitchTypeParam{
        /// <summary>球種パラメータ</summary>
		public tk2dSprite[] param;
        /// <summary>"所持していません"オブジェクト</summary>
		public GameObject none;
	}
    /// <summary>球種リスト</summary>
    [SerializeField][Header("球種")]
	PitchTypeParam[] pitchTypeParamList;
	/// <summary>スプライト情報</summary>
	tk2dSprite sprite;
    /// <summary>ゲージ色</summary>
    Color[] gaugeColor = new Color[5]
	{
		new Color(254.0f / 255.0f, 245.0f / 255.0f, 0.0f, 1.0f),
		new Color(255.0f / 255.0f, 174.0f / 255.0f, 0.0f, 1.0f),
		new Color(255.0f / 255.0f, 127.0f / 255.0f, 0.0f, 1.0f),
		new Color(255.0f / 255.0f, 96.0f / 255.0f, 13.7f / 255.0f, 1.0f),
		new Color(255.0f / 255.0f, 36.0f / 255.0f, 0.0f, 1.0f)
	};

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    /// <param name="_schoolNo">学校No</param>
    public void OpenDialog(int _schoolNo, SchoolData.DataType _dataType = SchoolData.DataType.OWN){
        //文字
        schoolName.text            = SchoolData.GetSchoolName(_schoolNo, SchoolData.SchoolNameType.NORMAL, _dataType);
        //ユニフォーム画像
        uniformImage.material      = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(SchoolData.GetUniformNo(_schoolNo, _dataType));
        //データ
        for(int i = 0; i < characterDataPlate.Length; i++){
            // Init runs before SetCharacterData and receives the plate's slot index.
            characterDataPlate[i].Init(i);
            characterDataPlate[i].SetCharacterData(_schoolNo, _dataType);
        }
        //パラメータ
        for(int i = 0; i < pitchTypeParamList.Length; i++){
            //"所持していません"オフ
            if(SchoolData.GetPitchTypeParams(_schoolNo, _dataType)[i] != 0){
                // Row i reads entry i of the school's pitch-type values, so that array must be at
                // least as long as pitchTypeParamList.
                pitchTypeParamList[i].none.SetActive(false);
            }
            else{
                pitchTypeParamList[i].none.SetActive(true);
            }
            //パラメータ初期化
            for(int o = 0; o < pitchTypeParamList[i].param.Length; o++){
                // Segment o gets gaugeColor[o] when the value is at least o + 1 and gray
                // otherwise; e.g. a value of 3 lights segments 0–2 from yellow to orange and
                // leaves 3–4 gray.
                pitchTypeParamList[i].param[o].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                //パラメータ表示
                if(SchoolData.GetPitchTypeParams(_schoolNo, _dataType)[i] >= o + 1){
                    pitchTypeParamList[i].param[o].color = gaugeColor[o];
                }
                else{
                    pitchTypeParamList[i].param[o].color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                }
            }
        }
        //開く
        Open();
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public void ClickCloseBtn(){
        //ボタン不可
        if(!IsBtnActive())return;
        Close();
        //"ボタン音"
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false, 0.0f, 1.0f, 1.0f, 0.0f);
    }
}
