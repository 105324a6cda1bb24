/*
 * Lays out and writes text for PDF content streams, using one of two approaches chosen per string.
 * DatabaseEventArgs.CreateKeeper picks a plain-string FormStream or a segmented ConnectionInfo. In
 * the segmented case, a SolutionStack splits the code points into directional ranges and builds
 * one glyph column per range. Its FindContext turns those columns into StreamFactory segments,
 * each tagged with a direction. ConnectionInfo sums segment widths, breaks segments into
 * width-limited lines and writes them through EmulatorToken lines, which call each segment's
 * RemoveFunction to emit glyph strings and position moves. FormStream measures, splits and writes
 * whole strings through font methods, and OutlineCollection wraps one such line.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;


namespace MivaFen.Mono
{
	/// <summary>
	/// Base type whose virtual members do nothing, return 0 or return null; the two subclasses
	/// below supply the real behaviour.
	/// </summary>
	internal class DatabaseEventArgs
	{
		/// <summary>
		/// Starts as LeftToRight in the constructor; ConnectionInfo overwrites it with the
		/// direction passed to it.
		/// </summary>
		protected PdfTextDirection direction;
		protected string text;
		protected PdfFont font;

		protected DatabaseEventArgs(string text, PdfFont font)
		{
			this.text = text;
			this.font = font;
			direction = PdfTextDirection.LeftToRight;
		}


		internal PdfTextDirection TextDirection
		{
			get { return direction; }
			set { direction = value; }
		}

		internal string Text
		{
			get { return text; }
		}

		internal PdfFont Font
		{
			get { return font; }
		}

		internal virtual void ProcessText(char[] charsToTrim)
		{

		}

		internal virtual void ProcessVisual(char[] charsToTrim)
		{

		}

		internal virtual void AppendSegment(OptionsResolver paragraph)
		{

		}

		/// <summary>
		/// Passes no per-character spacing and asks for the visual width.
		/// </summary>
		internal double MeasureText()
		{
			return MeasureText(null, true);
		}

		internal virtual double MeasureText(double[] charSpacing, bool measureVisualText)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection SplitIntoLines(PdfStringLayoutOptions layoutOptions)
		{
			return null;
		}

		internal virtual PdfTextLine ToTextLine()
		{

			return null;
		}

		internal virtual bool WriteContent(Stream stream, byte[] normalTextMatrix, byte[] reverseTextMatrix, double lineLength)
		{

			return false;
		}

		internal virtual void WriteContent(Stream content, byte[] twoStates, byte[] epsilonMatrix, string actualText, PdfTextRenderingMode defaultTextRenderingMode, double characterSpacing, double[] charSpacing, double horizontalScaling, double actualTextWidth)
		{
		}

		/// <summary>
		/// Throws when font is null; text is not checked here. When OpenIcon accepts the text and
		/// font, only the segment list from a temporary SolutionStack is kept, wrapped in a
		/// ConnectionInfo with the same direction. Otherwise the string stays whole in a
		/// FormStream.
		/// </summary>
		internal static DatabaseEventArgs CreateKeeper(string text, PdfFont font, PdfTextDirection direction)
		{
			if (font == null)
			{
				throw new ArgumentNullException(EmulatorEventArgs.EditComponent(81518));
			}

			if (OptionsResolver.OpenIcon(text, font))
			{
				return new ConnectionInfo(new SolutionStack(text, font, direction).FindContext(), direction);
			}
			else
			{
				return new FormStream(text, font);
			}


		}

	}

	/// <summary>
	/// Segmented text: the base receives an empty string and a null font, so Text is empty and Font
	/// is null for this variant; all measuring and writing goes through the segments.
	/// </summary>
	internal class ConnectionInfo : DatabaseEventArgs
	{
		private List<OptionsResolver> list;

		/// <summary>
		/// Keeps the caller's list itself rather than a copy, so AppendSegment and the trimming
		/// methods change that list.
		/// </summary>
		internal ConnectionInfo(List<OptionsResolver> segments, PdfTextDirection direction): base("", null)
		{
			list = segments;
			this.direction = direction;
		}

		internal List<OptionsResolver> Segments
		{
			get { return list; }
		}

		internal override void AppendSegment(OptionsResolver paragraph)
		{
			list.Add(paragraph);
		}

		/// <summary>
		/// Ignores charsToTrim. Drops leading segments whose IncreaseCommand is the default or
		/// generatorHandle, stopping at the first segment with any other value or when the list is
		/// empty.
		/// </summary>
		internal override void ProcessText(char[] charsToTrim)
		{
			while (list.Count > 0)
			{
				if (list[0].IncreaseCommand == default(MemoryProvider) || list[0].IncreaseCommand == MemoryProvider.generatorHandle)
				{
					list.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// Mirror of ProcessText, working from the end of the list.
		/// </summary>
		internal override void ProcessVisual(char[] charsToTrim)
		{
			while (list.Count > 0)
			{
				if (list[list.Count - 1].IncreaseCommand == default(MemoryProvider) || list[list.Count - 1].IncreaseCommand == MemoryProvider.generatorHandle)
				{
					list.RemoveAt(list.Count - 1);
				}
				else
				{
					break;
				}
			}
		}


		/// <summary>
		/// Sums each segment's LoadPath; charSpacing is ignored, and an empty list gives 0.
		/// </summary>
		internal override double MeasureText(double[] charSpacing, bool measureVisualText)
		{
			double retVal = 0;
			int i = 0;
			while (i < list.Count)
			{
				retVal += list[i].LoadPath(measureVisualText);
				i++;
			}
			return retVal;
		}

		/// <summary>
		/// Greedy line breaking over the segments, in display order for the current direction.
		/// </summary>
		internal override PdfTextLineCollection SplitIntoLines(PdfStringLayoutOptions layoutOptions)
		{
			List<PdfTextLine> lines = new List<PdfTextLine>();

			EmulatorToken line = null;

			DatabaseFactory segments = null;

			// LeftToRight walks the list forward; otherwise ComponentList supplies the reversed
			// order, with runs of left-to-right segments kept in their own order.
			if (direction == PdfTextDirection.LeftToRight)
			{
				line = new XmlFileToken();
				segments = new ContextType(list);
			}
			else
			{
				line = new ProjectStack();
				segments = new ComponentList(list);
			}

			// The first line is added before the loop, so the result holds at least one line even
			// for an empty list.
			lines.Add(line);
			
			
			// lineWidth is the width still free on the current line.
			double lineWidth = layoutOptions.Width;

			// Stays true while the current line holds nothing, so the first segment on a line is
			// placed even when it is wider than the whole width.
			bool tokenEmpty = true;

			OptionsResolver item = null;



			while ((item = segments.Current()) != null)
			{
				double segmentLength = item.LoadPath(true);
				
				// ToggleAspect segments are always put on the current line, even if they overflow
				// it. One whose IncreaseCommand is generatorHandle then closes the line and starts
				// a fresh, empty one.
				if (item.ToggleAspect)
				{
					tokenEmpty = false;
					line.Send(item);
					lineWidth -= segmentLength;
					if (item.IncreaseCommand == MemoryProvider.generatorHandle)
					{
						// The next line comes from the current line's CreateComponent, which
						// returns null on the base EmulatorToken.
						line = line.CreateComponent();
						lines.Add(line);
						lineWidth = layoutOptions.Width;
						tokenEmpty = true;
					}
				}
				else
				{
					// Example: width 100 with 70 already used leaves 30, so a 40-wide segment
					// starts a new line and leaves 60 free there.
					if (segmentLength > lineWidth && !tokenEmpty)
					{
						line = line.CreateComponent();
						lines.Add(line);
						lineWidth = layoutOptions.Width;
					}
					
					line.Send(item);
					lineWidth -= segmentLength;
					tokenEmpty = false;
					
				}

			}

			return new PdfTextLineCollection(lines);



		}





		/// <summary>
		/// Same ordering as SplitIntoLines, but every segment goes into one line with no width
		/// checks.
		/// </summary>
		internal override PdfTextLine ToTextLine()
		{
			EmulatorToken line = null;

			DatabaseFactory segments = null;

			if (direction == PdfTextDirection.LeftToRight)
			{
				line = new XmlFileToken();
				segments = new ContextType(list);
			}
			else
			{
				line = new ProjectStack();
				segments = new ComponentList(list);
			}
			
			OptionsResolver item = null;

			while ((item = segments.Current()) != null)
			{
				line.Send(item);
				
			}

			return line;

		}





		/// <summary>
		/// Uses a plain EmulatorToken in stored list order, without direction reordering, then lets
		/// it write. Always returns false.
		/// </summary>
		internal override bool WriteContent(Stream stream, byte[] normalTextMatrix, byte[] reverseTextMatrix, double lineLength)
		{
			EmulatorToken line = new EmulatorToken();
			int i = 0;
			while (i < list.Count)
			{
				line.Send(list[i]);
				i++;
			}

			line.UpdateTreeNode(stream, normalTextMatrix, reverseTextMatrix, lineLength);

			return false;
		}

		internal override void WriteContent(Stream content, byte[] twoStates, byte[] epsilonMatrix, string actualText, PdfTextRenderingMode defaultTextRenderingMode, double characterSpacing, double[] charSpacing, double horizontalScaling, double actualTextWidth)
		{
			// Takes spacing, scaling and size from the first segment's OpenXmlFile, so the list
			// must not be empty here.
			SelectionQueue.CloneOptions(content, (int)defaultTextRenderingMode, list[0].OpenXmlFile.CharacterSpacing, list[0].OpenXmlFile.HorizontalScaling, characterSpacing, horizontalScaling, actualTextWidth);
			SelectionQueue.ShowConfig(content, actualText, list[0].OpenXmlFile.Size);
			// lineLength 0 turns off the justification step in EmulatorToken.UpdateTreeNode.
			WriteContent(content, twoStates, epsilonMatrix, 0);
			SelectionQueue.TestAddin(content);

		}

		#region Nested Types

		/// <summary>
		/// Cursor over a segment list: each Current call returns the next segment and advances,
		/// then returns null once the end is reached.
		/// </summary>
		private class DatabaseFactory
		{
			protected List<OptionsResolver> database;
			protected int index;

			internal DatabaseFactory(List<OptionsResolver> database)
			{
				this.database = database;
				index = 0;

			}

			internal virtual OptionsResolver Current()
			{
				OptionsResolver segment = null;

				if (index < database.Count)
				{
					segment = database[index++];
				}

				return segment;
			}


		}

		private class ContextType: DatabaseFactory
		{

			internal ContextType(List<OptionsResolver> database): base(database)
			{
			}

		}

		/// <summary>
		/// Right-to-left order. Example: A(LTR) B(LTR) C(RTL) D(LTR) reverses to D C B A; then the
		/// left-to-right run B A is flipped back, giving D C A B.
		/// </summary>
		private class ComponentList : DatabaseFactory
		{
			internal ComponentList(List<OptionsResolver> database)
				: base(database)
			{
				// Replaces the list set by the base constructor with a copy, so reversing it
				// leaves the caller's list unchanged.
				this.database = new List<OptionsResolver>();
				this.database.AddRange(database);
				this.database.Reverse();
				int start = 0;
				while (start < this.database.Count)
				{
					if (this.database[start].ReduceAssistant == PdfTextDirection.LeftToRight)
					{
						int j = start + 1;
						while (j < this.database.Count && this.database[j].ReduceAssistant == PdfTextDirection.LeftToRight)
						{
							j++;
						}
						int length = j - start;
						if (length > 1)
						{
							this.database.Reverse(start, length);
						}
						// Moves to the last index of the run; the increment below then steps past
						// it.
						start = start + length - 1;
					}
					start++;
				}
			}
		}


		#endregion

	}



	/// <summary>
	/// Splits a string into directional ranges and shapes each range into a FileLayout column;
	/// FindContext then turns the columns into StreamFactory segments.
	/// </summary>
	internal class SolutionStack : OptionsResolver
	{
		private List<SelectionLoader> list;
		private List<FileLayout> columns;


		internal SolutionStack(string text, PdfFont font, PdfTextDirection direction)
			: base(text, font)
		{
			uriMap = direction;
			// Normalises the text before analysis with three replacements, the second of which
			// deletes its match.
			string lineToAnalyze = text.Replace(EmulatorEventArgs.EditComponent(81559), EmulatorEventArgs.EditComponent(25093)).Replace(EmulatorEventArgs.EditComponent(74510), "").Replace(EmulatorEventArgs.EditComponent(25534), EmulatorEventArgs.EditComponent(81564));
			List<ComponentFactory> ranges = null;
			int[] codePoints = FunctionSite.ClearPlugin(lineToAnalyze);
			// When ViewQueue.EditComponent accepts the code points, a directional analysis with
			// base level 1 for RightToLeft and 0 otherwise produces the ranges. In the other case,
			// the whole text becomes one left-to-right range.
			if (ViewQueue.EditComponent(codePoints))
			{
				ViewHelper data = ViewHelper.DisableStream(codePoints, (DeviceContext)(direction == PdfTextDirection.RightToLeft ? 1 : 0));
				ViewQueue.OpenPackage(data);
				ranges = ViewQueue.ClearPlugin(data, direction);
			}
			else
			{
				ComponentFactory ci = new ComponentFactory();
				ci.filterList = PdfTextDirection.LeftToRight;
				ci.optionsToken = codePoints;
				ranges = new List<ComponentFactory>();
				ranges.Add(ci);
			}

			// Throws InvalidCastException unless the font is a PdfUnicodeTrueTypeFont.
			PdfUnicodeTrueTypeFont pdfUnicodeFont = (PdfUnicodeTrueTypeFont)font;
			columns = new List<FileLayout>();
			TextFileStack rowProcessor = new TextFileStack();
			// Builds one column per range, so columns[i] pairs with list[i]; FindContext depends
			// on that pairing.
			list = QueueEditor.SortPane(ranges);
			int i = 0;
			while (i < list.Count)
			{
				FileLayout column = rowProcessor.SortPane(list[i].ClearPlugin, pdfUnicodeFont, list[i].OpenPackage.generatorHandle, list[i].OpenPackage.FormatActivity);
				columns.Add(column);
				i++;
			}

			optionsToken = MemoryProvider.optionsToken;
		}

		/// <summary>
		/// Creates one StreamFactory per filler entry of each column, in range order.
		/// </summary>
		internal override List<OptionsResolver> FindContext()
		{
			List<OptionsResolver> arguments = new List<OptionsResolver>();
			
			for (int i = 0; i < list.Count; i++)
			{
				List<FileLayout> filler = columns[i].IncreaseCommand();
				SelectionLoader range = list[i];
				string[] values = range.FormatActivity();
				// For ranges whose generatorHandle equals PluginInfo.filterList, the value strings
				// are reversed; for example [a, b, c] becomes [c, b, a].
				if (range.OpenPackage.generatorHandle == PluginInfo.filterList)
				{
					string[] newValues = new string[values.Length];
					for (int j = values.Length - 1; j >= 0; j--)
					{
						newValues[values.Length - j - 1] = values[j];
					}

					values = newValues;
				}


				// Advances only for entries without RemoveFunction, so values needs at least as
				// many entries as there are such fillers.
				int visualValueIndex = 0;

				int k = 0;
				while (k < filler.Count)
				{
					StreamFactory segment;
					if (filler[k].RemoveFunction)
					{
						// Entries marked RemoveFunction get one of two fixed strings, chosen by
						// whether their first code is 32 (space). Non-space ones get
						// IncreaseCommand generatorHandle, which the trimming and line-splitting
						// code treat specially.
						segment = new StreamFactory(filler[k].FindContext[0] == 32 ? EmulatorEventArgs.EditComponent(18831) : EmulatorEventArgs.EditComponent(25093), filler[k], syncObjectCount);
						segment.IncreaseCommand = filler[k].FindContext[0] == 32 ? default(MemoryProvider) : MemoryProvider.generatorHandle;
					}
					else
					{
						segment = new StreamFactory(values[visualValueIndex], filler[k], syncObjectCount);
						visualValueIndex++;
					}
					
					// ComponentList reads this direction through ReduceAssistant when it reorders
					// segments.
					segment.ReduceAssistant = (range.OpenPackage.generatorHandle == PluginInfo.generatorHandle) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
					arguments.Add(segment);
					k++;
				}


			}
			
			return arguments;
		}

		/// <summary>
		/// Ignores charsToTrim. Removes leading columns whose FindContext has exactly one nonzero
		/// entry, stopping at the first column with a different length or a zero entry.
		/// </summary>
		internal override void EnablePath(char[] charsToTrim)
		{
			while (columns.Count > 0)
			{
				if (columns[0].FindContext.Length != 1)
				{
					break;
				}

				if (columns[0].FindContext[0] == 0)
				{
					break;
				}

				columns.RemoveAt(0);
			}

		}

		/// <summary>
		/// Mirror of EnablePath, working from the last column.
		/// </summary>
		internal override void UpdateTreeNode(char[] charsToTrim)
		{
			while (columns.Count > 0)
			{
				if (columns[columns.Count - 1].FindContext.Length != 1)
				{
					break;
				}

				if (columns[columns.Count - 1].FindContext[0] == 0)
				{
					break;
				}

				columns.RemoveAt(columns.Count - 1);
			}
		}

		/// <summary>
		/// Sums the ListOutline of the columns in font units, then scales by size and horizontal
		/// scaling; measureVisualText is ignored. Example: 1024 units, ReplaceTextFile 2048, size
		/// 12 and scaling 100 give 1024*1000/2048=500, then 500*12/1000=6, then 6*100/100=6.
		/// </summary>
		internal override double LoadPath(bool measureVisualText)
		{
			double retVal = 0;
			

			PdfUnicodeTrueTypeFont pdfUnicodeFont = (PdfUnicodeTrueTypeFont)syncObjectCount;
			double fontSizeMultiplier = 1000.0 / pdfUnicodeFont.ReplaceTextFile;
			
			int i = 0;

			while (i < columns.Count)
			{
				retVal += columns[i].ListOutline;
				i++;
			}

			return retVal * fontSizeMultiplier * syncObjectCount.Size / 1000.0 * syncObjectCount.HorizontalScaling / 100.0;

		}

	}

	/// <summary>
	/// A line of segments filled through Send; it measures them and writes them with optional
	/// justification.
	/// </summary>
	internal class EmulatorToken : PdfTextLine
	{

		protected List<OptionsResolver> list;
		protected OptionsResolver lastSegment;
		protected int lastVisualSegmentIndex;


		internal EmulatorToken()
			: base(null)
		{
			list = new List<OptionsResolver>();
			lastSegment = null;
			lastVisualSegmentIndex = -1;
		}


		/// <summary>
		/// Width of every segment, including trailing ToggleAspect ones, measured with
		/// measureVisualText false.
		/// </summary>
		internal override double SearchTemplate
		{
			get
			{
				double retVal = 0;

				int i = 0;
				while (i < list.Count)
				{
					retVal += list[i].LoadPath(false);
					i++;
				}

				return retVal;
			}
		}

		/// <summary>
		/// True when a ToggleAspect segment lies between FirstSegmentIndex and the last
		/// non-ToggleAspect segment. An empty list or a list of only ToggleAspect segments gives
		/// false.
		/// </summary>
		internal override bool ClearBitmap
		{
			get
			{
				int lastPureSegmentIndex = LastPureSegmentIndex;

				for (int i = FirstSegmentIndex; i <= lastPureSegmentIndex; i++)
				{
					if (list[i].ToggleAspect)
					{
						return true;
					}
				}

				return false;
			}
		}

		internal virtual int FirstSegmentIndex
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Example: [x, y(ToggleAspect), z(ToggleAspect)] gives 0; an empty list, or one made only
		/// of ToggleAspect segments, gives -1.
		/// </summary>
		internal virtual int LastPureSegmentIndex
		{
			get
			{
				int i = list.Count - 1;

				while (i >= 0 && list[i].ToggleAspect)
				{
					i--;
				}

				return i;
			}
		}

		/// <summary>
		/// Width from index 0 through the last non-ToggleAspect segment, so trailing ToggleAspect
		/// segments are not counted.
		/// </summary>
		internal override double FindContext
		{
			get
			{
				int lastPureSegmentIndex = LastPureSegmentIndex;

				while (lastPureSegmentIndex >= 0 && list[lastPureSegmentIndex].ToggleAspect)
				{
					lastPureSegmentIndex--;
				}

				double retVal = 0;

				for (int i = 0; i <= lastPureSegmentIndex; i++)
				{
					retVal += list[i].LoadPath(false);
				}

				return retVal;
			}
		}

		/// <summary>
		/// Returns null here; ConnectionInfo.SplitIntoLines calls this when it needs a new line.
		/// </summary>
		internal virtual EmulatorToken CreateComponent()
		{
			return null;
		}

		internal virtual void Send(OptionsResolver segment)
		{
			
			list.Add(segment);
		}

		/// <summary>
		/// Writes segments from FirstSegmentIndex through the last non-ToggleAspect one, skipping
		/// those whose IncreaseCommand is generatorHandle.
		/// </summary>
		internal override void UpdateTreeNode(Stream stream, byte[] normalTextMatrix, byte[] reverseTextMatrix, double lineLength)
		{
			double offset = 0;
			int i = FirstSegmentIndex;
			int lastPureSegmentIndex = LastPureSegmentIndex;

			// Justification: counts the ToggleAspect segments and sums the widths of all written
			// segments. Example: lineLength 200, width 170 and 3 such segments give an offset of
			// 10. lineLength is then zeroed so the segments do not justify again; with no such
			// segments, it passes through unchanged.
			if (lineLength > 0)
			{
				//justified lines
				int visualSpacesCount = 0;
				double whitespacesWidth = 0;
				for (int j = i; j <= lastPureSegmentIndex; j++)
				{
					if (list[j].IncreaseCommand != MemoryProvider.generatorHandle)
					{
						if (list[j].ToggleAspect)
						{
							visualSpacesCount++;
						}

						whitespacesWidth += list[j].LoadPath(true);
					}
				}

				if (visualSpacesCount > 0)
				{
					offset = (lineLength - whitespacesWidth) / visualSpacesCount;
					lineLength = 0;
				}
			}


			double drawnWidth = 0;
			for (int j = i; j <= lastPureSegmentIndex; j++)
			{
				if (list[j].IncreaseCommand != MemoryProvider.generatorHandle)
				{
					list[j].RemoveFunction(stream, normalTextMatrix, reverseTextMatrix, lineLength);
					drawnWidth += list[j].LoadPath(true);
					if (list[j].ToggleAspect)
					{
						// The extra offset is placed after each ToggleAspect segment and counted
						// in drawnWidth.
						if (offset > 0)
						{
							SelectionQueue.CloseStore(stream, offset, 0);
							drawnWidth += offset;
						}

					}
				}
			}


			// Passes the negated total of drawn widths and offsets, cancelling the horizontal
			// advance built up by the loop.
			SelectionQueue.CloseStore(stream, -drawnWidth, 0);
		}



	}


	/// <summary>
	/// A segment backed by one FileLayout: it measures from per-glyph metrics and writes its glyphs
	/// as byte strings with position adjustments.
	/// </summary>
	internal class StreamFactory: OptionsResolver
	{
		/// <summary>
		/// Unicode joiner, mark and directional formatting code points; RemoveFunction skips them.
		/// </summary>
		private const int ZWNJ = 0x200C;
		private const int ZWJ = 0x200D;
		private const int LTR_MARK = 0x200E;
		private const int RTL_MARK = 0x200F;
		private const int LRE = 0x202A;
		private const int RLE = 0x202B;
		private const int PDF = 0x202C;
		private const int LRO = 0x202D;
		private const int RLO = 0x202E;
		private const int LRI = 0x2066;
		private const int RLI = 0x2067;
		private const int FSI = 0x2068;
		private const int PDI = 0x2069;

		private const byte LESS_THAN_SIGN = 60;
		private const byte GREATER_THAN_SIGN = 62;

		private FileLayout range;

		internal StreamFactory(string text, FileLayout range, PdfFont font):base(text, font)
		{
			this.range = range;
			uriMap = range.ClearBitmap == PluginInfo.generatorHandle ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
			optionsToken = MemoryProvider.uriMap;
		}

		internal FileLayout Range
		{
			get { return range; }
		}


		/// <summary>
		/// Adds up each glyph's EnablePath, plus the LoadPath of glyphs with a nonzero EnablePath.
		/// The second total is subtracted when measureVisualText is false, and the result is scaled
		/// by Size/ReplaceTextFile. Example: advances 600 and 400, LoadPath 50 on the first,
		/// ReplaceTextFile 1000 and size 10 give 10 as the visual width and 9.5 otherwise.
		/// </summary>
		internal override double LoadPath(bool measureVisualText)
		{
			double retVal = 0;
			double spacingWidth = 0;
			PdfUnicodeTrueTypeFont pdfUnicodeFont = (PdfUnicodeTrueTypeFont)syncObjectCount;
			
			double fontSizeMultiplier = 1000.0 / pdfUnicodeFont.ReplaceTextFile;

			
			for (int i = 0; i < range.UpdateTreeNode.Length; i++)
			{
				retVal += range.LoadPath[i].EnablePath;

				if (range.LoadPath[i].EnablePath != 0)
				{
					spacingWidth += range.LoadPath[i].LoadPath;
				}
			}
			
			if (measureVisualText == false)
			{
				retVal -= spacingWidth;
			}

			return retVal * fontSizeMultiplier * syncObjectCount.Size / 1000.0;
		}


		internal override bool RemoveFunction(Stream stream, byte[] encodingBuffer, byte[] numberBuffer, double lineLength)
		{
			PdfUnicodeTrueTypeFont pdfUnicodeFont = (PdfUnicodeTrueTypeFont)syncObjectCount;

			double offset = 0;
			double prevOffset = 0;
			
			// Converts font units to the size used by the CloseStore moves.
			double divisor = syncObjectCount.Size / pdfUnicodeFont.ReplaceTextFile;

			// j is the fill position in encodingBuffer; 0 means no string is open.
			int j = 0;

			// With ExtractTemplate set, the output is preceded by InsertIcon with an ActualText
			// entry holding rootVersion, and ReplaceDevice is called at the end on both branches.
			if (range.ExtractTemplate)
			{
				PdfCosDictionary actPropDic = new PdfCosDictionary();
				actPropDic[PdfNames.ActualText] = new PdfCosString(rootVersion);
				SelectionQueue.InsertIcon(stream, EmulatorEventArgs.EditComponent(81573), actPropDic);

			}

			for (int i = 0; i < range.UpdateTreeNode.Length; i++)
			{
				
				int code = range.EnablePath[i];
				// These control code points produce no glyph and no advance.
				if (code == RTL_MARK || code == LTR_MARK || code == LRE || code == RLE || code == PDF || code == LRO || code == ZWJ || code == ZWNJ || code == RLO || code == LRI || code == RLI || code == FSI || code == PDI)
				{
					continue;
				}



				// Records the glyph and its code point with the font.
				pdfUnicodeFont.ReplaceStream(range.UpdateTreeNode[i], new[] { code });


				// Glyphs with a nonzero ListOutline are written alone. Any open string is flushed
				// first; then the code moves by the offsets, writes a 6-byte string with the 4
				// glyph bytes at index 1, moves back, and adds the glyph's positive EnablePath
				// advance.
				if (range.LoadPath[i].ListOutline != 0)
				{
					if (j > 0)
					{
						encodingBuffer[j++] = GREATER_THAN_SIGN;
						SelectionQueue.InsertToolbar(stream, encodingBuffer, j);
						SelectionQueue.CloseStore(stream, offset * divisor, prevOffset * divisor);
						j = 0;
						offset = 0;
					}

					SelectionQueue.CloseStore(stream, range.LoadPath[i].LoadPath * divisor, range.LoadPath[i].ListOutline * divisor);
					encodingBuffer[0] = LESS_THAN_SIGN;
					encodingBuffer[5] = GREATER_THAN_SIGN;

					FunctionSite.EditComponent(range.UpdateTreeNode[i], encodingBuffer, 1);

					SelectionQueue.InsertToolbar(stream, encodingBuffer, 6);
					SelectionQueue.CloseStore(stream, -range.LoadPath[i].LoadPath * divisor, -range.LoadPath[i].ListOutline * divisor);
					if (range.LoadPath[i].EnablePath > 0)
					{
						SelectionQueue.CloseStore(stream, range.LoadPath[i].EnablePath * divisor, range.LoadPath[i].UpdateTreeNode * divisor);
					}
				}
				else
				{

					// Other glyphs are appended to the open string, which is started with '<' if
					// needed.
					if (j == 0)
					{
						encodingBuffer[j++] = LESS_THAN_SIGN;
					}



					// Rounds by adding 0.5 before truncation. Example: LoadPath 100 with
					// ReplaceTextFile 2048 gives 48.83+0.5, truncated to 49.
					int adjust = (int)(range.LoadPath[i].LoadPath * 1000.0 / pdfUnicodeFont.ReplaceTextFile + 0.5);

					// A nonzero LoadPath closes the string, writes -adjust as a number and reopens
					// it before the glyph.
					if (range.LoadPath[i].LoadPath != 0)
					{
						encodingBuffer[j++] = GREATER_THAN_SIGN;

						j = FunctionSite.EnablePath(-adjust, encodingBuffer, j, numberBuffer);
						encodingBuffer[j++] = LESS_THAN_SIGN;
					}

					FunctionSite.EditComponent(range.UpdateTreeNode[i], encodingBuffer, j);
					// Each glyph takes four bytes in the buffer.
					j += 4;

					// Corrects the advance when it differs from FindContext or a pre-shift was
					// written. Example: EnablePath 600, FindContext 550, ReplaceTextFile 1000 and
					// adjust 0 give secondAdjust 50, so -50 is written.
					if (adjust != 0 || range.LoadPath[i].EnablePath != range.LoadPath[i].FindContext)
					{
						int secondAdjust = (int)((range.LoadPath[i].EnablePath - range.LoadPath[i].FindContext) * 1000.0 / pdfUnicodeFont.ReplaceTextFile + 0.5);

						encodingBuffer[j++] = GREATER_THAN_SIGN;

						j = FunctionSite.EnablePath(-secondAdjust + adjust, encodingBuffer, j, numberBuffer);
						encodingBuffer[j++] = LESS_THAN_SIGN;


					}

					// Collects the raw advances of glyphs in the open string; it is passed to
					// CloseStore, scaled by divisor, when the string is flushed. prevOffset stays
					// 0.
					offset += range.LoadPath[i].EnablePath;


				}


			}



			// Flushes the last open string, if any.
			if (j > 0)
			{
				encodingBuffer[j++] = GREATER_THAN_SIGN;
				SelectionQueue.InsertToolbar(stream, encodingBuffer, j);
				if (range.ExtractTemplate)
				{
					SelectionQueue.ReplaceDevice(stream);
				}
				SelectionQueue.CloseStore(stream, offset * divisor, prevOffset * divisor);
			}
			else
			{
				if (range.ExtractTemplate)
				{
					SelectionQueue.ReplaceDevice(stream);
				}
			}


			// Always returns true.
			return true;
		}



	}




	/// <summary>
	/// Whole-string variant: measuring, splitting and writing all go through the font.
	/// </summary>
	internal class FormStream : DatabaseEventArgs
	{
		internal FormStream(string text, PdfFont font)
			: base(text, font)
		{

		}


		internal override void ProcessText(char[] charsToTrim)
		{
			text = text.TrimStart(charsToTrim);
		}

		internal override void ProcessVisual(char[] charsToTrim)
		{
			text = text.TrimEnd(charsToTrim);
		}

		/// <summary>
		/// Only MenuItemScope arguments add text; any other type is ignored.
		/// </summary>
		internal override void AppendSegment(OptionsResolver arguments)
		{
			if (arguments is MenuItemScope)
			{
				text += ((MenuItemScope)arguments).DisconnectDomain;
			}
		}


		/// <summary>
		/// measureVisualText is ignored. Without spacing data, the font measures the whole string.
		/// Otherwise, each character after the first uses the difference between its charSpacing
		/// entry and the previous one instead of its own width. Example: "ab" with widths 5 and 6
		/// and charSpacing [0, 7] gives 5 + 7 = 12.
		/// </summary>
		internal override double MeasureText(double[] charSpacing, bool measureVisualText)
		{
			double retVal = 0;

			if (charSpacing == null || charSpacing.Length == 0)
			{
				retVal = font.HideSymbol(text);
			}
			else
			{
				double lastWhitespaceWidth = charSpacing[0];
				double cluster, ws;
				int i = 0;
				while (i < text.Length)
				{
					ws = font.Size * font.GetCharWidth(text[i]) / 1000.0;

					retVal += ws;

					if (i > 0 && i < charSpacing.Length)
					{
						cluster = charSpacing[i];

						// A NaN entry falls back to the character's own width.
						if (double.IsNaN(cluster))
						{
							cluster = lastWhitespaceWidth + ws;
						}

						retVal += cluster - lastWhitespaceWidth - ws;
						lastWhitespaceWidth = cluster;
					}

					i++;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Throws for a null layout or a width that is not positive. Each substring from
		/// PluginLayout.FormatActivity becomes one OutlineCollection, with its measured width as
		/// the rectangle's third argument.
		/// </summary>
		internal override PdfTextLineCollection SplitIntoLines(PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null)
			{
				throw new ArgumentNullException(EmulatorEventArgs.EditComponent(81584));
			}

			if (layoutOptions.Width <= 0)
			{
				throw new ArgumentOutOfRangeException(EmulatorEventArgs.EditComponent(81643));
			}

			List<PdfTextLine> lines = new List<PdfTextLine>();

			List<string> substrings = PluginLayout.FormatActivity(text, font, layoutOptions);

			int i = 0;
			while (i < substrings.Count)
			{
				PdfTextLine line = new OutlineCollection(substrings[i], font, new PdfVisualRectangle(0, 0, font.HideSymbol(substrings[i]), font.OpenXmlFile));
				lines.Add(line);
				i++;
			}


			return new PdfTextLineCollection(lines);

		}

		internal override PdfTextLine ToTextLine()
		{
			return new OutlineCollection(text, font, new PdfVisualRectangle(0, 0, font.HideSymbol(text), font.OpenXmlFile));
		}

		/// <summary>
		/// Trims both ends before encoding; a positive lineLength selects the FreeStore encoding
		/// with that length. Always returns false.
		/// </summary>
		internal override bool WriteContent(Stream stream, byte[] normalTextMatrix, byte[] reverseTextMatrix, double lineLength)
		{
			byte[] textStrDat = null;
			string trimmedText = text.Trim();

			if (lineLength > 0)
			{
				textStrDat = font.FreeStore(trimmedText, lineLength, font.EditXmlFile);
			}
			else
			{
				textStrDat = font.OpenIcon(trimmedText, font.EditXmlFile); 
			}

			SelectionQueue.InsertToolbar(stream, textStrDat);
		

			return false;
		}

		internal override void WriteContent(Stream content, byte[] twoStates, byte[] epsilonMatrix, string actualText, PdfTextRenderingMode defaultTextRenderingMode, double characterSpacing, double[] charSpacing, double horizontalScaling, double actualTextWidth)
		{
			// ExitEditor receives the untrimmed text before it is encoded with charSpacing.
			font.ExitEditor(text);
			byte[] encodedtextEpilon = font.OpenIcon(ComponentLayout.LoadConnection, text, charSpacing, font.EditXmlFile);
			SelectionQueue.ExitQueue(content, encodedtextEpilon, actualText, font.Size, (int)defaultTextRenderingMode, font.CharacterSpacing, font.HorizontalScaling, characterSpacing, horizontalScaling, actualTextWidth);

		}



	}

	/// <summary>
	/// One line holding a single MenuItemScope that is built from the text and font.
	/// </summary>
	internal class OutlineCollection : PdfTextLine
	{
		private MenuItemScope textSegment;
		internal OutlineCollection(string text, PdfFont font, PdfVisualRectangle bounds)
			: base(bounds)
		{
			textSegment = new MenuItemScope(text, font);
		
		}

		public override string Text
		{
			get
			{
				return textSegment.DisconnectDomain;
			}
		}

		/// <summary>
		/// Width without trailing whitespace, since TrimEnd() with no arguments trims whitespace.
		/// </summary>
		internal override double FindContext
		{
			get
			{
				return textSegment.OpenXmlFile.HideSymbol(textSegment.DisconnectDomain.TrimEnd());
			}
		}

		/// <summary>
		/// True when the text ends with either of two fixed strings, the same two used in
		/// SolutionStack and FindContext.
		/// </summary>
		internal override bool EnablePath
		{
			get
			{
				if (!Text.EndsWith(EmulatorEventArgs.EditComponent(74510)))
				{
					return Text.EndsWith(EmulatorEventArgs.EditComponent(25093));
				}

				return true;
			}
		}



		internal override void UpdateTreeNode(Stream stream, byte[] normalTextMatrix, byte[] reverseTextMatrix, double lineLength)
		{
			textSegment.RemoveFunction(stream, normalTextMatrix, reverseTextMatrix, lineLength);
		}
	}
}
