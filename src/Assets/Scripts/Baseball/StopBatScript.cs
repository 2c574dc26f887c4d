/*
 * Resets the bat through BatManager when a collider tagged Bat enters this trigger.
 */
using UnityEngine;

public class StopBatScript : MonoBehaviour
{
    [Header("バットマネージャー")]
    [SerializeField]
    private BatManager batManager = default;

    private void OnTriggerEnter(Collider _col)
    {
        // バットなら位置リセット
        if (_col.gameObject.tag == "Bat")
            batManager.ResetBat();
    }
}
