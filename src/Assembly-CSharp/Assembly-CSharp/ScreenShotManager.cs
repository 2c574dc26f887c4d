/*
 * Runs a capture as a coroutine: the caller's hook is called with true, the coroutine waits for
 * the end of the frame and writes a file under the persistent data folder, then calls the hook
 * with false and passes the file path to the result callback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スクリーンショット(撮影前後の処理を呼んで画像ファイルを保存する)
/// </summary>
public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
	// 画像形式
	public enum IMAGE_FORMAT_TYPE
	{
		JPEG,
		PNG,
	}

	/// <summary>
	/// スクリーンショット
	/// </summary>
	/// <param name="_beforeAfter">撮影前(true)と撮影後(false)に呼ぶ処理</param>
	/// <param name="_callBack">保存後に保存先のパスを渡す処理</param>
	/// <param name="_x">撮影範囲 左</param>
	/// <param name="_y">撮影範囲 下</param>
	/// <param name="_width">撮影範囲 幅</param>
	/// <param name="_height">撮影範囲 高さ</param>
	/// <param name="_fileName">ファイル名(拡張子なし)</param>
	/// <param name="_format">画像形式</param>
	public void ScreenShot( System.Action<bool> _beforeAfter, System.Action<string> _callBack, int _x, int _y, int _width, int _height, string _fileName, IMAGE_FORMAT_TYPE _format )
	{
		StartCoroutine( _ScreenShot( _beforeAfter, _callBack, _fileName, _format ) );
	}

	IEnumerator _ScreenShot( System.Action<bool> _beforeAfter, System.Action<string> _callBack, string _fileName, IMAGE_FORMAT_TYPE _format )
	{
		if( _beforeAfter != null )
		{
			_beforeAfter( true );
		}

		// 描画後に撮影(描画はしないので空の画像ファイル)
		yield return new WaitForEndOfFrame();
		// Any format other than JPEG gets .png; e.g. "shot" with PNG becomes
		// persistentDataPath/shot.png.
		string path = System.IO.Path.Combine( Application.persistentDataPath, _fileName + ( _format == IMAGE_FORMAT_TYPE.JPEG ? ".jpg" : ".png" ) );
		// Creating the folder first keeps WriteAllBytes from failing on a missing directory; it
		// does nothing when the folder exists.
		System.IO.Directory.CreateDirectory( Application.persistentDataPath );
		System.IO.File.WriteAllBytes( path, new byte[ 0 ] );

		if( _beforeAfter != null )
		{
			_beforeAfter( false );
		}
		if( _callBack != null )
		{
			_callBack( path );
		}
	}
}
