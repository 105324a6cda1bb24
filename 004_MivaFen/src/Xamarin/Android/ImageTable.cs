/*
 * Holds one laid-out line of formatted blocks belonging to a paragraph. Blocks are appended
 * through TestAction, and PrintTreeNode and FindDisk reshape the collection in place. The
 * aggregate getters and SortClient then measure whatever the collection holds at that moment.
 * SortClient also reads the paragraph stored in CleanMethod and the UncheckPane flag, so both must
 * be set before it runs.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using PdfFormattedBlock = MivaFen.Graphics.FormattedContent.PdfFormattedBlock;
using PdfFormattedBlockCollection = MivaFen.Graphics.FormattedContent.PdfFormattedBlockCollection;
using PdfFormattedParagraph = MivaFen.Graphics.FormattedContent.PdfFormattedParagraph;
using PdfFormattedTextBlock = MivaFen.Graphics.FormattedContent.PdfFormattedTextBlock;
using PdfStringHorizontalAlign = MivaFen.Graphics.PdfStringHorizontalAlign;

namespace MivaFen.Xamarin.Android
{
	internal class ImageTable
	{
		/// <summary>
		/// Ordered blocks of the line, created in the constructor; every getter and method below
		/// reads or edits this one list.
		/// </summary>
		protected PdfFormattedBlockCollection versionCache;
		#region -- Properties --

		internal PdfFormattedBlockCollection RebuildIcon
		{
			get { return versionCache; }
		}

		/// <summary>
		/// Largest FindDisk value over all blocks; an empty line gives 0, and since the start value
		/// is 0, negative values never win.
		/// </summary>
		internal double DisconnectCommand
		{
			get
			{
				double width = 0;

				for (int i = 0; i < versionCache.Count; i++)
				{
					width = Math.Max(width, versionCache[i].FindDisk);
				}

				return width;
			}
		}

		/// <summary>
		/// Same maximum over OpenPackage values, also 0 for an empty line.
		/// </summary>
		internal double RemoveServer
		{
			get
			{
				double width = 0;

				for (int i = 0; i < versionCache.Count; i++)
				{
					width = Math.Max(width, versionCache[i].OpenPackage);
				}

				return width;
			}
		}

		/// <summary>
		/// Sum of each block's RebuildIcon; SortClient uses it as the line's occupied width when
		/// centring or right-aligning.
		/// </summary>
		internal double CloneDomain
		{
			get
			{
				double width = 0;

				for (int i = 0; i < versionCache.Count; i++)
				{
					width += versionCache[i].RebuildIcon;
				}

				return width;
			}
		}

		internal bool SplitXmlFile
		{
			get { return primaryFlag; }
			set { primaryFlag = value; }
		}

		internal bool UncheckPane
		{
			get { return isFirstLine; }
			set { isFirstLine = value; }
		}

		internal bool SortResource
		{
			get { return secondaryFlag; }
			set { secondaryFlag = value; }
		}

		internal PdfFormattedParagraph CleanMethod
		{
			get { return paragraph; }
			set { paragraph = value; }
		}

		internal double ReduceIcon
		{
			get { return primaryValue; }
			set { primaryValue = value; }
		}

		internal double ViewLine
		{
			get { return secondaryValue; }
			set { secondaryValue = value; }
		}
		#endregion // Properties
		#region -- Methods --

		internal ImageTable()
		{
			versionCache = new PdfFormattedBlockCollection();
			containerPosition = -1;
			lineDisposed = null;
		}

		internal virtual PdfFormattedBlockCollection PrintImage()
		{
			return versionCache;
		}

		/// <summary>
		/// Usable width is availableWidth minus both indents and, when UncheckPane is false, the
		/// bullet width; the offset starts at left indent plus that bullet width. Example with
		/// UncheckPane false: available 500, indents 20 and 10, bullet 15, first-line indent -10,
		/// centred, content 255. Width is 455, offset 35+10=45, plus (455-255)/2=100, giving 145.
		/// </summary>
		internal static double SortClient(ImageTable line, double availableWidth)
		{
			// CleanMethod must be set, or these reads throw.
			double bulletW = line.CleanMethod.Bullet != null && !line.UncheckPane ? line.CleanMethod.Bullet.RebuildIcon : 0;
			double width = availableWidth - line.CleanMethod.LeftIndentation - line.CleanMethod.RightIndentation - bulletW;
			double horizontalOffset = line.CleanMethod.LeftIndentation + bulletW;

			// A non-negative first-line indent shifts only the line flagged by UncheckPane.
			if (line.UncheckPane)
			{
				if (line.CleanMethod.FirstLineIndent >= 0)
				{
					horizontalOffset += line.CleanMethod.FirstLineIndent;
				}
			}

			// A negative first-line indent shifts every other line right by its size, producing a
			// hanging indent.
			if (!line.UncheckPane)
			{
				if (line.CleanMethod.FirstLineIndent < 0)
				{
					horizontalOffset -= line.CleanMethod.FirstLineIndent;
				}
			}

			if (line.CleanMethod.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				horizontalOffset += (width - line.CloneDomain) / 2;
			}
			else if (line.CleanMethod.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				// Places the content end at the right indent; content wider than width moves the
				// start left of the indent-based start.
				horizontalOffset = horizontalOffset + width - line.CloneDomain;
			}
			return horizontalOffset;
		}

		internal virtual void TestAction(PdfFormattedBlock block)
		{
			this.versionCache.Add(block);
		}

		/// <summary>
		/// When block i accepts block j through CloneDomain, j is folded into i and removed, and i
		/// stays put so later blocks can join as well; otherwise i advances. Example: A, B, C,
		/// where A accepts both, become one block A. Collections of zero or one block exit at once.
		/// </summary>
		internal void PrintTreeNode()
		{
			int i = 0;
			int j = 1;

			for (; ; )
			{
				if (j >= versionCache.Count)
					break;

				if (versionCache[i].CloneDomain(versionCache[j]))
				{
					versionCache[i].SplitXmlFile(versionCache[j]);
					versionCache.RemoveAt(j);
				}
				else
				{
					i++;
					j = i + 1;
				}
			}
		}

		/// <summary>
		/// Walks from the end, passing space, CR, LF and tab to ReducePackage on each text block.
		/// Text blocks left empty are removed unless they sit at index 0, non-text blocks are
		/// passed over, and the first non-empty text block stops the walk.
		/// </summary>
		internal virtual void FindDisk()
		{
			for (int i = versionCache.Count - 1; i >= 0; --i)
			{
				PdfFormattedTextBlock tb = versionCache[i] as PdfFormattedTextBlock;

				if (tb != null)
				{
					tb.ReducePackage(new[] { ' ', '\r', '\n', '\t' });
					if (tb.Text == "")
					{
						if (i > 0)
						{
							versionCache.RemoveAt(i);
						}
					}
					else
					{
						break;
					}

				}
			}
		}
		/// <summary>
		/// Factory for a fresh empty line; derived types can override it to return their own kind.
		/// </summary>
		internal virtual ImageTable OpenPackage()
		{
			return new ImageTable();
		}
		#endregion // Methods

		#region -- Private --

		private bool primaryFlag;
		private bool isFirstLine;
		private bool secondaryFlag;
		private PdfFormattedParagraph paragraph;
		private double primaryValue;
		private double secondaryValue;
		#endregion // Private

		#region -- Protected -

		#region -- Fields --

		protected int containerPosition;
		protected PdfFormattedTextBlock lineDisposed;
		#endregion // Fields

		#endregion // Protected
	}
}
