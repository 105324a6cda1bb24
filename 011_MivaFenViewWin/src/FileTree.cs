/*
 * Keeps recently rendered tiles keyed by their packed 64-bit key, with each entry stamped with the
 * time of its last use. JoinPage serves a request either from a matching cached tile, from the
 * request itself, or by recycling a cached tile of the same size. EditOptions puts tiles back and
 * evicts the least recently used ones beyond the capacity, which starts at 32. Tiles leave the
 * cache when they are handed out and return when their batch completes, so at any one time a tile
 * is owned either by the cache or by a batch.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	internal class FileTree : IDisposable
	{
		/// <summary>
		/// Set once ClearPath has released every tile.
		/// </summary>
		private bool valuesCount;

		private int handlerCollection;

		private Dictionary<long, ConfigStack> userDataLength;

		internal int CloseProject
		{
			get
			{
				return handlerCollection;
			}
			set
			{
				handlerCollection = value;
			}
		}

		internal int FormatNetwork => userDataLength.Count;

		internal FileTree()
		{
			handlerCollection = 32;
			userDataLength = new Dictionary<long, ConfigStack>();
			valuesCount = false;
		}

		internal void AttachStream(List<ComponentAttribute> valuesCount)
		{
			using (List<ComponentAttribute>.Enumerator enumerator = valuesCount.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ComponentAttribute current = enumerator.Current;
					EditOptions(current);
				}
			}
		}

		/// <summary>
		/// Skips tiles that are still in flight or already disposed. A different instance cached
		/// under the same key is disposed before it is replaced.
		/// </summary>
		internal void EditOptions(ComponentAttribute valuesCount)
		{
			if (valuesCount.AllocateActivator || valuesCount.ShowToolbox)
			{
				return;
			}
			ConfigStack configStack = new ConfigStack(valuesCount);
			configStack.handlerCollection = DateTime.Now.Ticks;
			ConfigStack previous;
			if (userDataLength.TryGetValue(valuesCount.NavigateComponent, out previous) && !object.ReferenceEquals(previous.valuesCount, valuesCount))
			{
				previous.valuesCount.Dispose();
			}
			userDataLength[valuesCount.NavigateComponent] = configStack;
			if (userDataLength.Count <= handlerCollection)
			{
				return;
			}
			// Evicts by a linear scan for the oldest timestamp, once per surplus entry.
			while (userDataLength.Count > handlerCollection)
			{
				long oldestTicks = long.MaxValue;
				long oldestKey = 0L;
				using (Dictionary<long, ConfigStack>.Enumerator enumerator = userDataLength.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<long, ConfigStack> current = enumerator.Current;
						if (current.Value.handlerCollection < oldestTicks)
						{
							oldestTicks = current.Value.handlerCollection;
							oldestKey = current.Key;
						}
					}
				}
				// Eviction stops when the oldest key found is zero or negative, which includes
				// every key with bit 63 set.
				if (oldestKey <= 0)
				{
					break;
				}
				valuesCount = userDataLength[oldestKey].valuesCount;
				valuesCount.Dispose();
				userDataLength.Remove(oldestKey);
			}
		}

		/// <summary>
		/// A cache hit counts only if the identity stamp matches; the tile is then removed and
		/// handed out unchanged. On a miss, the request is used as it is while the cache holds
		/// fewer entries than its capacity. Once the cache is full, the first cached tile with the
		/// same width and height is removed and takes over the request's key. Either way the result
		/// is marked as needing rendering and in flight.
		/// </summary>
		internal ComponentAttribute JoinPage(ComponentAttribute valuesCount)
		{
			ComponentAttribute componentAttribute = null;
			bool isCurrent = false;
			if (userDataLength.ContainsKey(valuesCount.NavigateComponent))
			{
				userDataLength[valuesCount.NavigateComponent].handlerCollection = DateTime.Now.Ticks;
				componentAttribute = userDataLength[valuesCount.NavigateComponent].valuesCount;
				isCurrent = componentAttribute.GenerateStore == valuesCount.GenerateStore;
			}
			if (isCurrent)
			{
				userDataLength.Remove(valuesCount.NavigateComponent);
			}
			else
			{
				componentAttribute = null;
				if (userDataLength.Count < handlerCollection)
				{
					componentAttribute = valuesCount;
				}
				else
				{
					using (Dictionary<long, ConfigStack>.Enumerator enumerator = userDataLength.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<long, ConfigStack> current = enumerator.Current;
							if (current.Value.valuesCount.SearchConfig == valuesCount.SearchConfig && current.Value.valuesCount.EnableDevice == valuesCount.EnableDevice)
							{
								componentAttribute = current.Value.valuesCount;
								break;
							}
						}
					}
					if (componentAttribute == null)
					{
						componentAttribute = valuesCount;
					}
					else
					{
						userDataLength.Remove(componentAttribute.NavigateComponent);
						componentAttribute.ExitToolbox(valuesCount);
						componentAttribute.FormatConfig(!valuesCount.RemoveXmlFile.ChangeSolution);
					}
				}
				componentAttribute.ChangePlugin = true;
				componentAttribute.AllocateActivator = true;
			}
			return componentAttribute;
		}

		internal void QuotePage(int valuesCount)
		{
			using (Dictionary<long, ConfigStack>.Enumerator enumerator = userDataLength.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, ConfigStack> current = enumerator.Current;
					if (current.Value.valuesCount.ToggleReference == valuesCount)
					{
						current.Value.valuesCount.ChangePlugin = true;
					}
				}
			}
		}

		/// <summary>
		/// Disposes every cached tile and empties the cache.
		/// </summary>
		internal void TestStream()
		{
			using (Dictionary<long, ConfigStack>.Enumerator enumerator = userDataLength.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.valuesCount.Dispose();
				}
			}
			userDataLength.Clear();
		}

		protected virtual void ClearPath(bool valuesCount)
		{
			if (!this.valuesCount)
			{
				TestStream();
				this.valuesCount = true;
			}
		}

		public void Dispose()
		{
			ClearPath(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cache entry: the tile plus the DateTime.Now.Ticks of its last store or lookup.
		/// </summary>
		private class ConfigStack
		{
			internal ComponentAttribute valuesCount;

			internal long handlerCollection;

			internal ConfigStack(ComponentAttribute valuesCount)
			{
				this.valuesCount = valuesCount;
			}

			public override string ToString()
			{
				return valuesCount.ToString();
			}
		}
	}
}
