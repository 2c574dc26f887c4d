/*
 * Multiplies the attached ParticleSystem's gravity modifier by a reference object's x scale once
 * at start, so scale 2 doubles the gravity.
 */
using UnityEngine;

public class RacketEffect : MonoBehaviour {

	/// <summary>
	/// スケールのベースにするオブジェクト
	/// </summary>
	[SerializeField][Header("スケールのベースにするオブジェクト")]
	private Transform baseScaleObj = null;

	// Use this for initialization
	void Start () {
		if(this.baseScaleObj != null){
			this.GetComponent<ParticleSystem>().gravityModifier *= this.baseScaleObj.localScale.x;
		}
	}

}
