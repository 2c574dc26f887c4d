/*
 * Runs the event-select screen. On enable it starts the menu BGM if that is not already playing,
 * registers LayerEnd as the current layer's close callback, and shows ads. Both button handlers
 * first check IsActive, which holds only while that callback is still the current one, so clicks
 * are ignored while another layer sits on top. An event button chooses the tournament or
 * online-battle scene; closing the screen goes back to the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scene_EventSelect : MonoBehaviour
{
	void OnEnable()
    {
		if(!SingletonCustom<AudioManager>.Instance.IsBgmPlaying(AudioManager.BGM_INDEX.MENU))
		{
			// 一旦全てのBGMを止める
			SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
			SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU, true, 0.0f, 0.85f, 1.0f, 0.0f);
		}

		// --------------------------------------------

		OpenLayer();

		// Requests the full-screen ad with argument 0 and a bottom banner each time the screen is
		// enabled.
		AdManager.Instance.ShowFullScreen(0);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
	}

	/// <summary>
	/// The layer's close callback; it does the same as the close button.
	/// </summary>
	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		ReturnScene();
	}

	void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	bool IsActive()
	{
		// Delegate equality compares target and method, so a newly built delegate for LayerEnd
		// matches the registered one.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	public void ClickEventBtn(int _eventNo)
	{
		if(!IsActive())
		{
			return;
		}

		switch(_eventNo)
		{
			// 全国遠征Cクラス
			case 1:
				// GetInt returns 0 for a missing key, so a player with no saved sign-up value gets
				// the profile dialog instead of the tournament.
				if(PlayerPrefs.GetInt("DEFINE_SIGN_UP") == 0)
				{
					SingletonCustom<DM>.Instance.OpenDialog(DM.PARAM_LIST.DIALOG_TEXT, "全国遠征でプロフィールを" + System.Environment.NewLine + "設定してください");
				}
				else
				{
					GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.TOURNAMENT);
					SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TOURNAMENT, LoadingManager.FADE_TYPE.OUT, false);
				}
				break;

			// オンラインバトル
			case 0:
				// Resets DEFINE_OPEN_RANKING to 0 before the online battle scene loads.
				PlayerPrefs.SetInt("DEFINE_OPEN_RANKING", 0);
				GameSaveData.SetSelectMainGameMode(GameSaveData.MainGameMode.NETWORK);
				SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT, false);
				break;
		}

		// The button sound plays for any event number once IsActive passes, including numbers that
		// match no case.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
	}

	// 閉じるボタンを押した際の処理
    public void ClickReturnBtn()
    {
		if(!IsActive())
		{
			return;
		} 

        ReturnScene();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON,false);
    }
}
