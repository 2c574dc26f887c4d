/*
 * Builds and runs the end-of-match result screen. ShowResult moves the interim scoreboard under
 * this screen and sizes the layout by inning count. It then decides win, lose or draw, plays the
 * matching effect and sound, and awards points. Finally it chooses the buttons by game mode. The
 * click handlers do nothing during a scene fade, otherwise they change scene and stop the chime
 * BGM started by the delayed invoke. OnDisable cancels that invoke if the screen goes away first.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class ResultManager : SingletonCustom<ResultManager> {

	/// <summary>
	/// リザルトオブジェクト
	/// </summary>
	[SerializeField][Header("リザルトオブジェクト")]
	private GameObject resultObj = null;
	
	/// <summary>
	/// スコアオブジェクト
	/// </summary>
	[SerializeField][Header("スコアオブジェクト")]
    private GameObject scoreObj = null;

	/// <summary>
	/// ボタンオブジェクト
	/// </summary>
	[SerializeField][Header("ボタンオブジェクト")]
	private GameObject buttonObj = null;

	/// <summary>
	/// リザルトスプライト
	/// </summary>
	[SerializeField][Header("リザルトスプライト")]
	private tk2dSprite resultSprite = null;

	/// <summary>
	/// リザルトエフェクトアンカー
	/// </summary>
	[SerializeField][Header("リザルトエフェクトアンカー")]
	private Transform resultEffectAnchor = null;

	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField][Header("背景画像")]
	private tk2dSlicedSprite backSprite = null;

	[SerializeField]
	[Header("試合結果テキスト画像")]
	private tk2dSprite resultTextSprite = null;

	/// <summary>
	/// スコアテキスト
	/// </summary>
	[SerializeField][Header("スコアテキスト")]
	private TextMeshPro[] scoreText = null;

	/// <summary>
	/// 学校名テキスト
	/// </summary>
	[SerializeField][Header("学校名テキスト")]
	private TextMeshPro[] schoolNameText = null;

	/// <summary>
	/// 王冠
	/// </summary>
	[SerializeField][Header("王冠")]
	private tk2dSprite crownSprite = null;

	/// <summary>
	/// タイトルボタン
	/// </summary>
	[SerializeField][Header("タイトルボタン")]
	private tk2dButtonController titleButton = null;

	/// <summary>
	/// リトライボタン
	/// </summary>
	[SerializeField][Header("リトライボタン")]
	private tk2dButtonController retryButton = null;

	/// <summary>
	/// 戻るボタン
	/// </summary>
	[SerializeField][Header("戻るボタン")]
	private tk2dButtonController backButton = null;

	/// <summary>
	/// コールドゲームアイコン
	/// </summary>
	[SerializeField][Header("コールドゲームアイコン")]
	private tk2dSprite calledGameIcon = null;

	// Use this for initialization
	void Start () {
		this.HideResult();
		this.calledGameIcon.gameObject.SetActive(false);
	}

	private void OnDisable() {
		// Stops a pending DelayPlayResltSE, so the chime cannot start after this object is
		// disabled.
		this.CancelInvoke();
	}

	public void ShowResult(){
		var interimReportScore = SingletonCustom<InterimReportManager>.Instance.GetScoreObj();
		// Reparents the shared interim scoreboard so it appears inside the result layout.
		interimReportScore.transform.parent = this.scoreObj.transform;
		interimReportScore.UpdateInterimReportScore();
		if(SingletonCustom<MainGameManager>.Instance.IsXwin()){
			interimReportScore.SetXwinScore();
		}
		if(SingletonCustom<MainGameManager>.Instance.IsCalledGame()){
			this.calledGameIcon.gameObject.SetActive(true);
		}
		// Three- and five-inning games use the shorter panel (height 890). Any other count uses
		// the taller 1130 layout with every element moved up.
		if(GameSaveData.GetSelectInningNum(false) == 3 || GameSaveData.GetSelectInningNum(false) == 5){
			this.backSprite.dimensions = new Vector2(730,890f);
			this.resultTextSprite.transform.SetLocalPositionY(434.2f);
			this.scoreObj.transform.SetLocalPositionY(0);
			interimReportScore.transform.SetLocalPosition(0,-380f,0);
			this.buttonObj.transform.SetLocalPositionY(-326.4f);
		}else{
			this.backSprite.dimensions = new Vector2(730,1130f);
			this.resultTextSprite.transform.SetLocalPositionY(553.9f);
			this.scoreObj.transform.SetLocalPositionY(113.6f);
			interimReportScore.transform.SetLocalPosition(0,-483.2f,0);
			this.buttonObj.transform.SetLocalPositionY(-451.1f);
		}
		// Offsets the buttons right in NETWORK and TOURNAMENT modes, where the back button is
		// used. A tournament tie re-centres them below.
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){
			this.buttonObj.transform.SetLocalPositionX(113f);
		}else{
			this.buttonObj.transform.SetLocalPositionX(0);
		}
		// Index 0 is the top-inning side and 1 the bottom side, matching the order of the names in
		// SetSchoolName.
		int[] totalScoreArray = new int[2];
		totalScoreArray[0] = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP));
		totalScoreArray[1] = SingletonCustom<ScoreManager>.Instance.GetTotalScore(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM));
		this.scoreText[0].text = totalScoreArray[0].ToString();
		this.scoreText[1].text = totalScoreArray[1].ToString();
		int resultType = 0;
		// Win branch: player 0 outscores player 1, or in MULTI any unequal score. For example,
		// MULTI 2–5 still plays the win effect, so the lose branch never runs in MULTI.
		if(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0)  > SingletonCustom<ScoreManager>.Instance.GetTotalScore(1)
		|| (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI) 
		&& (SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) != SingletonCustom<ScoreManager>.Instance.GetTotalScore(1)))){
			Instantiate(Resources.Load<ParticleSystem>("TextWinEffect"),this.resultEffectAnchor);
			SingletonCustom<LayoutManager>.Instance.PlayWinEffect();
			// resultType is 0 for a win, 1 for a loss, 2 for a draw, and is saved only in NETWORK
			// mode. A tournament tie leaves it 0.
			resultType = 0;
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.WIN);
			this.Invoke("DelayPlayResltSE",2f);
			// Single-player wins award 10 points per inning: 30, 50 or 90 for 3, 5 or 9 innings.
			// Any other count gives none.
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE)){
				if(GameSaveData.GetSelectInningNum(false) == 3){
					GameSaveData.AddHavePoint(30);
					this.StartCoroutine(this.DelayPointGetDialog(30));
				}else if(GameSaveData.GetSelectInningNum(false) == 5){
					GameSaveData.AddHavePoint(50);
					this.StartCoroutine(this.DelayPointGetDialog(50));
				}else if(GameSaveData.GetSelectInningNum(false) == 9){
					GameSaveData.AddHavePoint(90);
					this.StartCoroutine(this.DelayPointGetDialog(90));
				}
			}
		}else if(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0)  < SingletonCustom<ScoreManager>.Instance.GetTotalScore(1) && !GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)){
			Instantiate(Resources.Load<ParticleSystem>("TextLoseEffect"),this.resultEffectAnchor);
			resultType = 1;
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.LOSE);
			this.Invoke("DelayPlayResltSE",3.5f);
		}else{
			// A tournament tie shows a rematch effect instead of the draw effect.
			if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){
				this.buttonObj.transform.SetLocalPositionX(0);
				Instantiate(Resources.Load<ParticleSystem>("TextRematchEffect"),this.resultEffectAnchor);
			}else{
				Instantiate(Resources.Load<ParticleSystem>("TextDrawEffect"),this.resultEffectAnchor);
				resultType = 2;
			}
			
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.DRAW);
			this.Invoke("DelayPlayResltSE",3.5f);
		}

		this.SetSchoolName();

		this.crownSprite.gameObject.SetActive(true);
        // Places the crown 40 units left of the winning name's left edge (centre x −
        // preferredWidth / 2). For example, a name at x 100 with width 200 puts the crown at −40.
        // A tie hides the crown.
        if(totalScoreArray[0] > totalScoreArray[1]){
            this.crownSprite.transform.SetLocalPositionX(this.schoolNameText[0].transform.localPosition.x - (this.schoolNameText[0].preferredWidth / 2) - 40);
        }else if(totalScoreArray[0] < totalScoreArray[1]){
            this.crownSprite.transform.SetLocalPositionX(this.schoolNameText[1].transform.localPosition.x - (this.schoolNameText[1].preferredWidth / 2) - 40);
        }else{
            this.crownSprite.gameObject.SetActive(false);
        }

		this.resultObj.SetActive(true);

		// Resets the label each time, so a previous "再試合" label from a tournament tie does not
		// carry over.
		retryButton.transform.FindChild("Text").GetComponent<TextMeshPro>().text = "リトライ";
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE) || GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI)){		
			this.titleButton.gameObject.SetActive(true);
			this.retryButton.gameObject.SetActive(true);
			this.backButton.gameObject.SetActive(false);
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){		
			// Stores this match's scores in the tournament save data before the buttons are
			// chosen.
			GameSaveData.SetTournamentBattleResult(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0),SingletonCustom<ScoreManager>.Instance.GetTotalScore(1),-1,-1,GameSaveData.TournamentType.MAX,true,true);
			// Only a tied tournament game offers a replay, labelled as a rematch.
			if(SingletonCustom<ScoreManager>.Instance.GetTotalScore(0) == SingletonCustom<ScoreManager>.Instance.GetTotalScore(1)){
				retryButton.transform.FindChild("Text").GetComponent<TextMeshPro>().text = "再試合";
				this.retryButton.gameObject.SetActive(true);
			}else{
				this.retryButton.gameObject.SetActive(false);
			}
			this.titleButton.gameObject.SetActive(false);
			this.backButton.gameObject.SetActive(true);
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)){
			this.titleButton.gameObject.SetActive(false);
			this.retryButton.gameObject.SetActive(false);
			this.backButton.gameObject.SetActive(true);
			// Stores the outcome code under a fixed PlayerPrefs key.
			PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT",resultType);
		}

		// Runs before the invoked chime (2s or 3.5s later), so the chime starts after this stop.
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM,true);
	}

	private void DelayPlayResltSE(){
		SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.SCHOOL_CHIME);
	}

	/// <summary>
	/// Waits 2s after the win, then shows a dialog with the points earned. Closing it leads to
	/// CallBackPointDialog.
	/// </summary>
	private IEnumerator DelayPointGetDialog(int _point){
		yield return new WaitForSeconds(2f);
		SingletonCustom<DM>.Instance.OpenDialog(new object[]{DM.PARAM_LIST.DIALOG_TEXT,_point + "Pを" + System.Environment.NewLine + "獲得しました！",DM.PARAM_LIST.CALL_BACK,new System.Action(this.CallBackPointDialog)});
	}

	private void CallBackPointDialog(){
		ReviewDialog.Show();
		Debug.Log("review");
	}

	private void SetSchoolName(){
		string playerSchoolName = string.Empty;
		string enemySchoolName = string.Empty;
		// Orders the names by which player batted in the top half, so they line up with scoreText.
		if(SingletonCustom<MainGameManager>.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP) == 0){
			playerSchoolName = SchoolData.GetCommonSchoolName(0,true);
			enemySchoolName = SchoolData.GetCommonSchoolName(1,true);
		}else{
			playerSchoolName = SchoolData.GetCommonSchoolName(1,true);
			enemySchoolName = SchoolData.GetCommonSchoolName(0,true);
		}
		this.schoolNameText[0].text = playerSchoolName;
		this.schoolNameText[1].text = enemySchoolName;
	}

	/// <summary>
	/// リザルトを非表示にする
	/// </summary>
	public void HideResult(){
		this.resultObj.SetActive(false);
	}

	/// <summary>
	/// Lineクリック
	/// </summary>
	public void ClickLineButton(){
		// Every click handler returns at once during a scene fade, so repeated taps cannot start a
		// second transition.
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg())return;
		PostShare.ToLINE(string.Empty);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// Twitterクリック
	/// </summary>
	public void ClickTwitterButton(){
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg())return;
		PostShare.ToTwitter(string.Empty,string.Empty);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
	}

	/// <summary>
	/// タイトルボタンを押す
	/// </summary>
	public void ClickTitleButton(){
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg())return;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE,LoadingManager.FADE_TYPE.OUT,false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME);
	}

	/// <summary>
	/// リトライボタンを押す
	/// </summary>
	public void ClickRetryButton(){
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg())return;
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME,LoadingManager.FADE_TYPE.OUT,false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME);
	}

	/// <summary>
	/// 戻るボタンを押す
	/// </summary>
	public void ClickBackButton(){
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg())return;
		// Only NETWORK and TOURNAMENT leave the scene here. In other modes the button only plays
		// the sound and stops the chime, and it is hidden in those modes.
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK)){		
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE,LoadingManager.FADE_TYPE.OUT,false);
		}else if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT)){		
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT,LoadingManager.FADE_TYPE.OUT,false);
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
		SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.SCHOOL_CHIME);
	}
}
