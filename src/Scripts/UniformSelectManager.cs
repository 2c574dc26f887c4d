/*
 * Shows the material of the chosen uniform and decides whether that uniform is out of stock,
 * counting the edited team's own current uniform as available.
 */
using UnityEngine;

/// <summary>
/// ユニフォーム選択画面の選択中ユニフォームの表示
/// </summary>
public class UniformSelectManager : MonoBehaviour
{
	[SerializeField]
	[Header("ユニフォームイメージ")]
	private MeshRenderer uniformImage;

	// 選択中のユニフォーム
	private int selectUniformNo;
	// 選択画面に来た時のユニフォーム(編集中のチームが使っているユニフォーム)
	private int uniformNoBuf;

	/// <summary>
	/// 選択中のユニフォームを設定
	/// </summary>
	public void SetUniformNo(int _uniformNo, int _uniformNoBuf)
	{
		selectUniformNo = _uniformNo;
		uniformNoBuf = _uniformNoBuf;

		uniformImage.material = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(selectUniformNo);
	}

	/// <summary>
	/// 選択中のユニフォーム番号を取得
	/// </summary>
	public int GetSelectUniformNo()
	{
		return selectUniformNo;
	}

	/// <summary>
	/// 選択中のユニフォームの所持数が、他のチームの使用でなくなっているか
	/// </summary>
	public bool NotRestOfNum()
	{
		int useNum = GameSaveData.GetUniformUseNum(selectUniformNo);

		// 編集中のチームが使っている分は除く
		if (selectUniformNo == uniformNoBuf)
		{
			// For example, with 1 owned and 1 used, where the user is this team: 1-(1-1)=1
			// remains, so the uniform counts as available. For any other team's uniform, 1-1=0
			// remains, so it counts as exhausted.
			useNum--;
		}

		return GameSaveData.GetUniformHaveNum(selectUniformNo) - useNum <= 0;
	}
}
