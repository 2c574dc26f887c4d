/*
 * Fixed, fully opaque RGBA colours shared as static readonly fields; gray and purple use half
 * intensity.
 */
using UnityEngine;

/// <summary>
/// 色一覧
/// </summary>
public class ColorPalet
{
	/// <summary>
	/// Color is a struct, so code reading a value from here gets its own copy and changing it
	/// leaves these fields as they are.
	/// </summary>
	public static readonly Color white		= new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	public static readonly Color gray		= new Color( 0.5f, 0.5f, 0.5f, 1.0f );
	public static readonly Color red		= new Color( 1.0f, 0.0f, 0.0f, 1.0f );
	public static readonly Color green		= new Color( 0.0f, 1.0f, 0.0f, 1.0f );
	public static readonly Color blue		= new Color( 0.0f, 0.0f, 1.0f, 1.0f );
	public static readonly Color cyan		= new Color( 0.0f, 1.0f, 1.0f, 1.0f );
	public static readonly Color magenta	= new Color( 1.0f, 0.0f, 1.0f, 1.0f );
	public static readonly Color yellow		= new Color( 1.0f, 1.0f, 0.0f, 1.0f );
	public static readonly Color lightgreen	= new Color( 0.5f, 1.0f, 0.5f, 1.0f );
	public static readonly Color purple		= new Color( 0.5f, 0.0f, 0.5f, 1.0f );
}
