/*
 * Holds per-desk settings: the desk type and its number, the camera start position, and the front
 * and back colliders. It also finds which area objects have fallen, destroys area objects by
 * index, and scatters the front and back objects at random over given colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeskSetting : MonoBehaviour {
    [SerializeField, Header("エリア配置オブジェクト配列")]
    private GameObject[] arrayAreaObj;

    [SerializeField, Header("机種別")]
    private GameDataParams.DeskType deskType;

    [SerializeField, Header("手前サイド配置オブジェクト")]
    private GameObject[] arrayObjFront;
    [SerializeField, Header("奥サイド配置オブジェクト")]
    private GameObject[] arrayObjBack;

    [SerializeField, Header("手前サイド当たり判定")]
    private BoxCollider colFront;
    [SerializeField, Header("奥サイド当たり判定")]
    private BoxCollider colBack;

    [SerializeField, Header("カメラ開始地点")]
    private Vector3 posDefCamera = new Vector3(0.0f, 16.48f, -5.06f);

    public Vector3 PosDefCamera {
        get { return this.posDefCamera; }
    }

    public GameDataParams.DeskType DeskType {
        get { return this.deskType; }
    }

    public int GetDeskNo() {
        // Returns the enum's underlying integer value.
        return (int)this.deskType;
    }

    public BoxCollider GetFrontCol() {
        return this.colFront;
    }

    public BoxCollider GetBackCol() {
        return this.colBack;
    }

    /// <summary>
    /// 落下するオブジェクトのインデックス配列を返却
    /// </summary>
    /// <returns></returns>
    public List<int> GetFallObjectIdx() {
        List<int> list_return = new List<int>();

        // Null slots and objects with no Rigidbody are skipped. The returned indices point into
        // arrayAreaObj, so they can be passed to SetSuspendResume.
        for (int i = 0; i < this.arrayAreaObj.Length; i++) {
            if (this.arrayAreaObj[i] != null) {
                Rigidbody rid = this.arrayAreaObj[i].GetComponent<Rigidbody>();
                if (rid == null) {
                    // The Rigidbody may sit on the object itself or on one of its children. In the
                    // second case, the first one found is used.
                    rid = this.arrayAreaObj[i].GetComponentInChildren<Rigidbody>();
                }

                if (rid != null) {
                    // The Rigidbody's world y is tested, not the root object's, so the part that
                    // actually fell decides. A y of 670 or below counts as fallen.
                    if (rid.transform.position.y <= 670.0f) {
                        list_return.Add(i);
                    }
                }
            }
        }

        return list_return;
    }

    public void SetSuspendResume(int _idx) {
        // After Destroy, Unity's null comparison treats the slot as null, so later calls and scans
        // skip it even though the array is not cleared.
        if (this.arrayAreaObj[_idx] != null) {
            Destroy(this.arrayAreaObj[_idx]);
        }
    }

    public void SetDrop(BoxCollider[] _array_drop_col) {
        // _array_drop_col needs at least two entries: [0] for the front side and [1] for the back
        // side. Each object keeps its own local y.
        for (int i = 0; i < this.arrayObjFront.Length; i++) {
            // Front objects land within ±size / 2.5 of the collider transform's local position,
            // covering 80% of the box. For example, a size.x of 10 gives an x offset in [-4, 4].
            this.arrayObjFront[i].transform.localPosition =
                new Vector3(
                    (_array_drop_col[0].transform.localPosition.x + Random.Range(-_array_drop_col[0].size.x / 2.5f, _array_drop_col[0].size.x / 2.5f)),
                    this.arrayObjFront[i].transform.localPosition.y,
                    (_array_drop_col[0].transform.localPosition.z + Random.Range(-_array_drop_col[0].size.z / 2.5f, _array_drop_col[0].size.z / 2.5f))
                    );
        }

        for (int i = 0; i < this.arrayObjBack.Length; i++) {
            // Back objects use ±size / 3, a tighter 67% span. A size.x of 10 gives [-3.33, 3.33].
            this.arrayObjBack[i].transform.localPosition =
                new Vector3(
                    (_array_drop_col[1].transform.localPosition.x + Random.Range(-_array_drop_col[1].size.x / 3.0f, _array_drop_col[1].size.x / 3.0f)),
                    this.arrayObjBack[i].transform.localPosition.y,
                    (_array_drop_col[1].transform.localPosition.z + Random.Range(-_array_drop_col[1].size.z / 3.0f, _array_drop_col[1].size.z / 3.0f))
                    );
        }
    }
}
