/*
 * Shows the result screen of an online match. Open reads the saved area index and match result,
 * swaps the area textures, plays a win or lose animation with a delayed particle effect and sound,
 * and fills in both sides' school names and titles from the network singleton. OnEnable registers
 * LayerEnd as the current layer's close callback. The close, Twitter and LINE buttons act only
 * while that callback is still the current one, and both closing paths load the online battle
 * scene with a fade-out.
 */
using UnityEngine;
using System.Collections;


public class OnlineResultManager : MonoBehaviour {

    [SerializeField]
    [Header("エリア番号")]
    tk2dClippedController areaNo;

    [SerializeField]
    [Header("エリア名")]
    tk2dClippedController areaName;


    [SerializeField]
    [Header("ホール情報")]
    GameObject holeData;

    [SerializeField]
    [Header("ホール")]
    TextMesh holeText;

    [SerializeField]
    [Header("ホール番号")]
    TextMesh holeNoText;

    [SerializeField]
    [Header("結果画像")]
    tk2dSprite resultSprite;

    [SerializeField]
    [Header("プレイヤー名テキスト")]
    TextMesh[] playerNameText;

    [SerializeField]
    [Header("称号名テキスト")]
    TextMesh[] achieveNameText;

    /// <summary>
    /// Index 0 is the local player's mark and index 1 is the rival's, matching playerNameText and
    /// achieveNameText; Open always gives the two marks opposite sprites.
    /// </summary>
    [SerializeField]
    [Header("勝ち負けマーク")]
    tk2dSprite[] resultMark;

    [SerializeField]
    [Header("最終結果文字")]
    GameObject finalResultText;

    /// <summary>
    /// Indexed by the effect number that PlayResultEffect receives: Open passes 0 on a win and 1
    /// otherwise.
    /// </summary>
    [SerializeField]
    [Header("結果エフェクト")]
    ParticleSystem[] resultEffect;

    [SerializeField]
    [Header("結果エフェクトアンカー")]
    Transform resultEffectAnchor;

    [SerializeField]
    [Header("背景勝利エフェクト")]
    ParticleSystem backWinEffect;

    [SerializeField]
    [Header("背景エフェクト")]
    ParticleSystem backEffect;



