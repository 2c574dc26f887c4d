/*
 * Shows one online player's profile on text labels and dresses a character mesh in a uniform
 * material. Each setter stores its value in a field, and most also write it to their label at
 * once. List indices that fall outside their lists are reset to a default entry before they are
 * used. Start clears every label and then applies an own-school uniform. Commit redraws all labels
 * from the stored fields 0.1 seconds later and applies the stored uniform, so SetUniform has no
 * visible effect until Commit runs.
 */
using System;
using UnityEngine;
using TMPro;

public class OnlineUser : MonoBehaviour {

	[SerializeField]
	private TextMesh textAchieve;

	[SerializeField]
	private TextMesh textName;

	[SerializeField]
	private TextMesh textAddress;

	[SerializeField]
	private TextMesh textFoundationDay;

	[SerializeField]
	private TextMeshPro textWeekBattle;

	[SerializeField]
	private TextMeshPro textTotalBattle;

	[SerializeField]
	private TextMesh textTactics;

	[SerializeField, Header("キャラオブジェクト")]
	private MeshRenderer charaObj;

	/// <summary>
	/// These fields cache the setter values so that CommitInvoke can rebuild every label from them
	/// later.
	/// </summary>
	private string achieve;
	private string name;
	private int address;
	private int foundationDay;
	private int totalWin;
	private int totalLose;
	private int totalDraw;
	private int weeklyWin;
	private int weeklyLose;
	private int tactics;
	private int uniformNo;
	private string teamData;

	private GameObject[] selectRacketObj = new GameObject[GameDataParams.GetRacketNum()];
	private GameObject eraserObject;
	private GameObject onlineRewardEffect;

	[SerializeField]
	private bool myFlg = true;

	[SerializeField]
	private Scene_Online sceneOnline;

	[SerializeField]
	private Transform charaAnchor;

	public GameObject frame;

	// Use this for initialization
	void Start () {
		Init();
	}

    private void Init () {
    	textAchieve.text = string.Empty;
    	textName.text = string.Empty;
    	textAddress.text = string.Empty;
    	textFoundationDay.text = string.Empty;
    	textWeekBattle.text = string.Empty;
    	textTotalBattle.text = string.Empty;
    	if ( textTactics != null ) {
			//基本隠してるはずだけど念のため
			textTactics.text = string.Empty;
    	}

    	//初期生成のキャラの制服を変更
		for ( int i = 0; i < 4; i++ ) {
			// Every index that passes this check overwrites the material, so the highest passing
			// index of 0 to 3 decides the uniform.
			if ( SchoolData.IsUseNationalExpedition ( i, SchoolData.DataType.OWN ) ) {
				charaObj.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial ( SchoolData.GetUniformNo ( i, SchoolData.DataType.OWN ) );
			}
		}
    }

	public void Commit () {
		// The call runs through Invoke by name, so renaming CommitInvoke would silently stop the
		// redraw.
		Invoke ( "CommitInvoke", 0.1f );
	}

	private void CommitInvoke () {
		textAchieve.text = achieve;
		textName.text = name;

    	//登録日を反映
		textFoundationDay.text = foundationDay + "年";

    	//地域を反映
		textAddress.text = OnlineUserData.AddressList[address];

		//戦績を反映
    	textWeekBattle.text = weeklyWin + "勝" + weeklyLose + "敗";
		textTotalBattle.text = totalWin + "勝" + totalLose + "敗" + Environment.NewLine + totalDraw + "引き分け";

		//戦術
		if ( textTactics != null ) {
			textTactics.text = OnlineUserData.TacticsList[tactics];
		}

		//制服を反映
		ChangeCharaUniform ();
	}

