/*
 * Hands out components from the main camera assigned in the Inspector.
 */
using UnityEngine;

/// <summary>
/// 全シーン共通のカメラ管理クラス
/// </summary>
public class GlobalCameraManager : SingletonCustom<GlobalCameraManager> {

	// UI表示用のメインカメラ
	[SerializeField,HeaderAttribute("メインカメラ")]
	private Camera mMainCamera = null;

	// メインカメラのコンポーネントを取得
	public T GetMainCamera<T>() where T : Component
	{
		// Returns null when the camera has no component of type T.
		return mMainCamera.GetComponent<T>();
	}
}
