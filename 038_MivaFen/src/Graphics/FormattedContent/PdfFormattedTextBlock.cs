/*
 * A run of PDF text carrying a font, a text brush, an optional background brush and offset, an
 * action, and lists of attached superscript and subscript runs. When the ViewContext piece list
 * (urlHandle) is null, the run is measured and written as one string through its font; when it is
 * set, width and output come from the pieces instead. Layout code splits a run at a width with
 * NavigateConnection, cuts it into word chunks with ListSelection, joins neighbours with
 * AllocateResource and AllocateReference, trims its ends, and finally writes it with EnableMemory.
 * The copy constructor and BatchBuildTemplate produce the pieces these operations return.
 */
using System;
using System.Text;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.FormattedContent
{
	public class PdfFormattedTextBlock : PdfFormattedBlock
	{
		/// <summary>
		/// Backing value for TestStub.
		/// </summary>
		private double currentCategory;
		/// <summary>
		/// Optional list of ViewContext pieces; null means the block is measured and written as one
		/// string with its font.
		/// </summary>
		private System.Collections.Generic.List<ViewContext> urlHandle;

		protected string text;

		private PdfFont lockHeader;
		private PdfBrush parentManager;
		private PdfBrush logHandle;
		private double activeUrl;

		/// <summary>
		/// Superscript runs, exposed through Superscript.
		/// </summary>
		private System.Collections.Generic.List<PdfFormattedTextBlock> namesCount;
		/// <summary>
		/// Subscript runs, exposed through Subscript.
		/// </summary>
		private System.Collections.Generic.List<PdfFormattedTextBlock> nextWindow;

		#region Constructors

		public PdfFormattedTextBlock() : this("")
		{
		}

		public PdfFormattedTextBlock(string text)
		{
			this.text = text ?? "";
			// Default font is 10-point Helvetica and default text brush is black.
			lockHeader = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10d);
			parentManager = new PdfBrush(PdfRgbColor.Black);

			namesCount = new System.Collections.Generic.List<PdfFormattedTextBlock>();
			nextWindow = new System.Collections.Generic.List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// Unlike the Font setter, this accepts a null font; the metric getters then return 0.
		/// </summary>
		public PdfFormattedTextBlock(string text, PdfFont font)
		{
			this.text = text ?? "";
			lockHeader = font;
			parentManager = new PdfBrush(PdfRgbColor.Black);

			namesCount = new System.Collections.Generic.List<PdfFormattedTextBlock>();
			nextWindow = new System.Collections.Generic.List<PdfFormattedTextBlock>();
		}

		/// <summary>
		/// The copy gets new lists holding the same child runs, so adding or removing on the copy's
		/// lists leaves the source's lists unchanged; urlHandle is not copied and starts null.
		/// </summary>
		internal PdfFormattedTextBlock(PdfFormattedTextBlock val)
		{
			text = val.Text;
			lockHeader = val.Font;
			parentManager = val.TextColor;
			logHandle = val.BackgroundColor;
			activeUrl = val.activeUrl;
			action = val.Action;
			StructureElement = val.StructureElement;

			namesCount = new System.Collections.Generic.List<PdfFormattedTextBlock>();
			namesCount.AddRange(val.Superscript);

			nextWindow = new System.Collections.Generic.List<PdfFormattedTextBlock>();
			nextWindow.AddRange(val.Subscript);
		}

		#endregion

		#region FormattedBlock implementation

		internal override double DisconnectPlugin
		{
			get
			{
				return lockHeader == null ? 0 : lockHeader.EnableMemory;
			}
		}

		internal override double ListDatabase
		{
			get
			{
				return lockHeader == null ? 0 : lockHeader.AllocateReference;
			}
		}

		/// <summary>
		/// Example: text measured at 40 by the font, superscripts summing to 6 and subscripts to 4
		/// gives 40 + max(6, 4) = 46.
		/// </summary>
		internal override double PrintActivity
		{
			get
			{
				var val = 0d;
				if (urlHandle == null)
				{
					if (lockHeader != null && text != null)
					{
						val = lockHeader.BuildConnection(text);
					}
				}
				else
				{
					for (var i = 0; i < urlHandle.Count; i++)
					{
						// Pieces whose TestStub equals ConditionEditor.queryHeader add no width.
						if (urlHandle[i].TestStub != ConditionEditor.queryHeader)
						{
							val += urlHandle[i].DisconnectCommand(true);
						}
					}
				}

				val += Math.Max(BuildConnection, ReplaceMenuItem);
				return val;
			}
		}

		internal double BuildConnection
		{
			get
			{
				var val = 0d;
				for (var i = 0; i < namesCount.Count; i++)
				{
					val += namesCount[i].PrintActivity;
				}

				return val;
			}
		}


		/// <summary>
		/// Example: ListDatabase 10 and tallest superscript ListDatabase 8 gives 10 - 0.65 * 8 =
		/// 4.8; with no superscripts it is just ListDatabase.
		/// </summary>
		internal double ReduceMenu
		{
			get
			{
				var val = 0d;
				for (var i = 0; i < namesCount.Count; i++)
				{
					val = Math.Max(namesCount[i].ListDatabase, val);
				}

				return ListDatabase - 0.65 * val;
			}
		}

		internal double ReplaceMenuItem
		{
			get
			{
				var val = 0d;
				for (var i = 0; i < nextWindow.Count; i++)
				{
					val += nextWindow[i].PrintActivity;
				}

				return val;
			}
		}

		/// <summary>
		/// Example: largest subscript ListDatabase 8 gives -2.4; with no subscripts the result is
		/// 0.
		/// </summary>
		internal double LoadImage
		{
			get
			{
				var val = 0d;
				for (var i = 0; i < nextWindow.Count; i++)
				{
					val = Math.Max(nextWindow[i].ListDatabase, val);
				}

				return -0.3 * val;
			}
		}

		internal override double TestStub
		{
			get
			{
				return currentCategory;
			}
			set
			{
				currentCategory = value;
			}
		}

		/// <summary>
		/// True when the text holds at least one ' ' character; other whitespace such as tabs or
		/// newlines does not count.
		/// </summary>
		internal override bool ToggleForm
		{
			get
			{
				for (var i = 0; i < text.Length; i++)
				{
					if (text[i] == ' ')
					{
						return true;
					}
				}

				return false;
			}
		}

		internal System.Collections.Generic.List<ViewContext> CheckDatabase
		{
			get
			{
				return urlHandle;
			}
			set
			{
				urlHandle = value;
			}
		}

		#endregion

		#region Public properties

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value ?? "";
			}
		}

		/// <summary>
		/// A null font is rejected here, so after construction with a font, the run can only lose
		/// it through the constructor.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return lockHeader;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FileCollection.DetachQueue(89831));
				}

				lockHeader = value;
			}
		}

		public PdfBrush TextColor
		{
			get
			{
				return parentManager;
			}
			set
			{
				parentManager = value;
			}
		}

		public PdfBrush BackgroundColor
		{
			get
			{
				return logHandle;
			}
			set
			{
				logHandle = value;
			}
		}

		public double BackgroundBaselineOffset
		{
			get
			{
				return activeUrl;
			}
			set
			{
				activeUrl = value;
			}
		}

		public System.Collections.Generic.List<PdfFormattedTextBlock> Superscript
		{
			get
			{
				return namesCount;
			}
		}

		public System.Collections.Generic.List<PdfFormattedTextBlock> Subscript
		{
			get
			{
				return nextWindow;
			}
		}

		#endregion

		public override string ToString()
		{
			return text;
		}

		#region Internal methods

		/// <summary>
		/// Copy holding Text.Substring(val, urlHandle), with superscripts and subscripts removed;
		/// an out-of-range start or length throws from Substring.
		/// </summary>
		internal virtual PdfFormattedTextBlock BatchBuildTemplate(int val, int urlHandle)
		{
			var textBlock = new PdfFormattedTextBlock(this)
			{
				Text = Text.Substring(val, urlHandle)
			};
			textBlock.Superscript.Clear();
			textBlock.Subscript.Clear();

			return textBlock;
		}

		/// <summary>
		/// Widths are summed one character at a time and the loop stops at the first character that
		/// would push the total past val. Example: three characters of width 3 and val 7 give 6
		/// after two, then 9 &gt; 7, so i = 2 and the result is the first two characters and the
		/// rest. The first part loses its children while the rest keeps them; if every character
		/// fits the result is just this, and if the first does not fit the first part has empty
		/// text.
		/// </summary>
		internal virtual PdfFormattedTextBlock[] NavigateConnection(double val)
		{
			PdfFormattedTextBlock[] textBlocks = null;

			var pos = 0d;
			if (urlHandle == null)
			{
				if (lockHeader != null && text != null)
				{
					int i;
					for (i = 0; i < text.Length; i++)
					{
						var width = lockHeader.BuildConnection(text[i].ToString());
						if (pos + width > val)
						{
							break;
						}

						pos += width;
					}

					if (i < text.Length)
					{
						var block1 = new PdfFormattedTextBlock(this) {Text = Text.Substring(0, i)};
						block1.Superscript.Clear();
						block1.Subscript.Clear();

						var block2 = new PdfFormattedTextBlock(this) {Text = Text.Substring(i)};

						textBlocks = new[] { block1, block2 };
					}
					else
					{
						textBlocks = new[] { this };
					}
				}
			}

			if (textBlocks == null)
			{
				// A null first element tells callers nothing could be measured here, which happens
				// when pieces are set or the font is null.
				textBlocks = new PdfFormattedTextBlock[] { null, this };
			}

			return textBlocks;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Trims the leading characters from the text and asks only the first piece to trim as
		/// well.
		/// </summary>
		internal void OpenStream(char[] val)
		{
			text = text.TrimStart(val);

			if (urlHandle != null)
			{
				if (urlHandle.Count > 0)
				{
					urlHandle[0].ProcessLine(val);
				}
			}
		}

		/// <summary>
		/// After trimming the text, pieces are dropped from the end while the last one reports
		/// ToggleForm, stopping at the first that does not.
		/// </summary>
		internal void CheckAssistant(char[] val)
		{
			text = text.TrimEnd(val);

			if (urlHandle != null)
			{
				if (urlHandle.Count > 0)
				{
					while (urlHandle.Count > 0)
					{
						var ls = urlHandle[urlHandle.Count - 1];

						if (!ls.ToggleForm)
						{
							break;
						}

						urlHandle.RemoveAt(urlHandle.Count - 1);
					}
				}
			}
		}

		/// <summary>
		/// For right-to-left direction the text is rebuilt from the pieces walked from last to
		/// first: right-to-left pieces are appended, and each run of other pieces is put back in
		/// its own order at the slot of its first appended member. Example: pieces A, B
		/// (left-to-right) then C (right-to-left) give C, then B at index 1, then A inserted at
		/// index 1, so the text becomes C A B.
		/// </summary>
		internal void QuoteImage(PdfTextDirection val)
		{
			if (urlHandle != null)
			{
				if (val == PdfTextDirection.RightToLeft)
				{
					var strings = new System.Collections.Generic.List<string>();

					ViewContext prevLs = null;
					var rtlInsertIndex = -1;
					for (var i = urlHandle.Count - 1; i >= 0; i--)
					{
						if (urlHandle[i].AllocateResource == PdfTextDirection.RightToLeft)
						{
							strings.Add(urlHandle[i].AllocateReference);
						}
						else if (prevLs == null || prevLs.AllocateResource == PdfTextDirection.RightToLeft)
						{
							strings.Add(urlHandle[i].AllocateReference);
							rtlInsertIndex = strings.Count - 1;
						}
						else
						{
							strings.Insert(rtlInsertIndex, urlHandle[i].AllocateReference);
						}

						prevLs = urlHandle[i];
					}

					var builder = new StringBuilder();
					for (var i = 0; i < strings.Count; i++)
					{
						builder.Append(strings[i]);
					}

					text = builder.ToString();
				}
			}
		}

		/// <summary>
		/// Each chunk ends after a run of spaces, or after a newline together with any spaces
		/// before it. Example: "ab  cd\nef" yields "ab  ", "cd\n" and "ef". The loop starts because
		/// urlWithBlanks is -1 and sourcePos is 0, and ends when no separator remains and
		/// urlWithBlanks is set to sourcePos. Empty text yields an empty list, and an empty final
		/// chunk is not added.
		/// </summary>
		internal System.Collections.Generic.List<PdfFormattedTextBlock> ListSelection(PdfTextDirection val)
		{
			var textBlocks = new System.Collections.Generic.List<PdfFormattedTextBlock>();
			PdfFormattedTextBlock block1 = null;
			var sourcePos = 0;
			var urlWithBlanks = -1;

			var cleanText = text.Replace(FileCollection.DetachQueue(75000), "");
			cleanText = cleanText.Replace(FileCollection.DetachQueue(25676), FileCollection.DetachQueue(18973));

			// Chunks are cut from a child-free copy carrying the cleaned text, so no chunk starts
			// out with superscripts or subscripts.
			var sourceBlock = BatchBuildTemplate(0, Text.Length);
			sourceBlock.Text = cleanText;

			var separators = new[]
			{
				' ',
				'\n'
			};
			while (sourcePos != urlWithBlanks)
			{
				urlWithBlanks = cleanText.IndexOfAny(separators, sourcePos);
				if (urlWithBlanks == -1)
				{
					block1 = sourceBlock.BatchBuildTemplate(sourcePos, cleanText.Length - sourcePos);
					urlWithBlanks = sourcePos;
				}
				else
				{
					while (urlWithBlanks < cleanText.Length && cleanText[urlWithBlanks] == ' ')
					{
						++urlWithBlanks;
					}
					// When the spaces are not followed by a newline the index steps back onto the
					// last space, so the chunk ends there.
					if (urlWithBlanks >= cleanText.Length || cleanText[urlWithBlanks] != '\n')
					{
						--urlWithBlanks;
					}
					block1 = sourceBlock.BatchBuildTemplate(sourcePos, urlWithBlanks - sourcePos + 1);
					sourcePos = urlWithBlanks + 1;
				}

				if (block1.Text.Length > 0)
				{
					textBlocks.Add(block1);
				}
			}

			// Superscripts and subscripts are attached only to the last chunk.
			if (textBlocks.Count > 0)
			{
				for (var i = 0; i < namesCount.Count; i++)
				{
					textBlocks[textBlocks.Count - 1].Superscript.Add(namesCount[i]);
				}

				for (var i = 0; i < nextWindow.Count; i++)
				{
					textBlocks[textBlocks.Count - 1].Subscript.Add(nextWindow[i]);
				}
			}

			return textBlocks;
		}

		#endregion

		#region FormattedBlock implementation

		/// <summary>
		/// Blocks can merge only if font, both brushes and action compare equal with == and neither
		/// block has superscripts or subscripts; an ActivatorStack never merges.
		/// </summary>
		internal override bool AllocateResource(PdfFormattedBlock val)
		{
			var flag = false;

			var modelInstance = val as PdfFormattedTextBlock;
			if (modelInstance != null)
			{
				flag = lockHeader == modelInstance.Font && parentManager == modelInstance.TextColor && logHandle == modelInstance.BackgroundColor && action == modelInstance.Action;
				flag = flag && namesCount.Count == 0 && nextWindow.Count == 0 && modelInstance.namesCount.Count == 0 && modelInstance.nextWindow.Count == 0;
			}

			if (val is ActivatorStack)
			{
				flag = false;
			}

			return flag;
		}

		/// <summary>
		/// Appends the other block's text and child runs without checking compatibility itself; its
		/// pieces are added only if this block already has a piece list.
		/// </summary>
		internal override void AllocateReference(PdfFormattedBlock val)
		{
			var modelInstance = val as PdfFormattedTextBlock;
			if (modelInstance != null)
			{
				if (urlHandle != null)
				{
					if (modelInstance.CheckDatabase != null)
					{
						urlHandle.AddRange(modelInstance.CheckDatabase);
					}
				}

				text += modelInstance.Text;

				namesCount.AddRange(modelInstance.namesCount);
				nextWindow.AddRange(modelInstance.nextWindow);
			}
		}

		/// <summary>
		/// Without pieces the font encodes the whole text and the method returns false. With pieces
		/// and a positive last argument, the space left after the non-skipped pieces' total width
		/// is shared equally among those reporting ToggleForm. Example: 100 available, widths
		/// totalling 88, three such pieces give a limit of 4 each, and the pieces then receive 0.
		/// If no piece reports ToggleForm, the original value is passed to each piece. A limit of 0
		/// or less is never written.
		/// </summary>
		internal override bool EnableMemory(System.IO.Stream val, byte[] urlWithBlanks, byte[] currentCategory, double urlHandle)
		{
			byte[] buffer;
			if (this.urlHandle == null)
			{
				if (urlHandle > 0)
				{
					buffer = lockHeader.CloseResource(text, urlHandle, lockHeader.ProcessMenu);
				}
				else
				{
					buffer = lockHeader.NavigateConnection(text, lockHeader.ProcessMenu);
				}

				DirectoryDictionary.SearchResource(val, buffer);

				return false;
			}

			var limit = .0;
			var startIndex = 0;
			var stopIndex = this.urlHandle.Count - 1;
			if (urlHandle > 0)
			{
				var wss = 0;
				var widthLS = 0d;
				for (var i = startIndex; i <= stopIndex; i++)
				{
					if (this.urlHandle[i].TestStub != ConditionEditor.queryHeader)
					{
						if (this.urlHandle[i].ToggleForm)
						{
							wss += 1;
						}

						widthLS += this.urlHandle[i].DisconnectCommand(true);
					}
				}

				if (wss > 0)
				{
					limit = (urlHandle - widthLS) / (double)wss;
					urlHandle = 0;
				}
			}

			for (var i = startIndex; i <= stopIndex; i++)
			{
				if (this.urlHandle[i].TestStub != ConditionEditor.queryHeader)
				{
					// When a piece's ListDatabase returns false, FreeDialog is called with that
					// piece's width.
					if (!this.urlHandle[i].ListDatabase(val, urlWithBlanks, currentCategory, urlHandle))
					{
						DirectoryDictionary.FreeDialog(val, this.urlHandle[i].DisconnectCommand(true), 0d);
					}
					if (this.urlHandle[i].ToggleForm && limit > 0)
					{
						DirectoryDictionary.FreeDialog(val, limit, 0d);
					}
				}
			}

			return true;
		}

		#endregion
	}
}
