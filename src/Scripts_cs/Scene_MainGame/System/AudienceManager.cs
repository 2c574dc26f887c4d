/*
 * Switches the crowd's animation. Every direct child of peopleRoot is stopped and put back at
 * local height 0. For any excited type, each child then gets an endless ping-pong hop with its own
 * random height and speed, and one cheer sound plays for the whole crowd.
 */
using UnityEngine;

/// <summary>
/// 観客の管理を行うクラス
/// </summary>
public class AudienceManager : SingletonCustom<AudienceManager>
{
    /// <summary>
    /// 観客のアニメーションタイプ
    /// </summary>
    public enum AnimType
    {
        /// <summary>
        /// 通常
        /// </summary>
        NORMAL = 0,

        /// <summary>
        /// 盛り上がり
        /// </summary>
        EXCITE,

        /// <summary>
        /// 大盛り上がり
        /// </summary>
        VERY_EXCITE,
    }

    [SerializeField, Header("観客の親オブジェクト")]
    private Transform peopleRoot;

    //現在のアニメーションタイプ
    private AnimType animType = AnimType.NORMAL;

    //タイプごとのジャンプの高さ(最小, 最大)
    private readonly float[,] JUMP_HEIGHT = new float[,] { { 0.0f, 0.0f }, { 0.1f, 0.2f }, { 0.2f, 0.35f } };

    //タイプごとのジャンプの時間(最小, 最大)
    private readonly float[,] JUMP_TIME = new float[,] { { 0.0f, 0.0f }, { 0.25f, 0.3f }, { 0.15f, 0.2f } };

    /// <summary>
    /// 観客のアニメーションを切り替える
    /// </summary>
    public void ChangePeopleAnim(AnimType _type)
    {
        animType = _type;

        // Enumerating a Transform visits only its direct children, so people must sit directly
        // under peopleRoot.
        foreach (Transform people in peopleRoot)
        {
            //ジャンプを止めて元の高さへ
            iTween.Stop(people.gameObject);
            // Stopping a tween leaves a person wherever the hop had reached, so y is reset to 0 so
            // that the next hop starts from the ground.
            people.SetLocalPositionY(0.0f);

            // NORMAL stops after the reset, so row 0 of both tables is never read. For EXCITE,
            // each person rises 0.1 to 0.2 over 0.25 to 0.3 s and comes back; the random values
            // make the crowd move out of step.
            if (animType == AnimType.NORMAL)
            {
                continue;
            }

            //その場でジャンプ
            iTween.MoveTo(people.gameObject, iTween.Hash(
                "y", Random.Range(JUMP_HEIGHT[(int)animType, 0], JUMP_HEIGHT[(int)animType, 1]),
                "time", Random.Range(JUMP_TIME[(int)animType, 0], JUMP_TIME[(int)animType, 1]),
                "islocal", true,
                "easetype", iTween.EaseType.easeOutQuad,
                "looptype", iTween.LoopType.pingPong
                )
            );
        }

        //歓声
        if (animType != AnimType.NORMAL)
        {
            // Plays once per call, not once per person. Calling again with the same excited type
            // restarts the hops and plays the cheer again.
            AudioManager.Instance.SePlay(AudioManager.SE_INDEX.CHEER);
        }
    }
}