    /// <summary>
    /// Registering on enable is what makes IsActive return true for this screen until another
    /// layer's callback replaces it.
    /// </summary>
    void OnEnable()
    {
        OpenLayer();
    }

    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ReturnOnlineHome();
    }

    void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    /// <summary>
    /// Compares the scene manager's current close callback with this object's LayerEnd, so the
    /// buttons do nothing while a different layer is on top.
    /// </summary>
    bool IsActive()
    {
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == LayerEnd;
    }


    /// <summary>
    /// 開く
    /// </summary>
    public void Open()
    {
        string text = areaName.TextureName;
        // Takes the two characters right after "area" in areaName's texture name and puts the
        // selected area in their place as two digits; for example, "area03" with area 7 becomes
        // "area07". The name must contain "area" followed by at least two characters. Replace
        // changes every occurrence of that two-character text, not only the one after "area", and
        // both sprites receive the same resulting name.
        string oldValue = areaName.TextureName.Substring(areaName.TextureName.IndexOf("area") + 4, 2);
        int areaIndex = GameSaveData.GetSelectArea();
        string newValue = text.Replace(oldValue, areaIndex.ToString("D2"));

        areaName.TextureName = newValue;
        areaNo.TextureName = newValue;

        // The final result heading grows vertically from zero starting at 0.2 s, so it finishes
        // before the result image starts moving at 1 s.
        iTween.ScaleFrom(finalResultText.gameObject, iTween.Hash(
                iTween.PARAM_LIST.Y, 0,
                iTween.PARAM_LIST.TIME, 0.5f,
                iTween.PARAM_LIST.DELAY, 0.2f,
                iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));

        // Only 0 counts as a win; any other value takes the lose branch and is stored as 1 under
        // DEFINE_BATTLE_RESULT.
        int result = GameSaveData.GetNetworkResult();
        Debug.Log("win..:" + GameSaveData.GetNetworkResult());
        Debug.Break();
        if (result == 0)
        {
            resultSprite.SetSprite("text_win");

            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 0);

            PlayWinProduction();
            StartCoroutine(PlayResultEffect(1f, 0));
            backWinEffect.gameObject.SetActive(true);

            // The own and rival marks get opposite sprites, and the lose branch swaps them.
            resultMark[0].SetSprite("c");
            resultMark[1].SetSprite("e");

            Debug.Log("勝利");
        }
        else
        {
            resultSprite.SetSprite("text_lose");

            PlayerPrefs.SetInt("DEFINE_BATTLE_RESULT", 1);

            PlayLoseProduction();
            StartCoroutine(PlayResultEffect(1f, 1));
            backEffect.gameObject.SetActive(true);

            resultMark[0].SetSprite("e");
            resultMark[1].SetSprite("c");

            Debug.Log("敗北");
        }

        playerNameText[0].text = SingletonCustom<NiftyNetwork>.Instance.myData.schoolName;
        playerNameText[1].text = SingletonCustom<NiftyNetwork>.Instance.rivalData.schoolName;

        // Each title is built from the first column of AchiveList for achieve1, then the
        // AchiveLinkList entry for achieveLink, then the first column for achieve2; all three
        // values must be valid indices into those tables.
        achieveNameText[0].text =
            OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve1, 0] +
            OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.myData.achieveLink] +
            OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.myData.achieve2, 0];
        achieveNameText[1].text =
            OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve1, 0] +
            OnlineUserData.AchiveLinkList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieveLink] +
            OnlineUserData.AchiveList[SingletonCustom<NiftyNetwork>.Instance.rivalData.achieve2, 0];
    }

    void PlayWinProduction()
    {
        // The image starts hidden at zero scale. After 1 s it grows to full size in 0.5 s while
        // spinning to -1080 degrees, three full turns, in the same half second.
        resultSprite.transform.SetLocalScale(0, 0, 1);
        iTween.ScaleTo(resultSprite.gameObject, iTween.Hash(
                "x", 1f,
                "y", 1f,
                "delay", 1f,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutBack
            ));

        iTween.RotateTo(resultSprite.gameObject, iTween.Hash(
                "z", -1080f,
                "delay", 1f,
                "time", 0.5f
            ));
    }



    void PlayLoseProduction()
    {
        // The image starts fully transparent. iTween then calls SetFadeAlpha by name on every
        // update with a value going from 0 to 1 over 1 s after a 1 s delay, so renaming that
        // method breaks the fade.
        resultSprite.color = new Color(1f, 1f, 1f, 0);

        iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", 0f,
                "to", 1f,
                "delay", 1f,
                "time", 1f,
                "easetype", iTween.EaseType.linear,
                "onupdate", "SetFadeAlpha"
            ));
    }

    void SetFadeAlpha(float _value)
    {
        resultSprite.color = new Color(1f, 1f, 1f, _value);
    }

    void PlayDrawProduction()
    {
        resultSprite.transform.SetLocalScale(0, 0, 1);
        iTween.ScaleTo(resultSprite.gameObject, iTween.Hash(
                "x", 1f,
                "y", 1f,
                "delay", 1f,
                "time", 0.3f
            ));

        iTween.ShakePosition(resultSprite.gameObject, iTween.Hash(
                "x", 12f,
                "y", 12f,
                "delay", 1f,
                "time", 1f
            ));
    }

    /// <summary>
    /// With the 1 s that Open passes, the effect and cheer start at the same moment as the result
    /// image animation. The chosen effect is copied to the anchor's position.
    /// </summary>
    IEnumerator PlayResultEffect(float waitTime, int _effectNo)
    {

        yield return new WaitForSeconds(waitTime);

        GameObject effect = GameObject.Instantiate(resultEffect[_effectNo].gameObject, resultEffectAnchor.position, Quaternion.identity);
        // Parenting the copy to the result image's parent makes it move and get destroyed along
        // with that parent.
        effect.transform.parent = resultSprite.transform.parent;

        if (_effectNo == 0)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER);
        }
        else if (_effectNo == 1)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER);
        }
        else if (_effectNo == 2)
        {
            SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHEER);
        }
    }
    /// <summary>
    /// Reached through LayerEnd when the scene manager closes this layer; it makes the same scene
    /// change that ClickCloseButton makes.
    /// </summary>
    void ReturnOnlineHome()
    {
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
    }

    /// <summary>
    /// 閉じるボタンを押す
    /// </summary>
    public void ClickCloseButton()
    {
        // Ignores the press unless this screen's close callback is the current one.
        if(!IsActive())
        {
            return;
        }
        SingletonCustom<SceneManager>.Instance.NextScene(SceneManager.SceneType.ONLINE_BATTLE, LoadingManager.FADE_TYPE.OUT);
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }


    /// <summary>
    /// Twitterにシェアボタン
    /// </summary>
    public void ClickTwitterButton()
    {
        if(!IsActive())
        {
            return;
        }
        // Same guard as ClickCloseButton; the click sound plays after the share call returns.
        PostShare.ToTwitter();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }

    /// <summary>
    /// Lineにシェアボタン
    /// </summary>
    public void ClickLineButton()
    {
        if(!IsActive())
        {
            return;
        }
        PostShare.ToLINE();
        SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_COMMON);
    }


}
