/*
 * One slot in the racket selection grid. SetRacket stores a racket number, replaces the slot's
 * preview model, and shows a marker for how many extra colors are unlocked. OnlineSelect reads the
 * number back through GetIndex when the slot is clicked.
 */
using UnityEngine;

/// <summary>
/// オンラインラケット選択リストクラス.
/// </summary>
public class OnlineSelectList : MonoBehaviour {

	public int				index = 0;				//! インデックス

	private GameObject selectRacketObj = null;	//! 格納。のちに削除

	[SerializeField]
	private BatListManager racketListManager = null;	//! ラケットリストマネージャー

	[SerializeField]
	private GameObject colorIcon = null;

	public void SetRacket(int _index)
	{
		// index is stored before the range check. An out-of-range number is therefore still
		// returned by GetIndex while the slot keeps its previous model.
		index = _index;
		if (GameDataParams.GetRacketNum() <= _index)
		{
			return;
		}
		CreateSelectRacket(index);

		//カラー状態表示
		int num = GameSaveData.GetUnlockBatOtherColorNum(_index);
		// A count of 1 selects other_color_mark and 2 selects other_color_mark_2. Any other count
		// of at least 1 keeps the sprite already set but still shows the icon.
		if (num >= 1)
		{
			// 3色解放時も、2つ目のカラーの印を出す
			if (num == 1)
			{
				colorIcon.GetComponent<tk2dSprite>().SetSprite("other_color_mark");
			}
			else if (num == 2)
			{
				colorIcon.GetComponent<tk2dSprite>().SetSprite("other_color_mark_2");
			}
			colorIcon.SetActive(true);
		} else {
			colorIcon.SetActive(false);
		}
	}

	public int GetIndex() { return index; }

	/// <summary>
	/// 選択時に描画するラケットを再描画.
	/// </summary>
	/// <param name="_no">ラケットの番号.</param>
	private void CreateSelectRacket(int _no)
	{
		//生成されている場合は削除
		if (selectRacketObj != null)
		{
			// The previous model is destroyed so each slot holds only one preview.
			Destroy(selectRacketObj);
		}
		
		selectRacketObj = racketListManager.InstantiateObj<GameObject>(_no, 
		                                                          gameObject.transform.position, 
		                                                          Quaternion.identity);
		selectRacketObj.transform.parent = gameObject.transform;
		// Scale and offset are 0.8 times the racket's buttonSize and buttonOffset. z is then
		// forced to -50.
		selectRacketObj.transform.localScale = GameDataParams.GetRacketData(_no).buttonSize * 0.8f;
		selectRacketObj.transform.localPosition = GameDataParams.GetRacketData(_no).buttonOffset * 0.8f;
		selectRacketObj.transform.SetLocalPositionZ(-50.0f);
		selectRacketObj.transform.eulerAngles = GameDataParams.GetRacketData(_no).eulerAngles;
	}

}
