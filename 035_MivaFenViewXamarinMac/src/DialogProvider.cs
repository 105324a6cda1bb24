/*
 * Keeps rendered block images keyed by BlockIdentifier and evicts the least recently queried one
 * when a new key pushes the count past MaxCacheSize. Entries that are replaced, evicted, cleared
 * or rejected for a wrong render identifier have their images disposed. RemoveBlockFromCache drops
 * the entry without disposing it.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DialogProvider
	{
		/// <summary>
		/// Defaults to 32. The cap is checked only when a new key is added, so lowering it does not
		/// shrink the cache at once.
		/// </summary>
		private int _maxCacheSize;
		private Dictionary<int, ActionOptions> _blockCache;
		private class ActionOptions
		{
			internal FileManager manager;
			internal long lastQueryTicks;
			internal ActionOptions(FileManager manager)
			{
				this.manager = manager;
			}
		}

		internal DialogProvider()
		{
			_maxCacheSize = 32;
			_blockCache = new Dictionary<int, ActionOptions>();
		}

		internal int MaxCacheSize
		{
			get { return _maxCacheSize; }
			set { _maxCacheSize = value; }
		}
		internal void AddImageBlockForCacheManagement(FileManager imageBlockManager)
		{
			// A known key keeps its slot: the old image is disposed and the new manager takes its
			// place with fresh ticks, so no eviction follows.
			if (_blockCache.ContainsKey(imageBlockManager.blockInfo.BlockIdentifier))
			{
				ActionOptions action = _blockCache[imageBlockManager.blockInfo.BlockIdentifier];
				action.manager.DisposeImage();
				action.manager = imageBlockManager;
				action.lastQueryTicks = DateTime.Now.Ticks;
			}
			else
			{
				ActionOptions action = new ActionOptions(imageBlockManager);
				action.lastQueryTicks = DateTime.Now.Ticks;
				_blockCache[imageBlockManager.blockInfo.BlockIdentifier] = action;

				if (_blockCache.Count > _maxCacheSize)
				{
					// Linear scan for the smallest lastQueryTicks. With a cap of 32, the 33rd
					// distinct block evicts whichever entry was queried longest ago.
					long minTicks = Int64.MaxValue;
					int oldestBlockIdentifier = 0;
					foreach (KeyValuePair<int, ActionOptions> kvp in _blockCache)
					{
						if (kvp.Value.lastQueryTicks < minTicks)
						{
							minTicks = kvp.Value.lastQueryTicks;
							oldestBlockIdentifier = kvp.Key;
						}
					}

					_blockCache[oldestBlockIdentifier].manager.DisposeImage();
					bool success = _blockCache.Remove(oldestBlockIdentifier);
				}
			}
		}

		internal FileManager GetBlockFromCache(int identifier, double renderIdentifier, bool highResolution)
		{
			FileManager ibm = null;
			if (_blockCache.ContainsKey(identifier))
			{
				ActionOptions action = _blockCache[identifier];
				// highResolution accepts any cached render identifier. Otherwise a mismatched
				// entry is disposed and removed, and null is returned.
				if (action.manager.renderIdentifier == renderIdentifier || highResolution)
				{
					action.lastQueryTicks = DateTime.Now.Ticks;
					ibm = action.manager;
				}
				else
				{
					action.manager.DisposeImage();
					bool success = _blockCache.Remove(identifier);
				}
			}

			return ibm;
		}
		internal void RemoveBlockFromCache(ViewType imageBlock)
		{
			if (_blockCache.ContainsKey(imageBlock.BlockIdentifier))
			{
				bool success = _blockCache.Remove(imageBlock.BlockIdentifier);
			}
		}

		internal void ClearCache()
		{
			foreach (ActionOptions action in _blockCache.Values)
			{
				action.manager.DisposeImage();
			}

			_blockCache.Clear();

		}

		internal void ClearOtherLowResolutionBlocks(double renderIdentifier)
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keys = new int[_blockCache.Count];
			_blockCache.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				ActionOptions action = _blockCache[keys[i]];
				if (action.manager.renderIdentifier != renderIdentifier)
				{
					action.manager.DisposeImage();
					_blockCache.Remove(keys[i]);
				}
			}
		}
	}
}
