/*
 * A line of PaneStream runs that measures itself and writes its runs to a stream, optionally
 * spreading extra width over its space runs. DeployAddin and SplitTemplate bound the range that is
 * written, and the end leaves out trailing runs that have QuoteResource set. Subclasses change how
 * runs are added and which line follows this one.
 */
using System.IO;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	class OutlineContext : PdfTextLine
	{
		protected List<PaneStream> nextLine;
		protected PaneStream manager;
		protected int idToken;

		internal OutlineContext() :
			base(null)
		{
			nextLine = new List<PaneStream>();
			manager = null;
			// An idToken of -1 means no insertion point has been recorded yet.
			idToken = -1;
		}

		/// <summary>
		/// This width covers every run, including trailing ones, each measured with false.
		/// </summary>
		internal override double DeleteNetwork
		{
			get
			{
				double w = 0.0d;

				for (int i = 0; i < nextLine.Count; i++)
				{
					w += nextLine[i].CheckEmulator(false);
				}

				return w;
			}
		}

		internal override bool NavigateEditor
		{
			get
			{
				int endIndex = SplitTemplate;
				for (int i = DeployAddin; i <= endIndex; i++)
				{
					if (nextLine[i].QuoteResource)
					{
						return true;
					}
				}

				return false;
			}
		}

		internal virtual int DeployAddin
		{
			get
			{
				return 0;
			}
		}

		internal virtual int SplitTemplate
		{
			get
			{
				// The result is the index of the last run without QuoteResource set. Example:
				// [word, space, space] gives 0, and a line of only such runs gives -1.
				int i = nextLine.Count - 1;

				while (i >= 0 && nextLine[i].QuoteResource)
				{
					i--;
				}

				return i;
			}
		}

		internal override double FreeQueue
		{
			get
			{
				int endIndex = SplitTemplate;
				while (endIndex >= 0 && nextLine[endIndex].QuoteResource)
				{
					endIndex--;
				}

				double w = 0;

				// Only the runs up to the last one without QuoteResource are summed, so trailing
				// spaces add no width.
				for (int i = 0; i <= endIndex; i++)
				{
					w += nextLine[i].CheckEmulator(false);
				}

				return w;
			}
		}

		internal virtual OutlineContext CheckEmulator()
		{
			return null;
		}

		internal virtual void ExtractSelection(PaneStream ws)
		{
			nextLine.Add(ws);
		}

		internal override void CopyImage(Stream libraryLocation, byte[] information, byte[] activeDevice, double category)
		{
			double padding = 0;

			int startIndex = DeployAddin;
			int endIndex = SplitTemplate;

			// A positive category is a target width for justification. Example: a target of 300,
			// content of 270 and 3 space runs give a padding of 10 after each space. The category
			// is then cleared so the runs draw at natural width. With no space runs, the target is
			// passed on to each run unchanged.
			if (category > 0)
			{
				int spaceCount = 0;
				double contentWidth = 0.0d;

				for (int i = startIndex; i <= endIndex; i++)
				{
					if (nextLine[i].UncheckNetwork != BuilderInfo.nextLine)
					{
						if (nextLine[i].QuoteResource)
						{
							spaceCount++;
						}

						contentWidth += nextLine[i].CheckEmulator(true);
					}
				}

				if (spaceCount > 0)
				{
					padding = (category - contentWidth) / spaceCount;
					category = 0;
				}
			}

			double width = 0;

			for (int i = startIndex; i <= endIndex; i++)
			{
				if (nextLine[i].UncheckNetwork != BuilderInfo.nextLine)
				{
					bool ret = nextLine[i].DeployAddin(libraryLocation, information, activeDevice, category);
					width += nextLine[i].CheckEmulator(true);

					if (nextLine[i].QuoteResource)
					{
						if (padding > 0)
						{
							OptionsAttribute.AddStore(libraryLocation, padding, 0);
							width += padding;
						}
					}
				}
			}

			// The pen moves back by the total width written, which returns the position to the
			// start of the line.
			OptionsAttribute.AddStore(libraryLocation, -width, 0);
		}
	}
}
