/*
 * Fills in the interim scoreboard: per-inning scores for the top and bottom batting players, their
 * totals, the school names, and the board's clipping and column positions, which widen for extra
 * innings. InitScore blanks the inning cells and zeroes the totals. UpdateInterimReportScore reads
 * the inning number, half and state from MainGameManager and the scores from ScoreManager. It
 * writes the half just finished and resizes the board from lookup tables for 3- and 9-inning
 * games. After a called game it also marks unplayed innings with a slash. UpdatePauseScore writes
 * the current inning's score while paused.
 */
using UnityEngine;
using TMPro;

public class InterimReportScore : MonoBehaviour
{
	[SerializeField, Header("表プレイヤーのスコア")]
	private TextMeshPro[] topPlayerScoreText;		//	表プレイヤーのスコア
	[SerializeField, Header("裏プレイヤーのスコア")]
	private TextMeshPro[] botPlayerScoreText;		//	裏プレイヤーのスコア
	[SerializeField, Header("表プレイヤーの総スコア")]
	private TextMeshPro topPlayerTotalScoreText;		//	表プレイヤーの総スコア
	[SerializeField, Header("裏プレイヤーの総スコア")]
	private TextMeshPro botPlayerTotalScoreText;		//	裏プレイヤーの総スコア
	[SerializeField, Header("イニング番号テキスト")]
	private TextMeshPro[] inningNoText;		//	イニング番号テキスト
	[SerializeField, Header("Rテキスト")]
	private TextMeshPro runText;		//	Rテキスト
	[SerializeField, Header("スコアボード枠")]
	private tk2dClippedSprite scoreBoardFrame;		//	スコアボードの枠
	[SerializeField, Header("延長スコアボード枠")]
	private tk2dClippedSprite extraScoreBoardFrame;     //	延長スコアボードの枠
	[SerializeField, Header("トータルスコア枠")]
	private tk2dSprite totalScoreFrame;		//	トータルスコアの枠
	[SerializeField, Header("スコアオブジェクト")]
	private GameObject scoreObj;		//	スコアオブジェクト
	[SerializeField, Header("学校名テキスト")]
	private TextMeshPro[] schoolNameText = new TextMeshPro[2];		//	学校名テキスト
	/// <summary>
	/// Number of inning columns treated as shown; UpdateInterimReportScore sets it and it bounds
	/// the called-game slash loop.
	/// </summary>
	private int nowFrameNum = 3;
	//	スコアボードのクリッピングサイズ
	private float[] clipRegion3Inning = new float[] {0.6003596f, 0.6003596f, 0.6003596f, (float)390/625, (float)390/625, (float)390/625 };
	/// <summary>
	/// The 3-inning tables are indexed by inning number minus one, with six entries covering
	/// innings 1 to 6; the first three share the regulation width, and entries 4 to 6 widen the
	/// board for extra innings.
	/// </summary>
	private float[] ExtraClipRegion3Inning = new float[] {(float)0/625, (float)0/625, (float)0/625, (float)174/625, 0.613f, (float)1 };
	private float[] totalScoreFramePos3Inning = new float[] {190.5f,190.5f,190.5f,272.5f,352.8f,433f };

	/// <summary>
	/// X offset of the score object per inning, shifting the board left as extra columns open.
	/// </summary>
	private float[] scoreObjPosX3Inning = new float[] {0, 0, 0, -40.6f,-81.2f,-60.0f };
	//	スコアボードのクリッピングサイズ
	private float[] clipRegion9Inning = new float[] {0.36f, 0.36f, 0.36f, 0.36f, 0.36f, 0.36f, 0.36f, 0.36f, 0.36f, 0.38f, 0.38f, 0.38f };
	/// <summary>
	/// The 9-inning tables hold 12 entries for innings 1 to 12; the main clip stays near 0.36 while
	/// the extra board opens over innings 10 to 12.
	/// </summary>
	private float[] ExtraClipRegion9Inning = new float[] {(float)0/625, (float)0, (float)0/625, (float)0/625, (float)0/625, (float)0/625, (float)0/625, (float)0/625, (float)0/625, 0.2785f, 0.612f, 0.946f };
	private float[] totalScoreFramePos9Inning = new float[] {-22f,-22f,-22f,-22f,-22f,-22f,
															 -22f,-22f,-22f,57.3f,137.3f,216.7f };

