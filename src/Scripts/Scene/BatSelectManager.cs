/*
 * Shows the bat currently chosen on the bat selection screen. CreateBat replaces the preview model
 * under the anchor, fills in the name and description, sizes the power and speed gauges, and pops
 * the model in unless it is the first display. Update spins the anchor continuously. The bat and
 * colour that the edited player held when the screen opened are also stored, so NotRestOfNum can
 * leave that player's own copy out when checking stock.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// バット選択画面の選択中バットの表示
/// </summary>
public class BatSelectManager : MonoBehaviour
{
	[SerializeField]
	[Header("バット表示アンカー")]
	private Transform batAnchor;
	[SerializeField]
	[Header("バット名テキスト")]
	private TextMeshPro batNameText;
	[SerializeField]
	[Header("バット説明テキスト")]
	private TextMeshPro batDescText;
	[SerializeField]
	[Header("パワーゲージ")]
	private Transform powerGauge;
	[SerializeField]
	[Header("スピードゲージ")]
	private Transform speedGauge;

	// 表示中のバット
	private GameObject batObj;
	// 選択中のバット
	private int selectBatNo;
	private GameSaveData.BAT_COLOR_TYPE selectBatColor;
	// 選択画面に来た時のバット(編集中の選手が使っているバット)
	private int batNoBuf;
	private GameSaveData.BAT_COLOR_TYPE batColorBuf;

	private const float BAT_SIZE = 500f;
	// 回転速度(度/秒)
	private const float ROT_SPEED = 40f;

	/////////////////////////////////////////////////////////////////
	///	選択中のバットを表示
	/////////////////////////////////////////////////////////////////
	public void CreateBat(int _batNo, GameSaveData.BAT_COLOR_TYPE _color, int _batNoBuf, GameSaveData.BAT_COLOR_TYPE _colorBuf, bool _init)
	{
		selectBatNo = _batNo;
		selectBatColor = _color;
		batNoBuf = _batNoBuf;
		batColorBuf = _colorBuf;

		// 以前のバットがあれば削除
		if (batObj != null)
		{
			// Without this step, each new selection would leave the previous model under the
			// anchor.
			Destroy(batObj);
		}

		BatData batData = SingletonCustom<BatListManager>.Instance.GetBatData(_batNo);

		batObj = SingletonCustom<BatListManager>.Instance.InstantiateObj<GameObject>(_batNo, batAnchor.position, Quaternion.identity);
		batObj.transform.parent = batAnchor;
		batObj.transform.SetLocalPosition(0, 0, 0);
		batObj.transform.SetLocalScale(BAT_SIZE, BAT_SIZE, BAT_SIZE);
		// These are world-space angles applied after parenting, so each new bat starts at its
		// preview angle whatever angle the spinning anchor has reached.
		batObj.transform.eulerAngles = batData.previewEulerAngles;
		batObj.GetComponent<BatData>().ChangeColor(_color);

		// バット名・説明
		batNameText.text = batData.name;
		batDescText.text = batData.batDesc;

		// パラメータゲージ
		powerGauge.SetLocalScaleX((batData.GetPower(_color) - 100f) / 200f);
		speedGauge.SetLocalScaleX(batData.GetSpeed((int)_color, true));

		// 選択した時は出現演出
		if (!_init)
		{
			// Stopping any running tween before zeroing the scale lets a quick second selection
			// restart the pop from 0 instead of fighting a half-finished tween.
			iTween.Stop(batAnchor.gameObject);
			batAnchor.SetLocalScale(0, 0, 0);
			iTween.ScaleTo(batAnchor.gameObject, iTween.Hash(
				"x", 1,
				"y", 1,
				"z", 1,
				"time", 0.2f,
				"easetype", iTween.EaseType.easeOutBack
			));
		}
	}

	void Update()
	{
		// バットを回転
		batAnchor.Rotate(Vector3.up * ROT_SPEED * Time.deltaTime, Space.Self);
	}

	/////////////////////////////////////////////////////////////////
	///	選択中のバット番号を取得
	/////////////////////////////////////////////////////////////////
	public int GetSelectBatNo()
	{
		return selectBatNo;
	}

	/////////////////////////////////////////////////////////////////
	///	選択中のバットの所持数が、他の選手の使用でなくなっているか
	/////////////////////////////////////////////////////////////////
	public bool NotRestOfNum()
	{
		int useNum = GameSaveData.GetBatUseNum(selectBatNo, selectBatColor);

		// 編集中の選手が使っている分は除く
		if (selectBatNo == batNoBuf && selectBatColor == batColorBuf)
		{
			// The edited player's current bat is counted as used but would be given back on a
			// swap, so one use is removed when the selection is that same bat and colour.
			useNum--;
		}

		// For example, with 2 owned and 2 in use, one of them by this player, the result is
		// 2-(2-1)=1 left, so false. Choosing any other bat with the same counts gives 2-2=0, so
		// true.
		return GameSaveData.GetBatHaveNum(selectBatNo, selectBatColor) - useNum <= 0;
	}
}
