/*
 * Debug helper that, while this object is active, captures a JPEG named by texName when K is
 * pressed. The capture covers 95% of the screen. ScreenShotBeforeAfter is passed to the manager so
 * the objects in hideObj can be hidden during the capture.
 */
using UnityEngine;

public class ThumbnailScreenShot : MonoBehaviour {

	[SerializeField, Header("スクショ時に非表示にするオブジェクト")]
	private GameObject[] hideObj;

	private string texName = "img_TTOD";

	private void OnEnable() {
			
	}

	/// <summary>
	/// ThumbnailScreenShotのサムネイル画像を作成するためActive状態(表示中) にしてKキーを押すとスクショ
	/// </summary>
	private void Update() {
		// The crop is 95% of the width and height. The x offset is half the leftover width (2.5%
		// of the screen), while the y offset is the full leftover height (5%).
		if(Input.GetKeyDown(KeyCode.K)) {
			//デバッグ画面内のスクショ
			SingletonCustom<ScreenShotManager>.Instance.ScreenShot(ScreenShotBeforeAfter, null, (int)((Screen.width-(Screen.width*0.95f))*0.5f), (int)(Screen.height-(Screen.height*0.95f)), (int)(Screen.width*0.95f),(int)(Screen.height*0.95f),texName,ScreenShotManager.IMAGE_FORMAT_TYPE.JPEG);
		}
	}
		
	// スクリーンショット前後で行う処理
	private void ScreenShotBeforeAfter(bool _before) {
		// true deactivates each non-null entry of hideObj, and false reactivates them; null slots
		// are skipped in both cases.
		if(_before) {
			Debug.Log("撮影前");
			// スクリーンショット前処理
			for( int objForCnt = 0; objForCnt < hideObj.Length; objForCnt++) {
				if( hideObj[objForCnt] != null ) {
					hideObj[objForCnt].SetActive ( false );
				}
			}
			
		}
		else {
			Debug.Log("撮影後");
			// スクリーンショット後処理
			for( int objForCnt = 0; objForCnt < hideObj.Length; objForCnt++) {
				if( hideObj[objForCnt] != null ) {
					hideObj[objForCnt].SetActive ( true );
				}
			}
		}
	}
}
