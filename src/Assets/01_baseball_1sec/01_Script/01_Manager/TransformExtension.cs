/*
 * Extension methods on Transform that change one or all components of local or world position,
 * local scale, or local or world Euler angles. Each single-component setter reads the whole
 * vector, changes one field and assigns it back, because these properties return a struct copy
 * whose fields cannot be set in place.
 */
using UnityEngine;

/// <summary>
/// Transformの拡張(座標・スケール・角度の一要素だけを変更する)
/// </summary>
public static class TransformExtension
{
	//---------------- ローカル座標 ----------------
	public static void SetLocalPosition( this Transform _transform, float _x, float _y, float _z )
	{
		_transform.localPosition = new Vector3( _x, _y, _z );
	}

	public static void SetLocalPositionX( this Transform _transform, float _x )
	{
		Vector3 pos = _transform.localPosition;
		pos.x = _x;
		_transform.localPosition = pos;
	}

	public static void SetLocalPositionY( this Transform _transform, float _y )
	{
		Vector3 pos = _transform.localPosition;
		pos.y = _y;
		_transform.localPosition = pos;
	}

	public static void SetLocalPositionZ( this Transform _transform, float _z )
	{
		Vector3 pos = _transform.localPosition;
		pos.z = _z;
		_transform.localPosition = pos;
	}

	public static void AddLocalPositionY( this Transform _transform, float _y )
	{
		Vector3 pos = _transform.localPosition;
		// Adds to the current local Y rather than replacing it; the other components stay.
		pos.y += _y;
		_transform.localPosition = pos;
	}

	//---------------- ワールド座標 ----------------
	public static void SetPosition( this Transform _transform, float _x, float _y, float _z )
	{
		// World setters place the object in world space whatever its parent is; the local position
		// changes to match.
		_transform.position = new Vector3( _x, _y, _z );
	}

	public static void SetPositionX( this Transform _transform, float _x )
	{
		Vector3 pos = _transform.position;
		pos.x = _x;
		_transform.position = pos;
	}

	public static void SetPositionY( this Transform _transform, float _y )
	{
		Vector3 pos = _transform.position;
		pos.y = _y;
		_transform.position = pos;
	}

	//---------------- ローカルスケール ----------------
	public static void SetLocalScale( this Transform _transform, float _x, float _y, float _z )
	{
		_transform.localScale = new Vector3( _x, _y, _z );
	}

	// XとYだけ変更
	public static void SetLocalScale( this Transform _transform, float _x, float _y )
	{
		// This overload keeps the current Z scale, unlike the three-value version.
		Vector3 scale = _transform.localScale;
		scale.x = _x;
		scale.y = _y;
		_transform.localScale = scale;
	}

	public static void SetLocalScaleX( this Transform _transform, float _x )
	{
		Vector3 scale = _transform.localScale;
		scale.x = _x;
		_transform.localScale = scale;
	}

	public static void SetLocalScaleY( this Transform _transform, float _y )
	{
		Vector3 scale = _transform.localScale;
		scale.y = _y;
		_transform.localScale = scale;
	}

	//---------------- ローカル角度 ----------------
	public static void SetLocalEulerAngles( this Transform _transform, float _x, float _y, float _z )
	{
		_transform.localEulerAngles = new Vector3( _x, _y, _z );
	}

	public static void SetLocalEulerAnglesX( this Transform _transform, float _x )
	{
		// Euler angles are read back as values Unity derives from the stored rotation, so the
		// untouched components may return as different but equivalent angles, such as 0..360 forms
		// of negatives.
		Vector3 angles = _transform.localEulerAngles;
		angles.x = _x;
		_transform.localEulerAngles = angles;
	}

	public static void SetLocalEulerAnglesY( this Transform _transform, float _y )
	{
		Vector3 angles = _transform.localEulerAngles;
		angles.y = _y;
		_transform.localEulerAngles = angles;
	}

	public static void SetLocalEulerAnglesZ( this Transform _transform, float _z )
	{
		Vector3 angles = _transform.localEulerAngles;
		angles.z = _z;
		_transform.localEulerAngles = angles;
	}

	//---------------- ワールド角度 ----------------
	public static void SetEulerAngles( this Transform _transform, float _x, float _y, float _z )
	{
		_transform.eulerAngles = new Vector3( _x, _y, _z );
	}

	public static void SetEulerAnglesY( this Transform _transform, float _y )
	{
		Vector3 angles = _transform.eulerAngles;
		angles.y = _y;
		_transform.eulerAngles = angles;
	}

	public static void SetEulerAnglesZ( this Transform _transform, float _z )
	{
		Vector3 angles = _transform.eulerAngles;
		angles.z = _z;
		_transform.eulerAngles = angles;
	}

	public static void AddEulerAnglesY( this Transform _transform, float _y )
	{
		Vector3 angles = _transform.eulerAngles;
		// Adding 30 to a Y of 350 assigns 380, which Unity stores as the same rotation as 20, so
		// reading Y afterwards gives about 20.
		angles.y += _y;
		_transform.eulerAngles = angles;
	}
}
