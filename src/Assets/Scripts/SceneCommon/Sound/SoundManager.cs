/*
 * Drives a small sound-settings popup: a sound button toggles a row of config buttons, where the
 * first config button switches all sound and the rest switch voice. Awake records each config
 * button's authored x position. OnEnable collapses the buttons to x 0 with zero alpha, and Open
 * and Close tween them between x 0 and those positions while fading alpha. The toggle handlers
 * respond only after an opening fade has finished, and a touch outside all the buttons closes the
 * popup. Textures and tints are refreshed from AudioManager's flags after every change.
 */
using UnityEngine;
using System;
using TapjoyUnity;
/// <summary>
/// サウンドマネージャース
/// </summary>
public class SoundManager : MonoBehaviour
{
    [SerializeField, Header("サウンドボタン")]
    private tk2dButtonController soundBtn;
    [SerializeField, Header("設定ボタン")]
    private tk2dButtonController[] configBtnlist;

    /// <summary>
    /// Authored local x of each config button, captured in Awake before OnEnable moves the buttons
    /// to 0. Open tweens them back to these values.
    /// </summary>
    float[] defPos;

    [SerializeField, Header("アニメーション時間")]
	private float animationTime = 0.75f;
	UnityEngine.Color colorTemp;
    /// <summary>
    /// isOpen flips as soon as Open or Close starts. isOpenComplete becomes true only when an
    /// opening fade ends, and it gates the toggle handlers.
    /// </summary>
    private bool isOpen;
    private bool isOpenComplete;
    private bool isSound;

    void Update()
    {
        // The popup's own buttons are excluded so that a tap on them is left to their click
        // handlers instead of closing the panel here.
        if (isOpen && TouchManager.Instance.CheckTouchDown(0) && !CheckTouchBtn())
        {
            Close();
        }
    }

    void Awake()
    {
        defPos = new float[configBtnlist.Length];
        for (int i = 0; i < configBtnlist.Length; i++)
        {
            defPos[i] = configBtnlist[i].transform.localPosition.x;
        }
    }

