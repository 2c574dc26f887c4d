/*
 * Shows a boss warning. Show plays the alert sound and stops the BGM. When CallClose is called
 * later, it starts the boss BGM, destroys the object, and then runs the stored callback.
 */
using UnityEngine;

public class EffectBossWarning : MonoBehaviourExtension {
    #region Field
    private CloseMethod closeMethod = null;
    #endregion Field

    #region Method
    public void Show(CloseMethod _close_method) {
        this.closeMethod = _close_method;

        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.SE_MAIN_BOSS_ALERT, false);
        SingletonCustom<AudioManager>.Instance.BgmStop(AudioManager.BGM_INDEX.MAX_NUM, true);
    }

    public void CallClose() {
        SingletonCustom<AudioManager>.Instance.BgmPlay(AudioManager.BGM_INDEX.BOSS, true);

        // Destroy is deferred to the end of the frame, so the callback below still runs on a live
        // object.
        Destroy(this.gameObject);

        if (closeMethod != null) {
            closeMethod();
        }
    }
    #endregion Method

    #region EventMethod
    public delegate void CloseMethod();
    #endregion EventMethod
}
