using UnityEngine;

/// <summary>
/// ピッチャーUIの球種ごとのデータ
/// </summary>
[System.Serializable]
public class PitchTypeData {
	/// <summary>
	/// 球種オブジェクト(タッチ判定あり)
	/// </summary>
	public GameObject typeObj;
	/// <summary>
	/// 選択中・投げられない時に表示する円
	/// </summary>
	public tk2dSprite circle;
	/// <summary>
	/// パラメータゲージ
	/// </summary>
	public tk2dSprite[] gauge;
}
