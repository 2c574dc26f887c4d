/*
 * Resets the bat through the assigned MiniGameBatManager whenever a collider tagged "Bat" enters
 * this object's trigger.
 */
using UnityEngine;

public class MiniGameStopBatScript : MonoBehaviour
{
    // ============== //
    // Serialize Send //
    // ============== //
    [Header("バットマネージャー")]
    [SerializeField]
    private MiniGameBatManager batManager = default;

    private void OnTriggerEnter(Collider _col)
    {
        // バットなら位置リセット
        if (_col.gameObject.tag == "Bat")
            batManager.ResetBat();
    }
}
