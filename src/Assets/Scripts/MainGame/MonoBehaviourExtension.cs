/*
 * Base class that runs an action once after a delay through a coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// MonoBehaviourの拡張
/// </summary>
public class MonoBehaviourExtension : MonoBehaviour
{
	/// <summary>
	/// 指定秒数後に処理を実行
	/// </summary>
	public void WaitAfterExec( float _delay, System.Action _action )
	{
		StartCoroutine( _WaitAfterExec( _delay, _action ) );
	}

	IEnumerator _WaitAfterExec( float _delay, System.Action _action )
	{
		// Scaled time: with Time.timeScale 0 the action waits, and deactivating or destroying the
		// object drops it.
		yield return new WaitForSeconds( _delay );
		_action();
	}
}