	/// <summary>
	/// 中間報告のスコアを初期化する
	/// </summary>
	public void InitScore()
	{
		// The loop bound comes from the top array, so the bottom array must be at least as long.
		for (int num = 0; num < topPlayerScoreText.Length; num++)
		{
			topPlayerScoreText[num].text = string.Empty;
			botPlayerScoreText[num].text = string.Empty;
		}

		topPlayerTotalScoreText.text = "0";
		botPlayerTotalScoreText.text = "0";

		SetSchoolName();
	}

	/// <summary>
	/// 中間報告のスコアを更新する
	/// </summary>
	public void UpdateInterimReportScore()
	{
		// When the top half is current, the bottom score is written at inningNum - 2, so inningNum
		// must then be at least 2.
		int inningNum = SingletonCustom<MainGameManager>.Instance.GetInningNum();

		int dispInningNum = inningNum;

		// In the result state with a top half current, the shown inning is one less than the
		// counter, for example 4 shown as 3.
		if ( SingletonCustom<MainGameManager>.Instance.GetGameState() == MainGameManager.GameState.RESULT &&
			 SingletonCustom<MainGameManager>.Instance.GetNowInningType() == MainGameManager.InningType.TOP )
		{
			dispInningNum -= 1;
		}

		// Column count: 3-inning games show at least 3 columns and 9-inning games at least 9, more
		// only for extra innings; 5-inning games follow the shown inning. Any other setting leaves
		// nowFrameNum unchanged.
		if (GameSaveData.GetSelectInningNum() == 3)
		{
			if (dispInningNum <= 3)
			{
				nowFrameNum = 3;
			}
			else
			{
				nowFrameNum = dispInningNum;
			}
		}
		else if (GameSaveData.GetSelectInningNum() == 5)
		{
			nowFrameNum = dispInningNum;
		}
		else if (GameSaveData.GetSelectInningNum() == 9)
		{
			if (dispInningNum <= 9)
			{
				nowFrameNum = 9;
			}
			else
			{
				nowFrameNum = dispInningNum;
			}
		}

		// A current top half means the previous bottom half just ended, so inning 3 top writes
		// inning 2 bottom at index 1; otherwise this inning's top half just ended and goes to
		// inningNum - 1.
		if (SingletonCustom<MainGameManager>.Instance.GetNowInningType() == MainGameManager.InningType.TOP)
		{
			Debug.Log("テスト");
			string xstr = string.Empty;

			int topPlayerScore = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP));
			int botPlayerScore = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM));

			// Spacing is reset first, so a cell tightened earlier for the x mark doesn't keep -2.
			botPlayerScoreText[inningNum - 2].characterSpacing = 0;
			
			// Past the selected innings with the bottom player ahead, the cell gets an x suffix
			// and tighter spacing. A called game also gets tighter spacing, but the x only when
			// IsXwin.
			if ( inningNum > GameSaveData.GetSelectInningNum() && botPlayerScore > topPlayerScore )
			{
				Debug.Log("サヨナラ");
				xstr = "x";
				botPlayerScoreText[inningNum - 2].characterSpacing = -2;
			}
			else if ( SingletonCustom<MainGameManager>.Instance.IsCalledGame() )
			{
				Debug.Log("コールド");
				if ( SingletonCustom<MainGameManager>.Instance.IsXwin() )
				{
					xstr = "x";
				}
				botPlayerScoreText[inningNum - 2].characterSpacing = -2;
			}
			
			// The int score concatenates with the suffix, so 2 and "x" give "2x", and an empty
			// suffix gives "2".
			botPlayerScoreText[inningNum - 2].text = SingletonCustom<ScoreManager>.Instance.GetInningScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM), (inningNum-2)) + xstr;
			Debug.Log("num : " + (inningNum -2));
			Debug.Log ("x = " + xstr);
		}
		else
		{
			Debug.Log("ここ");
			topPlayerScoreText[inningNum - 1].text = SingletonCustom<ScoreManager>.Instance.GetInningScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP), (inningNum - 1)) + string.Empty;
		}

		// Totals are refreshed on every call, whichever half was written.
		topPlayerTotalScoreText.text = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP)) + string.Empty;
		botPlayerTotalScoreText.text = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)) + string.Empty;
		//スコアボードのクリッピングサイズ変更
		if (GameSaveData.GetSelectInningNum() == 3)
		{
			// For 3-inning games inningNum itself is reduced in the result state, and outside
			// tournament mode the result board always uses the 3-column layout. The tables are
			// then read at inningNum - 1, so inningNum must be 1 to 6.
			if (SingletonCustom<MainGameManager>.Instance.GetGameState() == MainGameManager.GameState.RESULT &&
				SingletonCustom<MainGameManager>.Instance.GetNowInningType() == MainGameManager.InningType.TOP)
			{
				inningNum -= 1;
			}

			if (!GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT) &&
				SingletonCustom<MainGameManager>.Instance.GetGameState() == MainGameManager.GameState.RESULT)
			{
				inningNum = 3;
			}

			Debug.Log("イニング " + inningNum);

			scoreBoardFrame.ClipRect = new Rect(0, 0, clipRegion3Inning[inningNum - 1], 1);
			extraScoreBoardFrame.ClipRect = new Rect(0, 0, ExtraClipRegion3Inning[inningNum - 1], 1);
			totalScoreFrame.transform.SetLocalPositionX(totalScoreFramePos3Inning[inningNum - 1]);
			// The totals and the R label follow the frame's new X.
			SetTotalScorePosX(totalScoreFrame.transform.localPosition.x);

			// At inning 6, the last table entry, the totals column and its frame are hidden;
			// nothing in this method shows them again.
			if (inningNum == 6)
			{
				ChangeActiveTotalScore(false);
			}

			scoreObj.transform.SetLocalPositionX(scoreObjPosX3Inning[inningNum - 1]);
		}
		else if (GameSaveData.GetSelectInningNum() == 9)
		{
			// Only the result-state decrement applies here; the main clip starts at x 0.243656,
			// and inningNum must be 1 to 12. 5-inning games skip resizing.
			if ( SingletonCustom<MainGameManager>.Instance.GetGameState() == MainGameManager.GameState.RESULT &&
				 SingletonCustom<MainGameManager>.Instance.GetNowInningType() == MainGameManager.InningType.TOP )
			{
				inningNum -= 1;
			}

			scoreBoardFrame.ClipRect = new Rect(0.243656f, 0, clipRegion9Inning[inningNum - 1], 1);
			extraScoreBoardFrame.ClipRect = new Rect(0, 0, ExtraClipRegion9Inning[inningNum - 1], 1);
			totalScoreFrame.transform.SetLocalPositionX(totalScoreFramePos9Inning[inningNum - 1]);
			SetTotalScorePosX(totalScoreFrame.transform.localPosition.x);
		}
		//イニング番号表示・非表示
		for (int i = 0; i < inningNoText.Length; i++)
		{
			// Labels up to the selected count always show; later ones show once inningNum reaches
			// them. For example, a 3-inning game at inning 5 shows labels 4 and 5 but hides 6.
			if (i <= GameSaveData.GetSelectInningNum() - 1)
			{
				inningNoText[i].gameObject.SetActive(true);
			}
			else
			{
				inningNoText[i].gameObject.SetActive(((inningNum - 1) >= i) ? true : false);
			}
		}
		//コールド時、未実施イニングを斜線表示
		if( SingletonCustom<MainGameManager>.Instance.IsCalledGame() )
		{
			// Every column after dispInningNum up to nowFrameNum gets a scaled slash in both rows,
			// so a game called after 5 of 9 innings shows slashes in columns 6 to 9.
			for (int i = 0; i < nowFrameNum; i++)
			{
				if (dispInningNum < (i + 1))
				{
					topPlayerScoreText[i].text = "／";
					topPlayerScoreText[i].transform.SetLocalScale(2,2.5f);
					botPlayerScoreText[i].text = "／";
					botPlayerScoreText[i].transform.SetLocalScale(2,2.5f);
				}
			}
		}
	}

	/// <summary>
	/// Keeps both totals and the R label 3.1 units right of the given X.
	/// </summary>
	void SetTotalScorePosX(float _posX)
	{
		topPlayerTotalScoreText.transform.SetLocalPositionX(_posX + 3.1f);
		botPlayerTotalScoreText.transform.SetLocalPositionX(_posX + 3.1f);
		runText.transform.SetLocalPositionX(_posX + 3.1f);
	}

	public void ChangeActiveTotalScore(bool _value)
	{
		topPlayerTotalScoreText.gameObject.SetActive(_value);
		botPlayerTotalScoreText.gameObject.SetActive(_value);
		runText.gameObject.SetActive(_value);
		totalScoreFrame.gameObject.SetActive(_value);
	}

	/// <summary>
	/// Writes a scaled slash into the bottom cell of the current inning, at index inningNum - 1.
	/// </summary>
	public void SetXwinScore()
	{
		botPlayerScoreText[SingletonCustom<MainGameManager>.Instance.GetInningNum()-1].text = "／";
		botPlayerScoreText[SingletonCustom<MainGameManager>.Instance.GetInningNum()-1].transform.SetLocalScale(2,2.5f);
	}

	/// <summary>
	/// ポーズ中にスコアを更新する
	/// </summary>
	public void UpdatePauseScore()
	{
		if( SingletonCustom<MainGameManager>.Instance.GetNowInningType() == MainGameManager.InningType.TOP)
        {
			int score = SingletonCustom<ScoreManager>.Instance.GetInningScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP), SingletonCustom<MainGameManager>.Instance.GetInningNum() - 1);
			// A zero score leaves the cell unchanged, so an inning in progress stays blank until a
			// run is scored.
			if( score != 0)
            {
				topPlayerScoreText[SingletonCustom<MainGameManager>.Instance.GetInningNum()-1].text = score.ToString();
			}
        }
        else
        {
			int score = SingletonCustom<ScoreManager>.Instance.GetInningScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM), SingletonCustom<MainGameManager>.Instance.GetInningNum() - 1);
			if( score != 0)
            {
				botPlayerScoreText[SingletonCustom<MainGameManager>.Instance.GetInningNum()-1].text = score.ToString();
			}
        }

        #region 総得点
        // Totals are refreshed whichever half is current.
        topPlayerTotalScoreText.text = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP)) + "";
        botPlayerTotalScoreText.text = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)) + "";
		#endregion
	}
	

	/// <summary>
	/// プレイヤー学校名をセットする
	/// </summary>
	private void SetSchoolName()
	{
		// Slot 0 always shows the school of the player batting first, so the names swap when
		// player 1 takes the top half.
		if( SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP) == 0 )
		{
			schoolNameText[0].text = SchoolData.GetCommonSchoolName( 0, true );
			schoolNameText[1].text = SchoolData.GetCommonSchoolName( 1, true );
		}
		else
		{
			schoolNameText[0].text = SchoolData.GetCommonSchoolName( 1, true );
			schoolNameText[1].text = SchoolData.GetCommonSchoolName( 0, true );
		}
	}
}
