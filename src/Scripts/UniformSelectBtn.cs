/*
 * Draws one uniform button with a live preview of its outfit. SetData stores the button index and
 * uniform number, looks up the material, and binds the click to the owner's callback. Each frame
 * Update draws the body and outline meshes at the button position. The lock state exists only as
 * the active state of the lock background, which SetData, SetUnlockData and Unlock write and
 * IsUnlock reads.
 */
using UnityEngine;

public class UniformSelectBtn : MonoBehaviour 
{
    [SerializeField]
    [Header("ユニフォームのメッシュ")]
    Mesh uniformMesh = null;
    [SerializeField]
    [Header("ユニフォームのメッシュ")]
    Mesh uniformMeshOutLine = null;
    Material uniformMaterial = null;

    [SerializeField]
    [Header("フレーム")]
    tk2dButtonController frame = null;
    [SerializeField]
    [Header("鍵背景")]
    GameObject lockObjBack = null;
    [SerializeField]
    [Header("鍵")]
    tk2dSprite lockObj = null;

    /// <summary>
    /// Scale of the drawn preview mesh; PREVIEW_ANGLE turns it 180 degrees to face the camera side.
    /// </summary>
    Vector3 CHARACTER_SIZE = new Vector3(290f, 290f, 290f);
    Vector3 PREVIEW_ANGLE = new Vector3(0f, 180f, 0f);

    Vector3 centerPosCorr = Vector3.zero;

    int btnNo = 0;
    int uniformNo = 0;
    BtnCallBack btnCallBack = null;
    
    void Start()
    {
        // Offsets the preview to centre it on the button: 290 × 0.5 = 145 along forward and 290 ×
        // 0.175 = 50.75 down.
        centerPosCorr = CHARACTER_SIZE.z * 0.5f * Vector3.forward + CHARACTER_SIZE.y * 0.175f * Vector3.down;
    }

    public void SetData(int _no, int _uniformNo, BtnCallBack _btnCallBack, bool _unlock)
    {
        btnNo = _no;
        uniformNo = _uniformNo;
        uniformMaterial = SingletonCustom<UniformListManager>.Instance.GetUniformMaterial(uniformNo);

		// Clears earlier handlers so calling SetData again leaves a single callback.
		frame.RemoveClickEvent();
        frame.AddClickEvent(() =>
        {
            _btnCallBack(btnNo, uniformNo);
        });


        lockObjBack.gameObject.SetActive(!_unlock);

        // Uniforms that have an unlock description get a tinted lock icon, marking those not
        // obtained from the gacha.
        if (GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(_uniformNo))
        {
            lockObj.color = new Color(0.96f, 1f, 0.34f);
        }
    }

    public void SetUnlockData(bool _unlock)
    {
        lockObjBack.gameObject.SetActive(!_unlock);
    }

    void Update()
    {
		// Nothing is drawn until SetData has supplied a material; both meshes use the same
		// material.
		if (uniformMesh != null
			&& uniformMaterial != null)
		{
			Graphics.DrawMesh(uniformMesh, Matrix4x4.TRS(this.transform.position + centerPosCorr, Quaternion.Euler(PREVIEW_ANGLE), CHARACTER_SIZE), uniformMaterial, 0);
		}
		if (uniformMeshOutLine != null
			&& uniformMaterial != null)
		{
			Graphics.DrawMesh(uniformMeshOutLine, Matrix4x4.TRS(this.transform.position + centerPosCorr, Quaternion.Euler(PREVIEW_ANGLE), CHARACTER_SIZE), uniformMaterial, 0);
		}
    }

    public void Unlock()
    {
        lockObjBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the lock background's own active flag, so deactivating that object anywhere counts as
    /// unlocking.
    /// </summary>
    public bool IsUnlock()
    {
        return !lockObjBack.gameObject.activeSelf;
    }

    public tk2dButtonController Button()
    {
        return frame;
    }

    public delegate void BtnCallBack(int _no, int _racketNo);
}
