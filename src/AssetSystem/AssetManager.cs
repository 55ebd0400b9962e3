using System;
using System.Linq;
using UnityEngine;

namespace AssetSystem
{
	/// <summary>
	/// Loads assets by their ids. The assets are those of the build's Resources.
	/// </summary>
	public static class AssetManager
	{
		public static bool AreAssetIdsAvailable(params AssetId[] ids)
		{
			return ids.All(id => Resources.Load<UnityEngine.Object>(id.Path));
		}

		public static BundlesLoadTask LoadBundlesTask(params AssetId[] ids)
		{
			return new BundlesLoadTask(ids);
		}

		/// <summary>
		/// Makes the ids' assets loadable; faulted when one of them isn't there.
		/// </summary>
		public class BundlesLoadTask : IDisposable
		{
			public BundlesLoadTask(AssetId[] ids)
			{
				AssetId missing = ids.FirstOrDefault(id => !AreAssetIdsAvailable(id));
				if (missing != null)
				{
					Exception = new Exception("[AssetManager] Asset not found: " + missing.Path);
				}
				IsFinished = true;
			}

			public bool IsFinished { get; private set; }

			public bool IsFaulted
			{
				get { return Exception != null; }
			}

			public Exception Exception { get; private set; }

			public AssetLoadTask<T> LoadAssetTask<T>(AssetId<T> id) where T : UnityEngine.Object
			{
				return new AssetLoadTask<T>(Resources.Load<T>(id.Path));
			}

			public void Dispose()
			{
			}
		}
	}

	/// <summary>
	/// Yield it to wait for the asset.
	/// </summary>
	public class AssetLoadTask<T> : CustomYieldInstruction, IDisposable where T : UnityEngine.Object
	{
		public AssetLoadTask(T asset)
		{
			Asset = asset;
		}

		public T Asset { get; private set; }

		public override bool keepWaiting
		{
			get { return false; }
		}

		public void Dispose()
		{
		}
	}
}
