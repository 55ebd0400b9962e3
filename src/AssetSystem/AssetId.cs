using System;
using UnityEngine;

namespace AssetSystem
{
	/// <summary>
	/// Names an asset by its path.
	/// </summary>
	[Serializable]
	public class AssetId
	{
		public string Path;

		public AssetId(string path)
		{
			Path = path;
		}
	}

	/// <summary>
	/// Names an asset of type T.
	/// </summary>
	[Serializable]
	public class AssetId<T> : AssetId where T : UnityEngine.Object
	{
		public AssetId(string path) : base(path)
		{
		}
	}

	[Serializable]
	public class SceneAssetId : AssetId
	{
		public SceneAssetId(string path) : base(path)
		{
		}
	}
}
