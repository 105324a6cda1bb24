/*
 * Right-to-left text line that stores its segments largely in reverse order of arrival, so Text
 * reads them back from the last index to the first. A right-to-left segment always goes to index
 * 0. A left-to-right segment starts a run at index 0 and is followed by later left-to-right
 * segments at increasing positions, so each run keeps its own order. The boundary members skip
 * whitespace from both ends when measuring.
 */
using System.Linq;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics;

	internal class MenuStream : SolutionList
	{
		internal MenuStream()
		{

		}

		public override string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				for (int x = mAllTextSegments.Count - 1; x >= 0; x--)
				{
					sb.Append(mAllTextSegments[x].DetachQueue);
				}

				return sb.ToString();
			}
		}

		internal override bool FindClient
		{
			get
			{
				// Checks only the segment stored at index 0; an empty line reports false.
				if (mAllTextSegments.Count > 0)
				{
					return mAllTextSegments[0].FindReference == BuilderSerializer.LineBreak;
				}
				else
				{
					return false;
				}
			}
		}

		internal override int CheckActivator
		{
			get
			{
				int x = 0;

				// Counts the whitespace segments at the front, which gives the index of the first
				// word; when every segment is whitespace it equals Count.
				while (x < mAllTextSegments.Count && mAllTextSegments[x].BatchBuildAction)
				{
					x++;
				}

				return x;
			}
		}
		internal override int ReduceMenu
		{
			get
			{
				int x = mAllTextSegments.Count - 1;

				// Index of the last segment that is not whitespace, or -1 when there is none.
				while (x >= 0 && mAllTextSegments[x].BatchBuildAction)
				{
					x--;
				}

				return x;
			}
		}

		internal override SolutionList EnableForm()
		{
			return new MenuStream();
		}

		internal override double LoadDialog
		{
			get
			{
				double x = 0;
				int y = ReduceMenu;

				// Sums widths from the first word to the last word, so whitespace at both ends is
				// excluded; an all-whitespace line gives Count..-1, the loop never runs, and the
				// width is 0.
				for (int z = CheckActivator; z <= y; z++)
				{
					x = x + mAllTextSegments[z].EnableForm(false);
				}

				return x;
			}
		}

		internal override void NavigateNode(MenuElement pStrElem)
		{
			if (pStrElem.ResolveReference == PdfTextDirection.RightToLeft)
			{
				mAllTextSegments.Insert(0, pStrElem);
			}
			else
			{
				// A left-to-right segment that follows nothing or follows a right-to-left segment
				// opens a new run at the front. Adding R1, R2, L1, L2 gives [R1], then [R2, R1],
				// then [L1, R2, R1], then [L1, L2, R2, R1].
				if (mLastAddedItem == null || mLastAddedItem.ResolveReference == PdfTextDirection.RightToLeft)
				{
					mAllTextSegments.Insert(0, pStrElem);
					mInsertItemAt = 1;
				}
				else
				{
					mAllTextSegments.Insert(mInsertItemAt, pStrElem);
					mInsertItemAt++;
				}
			}

			// Remembered so the next left-to-right segment knows whether it continues a run.
			mLastAddedItem = pStrElem;

		}




	}
}
