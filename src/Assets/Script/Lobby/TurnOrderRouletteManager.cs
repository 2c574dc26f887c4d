/*
 * Flips a text between two labels every 0.1 s for a given time, then settles on the first label
 * or, if the saved first-play key is non-zero, on a random one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 先攻後攻ルーレット(ロード中に先攻・後攻を切り替えて表示し、最後に止める)
/// </summary>
public class TurnOrderRouletteManager : MonoBehaviour
{
	// 初回プレイ済みか保存するキー(初回は必ず先攻)
	public const string FIRST_PLAY = "PREF_TURN_ORDER_FIRST_PLAY";

	// 表示する文字
	private static readonly string[] TURN_TEXT = { "先攻", "後攻" };
	// 切り替え間隔
	private const float CHANGE_INTERVAL = 0.1f;

	// 先攻・後攻の文字
	[SerializeField, Header("先攻後攻テキスト")]
	private Text turnText = null;

	/// <summary>
	/// ルーレット開始
	/// </summary>
	/// <param name="_time">回す時間</param>
	public void StartRoulette( float _time )
	{
		// Stopping first keeps a restart from running two flip loops at once.
		StopAllCoroutines();
		StartCoroutine( _Roulette( _time ) );
	}

	IEnumerator _Roulette( float _time )
	{
		int no = 0;
		// With _time 0.35 the text is set four times; WaitForSeconds uses scaled time.
		for( float time = 0.0f; time < _time; time += CHANGE_INTERVAL )
		{
			turnText.text = TURN_TEXT[ no ];
			no = 1 - no;
			yield return new WaitForSeconds( CHANGE_INTERVAL );
		}
		// 初回は先攻
		no = PlayerPrefs.GetInt( FIRST_PLAY, 0 ) == 0 ? 0 : Random.Range( 0, 2 );
		turnText.text = TURN_TEXT[ no ];
	}
}
