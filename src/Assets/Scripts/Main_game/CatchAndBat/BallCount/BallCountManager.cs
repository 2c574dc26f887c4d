/*
 * Tracks the ball, strike and out counts for the current at-bat and mirrors them onto three arrays
 * of icon sprites. AddBallCount, AddStrikeCount and AddOutCount change the counters and play a
 * text effect through MainTextUI. They also start a coroutine that shows the first N icons of each
 * array. A fourth ball or a third non-foul strike schedules ProcessFourBall or ProcessBatterOut
 * two seconds later with Invoke. Those methods move the game into HIT_EFFECT_SHOW and reset the
 * relevant count; for a walk they also advance runners and move the camera. The counters live only
 * in this class and are read back through the getters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バッティング中のボールカウント、ストライクカウント、アウトカウントを管理するクラス
/// </summary>
public class BallCountManager : SingletonCustom<BallCountManager>
{
    /// <summary>
    /// ボードゲームオブジェクト
    /// </summary>
    [SerializeField, Header("ボード")]
    private GameObject board;

    /// <summary>
    /// ボールカウントアイコンスプライト
    /// </summary>
    [SerializeField, Header("ボールカウントアイコン")]
    private tk2dSprite[] ballCountIcon;

    /// <summary>
    /// ストライクカウントアイコンスプライト
    /// </summary>
    [SerializeField, Header("ストライクカウントアイコン")]
    private tk2dSprite[] strikeCountIcon;

    /// <summary>
    /// アウトカウントアイコンスプライト
    /// </summary>
    [SerializeField, Header("アウトカウントアイコン")]
    private tk2dSprite[] outCountIcon;

    /// <summary>
    /// ボールカウント
    /// </summary>
    private int ballNum;
    /// <summary>
    /// ストライクカウント
    /// </summary>
    private int strikeNum;
    /// <summary>
    /// アウトカウント
    /// </summary>
    private int outNum;

    /// <summary>
    /// Zeroes the counters and hides every icon, so the board starts empty until the first
    /// UpdateCountDisplay call.
    /// </summary>
    private void Start()
    {
        InitAllCount();
        for (int i = 0; i < ballCountIcon.Length; i++) ballCountIcon[i].gameObject.SetActive(false);
        for (int i = 0; i < strikeCountIcon.Length; i++) strikeCountIcon[i].gameObject.SetActive(false);
        for (int i = 0; i < outCountIcon.Length; i++) outCountIcon[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets only the values; the icons keep their current state until UpdateCountDisplay runs.
    /// </summary>
    public void InitAllCount()
    {
        ballNum = 0;
        strikeNum = 0;
        outNum = 0;
    }

    public void InitBallCount()
    {
        ballNum = 0;
    }

    public void InitStrikeCount()
    {
        strikeNum = 0;
    }

    /// <summary>
    /// ボールカウントを加算するメソッド
    /// </summary>
    public void AddBallCount()
    {
        ballNum++;
        // Both branches play the same BALL effect, and only the fourth ball schedules the walk.
        // The icons are refreshed right away, so a fourth ball icon, if one exists, stays visible.
        // ProcessFourBall later sets ballNum to 0 without refreshing the icons itself.
        if (ballNum >= 4)
        {
            //フォアボールの演出を流す
            SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.BALL);
            // nameof keeps the Invoke target tied to the method name; the walk runs 2 seconds
            // after the BALL effect starts.
            Invoke(nameof(ProcessFourBall), 2.0f);
        }
        else
        {
            //ボールの文字の演出を流す
            SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.BALL);
        }
        UpdateCountDisplay();
    }

    /// <summary>
    /// フォアボールの処理
    /// </summary>
    void ProcessFourBall()
    {
        //ゲームステートを、ヒットエフェクト中に変更
        SingletonCustom<MainGameManager>.Instance.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);
        //ボールをカウントを初期化
        ballNum = 0;
        //ランナーをベースを進める処理
        SingletonCustom<RunnerManager>.Instance.AdvanceBaseFourBall();
        // MULTI mode always uses the batter camera. SINGLE mode and every other mode pick the
        // batter view when player 0 is on offense and the pitcher view otherwise.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.SINGLE))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE) //プレイヤーの攻撃ターンだったら
            {
                //カメラを選手が打ったバッター視点に変更する
                SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.BATTER_BALL_HIT, /*_delay*/ 0, /*_time*/ 0.7f, iTween.EaseType.easeOutQuad);
            }
            else
            {
                //カメラをピッチャー打者視点に変更する
                SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.PITCHER_BALL_HIT, /*_delay*/ 0, /*_time*/ 0.7f, iTween.EaseType.easeOutQuad);
            }
        }
        else if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MULTI))
        {
            //カメラを選手が打ったバッター視点に変更する
            SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.BATTER_BALL_HIT, /*_delay*/ 0, /*_time*/ 0.7f, iTween.EaseType.easeOutQuad);
        }
        else
        {
            if (SingletonCustom<MainGameManager>.Instance.GetPlayerTurn(0) == MainGameManager.TurnType.OFFENSE) //プレイヤーの攻撃ターンだったら
            {
                //カメラを選手が打ったバッター視点に変更する
                SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.BATTER_BALL_HIT, /*_delay*/ 0, /*_time*/ 0.7f, iTween.EaseType.easeOutQuad);
            }
            else
            {
                //カメラをピッチャー打者視点に変更する
                SingletonCustom<MainGameManager>.Instance.MoveCamera(MainGameManager.CameraType.PITCHER_BALL_HIT, /*_delay*/ 0, /*_time*/ 0.7f, iTween.EaseType.easeOutQuad);
            }
        }
        //フォアボールの文字の演出を流す
        SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.FOUR_BALL);
    }

    /// <summary>
    /// ストライクカウントを加算するメソッド
    /// </summary>
    /// <param name="isFoul">ファールか?</param>
    public void AddStrikeCount(bool isFoul = false)
    {
        // Example: with 2 strikes, a foul makes strikeNum 3, and the foul branch sets it back to
        // 2, so a foul never ends the at-bat. A non-foul third strike schedules the out.
        strikeNum++;
        if (strikeNum >= 3) //バッターアウト
        {
            if (isFoul == false)
            {
                //ストライクの文字の演出を流す
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.STRIKE);
                //3ストライクアウトの処理を実行
                Invoke(nameof(ProcessBatterOut), 2.0f);
                // This is recorded at once, while ProcessBatterOut waits 2 seconds, so strikeNum
                // reads 3 in between.
                AddStruckOutNum();
            }
            else
            {
                //2ストライク状態に戻す
                strikeNum = 2;
                UpdateCountDisplay();
            }
        }
        else
        {
            // A foul with fewer than two strikes still adds a strike, but without the STRIKE text.
            if (isFoul == false)
            {
                //ストライクの文字の演出を流す
                SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.STRIKE);
            }
            UpdateCountDisplay();
        }
    }

    /// <summary>
    /// バッターアウト処理
    /// </summary>
    void ProcessBatterOut()
    {
        //ゲームステートを、ヒットエフェクト中に変更
        SingletonCustom<MainGameManager>.Instance.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);

        //ストライクカウントを初期化
        strikeNum = 0;
        // AddOutCount resets balls and strikes only while fewer than 3 outs are recorded; at the
        // third out, ballNum keeps its value.
        AddOutCount(); //アウトカウントを加算

        //バッターアウトの文字の演出を流す
        SingletonCustom<MainTextUI>.Instance.ShowTextEffect(MainTextUI.TextType.BATTER_OUT);
    }

    /// <summary>
    /// アウトカウントを加算するメソッド
    /// </summary>
    public void AddOutCount(int _addCnt = 1)
    {
        // _addCnt may exceed 1; for example, 1 out plus 2 reaches 3. At 3 or more outs, the state
        // changes and the counts are not reset here, so InitAllCount must be called to start a new
        // half.
        outNum += _addCnt;
        if (outNum >= 3)
        {
            //チェンジ演出実行に、ゲームステートを変更する
            SingletonCustom<MainGameManager>.Instance.SetGameState(MainGameManager.GameState.HIT_EFFECT_SHOW);
        }
        else
        {
            //ボールとストライクのカウントを初期化
            InitBallCount();
            InitStrikeCount();
        }

        // The icons change 1.75 seconds after the out is added, not immediately.
        UpdateCountDisplay(1.75f);
    }

    /// <summary>
    /// 現在のボールカウントを取得するメソッド
    /// </summary>
    /// <returns>ボールカウント</returns>
    public int GetBallCount()
    {
        return ballNum;
    }

    /// <summary>
    /// 現在のストライクカウントを取得するメソッド
    /// </summary>
    /// <returns>ストライクカウント</returns>
    public int GetStrikeCount()
    {
        return strikeNum;
    }

    /// <summary>
    /// 現在のアウトカウントを取得するメソッド
    /// </summary>
    /// <returns>アウトカウント</returns>
    public int GetOutCount()
    {
        return outNum;
    }

    /// <summary>
    /// 更新されたカウントを、ディスプレイに反映するメソッド
    /// </summary>
    public void UpdateCountDisplay(float _delay = 0)
    {
        // Each call starts its own coroutine, so several updates can be pending at once. Each one
        // reads the counters when it runs, not when it was requested.
        StartCoroutine(_UpdateCountDisplay(_delay));
    }

    IEnumerator _UpdateCountDisplay(float _delay = 0)
    {
        // A delay of 0 or less updates in the same frame. Icon i is shown when i is less than the
        // count; for example, ballNum 2 shows icons 0 and 1.
        if (_delay > 0)
        {
            yield return new WaitForSeconds(_delay);
        }
        
        //ボールカウントアイコンの表示更新
        for (int i = 0; i < ballCountIcon.Length; i++) ballCountIcon[i].gameObject.SetActive(i < ballNum);
        //ストライクカウントアイコンの表示更新
        for (int i = 0; i < strikeCountIcon.Length; i++) strikeCountIcon[i].gameObject.SetActive(i < strikeNum);
        //アウトカウントアイコンの表示更新
        for (int i = 0; i < outCountIcon.Length; i++) outCountIcon[i].gameObject.SetActive(i < outNum);
    }

    private void AddStruckOutNum()
    {
        // Only NETWORK mode records strikeouts. The flag passed to ScoreManager is true when the
        // defending player number is 0.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.NETWORK))
        {
            if (SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo() == 0)
            {
                SingletonCustom<ScoreManager>.Instance.AddStruckOutNum(true);
            }
            else
            {
                SingletonCustom<ScoreManager>.Instance.AddStruckOutNum(false);
            }
        }
    }

    /// <summary>
    /// Gives other scripts access to the board object set in the Inspector.
    /// </summary>
    public GameObject GetBoard()
    {
        return board;
    }
}
