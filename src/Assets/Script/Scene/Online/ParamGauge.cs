using UnityEngine;

/// <summary>
/// 能力値ゲージ
/// </summary>
public class ParamGauge : MonoBehaviour {

	[SerializeField]
	private Transform gauge = null;		//! 伸び縮みするゲージ

	[SerializeField]
	private float maxValue = 1.0f;		//! ゲージが満タンになる値

	/// <summary>
	/// 値をゲージの長さ（X スケール）に反映
	/// </summary>
	public void SetData(float _value)
	{
		gauge.localScale = new Vector3(_value / maxValue, gauge.localScale.y, gauge.localScale.z);
	}
}
