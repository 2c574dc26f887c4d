/*
 * On Awake, gives each target renderer a material picked at random from the candidates.
 * Random.Range's upper bound is exclusive, so every candidate can be chosen.
 */
using UnityEngine;

public class RandomMaterialSetting : MonoBehaviour {

	/// <summary>
	/// 対象レンダラー
	/// </summary>
	[SerializeField][Header("対象レンダラー")]
	private Renderer[] arrayTargetRenderer = null;

	/// <summary>
	/// 設定マテリアル
	/// </summary>
	[SerializeField][Header("設定候補マテリアル")]
	private Material[] arraySettingMat = null;

	// Use this for initialization
	void Awake () {
		for(int i = 0; i < this.arrayTargetRenderer.Length; i++){
			// An empty candidate list leaves every renderer's material unchanged.
			if(this.arraySettingMat.Length > 0){
				this.arrayTargetRenderer[i].material = this.arraySettingMat[Random.Range(0, this.arraySettingMat.Length)];
			}
		}
	}
}
