/*
 * Pauses the game by setting Time.timeScale to zero, registering LayerEnd as the top layer's close
 * callback and moving the interim score board under the pause anchor; ClosePause undoes each step
 * and ends the layer. Its buttons act only while that layer is on top.
 */
using UnityEngine;

public class PauseManager : SingletonCustom<PauseManager> {
	// ポーズ画面
	[SerializeField, Header("ポーズ画面オブジェクト")]
	private GameObject pauseObj;
	// スコアボード表示位置
	[SerializeField, Header("スコアボードアンカー")]
	private Transform scoreAnchor;

	// ポーズ前のタイムスケール
	private float timeScaleBuf = 1f;
	// スコアボードの元の親と位置
	private Transform scoreParentBuf;
	private Vector3 scorePosBuf;

	// 初期化
	void Start () {
		pauseObj.SetActive(false);
	}

	// レイヤーが閉じる
	private void LayerEnd(SceneManager.LayerCloseType _closeType){
		// Runs for any close type, so the back key closes the pause like the return button, but
		// without a sound.
		ClosePause();
	}

	// レイヤー開く
	void OpenLayer(){
		SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	// アクティブかどうか
	private bool IsActive(){
		// A new delegate for LayerEnd on this instance compares equal to the registered one, so
		// this checks that the pause layer is on top.
		return SceneManager.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	// ポーズ表示
	public void OpenPause(){
		// レイヤー開く
		OpenLayer();

		// ゲームを止める
		timeScaleBuf = Time.timeScale;
		// The previous scale is stored so closing restores it instead of forcing 1.
		Time.timeScale = 0f;

		// 途中経過のスコアボードをポーズ画面に表示
		InterimReportScore interimReportScore = InterimReportManager.Instance.GetScoreObj();
		scoreParentBuf = interimReportScore.transform.parent;
		scorePosBuf = interimReportScore.transform.localPosition;
		// Assigning parent keeps the world position, so the local position is set right after; the
		// old parent and position were saved first for ClosePause.
		interimReportScore.transform.parent = scoreAnchor;
		interimReportScore.transform.SetLocalPosition(0f, 0f, -1f);
		interimReportScore.UpdatePauseScore();

		pauseObj.SetActive(true);
	}

	// ゲームに戻るボタン
	public void ClickReturnButton(){
		// アクティブじゃなければreturn
		if(!IsActive()) return;

		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		ClosePause();
	}

	// タイトルへボタン
	public void ClickTitleButton(){
		// アクティブじゃなければreturn
		if(!IsActive()) return;

		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		// The time scale is restored before the scene change starts.
		Time.timeScale = timeScaleBuf;
		SceneManager.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT);
	}

	// ポーズを閉じる
	private void ClosePause(){
		// スコアボードを元に戻す
		InterimReportScore interimReportScore = InterimReportManager.Instance.GetScoreObj();
		interimReportScore.transform.parent = scoreParentBuf;
		interimReportScore.transform.localPosition = scorePosBuf;

		pauseObj.SetActive(false);

		// ゲーム再開
		Time.timeScale = timeScaleBuf;

		// レイヤー終了
		SceneManager.Instance.CloseComplete();
	}
}