    /// <summary>
    /// 有効になった時に呼び出す
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < configBtnlist.Length;i++)
        {
            // Tweens still running from an earlier Open or Close are stopped before the buttons
            // are reset to the collapsed, invisible state.
            iTween.Stop(configBtnlist[i].gameObject);
            configBtnlist[i].transform.SetLocalPositionX(0.0f);
            configBtnlist[i].ColorA = 0.0f;
        }

        UpdateTexture();
    }

    /// <summary>
    /// テクスチャの更新
    /// </summary>
    void UpdateTexture()
    {
        Debug.Log("UpdateTexture");
        // サウンド設定に応じてテクスチャ変更
        soundBtn.TextureName = AudioManager.Instance.IsSound() ? "btn_sound_on" : "btn_sound_off";

        // BGMのテクスチャを変更
        for (int i = 0; i < configBtnlist.Length; i++)
        {
            // Index 0 is the music button; every other index shows the voice state. Off states are
            // tinted gray.
            if (i == 0)
            {
                if (AudioManager.Instance.IsSound())
                {
                    configBtnlist[i].TextureName = "btn_music_on";
                    configBtnlist[i].Color = ColorPalet.white;
                }
                else
                {
                    configBtnlist[i].TextureName = "btn_music_off";
                    configBtnlist[i].Color = ColorPalet.gray;
                }
            }
            else
            {
                if (AudioManager.Instance.IsVoiceFlg())
                {
                    configBtnlist[i].TextureName = "btn_voice_on";
                    configBtnlist[i].Color = ColorPalet.white;
                }
                else
                {
                    configBtnlist[i].TextureName = "btn_voice_off";
                    configBtnlist[i].Color = ColorPalet.gray;
                }
            }
        }
    }

    /// <summary>
    /// ボタンにタッチしているのかどうか
    /// </summary>
    /// <returns>ボタンにタッチしているなら true を返す</returns>
    bool CheckTouchBtn()
    {
        if (TouchManager.Instance.CheckHitObject(soundBtn.gameObject))
        {
            return true;
        }

        for (int i = 0; i < configBtnlist.Length; i++)
        {
            if (TouchManager.Instance.CheckHitObject(configBtnlist[i].gameObject))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// サウンド設定ボタン
    /// </summary>
    public void ClickConfigBtn()
    {
        if (isOpen)
        {
            Close();
        }
        else
        {
            Open();
        }
    }

    /// <summary>
    /// ボタンを開く
    /// </summary>
    void Open()
    {
        // 開いてるなら処理しない
        if (isOpen)
            return;
        
        for (int i = 0; i < configBtnlist.Length; i++)
        {
            iTween.Stop(configBtnlist[i].gameObject);
			iTween.MoveTo(configBtnlist[i].gameObject, iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, defPos[i],
				iTween.PARAM_LIST.TIME, animationTime,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));

			// Only alpha is animated, so the white or gray tint set by UpdateTexture is kept.
			colorTemp = configBtnlist[i].Color;
            colorTemp.a = 1.0f;
			// Every button's fade calls OpenComplete when it ends. The toggles therefore unlock
			// when the first fade finishes, at half the move time.
			iTween.ColorTo(configBtnlist[i].gameObject, iTween.Hash(	
				iTween.PARAM_LIST.COLOR, colorTemp,
				iTween.PARAM_LIST.TIME, animationTime * 0.5f,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
				iTween.PARAM_LIST.CALL_END_METHOD, new System.Action(OpenComplete)
				));
        }

        // isOpenComplete is cleared so that a fresh open waits for its own fade to end.
        isOpen = true;
        isOpenComplete = false;
    }

    public void OpenComplete()
    {
        isOpenComplete = true;
    }

    /// <summary>
    /// ボタンを閉じる
    /// </summary>
    private void Close()
    {
		if (!isOpen)
			return;

        for (int i = 0; i < configBtnlist.Length; i++)
        {
			iTween.Stop(configBtnlist[i].gameObject);
			iTween.MoveTo(configBtnlist[i].gameObject, iTween.Hash(
				iTween.PARAM_LIST.IS_LOCAL, true,
				iTween.PARAM_LIST.X, 0,
				iTween.PARAM_LIST.TIME, animationTime,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));

			colorTemp = configBtnlist[i].Color;
            colorTemp.a = 0.0f;
			// This fade has no end callback. isOpenComplete is cleared below, so the toggles stay
			// locked while the popup closes.
			iTween.ColorTo(configBtnlist[i].gameObject, iTween.Hash(
				iTween.PARAM_LIST.COLOR, colorTemp,
				iTween.PARAM_LIST.TIME, animationTime * 0.5f,
				iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true));
		}

		isOpen = false;
		isOpenComplete = false;
	}

    /// <summary>
    /// サウンド切り替え
    /// </summary>
    public void ClickMusicBtn()
    {
        // Ignored while the popup is closed or while the opening fade is still running.
        if (!isOpen || !isOpenComplete)
            return;

        // 消す
        if (AudioManager.Instance.IsSound())
        {
            AudioManager.Instance.SetSoundFlg(false);
            AudioManager.Instance.BgmStop();
            AudioManager.Instance.VoiceStop(AudioManager.VOICE_BOY_INDEX.MAX_NUM);
            AudioManager.Instance.VoiceStop(AudioManager.VOICE_GIRL_INDEX.MAX_NUM);
            AudioManager.Instance.SeStop(AudioManager.SE_INDEX.MAX_NUM);
        }
        //　鳴らす
        else
        {
            AudioManager.Instance.SetSoundFlg(true);
            // Restarting picks the menu BGM on the title scene and the main-game BGM everywhere
            // else.
            if(SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TITLE ))
            {
                AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU);
            }
            else
            {
                AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME);
            }
        }

        UpdateTexture();

        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// ボイス切り替え
    /// </summary>
    public void ClickVoiceBtn()
    {
        if (!isOpen || !isOpenComplete)
            return;

        //  ボイスを消す
        if (AudioManager.Instance.IsVoiceFlg())
        {
            AudioManager.Instance.SetVoiceFlg(false);
        }
        //　音はなっているが、ボイスをならすとき
        else if (AudioManager.Instance.IsSound())
        {
            AudioManager.Instance.SetVoiceFlg(true);
        }
        // 両方ならす
        else
        {
            AudioManager.Instance.SetSoundFlg(true);
            if (AudioManager.Instance.IsSound())
            {
                if (SceneManager.Instance.CheckNowScene(SceneManager.SceneType.TITLE))
                {
                    AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MENU);
                }
                else
                {
                    AudioManager.Instance.BgmPlay(AudioManager.BGM_INDEX.MAIN_GAME);
                }
            }
        }
        UpdateTexture();
        AudioManager.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }
}
