/*
 * Keeps the most recently used PackageStack for each PdfPage, stamping each entry with
 * DateTime.Now.Ticks on every store or lookup. When an insert pushes the count past the capacity,
 * which starts at 32, the single oldest entry is dropped.
 */
using System;
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.View.Win
{
	internal class PackageOptions
	{
		private int valuesCount;

		private Dictionary<PdfPage, NodeType> handlerCollection;

		internal int DisposePackage
		{
			get
			{
				return valuesCount;
			}
			set
			{
				valuesCount = value;
			}
		}

		internal PackageOptions()
		{
			valuesCount = 32;
			handlerCollection = new Dictionary<PdfPage, NodeType>();
		}

		/// <summary>
		/// Updating an existing page only replaces its stack and timestamp. A new page may evict
		/// one entry, and because entries are added one at a time, that keeps the count at the
		/// capacity.
		/// </summary>
		internal void ClearPath(PdfPage valuesCount, PackageStack handlerCollection)
		{
			if (this.handlerCollection.ContainsKey(valuesCount))
			{
				NodeType nodeType = this.handlerCollection[valuesCount];
				nodeType.valuesCount = handlerCollection;
				nodeType.handlerCollection = DateTime.Now.Ticks;
			}
			else
			{
				NodeType value = new NodeType(handlerCollection)
				{
					handlerCollection = DateTime.Now.Ticks
				};
				this.handlerCollection[valuesCount] = value;
				if (this.handlerCollection.Count > this.valuesCount)
				{
					long oldestTicks = long.MaxValue;
					PdfPage oldestPage = null;
					foreach (KeyValuePair<PdfPage, NodeType> entry in this.handlerCollection)
					{
						if (entry.Value.handlerCollection < oldestTicks)
						{
							oldestTicks = entry.Value.handlerCollection;
							oldestPage = entry.Key;
						}
					}
					if (oldestPage != null)
					{
						this.handlerCollection.Remove(oldestPage);
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the page is not cached; a hit also refreshes the page's timestamp.
		/// </summary>
		internal PackageStack CloseProject(PdfPage valuesCount)
		{
			PackageStack result = null;
			if (handlerCollection.ContainsKey(valuesCount))
			{
				NodeType nodeType = handlerCollection[valuesCount];
				nodeType.handlerCollection = DateTime.Now.Ticks;
				result = nodeType.valuesCount;
			}
			return result;
		}

		internal void FormatNetwork(PdfPage valuesCount)
		{
			if (handlerCollection.ContainsKey(valuesCount))
			{
				handlerCollection.Remove(valuesCount);
			}
		}

		/// <summary>
		/// Empties each cached stack's render lists and text before clearing the map.
		/// </summary>
		internal void AttachStream()
		{
			using (Dictionary<PdfPage, NodeType>.Enumerator enumerator = handlerCollection.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<PdfPage, NodeType> current = enumerator.Current;
					current.Value.valuesCount.FormatNetwork.Clear();
					current.Value.valuesCount.AttachStream = null;
				}
			}
			handlerCollection.Clear();
		}

		private class NodeType
		{
			internal PackageStack valuesCount;

			internal long handlerCollection;

			internal NodeType(PackageStack valuesCount)
			{
				this.valuesCount = valuesCount;
			}
		}
	}
}
