/*
 * Lets the player pick an inning count: each button passes its index to ClickInningBtn, which
 * stores it and goes on to the school select. The return button and closing the layer both go to
 * the title. Input is ignored unless this instance's LayerEnd is the current layer-close callback,
 * which OnEnable registers each time.
 */
using UnityEngine;

public class Scene_InningSelect : MonoBehaviour
{
	[SerializeField, Header("イニングボタン(0:3回 1:5回 2:9回)")]
	private tk2dButtonController[] inningBtn;

	void Start()
	{
		for(int i = 0; i < inningBtn.Length; i++)
		{
			// A C# for loop shares one i across passes, so without this copy every lambda would
			// pass inningBtn.Length.
			int index = i;
			inningBtn[i].AddClickEvent(() => ClickInningBtn(index));
		}
	}

	void OnEnable()
	{
		OpenLayer();
	}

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
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	// イニング数を選択して学校選択へ
	public void ClickInningBtn(int _index)
	{
		if(!IsActive())
		{
			return;
		}

		GameSaveData.SetSelectInningIndex(_index);
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.SCHOOL_EDIT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}

	void ReturnScene()
	{
		SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, false);
	}

	// 戻るボタンを押した際の処理
	public void ClickReturnBtn()
	{
		if(!IsActive())
		{
			return;
		}

		ReturnScene();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}
}
