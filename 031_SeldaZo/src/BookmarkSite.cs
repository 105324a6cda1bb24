/*
 * Keeps an ordered list of ServerStack points and removes points that land on the point before
 * them. PublishPartition is used both to test for such a repeat and to store each point's distance
 * to the next. RegisterTemplate and UnregisterPane append to or overwrite the tail, and
 * DisposeMemory tidies the tail once points stop arriving.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal class BookmarkSite
	{
		internal List<ServerStack> uriInitialized;

		internal BookmarkSite()
		{
			this.uriInitialized = new List<ServerStack>();
		}

		/// <summary>
		/// The repeat test checks the current last pair, not the new point, so a repeated point is
		/// only dropped on the next call or in DisposeMemory.
		/// </summary>
		internal void RegisterTemplate(ServerStack uriInitialized)
		{
			int c = this.uriInitialized.Count;

			if (c > 1)
			{
				if (!this.uriInitialized[c - 2].PublishPartition(this.uriInitialized[c - 1]))
				{
					this.uriInitialized.RemoveAt(c - 1);
				}
			}

			this.uriInitialized.Add(uriInitialized);
		}

		internal void UnregisterPane(ServerStack uriInitialized)
		{
			if (this.uriInitialized.Count > 0)
			{
				this.uriInitialized[this.uriInitialized.Count - 1] = uriInitialized;
				return;
			}

			this.uriInitialized.Add(uriInitialized);
		}

		internal void DisposeMemory(bool uriInitialized)
		{
			int c = this.uriInitialized.Count;

			while (c > 1)
			{
				if (this.uriInitialized[c - 2].PublishPartition(this.uriInitialized[c - 1]))
				{
					break;
				}

				ServerStack sd = this.uriInitialized[c - 1];
				this.uriInitialized.RemoveAt(c - 1);
				c = this.uriInitialized.Count;
				// Of two coincident points, the later one survives, placed in the earlier one's
				// slot.
				this.uriInitialized[c - 1] = sd;
			}

			// With the flag set, trailing points equal to the first point are removed, and the
			// remaining last point keeps its distance to the first.
			if (uriInitialized)
			{
				while (c > 1)
				{
					if (this.uriInitialized[c - 1].PublishPartition(this.uriInitialized[0]))
					{
						break;
					}

					this.uriInitialized.RemoveAt(c - 1);
					c = this.uriInitialized.Count;
				}
			}
		}
	}
}
