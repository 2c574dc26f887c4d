/*
 * Static vector helpers: distance, range checks, a coin flip, rotating a point about a centre
 * around one axis, and turning a vector into an angle around an axis, plus shared scratch fields
 * that any caller may overwrite.
 */
using UnityEngine;

/// <summary>
/// 計算用(使い回しの計算用変数と計算関数)
/// </summary>
public class CalcManager
{
	// 軸
	public enum AXIS
	{
		X,
		Y,
		Z,
	}

	// 計算用変数
	public static Vector2 mCalcVector2;
	public static Vector3 mCalcVector3;
	public static float mCalcFloat;
	public static int mCalcInt;
	// ゼロベクトル
	public static Vector3 mVector3Zero = Vector3.zero;

	// 2点間の距離
	public static float Length( Vector3 _a, Vector3 _b )
	{
		return Vector3.Distance( _a, _b );
	}

	// 値が範囲内か(_equal:範囲の端を含むか)
	public static bool CheckRange( float _value, float _min, float _max, bool _equal = true )
	{
		if( _equal )
		{
			return _min <= _value && _value <= _max;
		}
		// With _equal false the ends are excluded: 5 in 0..5 is in range only when _equal is true.
		return _min < _value && _value < _max;
	}

	// 1/2の確率でtrue
	public static bool GetHalfProbability()
	{
		// The int overload excludes the upper bound, so the value is 0 or 1.
		return Random.Range( 0, 2 ) == 0;
	}

	// 座標を中心点の周りに軸回転させる(度)
	public static Vector3 PosRotation2D( Vector3 _pos, Vector3 _center, float _angle, AXIS _axis )
	{
		// Rotates the offset from the centre and adds the centre back: (1,0,0) about the origin by
		// 90 degrees on Z gives (0,1,0).
		return _center + Quaternion.AngleAxis( _angle, AxisVector( _axis ) ) * ( _pos - _center );
	}

	// ベクトルの軸回りの角度(度) Y軸は奥から手前(-Z)方向を0として+X側が正
	// _signed:true -180～180 false 0～360
	public static float VecToAngular( Vector3 _vec, AXIS _axis, bool _signed )
	{
		float angle = 0.0f;
		switch( _axis )
		{
		case AXIS.X:	angle = Mathf.Atan2( _vec.y, -_vec.z );	break;
		// For Y, (0,0,-1) gives 0 and (1,0,0) gives 90.
		case AXIS.Y:	angle = Mathf.Atan2( _vec.x, -_vec.z );	break;
		case AXIS.Z:	angle = Mathf.Atan2( _vec.y, _vec.x );	break;
		}
		angle *= Mathf.Rad2Deg;
		if( !_signed && angle < 0.0f )
		{
			// Unsigned mode moves negatives into 0..360, e.g. -90 becomes 270.
			angle += 360.0f;
		}
		return angle;
	}

	// ベクトルの軸回りの角度(度)
	public static float Rot( Vector3 _vec, AXIS _axis, bool _signed )
	{
		return VecToAngular( _vec, _axis, _signed );
	}

	// 軸のベクトル
	static Vector3 AxisVector( AXIS _axis )
	{
		switch( _axis )
		{
		case AXIS.X:	return Vector3.right;
		case AXIS.Y:	return Vector3.up;
		default:		return Vector3.forward;
		}
	}
}
