/*
 * Moves the nine fielding characters between a bench and their field positions. Init must run
 * first: it assigns each player a bench side, records every character's scene-placed local
 * position as its fielding spot, and places them all at the current defence's bench. MoveFromBench
 * walks them out from the bench. MoveToBench walks them to the bench of the team that was fielding
 * and, once the walk time has passed, runs ChangeMember. ChangeMember clears the bases, re-dresses
 * the characters, sets the new fielding names and sends them out again. The pitcher, catcher and
 * fielders are fetched from their own managers by position index.
 */
using UnityEngine;

/// <summary>
/// 守備側の選手がベンチと守備位置の間を移動する交代アニメを管理するクラス
/// このオブジェクトの位置がベンチへの出入り口
/// </summary>
public class MoveChangeAnim : SingletonCustom<MoveChangeAnim>
{
    //守備の人数(投手、捕手、野手7人 GameDataParams.PositionType順)
    private const int DEFENSE_CHARA_NUM = 9;

    //出入り口からベンチまでのずれ(RunnerManagerのベンチへの移動と同じ)
    private const float BENCH_OFFSET_X = 1.0f;
    /// <summary>
    /// GetBenchPos puts a bench 1 unit to either side in x and 0.5 units forward in z from this
    /// object.
    /// </summary>
    private const float BENCH_OFFSET_Z = 0.5f;

    //ベンチから守備位置までの移動時間
    private const float MOVE_FROM_BENCH_TIME = 1.5f;

    //守備位置(ローカル座標 GameDataParams.PositionType順)
    private Vector3[] defensePos = new Vector3[DEFENSE_CHARA_NUM];

    //プレイヤー番号ごとのベンチ番号(0:一塁側(+X) 1:三塁側(-X))
    private int[] benchNo = new int[2];

    /// <summary>
    /// 初期化(守備位置を保持して、守備の選手をベンチに置く)
    /// </summary>
    public void Init()
    {
        //後攻は一塁側、先攻は三塁側のベンチ
        int topPlayerNo = MainGameManager.Instance.GetInningTypePlayerNo(MainGameManager.InningType.TOP);
        // For example, if player 0 bats first, benchNo becomes {1, 0}: player 0 uses the -X bench
        // and player 1 the +X bench.
        benchNo[topPlayerNo] = 1;
        benchNo[1 - topPlayerNo] = 0;

        Vector3 benchPos = GetBenchPos(MainGameManager.Instance.GetNowDiffencePlayerNo());

        for (int i = 0; i < DEFENSE_CHARA_NUM; i++)
        {
            //シーンに配置された位置を守備位置として保持
            defensePos[i] = GetDefenseCharaObj(i).transform.localPosition;

            // Each position must be read before its character is moved, or the bench would be
            // stored as the fielding spot. The stored spot is local, while the bench is set in
            // world space.
            GetDefenseCharaObj(i).transform.position = benchPos;
        }
    }

    /// <summary>
    /// 守備側の選手がベンチから守備位置へ入場
    /// </summary>
    /// <param name="_delay">移動開始までの時間</param>
    public void MoveFromBench(float _delay)
    {
        Vector3 benchPos = GetBenchPos(MainGameManager.Instance.GetNowDiffencePlayerNo());

        for (int i = 0; i < DEFENSE_CHARA_NUM; i++)
        {
            GameObject chara = GetDefenseCharaObj(i);

            iTween.Stop(chara);
            chara.transform.position = benchPos;
            // The start is set in world space, but islocal makes the target defensePos a local
            // position, matching how Init stored it. Each character walks in a straight line for
            // 1.5 s after the delay.
            iTween.MoveTo(chara, iTween.Hash(
                "position", defensePos[i],
                "delay", _delay,
                "time", MOVE_FROM_BENCH_TIME,
                "islocal", true,
                "easetype", iTween.EaseType.linear
                )
            );
        }
    }

