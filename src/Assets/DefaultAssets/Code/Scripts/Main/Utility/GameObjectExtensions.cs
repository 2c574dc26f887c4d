/*
 * Adds GetChildren to GameObject: gathers all descendant Transforms recursively, optionally
 * inactive ones, drops the object's own transform, and returns their GameObjects.
 */
using UnityEngine;
using System.Linq;

public static class GameObjectExtensions
{
	/// <summary>
	/// gameObjectの子を取得する
	/// </summary>
	/// <param name="self">gameObject</param>
	/// <param name="includeInactive">非activeも含むか</param>
	/// <returns>子のGameObject</returns>
	public static GameObject[] GetChildren(this GameObject self, bool includeInactive = false)
	{
		return self.GetComponentsInChildren<Transform>(includeInactive)
			.Where(c => c != self.transform)
				.Select(c => c.gameObject).ToArray();
	}
}
