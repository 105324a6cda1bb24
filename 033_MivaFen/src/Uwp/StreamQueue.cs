/*
 * A line that keeps TreeLine.activeCategory runs in arrival order. Each run of another kind is
 * inserted in front of the previous one in its contiguous group, so such groups come out reversed.
 */
using System.Text;

namespace MivaFen.Uwp
{
	class StreamQueue : OutlineContext
	{
		internal StreamQueue()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				for (int i = 0; i < nextLine.Count; i++)
				{
					sb.Append(nextLine[i].OrderPage);
				}

				return sb.ToString();
			}
		}

		internal override bool JoinToolbox
		{
			get
			{
				if (nextLine.Count > 0)
				{
					// The line counts as ended by a break when its last run is of kind
					// BuilderInfo.nextLine.
					return nextLine[nextLine.Count - 1].UncheckNetwork == BuilderInfo.nextLine;
				}

				return false;
			}
		}

		internal override OutlineContext CheckEmulator()
		{
			return new StreamQueue();
		}

		internal override void ExtractSelection(PaneStream ws)
		{
			if (ws.BatchBuildComponent == TreeLine.activeCategory)
			{
				nextLine.Add(ws);
			}
			else if (manager == null || manager.BatchBuildComponent == TreeLine.activeCategory)
			{
				nextLine.Add(ws);
				// The group start is recorded so later runs of the same group can be inserted
				// before it.
				idToken = nextLine.Count - 1;
			}
			else
			{
				// Example: A (activeCategory), x, y, z gives [A, x], then [A, y, x], then [A, z,
				// y, x].
				nextLine.Insert(idToken, ws);
			}

			manager = ws;
		}
	}
}
