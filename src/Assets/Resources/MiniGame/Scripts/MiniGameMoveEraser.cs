/*
 * Moves this object back and forth along local x every frame, using a ping-pong driven by time.
 */
using UnityEngine;

public class MiniGameMoveEraser : MonoBehaviour
{
    [Header("移動速度")]
    [SerializeField]
    private float speed = default;

    [Header("移動時間")]
    [SerializeField]
    private float time = default;

    [Header("オフセット")]
    [SerializeField]
    private float offset = default;

    // Update is called once per frame
    void Update()
    {
        this.transform.SetLocalPositionX(MiniGameMoveEraser.PingPong(speed, time, offset));
    }

    public static float PingPong(float _moveForce, float _duration, float _offset)
    {
        // For example, speed 2, time 1 and offset -1 sweep x from -1 to 1 in one second and back
        // during the next.
        return Mathf.PingPong(Time.time * Mathf.Abs(_moveForce) / _duration, Mathf.Abs(_moveForce)) + _offset;
    }
}
