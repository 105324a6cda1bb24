/*
 * Lays out and writes lines of text, including mixed-direction text, to a PDF content stream.
 * PluginResolver holds a list of tokens and walks them in visual order: forward for left-to-right,
 * or reversed with left-to-right runs put back in order. It packs them into PackageAttribute lines
 * bounded by the layout width. StoreDesigner analyses a string, shapes each directional segment
 * and splits the result into AssemblyResolver tokens, which measure and emit their own glyphs with
 * offsets. DatabaseSite, SymbolProvider and PackageStack handle plain strings: they wrap through a
 * shared string splitter and emit encoded bytes from the font.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class PluginResolver : EmulatorDictionary
	{
		/// <summary>
		/// Token list shared by reference with the caller and with the forward iterator; both trim
		/// methods remove tokens from it in place.
		/// </summary>
		private List<TextFileToken> reasonHeader;
		
		/// <summary>
		/// The base receives empty text and a null font, so every width and every byte written here
		/// comes from the tokens themselves.
		/// </summary>
		internal PluginResolver(List<TextFileToken> handlerHeader, PdfTextDirection timerID)
			: base("", null)
		{
			this.reasonHeader = handlerHeader;
			// Stored direction; it selects which line type and which iterator CloseConnection and
			// SelectAssistant use.
			this.handlerHeader = timerID;
		}

		/// <summary>
		/// Gets the items for layout.
		/// </summary>
		internal List<TextFileToken> OpenToolbar
		{
			get { return this.reasonHeader; }
		}

		/// <summary>
		/// Appends the token as given, with no check of its direction or kind.
		/// </summary>
		internal override void SelectActivator(TextFileToken handlerHeader)
		{
			this.reasonHeader.Add(handlerHeader);
		}

		/// <summary>
		/// Removes leading tokens while their DeletePath is SymbolContext.uriMap or
		/// SymbolContext.timerID, and stops at the first token of another kind; the character array
		/// is not used.
		/// </summary>
		internal override void LoadDisk(char[] handlerHeader)
		{
			while (this.reasonHeader.Count > 0)
			{
				if (this.reasonHeader[0].DeletePath != SymbolContext.uriMap && this.reasonHeader[0].DeletePath != SymbolContext.timerID)
				{
					break;
				}

				this.reasonHeader.RemoveAt(0);
			}
		}

		/// <summary>
		/// Mirror of LoadDisk: removes tokens from the end while they have either of the same two
		/// kinds, stopping at the first other kind.
		/// </summary>
		internal override void ConnectPath(char[] handlerHeader)
		{
			while (this.reasonHeader.Count > 0)
			{
				if (this.reasonHeader[this.reasonHeader.Count - 1].DeletePath != SymbolContext.uriMap && this.reasonHeader[this.reasonHeader.Count - 1].DeletePath != SymbolContext.timerID)
				{
					break;
				}

				this.reasonHeader.RemoveAt(this.reasonHeader.Count - 1);
			}
		}

		/// <summary>
		/// Total width is the sum of each token's ReplaceFile(timerID); the positions array is not
		/// read, and an empty list gives 0.
		/// </summary>
		internal override double CheckBuilder(double[] handlerHeader, bool timerID)
		{
			double result = 0.0;
			for (int i = 0; i < this.reasonHeader.Count; i++)
			{
				result += this.reasonHeader[i].ReplaceFile(timerID);
			}

			return result;
		}

		/// <summary>
		/// Greedy line breaking over tokens in visual order, using the remaining width. The flag is
		/// true while the current line holds no visible token yet. OpenDevice tokens are always
		/// placed, even past the limit, and a token of kind SymbolContext.timerID forces a new
		/// line. Any other token opens a new line only when it does not fit and the line already
		/// has content, so an over-wide token at line start stays put. Example, width 100: A(60)
		/// leaves 40, a space(5) leaves 35, B(50) does not fit, so B starts a new line with 50
		/// left.
		/// </summary>
		internal override PdfTextLineCollection CloseConnection(PdfStringLayoutOptions handlerHeader)
		{
			List<PdfTextLine> textLines = new List<PdfTextLine>();
			PackageAttribute textLine = null;
			AssemblyInvoker layoutItemsProvider = null;
			if (this.handlerHeader == PdfTextDirection.LeftToRight)
			{
				textLine = new SymbolManager();
				layoutItemsProvider = new PackageManager(this.reasonHeader);
			}
			else
			{
				textLine = new PartitionSerializer();
				layoutItemsProvider = new ProjectConverter(this.reasonHeader);
			}

			// The first line is added before any token is read, so the result holds at least one
			// line even for an empty list.
			textLines.Add(textLine);
			double width = handlerHeader.Width;
			bool flag = true;
			TextFileToken token = null;
			while ((token = layoutItemsProvider.GenerateIcon()) != null)
			{
				double width2 = token.ReplaceFile(true);
				if (token.OpenDevice)
				{
					flag = false;
					textLine.ShowDockingPane(token);
					width -= width2;
					if (token.DeletePath == SymbolContext.timerID)
					{
						// The line's ReplaceFile supplies the next line; a null result would make
						// the following append fail.
						textLine = textLine.ReplaceFile();
						textLines.Add(textLine);
						width = handlerHeader.Width;
						flag = true;
					}
				}
				else
				{
					if (width2 > width && !flag)
					{
						textLine = textLine.ReplaceFile();
						textLines.Add(textLine);
						width = handlerHeader.Width;
					}

					textLine.ShowDockingPane(token);
					width -= width2;
					flag = false;
				}
			}

			return new PdfTextLineCollection(textLines);
		}

		/// <summary>
		/// Places every token on a single line in visual order, with no width limit.
		/// </summary>
		internal override PdfTextLine SelectAssistant()
		{
			PackageAttribute packageAttribute = null;
			AssemblyInvoker assemblyInvoker = null;
			if (this.handlerHeader == PdfTextDirection.LeftToRight)
			{
				packageAttribute = new SymbolManager();
				assemblyInvoker = new PackageManager(this.reasonHeader);
			}
			else
			{
				packageAttribute = new PartitionSerializer();
				assemblyInvoker = new ProjectConverter(this.reasonHeader);
			}

			TextFileToken token = null;
			while ((token = assemblyInvoker.GenerateIcon()) != null)
			{
				packageAttribute.ShowDockingPane(token);
			}

			return packageAttribute;
		}

		/// <summary>
		/// Copies the tokens in stored order, not visual order, into a fresh line and writes them.
		/// The width argument is passed on as the justification target. Always returns false.
		/// </summary>
		internal override bool ReplaceFile(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, double reasonHeader)
		{
			PackageAttribute packageAttribute = new PackageAttribute();
			for (int i = 0; i < this.reasonHeader.Count; i++)
			{
				packageAttribute.ShowDockingPane(this.reasonHeader[i]);
			}

			packageAttribute.SelectAssistant(handlerHeader, timerID, uriMap, reasonHeader);
			return false;
		}

		/// <summary>
		/// Reads character spacing, scaling and size from the first token's font, so the list must
		/// not be empty. The calls run in order: JoinForm opens the state, ViewCommand selects the
		/// font resource, the tokens are written without justification, and ToggleActivity closes.
		/// The positions array is ignored.
		/// </summary>
		internal override void ShowDockingPane(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, string reasonHeader, PdfTextRenderingMode messageToken, double firstVersion, double[] outputInstance, double variableInstance, double currentLine)
		{
			PathManager.JoinForm(handlerHeader, (int)messageToken, this.reasonHeader[0].ToggleAspect.CharacterSpacing, this.reasonHeader[0].ToggleAspect.HorizontalScaling, firstVersion, variableInstance, currentLine);
			PathManager.ViewCommand(handlerHeader, reasonHeader, this.reasonHeader[0].ToggleAspect.Size);
			ReplaceFile(handlerHeader, timerID, uriMap, 0.0);
			PathManager.ToggleActivity(handlerHeader);
		}

		/// <summary>
		/// Forward cursor over a token list. timerID is the index of the next token, and
		/// GenerateIcon returns null once the list is exhausted.
		/// </summary>
		private class AssemblyInvoker
		{
			protected List<TextFileToken> handlerHeader;
			protected int timerID;
			
			internal AssemblyInvoker(List<TextFileToken> handlerHeader)
			{
				this.handlerHeader = handlerHeader;
				this.timerID = 0;
			}

			internal virtual TextFileToken GenerateIcon()
			{
				TextFileToken result = null;
				if (this.timerID < this.handlerHeader.Count)
				{
					result = this.handlerHeader[this.timerID++];
				}

				return result;
			}
		}

		/// <summary>
		/// Yields tokens in their stored order.
		/// </summary>
		private class PackageManager : AssemblyInvoker
		{
			internal PackageManager(List<TextFileToken> handlerHeader) : base(handlerHeader)
			{
			}
		}

		/// <summary>
		/// Builds its own copy of the list and reverses it. Each run of consecutive left-to-right
		/// tokens is then reversed again so it reads forward. Example: [r1, a, b, r2] becomes [r2,
		/// b, a, r1], then [r2, a, b, r1]. The resolver's list is left untouched.
		/// </summary>
		private class ProjectConverter : AssemblyInvoker
		{
			internal ProjectConverter(List<TextFileToken> handlerHeader) : base(handlerHeader)
			{
				this.handlerHeader = new List<TextFileToken>();
				this.handlerHeader.AddRange(handlerHeader);
				this.handlerHeader.Reverse();
				for (int i = 0; i < this.handlerHeader.Count; i++)
				{
					if (this.handlerHeader[i].OpenToolbar == PdfTextDirection.LeftToRight)
					{
						int num = i + 1;
						while (num < this.handlerHeader.Count && this.handlerHeader[num].OpenToolbar == PdfTextDirection.LeftToRight)
						{
							num++;
						}

						int num2 = num - i;
						if (num2 > 1)
						{
							this.handlerHeader.Reverse(i, num2);
						}

						// Jumps to the last index of the run, so the loop's increment lands on the
						// first token after it.
						i = i + num2 - 1;
					}
				}
			}
		}
	}


	internal class StoreDesigner : TextFileToken
	{
		/// <summary>
		/// Per-segment data from the analysis; it stays index-aligned with timerID, which is why
		/// both trims remove from the two lists together.
		/// </summary>
		private List<AspectInfo> handlerHeader;
		private List<ViewContext> timerID;
		
		/// <summary>
		/// Three text replacements are applied before the string is converted to code points and
		/// analysed.
		/// </summary>
		internal StoreDesigner(string handlerHeader, PdfFont timerID, PdfTextDirection uriMap)
			: base(handlerHeader, timerID)
		{
			this.messageToken = uriMap;
			string unprocessed = handlerHeader.Replace(MemoryInfo.BatchBuildMethod(81716), MemoryInfo.BatchBuildMethod(24582)).Replace(MemoryInfo.BatchBuildMethod(71733), "").Replace(MemoryInfo.BatchBuildMethod(25062), MemoryInfo.BatchBuildMethod(81721));
			List<LineHelper> lines = null; //BIDI processing
			int[] reasonHeader = TextFileCollection.GenerateIcon(unprocessed);
			// When the check on the code points passes, the text is reordered with a base level
			// taken from the requested direction and split into segments. Otherwise it becomes one
			// left-to-right segment holding every code point.
			if (ConfigCollection.BatchBuildMethod(reasonHeader))
			{
				VectorProvider reorder = VectorProvider.ReduceDisk(reasonHeader, (uriMap == PdfTextDirection.RightToLeft) ? AspectEditor.RTL : AspectEditor.LTR);
				int embeddingLevel = ConfigCollection.AttachEmulator(reorder);

				lines = ConfigCollection.GenerateIcon(reorder, uriMap);
			}
			else
			{
				LineHelper line = new LineHelper();
				line.uriMap = PdfTextDirection.LeftToRight;
				line.reasonHeader = reasonHeader;
				lines = new List<LineHelper>();
				lines.Add(line);
			}

			// The font must be a PdfUnicodeTrueTypeFont, or this cast throws InvalidCastException.
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)timerID;
			this.timerID = new List<ViewContext>();
			ProcessContext emulatorResolver = new ProcessContext();
			this.handlerHeader = MemoryConverter.ConnectTemplate(lines);
			// Shapes each segment separately, passing its code points, the font and two segment
			// properties, and yields one glyph record per segment.
			for (int i = 0; i < this.handlerHeader.Count; i++)
			{
				ViewContext glyphInfo = emulatorResolver.ConnectTemplate(this.handlerHeader[i].GenerateIcon, font, this.handlerHeader[i].AttachEmulator.timerID, this.handlerHeader[i].AttachEmulator.LoadDisk);
				this.timerID.Add(glyphInfo);
			}

			this.reasonHeader = SymbolContext.reasonHeader;
		}

		/// <summary>
		/// Turns each segment into AssemblyResolver tokens, one per glyph cluster. When the
		/// segment's direction equals DeploymentSettings.uriMap, its string array is reversed to
		/// match glyph order. Flagged clusters become single-character tokens: first code 32 gives
		/// kind uriMap, anything else kind timerID. Every other cluster consumes the next string
		/// through num, so the array needs at least as many entries as unflagged clusters.
		/// </summary>
		internal override List<TextFileToken> CheckBuilder()
		{
			List<TextFileToken> list = new List<TextFileToken>();
			for (int i = 0; i < this.handlerHeader.Count; ++i)
			{
				List<ViewContext> gi = this.timerID[i].DeletePath();
				AspectInfo lineHelper = this.handlerHeader[i];
				string[] array = lineHelper.LoadDisk();
				if (lineHelper.AttachEmulator.timerID == DeploymentSettings.uriMap)
				{
					string[] array2 = new string[array.Length];
					for (int j = array.Length - 1; j >= 0; j--)
					{
						array2[array.Length - j - 1] = array[j];
					}

					array = array2;
				}

				int num = 0;
				for (int k = 0; k < gi.Count; k++)
				{
					AssemblyResolver kernTextFileToken;
					if (gi[k].GenerateMenuItem)
					{
						kernTextFileToken = new AssemblyResolver((gi[k].CheckBuilder[0] == 32) ? MemoryInfo.BatchBuildMethod(18305) : MemoryInfo.BatchBuildMethod(24582), gi[k], this.outputInstance);
						kernTextFileToken.DeletePath = ((gi[k].CheckBuilder[0] == 32) ? SymbolContext.uriMap : SymbolContext.timerID);
					}
					else
					{
						kernTextFileToken = new AssemblyResolver(array[num], gi[k], this.outputInstance);
						num++;
					}

					kernTextFileToken.OpenToolbar = ((lineHelper.AttachEmulator.timerID == DeploymentSettings.timerID) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft);
					list.Add(kernTextFileToken);
				}
			}

			return list;
		}

		/// <summary>
		/// Drops leading glyph records while each has exactly one code and that code is nonzero,
		/// removing the matching segment each time. The character array is ignored.
		/// </summary>
		internal override void CloseConnection(char[] handlerHeader)
		{
			while (this.timerID.Count > 0)
			{
				if (this.timerID[0].CheckBuilder.Length != 1 || this.timerID[0].CheckBuilder[0] == 0)
				{
					break;
				}

				this.timerID.RemoveAt(0);
				this.handlerHeader.RemoveAt(0);
			}
		}

		/// <summary>
		/// Same rule as CloseConnection, applied from the end of both lists.
		/// </summary>
		internal override void SelectAssistant(char[] handlerHeader)
		{
			while (this.timerID.Count > 0)
			{
				if (this.timerID[this.timerID.Count - 1].CheckBuilder.Length != 1 || this.timerID[this.timerID.Count - 1].CheckBuilder[0] == 0)
				{
					break;
				}

				this.timerID.RemoveAt(this.timerID.Count - 1);
				this.handlerHeader.RemoveAt(this.handlerHeader.Count - 1);
			}
		}

		/// <summary>
		/// Sums the advances of all glyph records, then scales by 1000/SortConnection, by size/1000
		/// and by horizontal scaling/100. Example: a sum of 2048 with SortConnection 2048, size 12
		/// and scaling 100 gives 12. The flag is ignored.
		/// </summary>
		internal override double ReplaceFile(bool handlerHeader)
		{
			double num = 0.0;
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)this.outputInstance;
			double num2 = 1000.0 / font.SortConnection;
			for (int i = 0; i < this.timerID.Count; ++i)
			{
				num += this.timerID[i].ShowDockingPane;
			}

			return num * num2 * this.outputInstance.Size / 1000.0 * this.outputInstance.HorizontalScaling / 100.0;
		}
	}

	/// <summary>
	/// Represents string from different fonts.
	/// </summary>
	internal class PackageAttribute : PdfTextLine
	{

		/// <summary>
		/// List of items.
		/// </summary>
		protected List<TextFileToken> timerID;

		/// <summary>
		/// Hyphen item.
		/// </summary>
		protected TextFileToken uriMap;

		/// <summary>
		/// Hyphen item position.
		/// </summary>
		protected int reasonHeader;

		/// <summary>
		/// Creates new instance of MixedLine object.
		/// </summary>
		internal PackageAttribute()
			: base(null)
		{
			// Starts with no tokens; the other two fields start as null and -1.
			this.timerID = new List<TextFileToken>();
			this.uriMap = null;
			this.reasonHeader = -1;
		}

		/// <summary>
		/// Gets text line width.
		/// </summary>
		internal override double ConnectPath
		{
			// Sums each token's ReplaceFile(false); an empty line gives 0.
			get
			{
				double result = 0.0;
				for (int i = 0; i < this.timerID.Count; i++)
				{
					result += this.timerID[i].ReplaceFile(false);
				}

				return result;
			}
		}

		/// <summary>
		/// Gets visible text line contains any white spaces.
		/// </summary>
		internal override bool SelectActivator
		{
			// True when a break token lies between the first position and the last non-break
			// token. An empty line gives an end of -1, so the result is false.
			get
			{
				int j = this.EditToolbar;
				for (int i = this.GenerateMenuItem; i <= j; i++)
				{
					if (this.timerID[i].OpenDevice)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets start position of visible trailing section.
		/// </summary>
		internal virtual int GenerateMenuItem
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets end position of visible trailing section.
		/// </summary>
		internal virtual int EditToolbar
		{
			// Walks back over trailing OpenDevice tokens and returns the index of the last other
			// token, or -1 when every token is one.
			get
			{
				int i = this.timerID.Count - 1;
				while (i >= 0 && this.timerID[i].OpenDevice)
				{
					--i;
				}

				return i;
			}
		}

		/// <summary>
		/// Gets visible trailing section width.
		/// </summary>
		internal override double CheckBuilder
		{
			// Width of tokens 0 through EditToolbar, which leaves trailing break tokens out of the
			// visible width.
			get
			{
				int i = this.EditToolbar;
				while (i >= 0 && this.timerID[i].OpenDevice)
				{
					--i;
				}

				double result = 0.0;
				for (int j = 0; j <= i; j++)
				{
					result += this.timerID[j].ReplaceFile(false);
				}

				return result;
			}
		}

		/// <summary>
		/// Moving tail of text to the new line.
		/// </summary>
		/// <returns>New text line if move done.</returns>
		internal virtual PackageAttribute ReplaceFile()
		{
			// This base line never splits; PluginResolver.CloseConnection depends on the line
			// types it creates to return a new line here.
			return null;
		}

		/// <summary>
		/// Appends layout item to end of the text line.
		/// </summary>
		/// <param name="handlerHeader">Item to text line.</param>
		internal virtual void ShowDockingPane(TextFileToken handlerHeader)
		{
			this.timerID.Add(handlerHeader);
		}

		/// <summary>
		/// Justifies when a target width is given. Inside the visible range it skips kind-timerID
		/// tokens, counts OpenDevice tokens and sums widths. The gap per break is (target - total)
		/// / count, and the target is zeroed so tokens don't stretch too. Each token writes itself,
		/// a positive gap is emitted after each break, and a final offset of minus the written
		/// width returns to the start. Example: target 100, content 88, 3 breaks gives 4 each and a
		/// final -100. With no breaks the target passes through.
		/// </summary>
		internal override void SelectAssistant(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, double reasonHeader)
		{
			double num = 0.0;
			int firstPos = this.GenerateMenuItem;
			int lastPos = this.EditToolbar;
			if (reasonHeader > 0.0)
			{
				int num2 = 0;
				double num3 = 0.0;
				for (int i = firstPos; i <= lastPos; i++)
				{
					if (this.timerID[i].DeletePath != SymbolContext.timerID)
					{
						if (this.timerID[i].OpenDevice)
						{
							num2++;
						}

						num3 += this.timerID[i].ReplaceFile(true);
					}
				}

				if (num2 > 0)
				{
					num = (reasonHeader - num3) / (double)num2;
					reasonHeader = 0.0;
				}
			}

			double num4 = 0.0;
			for (int j = firstPos; j <= lastPos; j++)
			{
				if (this.timerID[j].DeletePath != SymbolContext.timerID)
				{
					bool enumerateMore = this.timerID[j].GenerateMenuItem(handlerHeader, timerID, uriMap, reasonHeader);
					num4 += this.timerID[j].ReplaceFile(true);
					if (this.timerID[j].OpenDevice && num > 0.0)
					{
						PathManager.CloseFunction(handlerHeader, num, 0.0);
						num4 += num;
					}
				}
			}

			PathManager.CloseFunction(handlerHeader, -num4, 0.0);
		}
	}

	internal class AssemblyResolver : TextFileToken
	{
		private ViewContext uriMap;
		
		internal AssemblyResolver(string handlerHeader, ViewContext timerID, PdfFont uriMap)
			: base(handlerHeader, uriMap)
		{
			this.uriMap = timerID;
			// Direction follows the cluster's property: DeploymentSettings.timerID means
			// left-to-right, anything else right-to-left.
			this.messageToken = ((timerID.SelectActivator == DeploymentSettings.timerID) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft);
			this.reasonHeader = SymbolContext.messageToken;
		}

		internal ViewContext EditToolbar
		{
			get { return this.uriMap; }
		}

		/// <summary>
		/// Adds each glyph's advance and, for glyphs with a nonzero advance, its ReplaceFile
		/// offset. When the flag is false those offsets are subtracted. The sum is scaled by
		/// 1000/SortConnection and size/1000.
		/// </summary>
		internal override double ReplaceFile(bool handlerHeader)
		{
			double num = 0.0;
			double num2 = 0.0;
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)this.outputInstance;
			double num3 = 1000.0 / font.SortConnection;
			for (int i = 0; i < this.uriMap.SelectAssistant.Length; i++)
			{
				num += this.uriMap.ReplaceFile[i].CloseConnection;
				if (this.uriMap.ReplaceFile[i].CloseConnection != 0)
				{
					num2 += this.uriMap.ReplaceFile[i].ReplaceFile;
				}
			}

			if (!handlerHeader)
			{
				num -= num2;
			}

			return num * num3 * this.outputInstance.Size / 1000.0;
		}

		/// <summary>
		/// The caller supplies the timerID buffer, which must be large enough for a whole run.
		/// uriMap is passed to the number writer. num3 stays 0, so every flush offset is purely
		/// along the first axis.
		/// </summary>
		internal override bool GenerateMenuItem(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, double reasonHeader)
		{
			PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)this.outputInstance;
			double num = 1000.0 / font.SortConnection;
			double num2 = 0.0;
			double num3 = 0.0;
			// Replaces the earlier value; from here num converts font units straight to output
			// units.
			num = this.outputInstance.Size / font.SortConnection;
			int num4 = 0;
			// When the cluster is flagged, output is wrapped in a marked-content section carrying
			// the token text as ActualText, and OrderView closes it at the end.
			if (this.uriMap.EditToolbar)
			{
				PdfCosDictionary pdfCosDictionary = new PdfCosDictionary();
				pdfCosDictionary[PdfNames.ActualText] = new PdfCosString(this.firstVersion);
				PathManager.FormatOptions(handlerHeader, MemoryInfo.BatchBuildMethod(81730), pdfCosDictionary);
			}
			
			for (int i = 0; i < this.uriMap.SelectAssistant.Length; i++)
			{
				int num5 = this.uriMap.CloseConnection[i];
				// Code points in this fixed set are neither mapped nor written, and their advances
				// are not added to num2.
				if (num5 != 8204 && num5 != 8205 && num5 != 8206 && num5 != 8207 && num5 != 8234 && num5 != 8235 && num5 != 8236 && num5 != 8237 && num5 != 8238 && num5 != 8294 && num5 != 8295 && num5 != 8296 && num5 != 8297)
				{
					font.BatchBuildDomain(this.uriMap.SelectAssistant[i], new int[1]
					{
						num5
					});
					// Glyphs with a nonzero second offset are written alone. The pending run is
					// flushed first and its advances applied, then the position moves by the
					// glyph's offsets, a 6-byte buffer is written with bytes 60 and 62 around 4
					// glyph bytes, and the position moves back. A positive advance is then
					// applied.
					if (this.uriMap.ReplaceFile[i].ShowDockingPane != 0)
					{
						if (num4 > 0)
						{
							timerID[num4++] = 62;
							PathManager.QuoteSymbol(handlerHeader, timerID, num4);
							PathManager.CloseFunction(handlerHeader, num2 * num, num3 * num);
							num4 = 0;
							num2 = 0.0;
						}

						PathManager.CloseFunction(handlerHeader, (double)this.uriMap.ReplaceFile[i].ReplaceFile * num, (double)this.uriMap.ReplaceFile[i].ShowDockingPane * num);
						timerID[0] = 60;
						timerID[5] = 62;
						TextFileCollection.BatchBuildMethod(this.uriMap.SelectAssistant[i], timerID, 1);
						PathManager.QuoteSymbol(handlerHeader, timerID, 6);
						PathManager.CloseFunction(handlerHeader, (double)(-this.uriMap.ReplaceFile[i].ReplaceFile) * num, (double)(-this.uriMap.ReplaceFile[i].ShowDockingPane) * num);
						if (this.uriMap.ReplaceFile[i].CloseConnection > 0)
						{
							PathManager.CloseFunction(handlerHeader, (double)this.uriMap.ReplaceFile[i].CloseConnection * num, (double)this.uriMap.ReplaceFile[i].SelectAssistant * num);
						}
					}
					else
					{
						// Other glyphs go into one running buffer that opens with byte 60 and
						// holds 4 bytes per glyph.
						if (num4 == 0)
						{
							timerID[num4++] = 60;
						}

						// The offset in thousandths, rounded. Example: 100 with SortConnection
						// 2048 gives 48.8 + 0.5, truncated to 49. A nonzero offset closes the run,
						// writes -49 and reopens it.
						int num6 = (int)((double)this.uriMap.ReplaceFile[i].ReplaceFile * 1000.0 / (double)font.SortConnection + 0.5);
						if (this.uriMap.ReplaceFile[i].ReplaceFile != 0)
						{
							timerID[num4++] = 62;
							num4 = TextFileCollection.CloseConnection(-num6, timerID, num4, uriMap);
							timerID[num4++] = 60;
						}

						TextFileCollection.BatchBuildMethod(this.uriMap.SelectAssistant[i], timerID, num4);
						num4 += 4;
						if (num6 != 0 || this.uriMap.ReplaceFile[i].CloseConnection != this.uriMap.ReplaceFile[i].CheckBuilder)
						{
							// The difference between the actual and nominal advance, also in
							// rounded thousandths, combined with the earlier offset. Example: a
							// difference of 76 gives 37; with an offset of 49 the value written is
							// -37 + 49 = 12.
							int num7 = (int)((this.uriMap.ReplaceFile[i].CloseConnection - this.uriMap.ReplaceFile[i].CheckBuilder) * 1000.0 / (double)font.SortConnection + 0.5);
							timerID[num4++] = 62;
							num4 = TextFileCollection.CloseConnection(-num7 + num6, timerID, num4, uriMap);
							timerID[num4++] = 60;
						}

						num2 += (double)this.uriMap.ReplaceFile[i].CloseConnection;
					}
				}
			}

			// Flushes the last run, closes the marked content if it was opened, and then applies
			// the run's accumulated advance.
			if (num4 > 0)
			{
				timerID[num4++] = 62;
				PathManager.QuoteSymbol(handlerHeader, timerID, num4);
				if (this.uriMap.EditToolbar)
				{
					PathManager.OrderView(handlerHeader);
				}

				PathManager.CloseFunction(handlerHeader, num2 * num, num3 * num);
			}
			else if (this.uriMap.EditToolbar)
			{
				PathManager.OrderView(handlerHeader);
			}

			return true;
		}
	}

	/// <summary>
	/// Represents string layout item.
	/// </summary>
	internal class DatabaseSite : EmulatorDictionary
	{

		/// <summary>
		/// Creates new instance of StringLayoutItem class.
		/// </summary>
		/// <param name="handlerHeader">String text.</param>
		/// <param name="timerID">String format.</param>
		internal DatabaseSite(string handlerHeader, PdfFont timerID)
			: base(handlerHeader, timerID)
		{
		}

		/// <summary>
		/// Trims all leading occurrences of a set of characters specified in an array from the current String object.
		/// </summary>
		/// <param name="handlerHeader">An array of Unicode characters to remove, or null.</param>
		internal override void LoadDisk(char[] handlerHeader)
		{
			// Here timerID is the inherited string, not a list; null trims white space.
			this.timerID = this.timerID.TrimStart(handlerHeader);
		}

		/// <summary>
		/// Trims all trailing occurrences of a set of characters specified in an array from the current String object.
		/// </summary>
		/// <param name="handlerHeader">An array of Unicode characters to remove, or null.</param>
		internal override void ConnectPath(char[] handlerHeader)
		{
			this.timerID = this.timerID.TrimEnd(handlerHeader);
		}

		/// <summary>
		/// Append layout optoin to end of current layout options.
		/// </summary>
		/// <param name="handlerHeader">Item to append.</param>
		internal override void SelectActivator(TextFileToken handlerHeader)
		{
			// Only SymbolProvider tokens add text; other token types are ignored.
			SymbolProvider stringLayoutItem = handlerHeader as SymbolProvider;
			if (stringLayoutItem != null)
			{
				this.timerID += stringLayoutItem.SaveQueue;
			}
		}

		/// <summary>
		/// Calculate width of the layout option.
		/// </summary>
		/// <param name="handlerHeader">Array of character positions or zero-length array or null.</param>
		/// <param name="timerID">Consider leading of trailing white spaces when calculating width.</param>
		/// <returns>Calculated width.</returns>
		internal override double CheckBuilder(double[] handlerHeader, bool timerID)
		{
			double width = 0.0;
			// Without positions, the font measures the whole string.
			if (handlerHeader == null || handlerHeader.Length == 0)
			{
				width = this.uriMap.ChangeEditor(this.timerID);
				return width;
			}

			// Each character adds size * char width / 1000. From the second character on, while
			// positions last, it also adds the gap between the given position and the previous one
			// plus this width. NaN means no gap. Example: widths 5 and 5 with positions [0, 8]
			// give 5 + 5 + (8 - 0 - 5) = 13.
			double num = handlerHeader[0];
			for (int i = 0; i < this.timerID.Length; i++)
			{
				double num2 = this.uriMap.Size * this.uriMap.GetCharWidth(this.timerID[i]) / 1000.0;
				width += num2;
				if (i > 0 && i < handlerHeader.Length)
				{
					double num3 = handlerHeader[i];
					if (double.IsNaN(num3))
					{
						num3 = num + num2;
					}

					width += num3 - num - num2;
					num = num3;
				}
			}

			return width;
		}

		/// <summary>
		/// Converts layout options to the collection of text lines.
		/// </summary>
		/// <param name="handlerHeader">Text lmodification options.</param>
		/// <returns>Text line collection.</returns>
		internal override PdfTextLineCollection CloseConnection(PdfStringLayoutOptions handlerHeader)
		{
			if (handlerHeader == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(81741));
			}

			if (handlerHeader.Width <= 0.0)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(81800));
			}

			List<PdfTextLine> list = new List<PdfTextLine>();
			// The helper splits the text into line strings; each line's bounds take its width from
			// the font and its height from HideDialog.
			List<string> list2 = TeltanexProvider.LoadDisk(this.timerID, this.uriMap, handlerHeader);
			for (int i = 0; i < list2.Count; i++)
			{
				PdfTextLine item = new PackageStack(list2[i], this.uriMap, new PdfVisualRectangle(0.0, 0.0, this.uriMap.ChangeEditor(list2[i]), this.uriMap.HideDialog));
				list.Add(item);
			}

			return new PdfTextLineCollection(list);
		}

		internal override PdfTextLine SelectAssistant()
		{
			// The whole text as one line, with no wrapping.
			return new PackageStack(this.timerID, this.uriMap, new PdfVisualRectangle(0.0, 0.0, this.uriMap.ChangeEditor(this.timerID), this.uriMap.HideDialog));
		}

		/// <summary>
		/// Save text line to PDF content stream.
		/// </summary>
		/// <param name="handlerHeader">PDF content stream.</param>
		/// <param name="timerID">PDF resource name of font.</param>
		/// <param name="uriMap">PDF resource name of color for characters filling.</param>
		/// <param name="reasonHeader">Width of the visible portion of the line.</param>
		internal override bool ReplaceFile(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, double reasonHeader)
		{
			byte[] array = null;
			// Both ends are trimmed before encoding. A positive width uses the encoder that takes
			// the target width; otherwise the plain encoder is used.
			string text = this.timerID.Trim();
			if (reasonHeader > 0.0)
			{
				array = this.uriMap.CloneDevice(text, reasonHeader, this.uriMap.BuildPartition);
			}
			else
			{
				array = this.uriMap.ToggleQueue(text, this.uriMap.BuildPartition);
			}

			PathManager.QuoteSymbol(handlerHeader, array);
			return false;
		}

		internal override void ShowDockingPane(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, string reasonHeader, PdfTextRenderingMode messageToken, double firstVersion, double[] outputInstance, double variableInstance, double currentLine)
		{
			// The font receives the text before it is encoded with the positions array, and then
			// the bytes are written with size, mode, spacing and scaling.
			this.uriMap.BatchBuildXmlFile(this.timerID);
			byte[] byteString = this.uriMap.ToggleQueue(DirectoryTable.ToggleSelection, this.timerID, outputInstance, this.uriMap.BuildPartition);
			PathManager.CloneView(handlerHeader, byteString, reasonHeader, this.uriMap.Size, (int)messageToken, this.uriMap.CharacterSpacing, this.uriMap.HorizontalScaling, firstVersion, variableInstance, currentLine);
		}
	}

	/// <summary>
	/// Represents string layout item.
	/// </summary>
	internal class SymbolProvider : TextFileToken
	{
		/// <summary>
		/// Creates new instance of StringLayoutItem class.
		/// </summary>
		/// <param name="handlerHeader">String text.</param>
		/// <param name="timerID">String format.</param>
		internal SymbolProvider(string handlerHeader, PdfFont timerID)
			: base(handlerHeader, timerID)
		{
			// Default kind is SymbolContext.uriMap; CheckBuilder sets the kind explicitly for
			// every token it creates.
			this.reasonHeader = SymbolContext.uriMap;
		}

		/// <summary>
		/// Trims all leading occurrences of a set of characters specified in an array from the current String object.
		/// </summary>
		/// <param name="handlerHeader">An array of Unicode characters to remove, or null.</param>
		internal override void CloseConnection(char[] handlerHeader)
		{
			this.firstVersion = this.firstVersion.TrimStart(handlerHeader);
		}

		/// <summary>
		/// Trims all trailing occurrences of a set of characters specified in an array from the current String object.
		/// </summary>
		/// <param name="handlerHeader">An array of Unicode characters to remove, or null.</param>
		internal override void SelectAssistant(char[] handlerHeader)
		{
			this.firstVersion = this.firstVersion.TrimEnd(handlerHeader);
		}

		/// <summary>
		/// Gets width of layout option.
		/// </summary>
		/// <param name="handlerHeader">Consider leading or trailing white spaces when calculating width.</param>
		/// <returns>Calculated width.</returns>
		internal override double ReplaceFile(bool handlerHeader)
		{
			// The font measures the whole text; the flag has no effect.
			return this.outputInstance.ChangeEditor(this.firstVersion);
		}

		/// <summary>
		/// Converts layout options to the collection of text lines.
		/// </summary>
		/// <param name="handlerHeader">Text lmodification options.</param>
		/// <returns>Text line collection.</returns>
		internal override PdfTextLineCollection ShowDockingPane(PdfStringLayoutOptions handlerHeader)
		{
			if (handlerHeader == null)
			{
				throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(81741));
			}

			if (handlerHeader.Width <= 0.0)
			{
				throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(81800));
			}

			List<PdfTextLine> list = new List<PdfTextLine>();
			List<string> list2 = TeltanexProvider.LoadDisk(this.firstVersion, this.outputInstance, handlerHeader);
			for (int i = 0; i < list2.Count; i++)
			{
				PdfTextLine item = new PackageStack(list2[i], this.outputInstance, new PdfVisualRectangle(0.0, 0.0, this.outputInstance.ChangeEditor(list2[i]), this.outputInstance.HideDialog));
				list.Add(item);
			}

			return new PdfTextLineCollection(list);
		}

		/// <summary>
		/// Save layout item to PdfContentStream.
		/// </summary>
		/// <param name="handlerHeader">PdfContentStream.</param>
		/// <param name="timerID">PdfResource name of font.</param>
		/// <param name="uriMap">Reource name of color for characters filling.</param>
		/// <param name="reasonHeader">Width of the visible portion of the line.</param>
		internal override bool GenerateMenuItem(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, double reasonHeader)
		{
			byte[] buffer = null;
			// TrimEnd with an empty array removes trailing white space, so trailing spaces are
			// never encoded.
			string word = this.firstVersion.TrimEnd(new char[0]);
			if (reasonHeader > 0.0)
			{
				buffer = this.outputInstance.CloneDevice(word, reasonHeader, this.outputInstance.BuildPartition);
			}
			else
			{
				buffer = this.outputInstance.ToggleQueue(word, this.outputInstance.BuildPartition);
			}

			PathManager.QuoteSymbol(handlerHeader, buffer);
			return false;
		}

		/// <summary>
		/// Splits at spaces and newlines. Each word, each space and each newline becomes its own
		/// token. Words and spaces get kind uriMap; newlines get kind timerID, which
		/// PluginResolver.CloseConnection treats as a forced break. Example: "ab c\n" gives "ab", "
		/// ", "c", "\n". Other white space, such as tabs, stays inside words.
		/// </summary>
		internal override List<TextFileToken> CheckBuilder()
		{
			var list = new List<TextFileToken>();
			int start = 0;
			int count = 0;
			for (int i = 0; i < this.firstVersion.Length; ++i)
			{
				if (this.firstVersion[i] == ' ' || this.firstVersion[i] == '\n')
				{
					if (count > 0)
					{
						var sli = new SymbolProvider(this.firstVersion.Substring(start, count), this.outputInstance);
						sli.DeletePath = SymbolContext.uriMap;
						list.Add(sli);
						count = 0;
					}

					var sli2 = new SymbolProvider(this.firstVersion.Substring(i, 1), this.outputInstance);
					sli2.DeletePath = (this.firstVersion[i] == ' ' ? SymbolContext.uriMap : SymbolContext.timerID);
					list.Add(sli2);
				}
				else
				{
					if (count == 0)
					{
						start = i;
					}

					++count;
				}
			}

			if (count > 0)
			{
				var sli = new SymbolProvider(this.firstVersion.Substring(start, count), this.outputInstance);
				sli.DeletePath = SymbolContext.uriMap;
				list.Add(sli);
			}

			return list;
		}
	}

	/// <summary>
	/// Represents text line composed from string layout items.
	/// </summary>
	internal class PackageStack : PdfTextLine
	{
		/// <summary>
		/// Stored text.
		/// </summary>
		private SymbolProvider messageToken;

		/// <summary>
		/// Creates new instance of StringLayoutLine class.
		/// </summary>
		/// <param name="handlerHeader">String text.</param>
		/// <param name="timerID">String format.</param>
		/// <param name="uriMap">Bounds of area used for text line.</param>
		internal PackageStack(string handlerHeader, PdfFont timerID, PdfVisualRectangle uriMap)
			: base(uriMap)
		{
			// The line keeps its text as a single SymbolProvider built with the same font.
			this.messageToken = new SymbolProvider(handlerHeader, timerID);
		}

		/// <summary>
		/// Gets text contained in text line.
		/// </summary>
		public override String Text
		{
			get { return this.messageToken.SaveQueue; }
		}

		/// <summary>
		/// Gets text line width.
		/// </summary>
		internal override double CheckBuilder
		{
			// Width leaves out trailing white space, matching what GenerateMenuItem writes.
			get { return this.messageToken.ToggleAspect.ChangeEditor(this.messageToken.SaveQueue.TrimEnd(new char[0])); }
		}

		/// <summary>
		/// Gets visible text line contains any white spaces.
		/// </summary>
		internal override bool CloseConnection
		{
			get { return this.Text.EndsWith(MemoryInfo.BatchBuildMethod(71733)) || this.Text.EndsWith(MemoryInfo.BatchBuildMethod(24582)); }
		}

		/// <summary>
		/// Prepare text line to save to PDF content stream.
		/// </summary>
		/// <param name="handlerHeader">PDF content stream.</param>
		/// <param name="timerID">PDF resource name of font.</param>
		/// <param name="uriMap">PDF resource name of color for characters filling.</param>
		/// <param name="reasonHeader">Width of the visible portion of the line.</param>
		internal override void SelectAssistant(System.IO.Stream handlerHeader, byte[] timerID, byte[] uriMap, double reasonHeader)
		{
			// Writing is delegated to the stored token, and its return value is not used.
			bool result = this.messageToken.GenerateMenuItem(handlerHeader, timerID, uriMap, reasonHeader);
		}
	}
}
