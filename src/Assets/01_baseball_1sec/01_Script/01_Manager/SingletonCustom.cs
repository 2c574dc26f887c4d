/*
 * Gives each subclass a lazily found static instance: first access searches the scene and caches
 * the result, and OnDestroy clears the cache so the next access searches again.
 */
using UnityEngine;

/// <summary>
/// シングルトン基底クラス(シーン上のオブジェクトを初回アクセス時に検索する)
/// </summary>
public class SingletonCustom<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;

	public static T Instance
	{
		get
		{
			if( mInstance == null )
			{
				// Yields null when no object of T exists, and the search repeats on each access
				// until one is found.
				mInstance = (T)FindObjectOfType( typeof( T ) );
			}
			return mInstance;
		}
	}

	protected virtual void OnDestroy()
	{
		if( mInstance == this )
		{
			mInstance = null;
		}
	}
}
