/*
 * Keeps per-inning runs for two player slots and per-side hit, home run and strikeout counts, and
 * draws team totals, the inning label and a pop-up of runs added since it was last hidden.
 * AddScore writes into the column for MainGameManager's current inning and redraws; the pop-up
 * count builds up over AddScore calls until HideAddScoreObj resets it. Which slot is drawn as the
 * top or bottom team is asked from MainGameManager on each redraw.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// 得点・成績管理クラス
/// </summary>
public class ScoreManager : SingletonCustom<ScoreManager>
{
	[SerializeField, Header("表チームの得点テキスト")]
	private TextMeshPro topScoreText;		//	表チームの得点テキスト
	[SerializeField, Header("裏チームの得点テキスト")]
	private TextMeshPro botScoreText;		//	裏チームの得点テキスト
	[SerializeField, Header("イニングテキスト")]
	private TextMeshPro inningText;		//	イニングテキスト
	[SerializeField, Header("加算スコアオブジェクト")]
	private GameObject addScoreObj;		//	加算スコアオブジェクト
	[SerializeField, Header("加算スコアテキスト")]
	private TextMeshPro addScoreText;		//	加算スコアテキスト

	//	延長を含めた最大イニング数
	private const int INNING_MAX = 12;
	//	プレイヤーごと、イニングごとの得点
	private int[,] inningScore = new int[2, INNING_MAX];
	//	ヒット数(0:自分 1:相手)
	private int[] hitNum = new int[2];
	//	ホームラン数(0:自分 1:相手)
	private int[] homerunNum = new int[2];
	//	奪三振数(0:自分 1:相手)
	private int[] struckOutNum = new int[2];
	//	加算スコア表示中の得点
	private int addScoreNum = 0;
	//	最後に得点したプレイヤー番号
	private int lastScorePlayerNo = 0;
	//	得点したチームの得点を強調表示するか
	private bool isChangeScoreColor = false;
	//	強調表示の色
	private Color changeScoreColor = new Color(254f/255f, 245f/255f, 0f, 1f);

	void Start()
	{
		// Hidden at start so the pop-up appears only through ShowAddScoreObj.
		addScoreObj.SetActive(false);
		UpdateScoreDisplay();
	}

	/// <summary>
	/// 現在のイニングに得点を1点加算する
	/// </summary>
	public void AddScore(int _playerNo)
	{
		// Inning numbers start at 1, so inning 1 writes column 0 and inning 12 the last column.
		inningScore[_playerNo, SingletonCustom<MainGameManager>.Instance.GetInningNum() - 1]++;
		addScoreNum++;
		lastScorePlayerNo = _playerNo;
		// Makes redraws highlight the scorer's total until SetChangeScoreColorFlg(false).
		isChangeScoreColor = true;
		UpdateScoreDisplay();
	}

	/// <summary>
	/// 加算スコアを表示する
	/// </summary>
	public void ShowAddScoreObj()
	{
		// Shows all runs added since the last hide: two AddScore calls then this call show "+2".
		addScoreText.text = "+" + addScoreNum;
		addScoreObj.SetActive(true);
		// Stopping any running tween and resetting to zero scale makes each call replay the pop
		// from nothing.
		iTween.Stop(addScoreObj);
		addScoreObj.transform.SetLocalScale(0, 0, 1);
		iTween.ScaleTo(addScoreObj, iTween.Hash(
			"x", 1f,
			"y", 1f,
			"time", 0.3f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutBack
		));
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SCORE_IN);
	}

	/// <summary>
	/// 加算スコアを非表示にする
	/// </summary>
	public void HideAddScoreObj()
	{
		iTween.Stop(addScoreObj);
		addScoreObj.SetActive(false);
		// The next pop-up count starts from zero.
		addScoreNum = 0;
	}

	/// <summary>
	/// 総得点を返す
	/// </summary>
	public int GetTotalScore(int _playerNo)
	{
		int total = 0;
		// Sums all 12 columns; innings not yet played hold 0.
		for (int i = 0; i < INNING_MAX; i++)
		{
			total += inningScore[_playerNo, i];
		}
		return total;
	}

	/// <summary>
	/// イニングの得点を返す(イニングは0から)
	/// </summary>
	public int GetInningScore(int _playerNo, int _inningNo)
	{
		return inningScore[_playerNo, _inningNo];
	}

	/// <summary>
	/// 最終回以降の裏で、後攻が加算点を入れてリードするか(サヨナラ)
	/// </summary>
	public bool IsWalkOffGame(int _addScore)
	{
		MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
		// Only the bottom half of the selected final inning or later can end on a walk-off.
		if (mainGameManager.GetNowInningType() != MainGameManager.InningType.BOTTOM ||
			mainGameManager.GetInningNum() < GameSaveData.GetSelectInningNum())
		{
			return false;
		}

		int topScore = GetTotalScore(mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.TOP));
		int botScore = GetTotalScore(mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM));
		// Strictly greater: with 9 innings selected, bottom of the 9th, top 3 and bottom 2, adding
		// 2 gives 4 > 3 and returns true, while adding 1 only ties and returns false.
		return botScore + _addScore > topScore;
	}

	/// <summary>
	/// スコア表示を更新する
	/// </summary>
	public void UpdateScoreDisplay()
	{
		MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
		int topPlayerNo = mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.TOP);
		int botPlayerNo = mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM);

		topScoreText.text = GetTotalScore(topPlayerNo).ToString();
		botScoreText.text = GetTotalScore(botPlayerNo).ToString();

		//	得点したチームの得点を強調
		topScoreText.color = (isChangeScoreColor && lastScorePlayerNo == topPlayerNo) ? changeScoreColor : Color.white;
		// Both totals are checked against the last scorer, so only that team is highlighted and
		// the other goes back to white.
		botScoreText.color = (isChangeScoreColor && lastScorePlayerNo == botPlayerNo) ? changeScoreColor : Color.white;

		// Joins the inning number and half, e.g. inning 3 bottom shows "3回裏".
		inningText.text = mainGameManager.GetInningNum() + (mainGameManager.GetNowInningType() == MainGameManager.InningType.TOP ? "回表" : "回裏");
	}

	/// <summary>
	/// 得点の強調表示を設定する
	/// </summary>
	public void SetChangeScoreColorFlg(bool _value)
	{
		isChangeScoreColor = _value;
		UpdateScoreDisplay();
	}

	public void AddHitNum(bool _isMine)
	{
		// Index 0 is the player's own side and 1 the opponent's, the same layout the getters read.
		hitNum[_isMine ? 0 : 1]++;
	}

	public void AddHomerunNum(bool _isMine)
	{
		homerunNum[_isMine ? 0 : 1]++;
	}

	public void AddStruckOutNum(bool _isMine)
	{
		struckOutNum[_isMine ? 0 : 1]++;
	}

	public int GetHitNum(bool _isMine)
	{
		return hitNum[_isMine ? 0 : 1];
	}

	public int GetHomerunNum(bool _isMine)
	{
		return homerunNum[_isMine ? 0 : 1];
	}

	public int GetStruckOutNum(bool _isMine)
	{
		return struckOutNum[_isMine ? 0 : 1];
	}
}
