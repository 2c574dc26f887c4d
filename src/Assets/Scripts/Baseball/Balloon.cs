/*
 * Shows a speech balloon above one of three player positions, using a line picked at random from
 * BalloonTextData for the given scene. Show sizes the sprite to the text length, and BalloonMove
 * runs a delayed timeline that pops the balloon in, holds it, shrinks it and hides it. Init stops
 * the animations and collapses every balloon.
 */
using UnityEngine;

public class Balloon : MonoBehaviourExtension
{

    /// <summary>
    /// These values are used as indexes into the three serialized arrays, so each array must hold
    /// its entries in this order, with at least three elements.
    /// </summary>
    public enum Type
    {
        FRONT_PLAYER,
        BACK_PLAYER_SINGLE,
        BACK_PLAYER_MULTI
    }

    public enum Scene
    {
        POINT_GET,
        POINT_LOSS,
        MISS_RECEIVE,
        WIN,
        LOSE
    }

    [Header("吹き出しルートオブジェクト")]
    [SerializeField]
    Transform[] arrayRootBalloon;
    [Header("吹き出し画像")]
    [SerializeField]
    tk2dSlicedSprite[] arraySpBalloon;
    [Header("吹き出しテキスト")]
    [SerializeField]
    TextMesh[] arrayText;

    /// <summary>
    /// Balloon width is 72 plus 38 per character. For example, a 5-character line gives 72 + 5 × 38
    /// = 262.
    /// </summary>
    readonly float TEXT_BASE_SIZE = 72;
    readonly float TEXT_OFFSET = 38;

    /// <summary>
    /// Init stops the tweens and collapses every balloon to zero scale, but leaves them active.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < arrayRootBalloon.Length; i++)
        {
            iTween.Stop(arrayRootBalloon[i].gameObject);
            arrayRootBalloon[i].SetLocalScale(0.0f, 0.0f, 1.0f);
        }
    }

    public void Show(int _focus_player, Scene _scene)
    {
        string scene = string.Empty;
        switch (_scene)
        {
            case Scene.POINT_GET:
                // Random.Range with int arguments excludes the upper bound, so any entry can be
                // picked, but an empty pool would make the index fail.
                scene = BalloonTextData.PointGet[Random.Range(0, BalloonTextData.PointGet.Length)];
                break;
            case Scene.POINT_LOSS:
                scene = BalloonTextData.PointLoss[Random.Range(0, BalloonTextData.PointLoss.Length)];
                break;
            case Scene.WIN:
                scene = BalloonTextData.Win[Random.Range(0, BalloonTextData.Win.Length)];
                break;
            case Scene.LOSE:
                scene = BalloonTextData.Lose[Random.Range(0, BalloonTextData.Lose.Length)];
                break;
            case Scene.MISS_RECEIVE:
                scene = BalloonTextData.MissReceive[Random.Range(0, BalloonTextData.MissReceive.Length)];
                break;
        }

        // In multi mode, a request for the single-player back position is redirected to the
        // multi-player one.
        if (_focus_player == (int)Type.BACK_PLAYER_SINGLE && GameSaveData.GetSelectMainGameMode() == GameSaveData.MainGameMode.MULTI)
        {
            _focus_player = (int)Type.BACK_PLAYER_MULTI;
        }

        arrayRootBalloon[_focus_player].SetLocalScale(0.0f, 0.0f, 1.0f);
        arrayRootBalloon[_focus_player].gameObject.SetActive(true);

        arraySpBalloon[_focus_player].dimensions = new Vector2(TEXT_BASE_SIZE + TEXT_OFFSET * scene.Length, arraySpBalloon[_focus_player].dimensions.y);
        arrayText[_focus_player].text = scene;

        BalloonMove(_focus_player);
    }

    private void BalloonMove(int _idx)
    {
        arrayRootBalloon[_idx].SetLocalScale(0.0f, 0.0f, 1.0f);
        // The delay is a random 0 to 0.1 seconds. After it, the balloon grows over 0.5 seconds.
        // Both inner timers start at that moment: the shrink starts at 1.4 seconds and ends at
        // 1.5, and the balloon is hidden at 1.51, just after the shrink finishes.
        WaitAfterExec(Random.Range(0.0f, 0.1f), () =>
        {
            iTween.ScaleTo(arrayRootBalloon[_idx].gameObject, iTween.Hash(
            iTween.PARAM_LIST.X, 1.0f, iTween.PARAM_LIST.Y, 1.0f,
            iTween.PARAM_LIST.TIME, 0.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack
            ));
            WaitAfterExec(1.4f, () =>
            {
                iTween.ScaleTo(arrayRootBalloon[_idx].gameObject, iTween.Hash(
                iTween.PARAM_LIST.X, 0.0f, iTween.PARAM_LIST.Y, 0.0f,
                iTween.PARAM_LIST.TIME, 0.1f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInQuart
                ));
            });
            WaitAfterExec(1.51f, () =>
            {
                iTween.Stop(arrayRootBalloon[_idx].gameObject);
                arrayRootBalloon[_idx].SetLocalScale(0.0f, 0.0f, 1.0f);
                arrayRootBalloon[_idx].gameObject.SetActive(false);
            });
        });
    }
}
