/*
 * Each frame writes ON or OFF to the text mesh from the public flag, which ClickSwitch flips.
 */
using UnityEngine;

public class OnlineDebugAccessFailed : MonoBehaviour 
{
	public bool DebugFailedFlg;

	[SerializeField] private TextMesh text;

	private void Start()
	{

	}

	private void Update()
	{
		if( DebugFailedFlg )
		{
			text.text	= "通信失敗：ON";
		}
		else
		{
			text.text	= "通信失敗：OFF";
		}
	}

	public void ClickSwitch()
	{
		DebugFailedFlg	= !DebugFailedFlg;
	}
}
