using UnityEngine;

// デバッグの時のみ表示するオブジェクトにつけるコンポーネント
public class DebugObject : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		this.gameObject.SetActive( DebugManager.Instance.IsDebug(DebugManager.DEBUG_TYPE.MAX) );

		// デバッグの時表示させないオブジェクトは画面外に移動させる
		if( !gameObject.activeSelf )
		{
			transform.SetLocalPositionY(2000.0f);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
