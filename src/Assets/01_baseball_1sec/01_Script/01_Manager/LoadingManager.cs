/*
 * Covers a scene change with a full-screen image: STATE_FADE raises the fade flag and starts a
 * coroutine that darkens the image, may show the loading text, has SceneManager destroy the old
 * scene and load the next, holds for a minimum time, fades back in, then clears the flags and
 * lifts the game pause. Timing uses unscaled or real time, so the sequence runs while
 * Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ローディング画面(シーン遷移時のフェードと読み込み)
/// </summary>
public class LoadingManager : MonoBehaviour
{
	// フェードの種類
	public enum FADE_TYPE
	{
		IN_INIT,	// 起動時:暗転した状態から読み込んでフェードイン
		OUT,		// 通常:フェードアウトしてから読み込んでフェードイン
	}

	// フェード画像(Canvas式フェード)
	[SerializeField,HeaderAttribute("フェード画像")]
	private UnityEngine.UI.Image mFadeImage = null;
	// ローディングテキスト
	[SerializeField,HeaderAttribute("ローディングテキスト")]
	private UnityEngine.UI.Text mLoadingText = null;
	// フェード時間
	[SerializeField,HeaderAttribute("フェード時間")]
	private float FADE_TIME = 0.3f;

	// フェード中か
	private bool mFadeFlg;
	// 次のローディングでテキストを出さない
	private bool mHideLoadingTextFlg;
	// 色計算用
	private Color mColor;

	// フェード中か(読み込み中も含む)
	public bool GetFadeFlg()
	{
		return mFadeFlg;
	}

	// ローディングテキストを非表示にする(次の遷移の間)
	public void HideLoadingText()
	{
		// The flag holds until the current or next fade sequence finishes, where it is reset.
		mHideLoadingTextFlg = true;
		mLoadingText.gameObject.SetActive( false );
	}

	// フェード開始
	// _type:フェードの種類 _showLoading:ローディング表示 _minLoadingTime:最低ローディング時間 _loadingDelay:読み込み前の待ち時間
	public void STATE_FADE( FADE_TYPE _type, bool _showLoading, float _minLoadingTime, float _loadingDelay )
	{
		// Set before the coroutine starts so GetFadeFlg reports true from this call on.
		mFadeFlg = true;
		StartCoroutine( _Fade( _type, _showLoading, _minLoadingTime, _loadingDelay ) );
	}

	IEnumerator _Fade( FADE_TYPE _type, bool _showLoading, float _minLoadingTime, float _loadingDelay )
	{
		mFadeImage.gameObject.SetActive( true );

		// フェードアウト(暗転)
		if( _type == FADE_TYPE.IN_INIT )
		{
			// IN_INIT starts fully dark and waits one frame instead of animating.
			SetFadeAlpha( 1.0f );
			yield return null;
		}
		else
		{
			for( float time = 0.0f; time < FADE_TIME; time += Time.unscaledDeltaTime )
			{
				// With FADE_TIME 0.3, alpha is 0.5 at 0.15 s; the loop stops just short of 1, so
				// alpha is set to 1 after it.
				SetFadeAlpha( time / FADE_TIME );
				yield return null;
			}
			SetFadeAlpha( 1.0f );
		}

		// ローディング表示
		if( _showLoading && !mHideLoadingTextFlg )
		{
			mLoadingText.gameObject.SetActive( true );
		}

		if( _loadingDelay > 0.0f )
		{
			yield return new WaitForSecondsRealtime( _loadingDelay );
		}

		// 前のシーンを閉じて次のシーンを読み込む
		float loadStartTime = Time.realtimeSinceStartup;
		// The minimum loading time counts from just before DestroyScene, so _loadingDelay is not
		// part of it.
		SceneManager.Instance.DestroyScene();
		// 破棄は次のフレームで済む(同じシーンを読み直す時、前のシーンのシングルトンを拾わないように)
		yield return null;
		SceneManager.Instance.LoadScene();
		yield return null;

		// 最低ローディング時間
		while( Time.realtimeSinceStartup - loadStartTime < _minLoadingTime )
		{
			yield return null;
		}

		// Hidden before the fade-in whether or not it was shown.
		mLoadingText.gameObject.SetActive( false );

		// フェードイン
		for( float time = 0.0f; time < FADE_TIME; time += Time.unscaledDeltaTime )
		{
			SetFadeAlpha( 1.0f - time / FADE_TIME );
			yield return null;
		}
		SetFadeAlpha( 0.0f );
		mFadeImage.gameObject.SetActive( false );

		// Resetting here limits HideLoadingText to a single transition.
		mHideLoadingTextFlg = false;
		mFadeFlg = false;
		// ポーズ解除
		StateBaseClass.SetPauseFlg( StateBaseClass.PAUSE_LEVEL.NONE );
	}

	// フェード画像のα設定
	void SetFadeAlpha( float _alpha )
	{
		// The colour is read and written back whole because Image.color returns a copy; only alpha
		// changes.
		mColor = mFadeImage.color;
		mColor.a = _alpha;
		mFadeImage.color = mColor;
	}
}
