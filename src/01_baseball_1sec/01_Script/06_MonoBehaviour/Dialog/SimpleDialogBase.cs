/*
 * Opens and closes one dialog object with an iTween scale animation while a backdrop object is
 * shown, and keeps a SceneManager layer registered while open. Open sets both flags, pushes
 * LayerEnd as the top layer's close callback and grows the dialog from zero. Close is reached from
 * the close button or the layer callback; it shrinks the dialog, and CloseComplete hides both
 * objects, clears the flags, ends the layer and fires OnCloseComplete.
 */
using UnityEngine;

/// <summary>
/// シンプルなダイアログ(背景フェードとダイアログの拡大縮小で開閉し、開いている間はレイヤーを登録する)
/// </summary>
public class SimpleDialogBase : MonoBehaviour
{
	/// <summary>背景.</summary>
	[SerializeField][Header("背景")]
	protected GameObject backGround;
	/// <summary>ダイアログ.</summary>
	[SerializeField][Header("ダイアログ")]
	protected GameObject dialog;
	/// <summary>開閉時間.</summary>
	[SerializeField][Header("開閉時間")]
	protected float OPEN_TIME = 0.3f;

	/// <summary>閉じ終わった時の処理.</summary>
	public System.Action OnCloseComplete;

	/// <summary>開いているか.</summary>
	private bool isOpen;
	/// <summary>ダイアログアニメーション中.</summary>
	private bool isDialogAnimation;

	/// <summary>
	/// 表示するダイアログを設定.
	/// </summary>
	public void SetDialog( GameObject _dialog )
	{
		dialog = _dialog;
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public void Open()
	{
		//開いている
		if( isOpen ) return;
		// isDialogAnimation stays true until OpenComplete, so Close and the buttons ignore input
		// during the open animation.
		isOpen = true;
		isDialogAnimation = true;
		//レイヤー開く
		SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack( LayerEnd );
		// 背景
		backGround.SetActive( true );
		// ダイアログ
		iTween.Stop( dialog );
		// Scale is set to zero (Z kept at 1) before activation so the dialog does not show at full
		// size for a frame; stopping first keeps an unfinished close tween from fighting this one.
		dialog.transform.SetLocalScale( 0.0f, 0.0f, 1.0f );
		dialog.SetActive( true );
		// The end method is named by string and called on this object, so renaming OpenComplete or
		// CloseComplete breaks completion.
		iTween.ScaleTo( dialog, iTween.Hash(
			iTween.PARAM_LIST.X, 1.0f,
			iTween.PARAM_LIST.Y, 1.0f,
			iTween.PARAM_LIST.TIME, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD, "OpenComplete"
		));
	}

	/// <summary>
	/// 開く完了.
	/// </summary>
	private void OpenComplete()
	{
		isDialogAnimation = false;
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public void Close()
	{
		// Ignored while closed or mid-animation, so a close asked for during the open animation is
		// dropped, not queued.
		if( !isOpen || isDialogAnimation ) return;
		isDialogAnimation = true;
		// ダイアログ
		iTween.Stop( dialog );
		iTween.ScaleTo( dialog, iTween.Hash(
			iTween.PARAM_LIST.X, 0.0f,
			iTween.PARAM_LIST.Y, 0.0f,
			iTween.PARAM_LIST.TIME, OPEN_TIME,
			iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack,
			iTween.PARAM_LIST.CALL_END_METHOD_TARGET, this.gameObject,
			iTween.PARAM_LIST.CALL_END_METHOD, "CloseComplete"
		));
	}

	/// <summary>
	/// 閉じ終わった.
	/// </summary>
	private void CloseComplete()
	{
		dialog.SetActive( false );
		backGround.SetActive( false );
		isOpen = false;
		isDialogAnimation = false;
		//レイヤー終了
		SingletonCustom<SceneManager>.Instance.CloseComplete();
		// The callback runs after the flags are cleared and the layer is ended, so it may call
		// Open again.
		if( OnCloseComplete != null )
		{
			OnCloseComplete();
		}
	}

	/// <summary>
	/// 開いているか.
	/// </summary>
	public bool IsOpen()
	{
		return isOpen;
	}

	/// <summary>
	/// ボタンを押せるか(開き終わっていて一番上のレイヤー).
	/// </summary>
	public bool IsBtnActive()
	{
		// The last check compares the top layer's callback with this instance's LayerEnd, so a
		// layer opened above the dialog disables its buttons.
		return isOpen && !isDialogAnimation && SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
	}

	/// <summary>
	/// 閉じるボタン.
	/// </summary>
	public void ClickCloseBtn()
	{
		if( !IsBtnActive() ) return;
		Close();
		SingletonCustom<AudioManager>.Instance.SePlay( AudioManager.SE_INDEX.BUTTON_COMMON );
	}

	/// <summary>
	/// バックキー.
	/// </summary>
	private void LayerEnd( SceneManager.LayerCloseType _closeType )
	{
		// Back-key path: the same gate as the close button, but no sound is played.
		if( !IsBtnActive() ) return;
		Close();
	}
}
