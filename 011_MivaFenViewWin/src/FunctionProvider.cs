/*
 * Keeps a bounded cache of ViewTokens keyed by tile key, timestamping each entry with DateTime.Now
 * ticks on insert and on every hit. When an insert pushes the count above maxCount (32 by
 * default), the entry with the oldest timestamp is evicted. A token leaving through replacement,
 * eviction, zoom mismatch or clearing has ViewImage called on it. HideSymbol removes an entry
 * without that call.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	#region - class FunctionProvider -

	internal class FunctionProvider
	{
		internal FunctionProvider()
		{
			maxCount = 32;
			tokens = new Dictionary<int, ConfigSet>();
		}


		internal int InsertDisk
		{
			get { return maxCount; }
			set { maxCount = value; }
		}


		internal void SplitRegistry(ViewToken token)
		{
			if (tokens.ContainsKey(token.lastFilter.SelectProject))
			{
				var configSet = tokens[token.lastFilter.SelectProject];
				// The token being replaced gets ViewImage before the new one takes its slot.
				configSet.token.ViewImage();

				configSet.token = token;
				configSet.lastAccess = DateTime.Now.Ticks;
			}
			else
			{
				var configSet = new ConfigSet(token);
				configSet.lastAccess = DateTime.Now.Ticks;

				tokens[token.lastFilter.SelectProject] = configSet;

				// Only a new key can push the count over the limit. The scan finds the smallest
				// lastAccess: with maxCount 32, the 33rd key evicts the least recently inserted or
				// read one, never the entry just stamped.
				if (tokens.Count > this.maxCount)
				{
					long oldestTicks = Int64.MaxValue;
					int key = 0;

					Dictionary<int, ConfigSet>.Enumerator enumerator;

					using (enumerator = tokens.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							var keyValue = enumerator.Current;

							if (keyValue.Value.lastAccess < oldestTicks)
							{
								oldestTicks = keyValue.Value.lastAccess;
								key = keyValue.Key;
							}
						}
					}

					tokens[key].token.ViewImage();
					tokens.Remove(key);
				}
			}
		}

		internal ViewToken SearchAspect(int key, double zoom, bool anyZoom)
		{
			ViewToken result = null;

			if (this.tokens.ContainsKey(key))
			{
				var configSet = this.tokens[key];

				// When the zoom differs and anyZoom is false, the stale token is dropped and null
				// is returned, so the caller will render afresh.
				if (configSet.token.previousFilter == zoom || anyZoom)
				{
					configSet.lastAccess = DateTime.Now.Ticks;

					result = configSet.token;
				}
				else
				{
					configSet.token.ViewImage();

					this.tokens.Remove(key);
				}
			}

			return result;
		}


		internal void HideSymbol(TreeNodeInvoker tile)
		{
			if (tokens.ContainsKey(tile.SelectProject))
				tokens.Remove(tile.SelectProject);
		}


		internal void DetachProcess()
		{
			using (Dictionary<int, ConfigSet>.Enumerator enumerator = tokens.GetEnumerator())
			{
				while (enumerator.MoveNext())
					enumerator.Current.Value.token.ViewImage();
			}

			tokens.Clear();
		}


		/// <summary>
		/// Drops every token whose zoom differs from the given one. Keys are copied first because
		/// removing from a Dictionary while enumerating it throws.
		/// </summary>
		internal void ViewImage(double zoom)
		{
			var array = new int[tokens.Count];
			tokens.Keys.CopyTo(array, 0);

			for (int i = 0; i < array.Length; i++)
			{
				var configSet = tokens[array[i]];

				if (configSet.token.previousFilter != zoom)
				{
					configSet.token.ViewImage();
					tokens.Remove(array[i]);
				}
			}
		}


		private class ConfigSet
		{
			internal ConfigSet(ViewToken token)
			{
				this.token = token;
			}

			internal ViewToken token;

			internal long lastAccess;
		}

		private int maxCount;

		private Dictionary<int, ConfigSet> tokens;
	}

	#endregion
}
