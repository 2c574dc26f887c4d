/*
 * On enable, registers LayerEnd as the close callback of the current SceneManager layer. It then
 * shows the bottom banner, passing false in multiplayer mode and true otherwise, switches to
 * main-game BGM only if that track is not already playing, and initialises MainGameManager.
 */
using UnityEngine;

public class Scene_MainGame : MonoBehaviourExtension {
	// 初期化
	void OnEnable () {
		// レイヤー開く
		OpenLayer();

		// モードによってバナー表示切り替え
		GameSaveData.MainGameMode mode = GameSaveData.GetSelectMainGameMode();
		if(mode == GameSaveData.MainGameMode.MULTI){
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, false);
		}else{
			AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		}

		// BGM
		if(!AudioManager.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MAIN_GAME)){
			AudioManager.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME, true, 0f, 0.85f, 1f, 0f);
		}

		// 初期化
		MainGameManager.Instance.Init();
	}

	// レイヤーが閉じる
	private void LayerEnd(SceneManager.LayerCloseType _closeType){
		// シーン戻る
		ReturnScene();
	}

	// レイヤー開く
	void OpenLayer(){
		SceneManager.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	// アクティブかどうか
	private bool IsActive(){
		// Delegates compare by target and method, so a new delegate built here equals the one
		// registered in OpenLayer while this layer is current.
		return SceneManager.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	// シーンを戻る
	void ReturnScene(){
	}

	// ポーズ表示
	public void ClickPauseButton(){
		// アクティブじゃなければreturn
		if(!IsActive()) return;

		// The pause button works only while this scene's layer is on top.
		AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);

		PauseManager.Instance.OpenPause();
	}
}
