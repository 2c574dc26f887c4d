/*
 * Drives one button of the bat grid. The bat is drawn every frame with Graphics.DrawMesh at the
 * button's position, instead of as a scene object. The button also shows a lock cover and an
 * other-colour mark, and reports its button number and bat number to the callback passed to
 * SetData. Update draws nothing until SetData has supplied both a mesh and a material. IsUnlock
 * reads the lock state back from the lock object's active flag.
 */
using UnityEngine;

public class BatSelectBtn : MonoBehaviour
{
	[SerializeField]
	[Header("フレーム")]
	tk2dButtonController frame = null;
	[SerializeField]
	[Header("鍵背景")]
	GameObject lockObjBack = null;
	[SerializeField]
	[Header("他カラー解放マーク")]
	tk2dSprite colorIcon = null;

	Mesh batMesh = null;
	Material batMaterial = null;

	// バット表示サイズ
	float BAT_SIZE_CORR = 120f;

	int btnNo = 0;
	int batNo = 0;
	int unlockOtherColorNum = 0;

	/////////////////////////////////////////////////////////////////
	///	ボタンのデータ設定
	/////////////////////////////////////////////////////////////////
	public void SetData(int _no, int _batNo, Mesh _mesh, Material _material, BtnCallBack _btnCallBack, bool _unlock, int _unlockOtherColorNum)
	{
		btnNo = _no;
		batNo = _batNo;
		batMesh = _mesh;
		batMaterial = _material;

		frame.RemoveClickEvent();
		// Removing the old click events first keeps a reused button from also firing the callbacks
		// from earlier SetData calls.
		frame.AddClickEvent(() =>
		{
			_btnCallBack(btnNo, batNo);
		});

		SetUnlockData(_unlock, _unlockOtherColorNum);
	}

	/////////////////////////////////////////////////////////////////
	///	開放状態の設定
	/////////////////////////////////////////////////////////////////
	public void SetUnlockData(bool _unlock, int _unlockOtherColorNum)
	{
		lockObjBack.SetActive(!_unlock);

		// 他のカラーの開放状態(3色開放時は2つ目のカラーの印)
		unlockOtherColorNum = _unlockOtherColorNum;
		// 1 shows the first mark and 2 shows the second. Any value of 3 or more keeps whatever
		// sprite was last set but still shows the icon. 0 or less hides it.
		if (unlockOtherColorNum == 1)
		{
			colorIcon.SetSprite("other_color_mark");
		}
		else if (unlockOtherColorNum == 2)
		{
			colorIcon.SetSprite("other_color_mark_2");
		}
		colorIcon.gameObject.SetActive(unlockOtherColorNum >= 1);
	}

	void Update()
	{
		if (batMesh != null
			&& batMaterial != null)
		{
			BatData batData = SingletonCustom<BatListManager>.Instance.GetBatData(batNo);
			// DrawMesh renders for one frame only, so it must be called in every Update. The bat
			// is moved toward the camera by 120×0.1 = 12 units times the z scale, plus the preview
			// offset times 120 and the lossy scale, and it is scaled by 120 times the lossy scale.
			// For example, with scale (1,1,1) and offset (0.1,0,0), it is drawn 12 units to +x and
			// 12 units to -z.
			Graphics.DrawMesh(batMesh,
				Matrix4x4.TRS(transform.position +
							Vector3.back * (BAT_SIZE_CORR * transform.lossyScale.z * 0.1f) +
							new Vector3(BAT_SIZE_CORR * transform.lossyScale.x * batData.GetPreviewPosOffset().x,
										BAT_SIZE_CORR * transform.lossyScale.y * batData.GetPreviewPosOffset().y,
										BAT_SIZE_CORR * transform.lossyScale.z * batData.GetPreviewPosOffset().z),
							Quaternion.Euler(batData.GetPreviewEulerAngles()),
							BAT_SIZE_CORR * transform.lossyScale),
				batMaterial, 0);
		}
	}

	public bool IsUnlock()
	{
		// SetUnlockData is the only code here that changes this flag.
		return !lockObjBack.activeSelf;
	}

	public bool IsUnlockOtherColor()
	{
		return unlockOtherColorNum > 0;
	}

	public tk2dButtonController Button()
	{
		return frame;
	}

	public delegate void BtnCallBack(int _no, int _batNo);
}
