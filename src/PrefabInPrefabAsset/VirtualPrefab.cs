/*
 * Runs in edit mode as well as play mode. On an object whose name does not start with
 * ">PrefabInPrefab", it logs an error and removes itself. Otherwise, in play mode, it destroys its
 * whole GameObject.
 */
namespace PrefabInPrefabAsset
{
	using UnityEngine;

	/// <summary>
	/// バーチャル・プレハブ.
	/// </summary>
	[ExecuteInEditMode]
	public class VirtualPrefab : MonoBehaviour
	{
		/// <summary>
		/// 開始.
		/// </summary>
		private void Awake()
		{
			if (!name.StartsWith(">PrefabInPrefab"))
			{
				Debug.LogError("This is dummy script.");
				DestroyImmediate(this);
				return;
			}

			if (Application.isPlaying)
			{
				Destroy(gameObject);
			}
		}
	}
}