	public void SetAchieve ( int _achieve1, int _achieve2, int _achieveLink ) {
		// Any index outside its list, or both titles being 0, resets the achievement to titles 1
		// and 0 with link 0. For example, (0, 3, 0) is kept, but (0, 0, 2) becomes (1, 0, 0). Only
		// dimension 0 of AchiveList is checked, because column 0 is the only one read below.
		if ( OnlineUserData.AchiveList.GetLength ( 0 ) <= _achieve1 ) {
			_achieve1 = 1;
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if ( OnlineUserData.AchiveList.GetLength ( 0 ) <= _achieve2 ) {
			_achieve1 = 1;
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if ( OnlineUserData.AchiveLinkList.Length <= _achieveLink ) {
			_achieve1 = 1;
			_achieve2 = 0;
			_achieveLink = 0;
		}
		if ( _achieve1 == 0 && _achieve2 == 0 ) {
			_achieve1 = 1;
			_achieve2 = 0;
			_achieveLink = 0;
		}
		string color1 = "<color=#FFFF00FF>";
		string color2 = "<color=#FFFF00FF>";
		// Each title starts with the default tag and switches to the alternate tag if its number
		// appears anywhere in rankingRewardDifferentColorNo.
		for ( int i = 0; i < OnlineUserData.rankingRewardDifferentColorNo.Length; i++ ) {
			if ( _achieve1 == OnlineUserData.rankingRewardDifferentColorNo[i] ) {
				color1 = "<color=#00FF61FF>";
			}
			if ( _achieve2 == OnlineUserData.rankingRewardDifferentColorNo[i] ) {
				color2 = "<color=#00FF61FF>";
			}
		}
		achieve = color1 + OnlineUserData.AchiveList[_achieve1, 0] + "</color>" + OnlineUserData.AchiveLinkList[_achieveLink] + color2 + OnlineUserData.AchiveList[_achieve2, 0] + "</color>";
		textAchieve.text = achieve;
	}
	public void SetName ( string _name ) {
		name = _name;
		textName.text = name;
	}
	public void SetUniform ( int _uniformNo ) {
    	uniformNo = _uniformNo;
	}
	public void SetTeamData ( string _teamData ) {
    	teamData = _teamData;
	}
	public void SetFoundationDay ( int _foundationDay ) {
		foundationDay = _foundationDay;
		//表示
		textFoundationDay.text = foundationDay + "年";
	}
	public void SetAddrress ( int _address ) {
		address = _address;
		// An index past the end falls back to entry 0. For example, with 5 entries, 7 becomes 0.
		address = ( OnlineUserData.AddressList.Length <= address ) ? 0 : address;
		//表示
		textAddress.text = OnlineUserData.AddressList[address];
	}
	public void SetWeeklyBattle ( int _win, int _lose ) {
		weeklyWin = _win;
		weeklyLose = _lose;
		//表示
		textWeekBattle.text = weeklyWin + "勝" + weeklyLose + "敗";
	}
	public void SetTotalBattle ( int _win, int _lose, int _draw ) {
		totalWin = _win;
		totalLose = _lose;
		totalDraw = _draw;
		//表示
		textTotalBattle.text = totalWin + "勝" + totalLose + "敗" + Environment.NewLine + totalDraw + "引き分け";
	}
	public void SetTactics ( int _tactics ) {
		tactics = _tactics;
		// This uses the same fallback to entry 0 as the address, so CommitInvoke can index the
		// list directly.
		tactics = ( OnlineUserData.TacticsList.Length <= tactics ) ? 0 : tactics;
		//表示
		if ( textTactics != null ) {
			textTactics.text = OnlineUserData.TacticsList[tactics];
		}
	}

	public void SetCharaAnchorPos ( float _x, float _y ) {
		charaAnchor.SetLocalPositionX ( _x );
		charaAnchor.SetLocalPositionY ( _y );
	}

	private void ChangeCharaUniform () {
		charaObj.GetComponent<MeshRenderer>().material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial ( uniformNo );
	}

	public void HideTactics () {
		// This assumes textTactics is assigned. It deactivates the label's parent object, which
		// hides everything under that parent.
		textTactics.transform.parent.gameObject.SetActive ( false );
	}
}
