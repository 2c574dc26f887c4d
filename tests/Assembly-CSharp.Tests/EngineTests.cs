using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The engine stand-in's behaviour that every job rests on: lifecycle order, coroutine waits, Invoke, Destroy, Instantiate.</summary>
public class EngineTests
{
	public class Recorder : MonoBehaviour
	{
		public static List<string> Calls = new List<string>();
		public GameObject part;
		public int value;
		void Awake() { Calls.Add("Awake"); }
		void OnEnable() { Calls.Add("OnEnable"); }
		IEnumerator Start()
		{
			Calls.Add("Start " + Time.frameCount);
			yield return null;
			Calls.Add("null " + Time.frameCount);
			yield return new WaitForSeconds(0.1f);
			Calls.Add("seconds " + Time.frameCount);
			yield return new WaitForEndOfFrame();
			Calls.Add("end " + Time.frameCount);
		}
		void Update() { if (Time.frameCount == 1) Calls.Add("Update"); }
		void LateUpdate() { if (Time.frameCount == 1) Calls.Add("LateUpdate"); }
		void Later() { Calls.Add("Later " + Time.frameCount); }
		void OnDisable() { Calls.Add("OnDisable"); }
		void OnDestroy() { Calls.Add("OnDestroy"); }
	}

	public EngineTests() { Engine.Reset(); Recorder.Calls.Clear(); }

	private static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	[Fact]
	public void LifecycleAndCoroutinesRunInUnitysOrder()
	{
		GameObject prefab = Engine.CreatePrefab("prefab");
		prefab.AddComponent<Recorder>();
		Assert.Empty(Recorder.Calls);
		Recorder r = Object.Instantiate(prefab).GetComponent<Recorder>();
		Assert.Equal(new[] { "Awake", "OnEnable" }, Recorder.Calls);
		Frames(10);
		// WaitForSeconds(0.1) from frame 2 (t = 0.04) resumes at t >= 0.14, frame 7; the end of frame comes in that frame
		Assert.Equal(new[] { "Awake", "OnEnable", "Start 1", "Update", "LateUpdate", "null 2", "seconds 7", "end 7" }, Recorder.Calls);
		r.gameObject.SetActive(false);
		Assert.Equal("OnDisable", Recorder.Calls[Recorder.Calls.Count - 1]);
	}

	[Fact]
	public void InvokeWaitsScaledTimeAndDestroyWaitsForTheEndOfTheFrame()
	{
		Recorder r = new GameObject("r").AddComponent<Recorder>();
		r.Invoke("Later", 0.1f);
		r.Invoke("Later", 0.05f);
		r.CancelInvoke("Later");
		r.Invoke("Later", 0.1f);
		Time.timeScale = 0f;
		Frames(10);
		Assert.DoesNotContain(Recorder.Calls, c => c.StartsWith("Later"));
		Time.timeScale = 1f;
		Frames(5);
		Assert.Contains("Later 15", Recorder.Calls);
		Object.Destroy(r.gameObject);
		Assert.True(r != null);
		Frames(1);
		Assert.True(r == null);
		Assert.Equal("OnDestroy", Recorder.Calls[Recorder.Calls.Count - 1]);
	}

	[Fact]
	public void InstantiateCopiesFieldsAndPointsInnerReferencesAtTheCopies()
	{
		GameObject prefab = Engine.CreatePrefab("prefab");
		Recorder r = prefab.AddComponent<Recorder>();
		GameObject part = Engine.CreatePrefab("part");
		part.transform.SetParent(prefab.transform, false);
		r.part = part;
		r.value = 7;
		Recorder copy = Object.Instantiate(r);
		Assert.Equal(7, copy.value);
		Assert.Equal("prefab(Clone)", copy.name);
		Assert.True(copy.part != part);
		Assert.True(copy.part.transform.parent == copy.transform);
	}
}
