/*
 * Zeroes X and Z local rotation every frame, keeping runners upright.
 */
using UnityEngine;

public class RunnerScript : MonoBehaviour {
	void Update () {
		// 角度をリセット
		transform.SetLocalEulerAnglesX(0f);
		transform.SetLocalEulerAnglesZ(0f);
	}
}
