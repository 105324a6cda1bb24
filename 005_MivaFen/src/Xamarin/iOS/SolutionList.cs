/*
 * Base text line that keeps segments in the order they are added and writes them to a stream.
 * Content runs from CheckActivator (0 here; MenuStream skips leading whitespace) to ReduceMenu,
 * the last segment that is not whitespace. OpenAddin writes the segments in that range, stretches
 * whitespace to justify when extra spacing is given, and finally moves back by everything it
 * advanced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Xamarin.iOS
{
	using MivaFen.Graphics.Text;
	using MivaFen.Graphics;
	using System.IO;

	internal class SolutionList : PdfTextLine
	{
		protected List<MenuElement> mAllTextSegments;
		protected MenuElement mLastAddedItem;
		protected int mInsertItemAt;

		internal SolutionList()
			: base(null)
		{
			mAllTextSegments = new List<MenuElement>();

			mLastAddedItem = null;
			// Stays -1 until MenuStream sets it on its first left-to-right insertion.
			mInsertItemAt = -1;

		}
		internal override double DisposeDialog
		{
			get
			{
				// Full width of every segment, whitespace at both ends included.
				double x = 0;
				int y = 0;

				while (y < mAllTextSegments.Count)
				{
					x = x + mAllTextSegments[y].EnableForm(false);
					y++;
				}

				return x;
			}
		}

		internal override bool BatchBuildAction
		{
			get
			{
				// True when a space or line break lies between the first and last content
				// segments, which is what makes justification possible.
				int y = ReduceMenu;

				for (int z = CheckActivator; z <= y; z++)
				{
					if (mAllTextSegments[z].BatchBuildAction)
					{
						return true;
					}
				}

				return false;
			}
		}

		internal virtual int CheckActivator
		{
			get
			{
				return 0;
			}
		}
		internal virtual int ReduceMenu
		{
			get
			{
				int x = mAllTextSegments.Count - 1;

				while (x >= 0 && mAllTextSegments[x].BatchBuildAction)
				{
					x--;
				}

				return x;
			}
		}

		internal override double LoadDialog
		{
			get
			{
				int x = ReduceMenu;

				while (x >= 0 && mAllTextSegments[x].BatchBuildAction)
				{
					x--;
				}


				double result = 0;

				// Sums from index 0 through the last content segment, so any leading whitespace
				// counts and trailing whitespace does not.
				for (int y = 0; y <= x; y++)
				{
					result = result + mAllTextSegments[y].EnableForm(false);
				}

				return result;
			}
		}

		internal virtual SolutionList EnableForm()
		{
			return null;
		}

		internal virtual void NavigateNode(MenuElement pStrElem)
		{
			mAllTextSegments.Add(pStrElem);
		}

		internal override void OpenAddin(Stream stream, byte[] fontIndex, byte[] pGlyphIds, double pExtraSpacing)
		{
			double w = 0;

			int min = CheckActivator;
			int max = ReduceMenu;

			if (pExtraSpacing > 0)
			{
				int c = 0;
                double wo = 0;

                for (int i = min; i <= max; i++)
                {
                    // Line breaks are skipped both when counting and when writing; c counts spaces
                    // and wo sums the widths of every written segment.
                    if (mAllTextSegments[i].FindReference != BuilderSerializer.LineBreak)
                    {
                        if (mAllTextSegments[i].BatchBuildAction)
                        {
                            c++;
                        }

                        wo = wo + mAllTextSegments[i].EnableForm(true);
                    }
                }

                //we have to distribute some space to the white spaces.

				if (c > 0)
				{
					// Each space gets an equal share of the width still missing. A target of 200
					// with content of 170 and 3 spaces gives w = 10. Setting pExtraSpacing to 0
					// then makes each segment use its plain encoding; with no spaces, c = 0 and
					// the extra spacing goes to every segment unchanged.
					w = (pExtraSpacing - wo) / c;

					pExtraSpacing = 0;
				}
			}

			double xtotal = 0;

			for (int i = min; i <= max; i++)
			{
				if (mAllTextSegments[i].FindReference != BuilderSerializer.LineBreak)
				{
					mAllTextSegments[i].CheckActivator(stream, fontIndex, pGlyphIds, pExtraSpacing);

					xtotal = xtotal + mAllTextSegments[i].EnableForm(true);

					if (mAllTextSegments[i].BatchBuildAction)
					{
						if (w > 0)
						{
							// Gaps are passed to SymbolManager.ReplaceFile only when w is
							// positive, and each gap is added to xtotal.
							SymbolManager.ReplaceFile(stream, w, 0);
							xtotal = xtotal + w;
						}
					}
				}
			}

			// Undoes every advance, inserted gaps included, by passing the negated total.
			SymbolManager.ReplaceFile(stream, -xtotal, 0);
		}

	}
}
