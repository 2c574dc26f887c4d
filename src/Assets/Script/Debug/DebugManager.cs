/*
 * Keeps one persistent instance that reports whether debug mode and debug logging are on, and each
 * frame sets the debug text object's active state to match the debug flag. Awake keeps the first
 * instance across scene loads and destroys later copies, so Instance points at the survivor once
 * Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugManager : MonoBehaviour
{
	private bool				DEBUG = false;
	private bool				DEBUG_LOG = false;
	private Transform			mDebugText;

	public enum DEBUG_TYPE
	{
		MAX,
	};
	private List<string>		DEBUG_NAME = new List<string>();
	private List<bool>			mDebugFlg  = new List<bool>();
	private List<string>		mDebugValue  = new List<string>();

	private static DebugManager instance = null;

	public static DebugManager Instance {
		get{ return instance; }
	}
	private List<bool> gsDebugFlg
	{
		get{ return mDebugFlg;}
		set{ mDebugFlg = value;}
	}
	private List<string> gsDebugValue
	{
		get{ return mDebugValue;}
		set{ mDebugValue = value;}
	}

	// Use this for initialization
	void Awake ()
	{
		// The first instance to wake becomes the singleton; any later copy destroys its own
		// GameObject so only one stays.
		if( null == instance )
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			Destroy (gameObject);
		}

	}

	// Use this for initialization
	void Start ()
	{
		if( mDebugText != null )
		{
			mDebugText = transform.FindChild("DebugText");
			mDebugText.gameObject.SetActive( true );
		}
	}

	// Update is called once per frame
	void Update ()
	{
		ShowDebugText();
	}

	void ShowDebugText()
	{
		if( mDebugText == null )
			return;

		mDebugText.gameObject.SetActive( DEBUG );
	}

	public bool IsDebug( DEBUG_TYPE _type = DEBUG_TYPE.MAX )
	{
		if( _type == DEBUG_TYPE.MAX )
		{
			return DEBUG;
		}

		// A per-type answer needs both the global switch and that type's entry in mDebugFlg,
		// indexed by the enum value.
		return DEBUG && mDebugFlg[(int)_type];
	}

	public bool IsShowLog()
	{
		return DEBUG && DEBUG_LOG;
	}

}
