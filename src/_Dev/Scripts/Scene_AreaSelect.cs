/*
 * Lets the player pick a stage: each button passes its array index to ClickAreaBtn, which stores
 * it as the selected area and goes on to the bat select, or to the main game when the bat select
 * came before. Clicks count only while this instance's LayerEnd is the SceneManager's current
 * layer-close callback, which OnEnable registers each time.
 */
using UnityEngine;

public class Scene_AreaSelect : MonoBehaviour
{
	[SerializeField, Header("ステージボタン(StageListManagerのステージ番号順)")]
	private tk2dButtonController[] areaBtn;

	void Start()
	{
		for(int i = 0; i < areaBtn.Length; i++)
		{
			// A C# for loop shares one i across passes, so without this copy every click would
			// pass areaBtn.Length.
			int no = i;
			areaBtn[i].AddClickEvent(() => ClickAreaBtn(no));
		}
	}

	void OnEnable()
	{
		OpenLayer();
	}

	void LayerEnd(SceneManager.LayerCloseType _closeType)
	{
		// 来たシーンへ戻る
		SingletonCustom<SceneManager>.Instance.NextScene(SingletonCustom<SceneManager>.Instance.GetPrevScene(), LoadingManager.FADE_TYPE.OUT, false);
	}

	void OpenLayer()
	{
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
	}

	bool IsActive()
	{
		// Delegates are equal when their target and method match, so this is true only for this
		// instance's LayerEnd.
		return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
	}

	// ステージを選択して、学校選択からはバット選択へ、バット選択(2人プレイ)からは試合へ
	public void ClickAreaBtn(int _no)
	{
		if(!IsActive())
		{
			return;
		}

		GameSaveData.SetSelectArea(_no, true);
		if(SingletonCustom<SceneManager>.Instance.CheckPrevScene(SceneManager.SceneType.BAT_SELECT))
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.MAIN_GAME, LoadingManager.FADE_TYPE.OUT, false);
		}
		else
		{
			SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.BAT_SELECT, LoadingManager.FADE_TYPE.OUT, false);
		}
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON, false);
	}
}