    /// <summary>
    /// 攻守交代時、守備をしていた選手がベンチへ戻り、戻り終わったら交代メンバーが入場
    /// (ChangePlayerTurnで表裏が切り替わった後に呼ばれる)
    /// </summary>
    /// <param name="_delay">移動開始までの時間</param>
    /// <param name="_time">ベンチまでの移動時間</param>
    public void MoveToBench(float _delay, float _time)
    {
        //守備をしていたのは交代後の攻撃側
        Vector3 benchPos = GetBenchPos(MainGameManager.Instance.GetNowOffencePlayerNo());

        for (int i = 0; i < DEFENSE_CHARA_NUM; i++)
        {
            GameObject chara = GetDefenseCharaObj(i);

            iTween.Stop(chara);
            // There is no islocal here because benchPos is a world position. The ChangeMember
            // timer that follows fires when the walk ends; for example, a 0.5 s delay and a 2 s
            // time give the swap at 2.5 s.
            iTween.MoveTo(chara, iTween.Hash(
                "position", benchPos,
                "delay", _delay,
                "time", _time,
                "easetype", iTween.EaseType.linear
                )
            );
        }

        //ベンチに戻り終わったら交代
        Invoke(nameof(ChangeMember), _delay + _time);
    }

    /// <summary>
    /// 交代(塁上をクリア、ユニフォームと守備の名前を交代後のチームにして入場)
    /// </summary>
    private void ChangeMember()
    {
        //塁上のランナーをクリア
        RunnerManager.Instance.InitBase();

        //ユニフォームを交代後のチームに切り替え
        RunnerManager.Instance.SetUniform();
        // This runs after the teams have already swapped, so each manager dresses its characters
        // in the new teams' uniforms before MoveFromBench(0) sends them out from the new defence's
        // bench.
        FielderManager.Instance.SetUniform();
        CatcherManager.Instance.SetUniform();
        PitcherManager.Instance.SetUniform();

        //守備側の名前を交代後のチームに
        CharacterNameManager.Instance.SetDiffenceNameData();

        //交代メンバー入場
        MoveFromBench(0.0f);
    }

    /// <summary>
    /// プレイヤー番号ごとのベンチ番号を返す
    /// </summary>
    public int[] GetBenchNo()
    {
        // Returns the field array itself, so changes made by a caller affect GetBenchPos.
        return benchNo;
    }

    /// <summary>
    /// キャッチャーの守備位置(ローカル座標)を返す
    /// </summary>
    public Vector3 GetInitChacherPos()
    {
        // This is only meaningful after Init has stored the fielding positions.
        return defensePos[(int)GameDataParams.PositionType.CATCHER];
    }

    /// <summary>
    /// プレイヤーのベンチの座標を返す
    /// </summary>
    private Vector3 GetBenchPos(int _playerNo)
    {
        Vector3 pos = transform.position;
        // Bench 0 is offset by +1 in x and bench 1 by -1. For example, with the entrance at
        // (10,0,5), bench 1 is at (9,0,5.5).
        pos.x += benchNo[_playerNo] == 0 ? BENCH_OFFSET_X : -BENCH_OFFSET_X;
        pos.z += BENCH_OFFSET_Z;
        return pos;
    }

    /// <summary>
    /// 守備位置の選手のオブジェクトを返す
    /// </summary>
    private GameObject GetDefenseCharaObj(int _no)
    {
        // Pitcher and catcher come from their own managers. Every other index is turned into a
        // fielder index by subtracting FIRST, so FIRST itself maps to fielder 0.
        if (_no == (int)GameDataParams.PositionType.PITCHER)
        {
            return PitcherManager.Instance.GetCharaObj();
        }
        if (_no == (int)GameDataParams.PositionType.CATCHER)
        {
            return CatcherManager.Instance.GetCharaObj();
        }

        //野手は一塁手から
        return FielderManager.Instance.GetCharaObj(_no - (int)GameDataParams.PositionType.FIRST);
    }
}
