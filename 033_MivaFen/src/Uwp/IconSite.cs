/*
 * Holds an ordered list of DatabaseSet segments and a text direction, and lets them be trimmed,
 * measured, broken into lines and written to a stream. FindMenu walks the segments through a
 * SegmentReader (forward for LeftToRight, reversed otherwise) and fills DomainInfo lines against
 * options.Width. ShowBuilder and SearchToolbox write every segment as a single DomainInfo line,
 * and SearchToolbox first emits state taken from the first segment and calls ExtractPath
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class IconSite : StreamSettings
	{
		#region Fields

		private List<DatabaseSet> segments;

		#endregion

		#region Constructors

		/// <summary>
		/// The list is kept by reference, so FormatAssembly and the trimming methods also change
		/// the caller's list.
		/// </summary>
		internal IconSite(List<DatabaseSet> segments, PdfTextDirection direction)
			: base("", null)
		{
			this.segments = segments;
			// lineSet is inherited and decides which line type and segment reader FindMenu uses.
			this.lineSet = direction;
		}

		#endregion

		#region Properties

		internal List<DatabaseSet> ResolveDeployment
		{
			get
			{
				return this.segments;
			}
		}


		#endregion

		#region Methods

		internal override void FormatAssembly(DatabaseSet segment)
		{
			this.segments.Add(segment);
		}

		/// <summary>
		/// Drops segments from the front while their RebuildIcon is the default value or
		/// colorInitialized, and stops at the first segment with any other value; an empty list
		/// stays empty.
		/// </summary>
		internal override void OrderQueue(char[] separators)
		{
			while (this.segments.Count > 0)
			{
				if ((this.segments[0].RebuildIcon != default(OptionsEditor)) && (this.segments[0].RebuildIcon != OptionsEditor.colorInitialized))
				{
					break;
				}

				this.segments.RemoveAt(0);
			}
		}

		/// <summary>
		/// Does the same as OrderQueue, but works back from the end of the list.
		/// </summary>
		internal override void EditAction(char[] separators)
		{
			while (this.segments.Count > 0)
			{
				if ((this.segments[this.segments.Count-1].RebuildIcon != default(OptionsEditor)) && (this.segments[this.segments.Count - 1].RebuildIcon != OptionsEditor.colorInitialized))
				{
					break;
				}

				this.segments.RemoveAt(this.segments.Count - 1);
			}
		}

		/// <summary>
		/// Sums each segment's SearchToolbox(includeSpacing), so an empty list gives 0.
		/// </summary>
		internal override double IncreaseServer(double[] widths, bool includeSpacing)
		{
			double totalWidth = 0d;

			for (int i = 0; i < this.segments.Count; i++)
			{
				totalWidth += this.segments[i].SearchToolbox(includeSpacing);
			}

			return totalWidth;
		}

		internal override PdfTextLineCollection FindMenu(PdfStringLayoutOptions options)
		{
			// Result
			List<PdfTextLine> lines = new List<PdfTextLine>();

			// Create first line and segment reader
			DomainInfo currentLine = null;
			SegmentReader reader = null;
			if (this.lineSet == PdfTextDirection.LeftToRight)
			{
				currentLine = new ResourceEventArgs();
				reader = new ForwardSegmentReader(this.segments);
			}
			else
			{
				currentLine = new TreeNodeSet();
				reader = new ReverseSegmentReader(this.segments);
			}

			lines.Add(currentLine);

			// Parsing segment
			double remainingWidth = options.Width;
			bool lineStart = true;
			DatabaseSet segment = null;
			while ((segment = reader.Next()) != null)
			{
				double segmentWidth = segment.SearchToolbox(true);

				// A segment with ResolveDeployment set joins the current line whatever width is
				// left, so remainingWidth may go negative; if its RebuildIcon is colorInitialized,
				// it then closes the line and a fresh one is started.
				if (segment.ResolveDeployment)
				{
					lineStart = false;
					currentLine.CloneVector(segment);
					remainingWidth -= segmentWidth;

					if (segment.RebuildIcon == OptionsEditor.colorInitialized)
					{
						currentLine = (DomainInfo)currentLine.SearchToolbox();
						lines.Add(currentLine);
						remainingWidth = options.Width;
						lineStart = true;
					}
				}
				else
				{
					// Wraps only when the segment does not fit and the line already holds
					// something, so an oversize segment at a line start stays on that line. For
					// example, with width 100, a segment of 60 leaves 40, so a following segment
					// of 50 moves to a new line and leaves 50.
					if (segmentWidth > remainingWidth)
					{
						if (!lineStart)
						{
							currentLine = (DomainInfo)currentLine.SearchToolbox();
							lines.Add(currentLine);
							remainingWidth = options.Width;
						}
					}

					currentLine.CloneVector(segment);
					remainingWidth -= segmentWidth;
					lineStart = false;
				}
			}

			return new PdfTextLineCollection(lines);
		}

		internal override bool ShowBuilder(Stream stream, byte[] startData, byte[] endData, double offset)
		{
			// Create line holding all segments
			DomainInfo line = new DomainInfo();
			for (int i = 0; i < this.segments.Count; i++)
			{
				line.CloneVector(this.segments[i]);
			}

			line.ShowBuilder(stream, startData, endData, offset);
			return false;
		}

		/// <summary>
		/// Spacing, scaling and size come from segments[0] only, so the list must not be empty when
		/// this is called.
		/// </summary>
		internal override void SearchToolbox(Stream stream, byte[] startData, byte[] endData, string fontName, PdfTextRenderingMode renderingMode, double x, double[] widths, double y, double rise)
		{
			ReferenceSettings.ReduceCondition(stream, (int)renderingMode, this.segments[0].ConnectView.CharacterSpacing, this.segments[0].ConnectView.HorizontalScaling, x, y, rise);

			ReferenceSettings.AllocateActivator(stream, fontName, this.segments[0].ConnectView.Size);

			this.ShowBuilder(stream, startData, endData, 0d);

			ReferenceSettings.ExtractPath(stream);
		}

		#endregion

		#region Private classes

		private class SegmentReader
		{
			#region Fields

			protected List<DatabaseSet> segments;
			protected int position;

			#endregion

			#region Constructors



			internal SegmentReader(List<DatabaseSet> segments)
			{
				this.segments = segments;
				this.position = 0;
			}

			#endregion

			#region Methods

			internal virtual DatabaseSet Next()
			{
				DatabaseSet segment = null;
				if (this.position < segments.Count)
				{
					segment = this.segments[this.position++];
				}

				return segment;
			}

			#endregion
		}

		private class ForwardSegmentReader : SegmentReader
		{
			#region Constructors

			internal ForwardSegmentReader(List<DatabaseSet> segments)
				: base(segments)
			{
			}

			#endregion
		}

		private class ReverseSegmentReader : SegmentReader
		{
			#region Constructors

			internal ReverseSegmentReader(List<DatabaseSet> segments)
				: base(segments)
			{
				// Works on a copy, so reversing leaves the caller's list in its original order.
				this.segments = new List<DatabaseSet>();
				this.segments.AddRange(segments);
				this.segments.Reverse();

				for (int i = 0; i < this.segments.Count; i++)
				{
					// Runs of consecutive segments whose BuildAspect is the default are flipped
					// back after the whole-list reverse, so they keep their original order. For
					// example, A,B,C,D with B and C default reverses to D,C,B,A and then becomes
					// D,B,C,A.
					if (this.segments[i].BuildAspect == default(OrderManager))
					{
						int end = i + 1;
						while ((end < this.segments.Count) && (this.segments[end].BuildAspect == default(OrderManager)))
						{
							end++;
						}

						int count = end - i;
						if (count > 1)
						{
							this.segments.Reverse(i, count);
						}

						// Moves i to the run's last index, so the loop's increment resumes just
						// after the run.
						i = i + count - 1;
					}
				}
			}

			#endregion
		}

		#endregion
	}
}
