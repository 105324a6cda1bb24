/*
 * Splits text into measured, laid-out and glyph-encoded pieces for PDF output, and groups Unicode
 * code points into runs of one script. ClientHelper.HideControl picks the handler by a font flag:
 * EmulatorStream when CleanSolution is set, otherwise WindowManager. WindowManager trims, measures
 * with the font, breaks text into lines, writes glyph IDs to a stream, and splits itself into
 * word, space and newline tokens. Each token is a new WindowManager that shares the same font.
 * TreeNodeProvider classifies each code point by Unicode block and cuts the input into script
 * runs, each tagged with a PaneEventArgs that maps the script to a VectorFactory value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Handles text as plain glyph sequences; HideControl chooses it when the font's CleanSolution
	/// flag is false, and its token kind starts as Word.
	/// </summary>
	internal class WindowManager : ClientHelper
	{
		internal WindowManager(string text, PdfFont font)
			: base(text, font)
		{
			m_unicodeRange = RegistryType.Word;
		}

		/// <summary>
		/// TrimStart treats the array as a set, so the order of the characters does not change the
		/// result; only leading characters are removed.
		/// </summary>
		internal override void LoadRegistry(char[] sortedChars)
		{
			m_text = m_text.TrimStart(sortedChars);
		}

		internal override void EditContext(char[] sortedChars)
		{
			m_text = m_text.TrimEnd(sortedChars);
		}

		/// <summary>
		/// The width comes from the font's TestRegistry measure of the whole current text, trimmed
		/// or not.
		/// </summary>
		internal override double DisableToolbox(bool useGlyphIDs)
		{
			return m_sourceFont.TestRegistry(m_text);
		}

		internal override PdfTextLineCollection JoinTextFile(PdfStringLayoutOptions layoutOptions)
		{
			if (layoutOptions == null) throw new ArgumentNullException(nameof(layoutOptions) + " cannot be null.");
			if (layoutOptions.Width <= 0d) throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");

			List<PdfTextLine> lineList = new List<PdfTextLine>();
			// NetworkHelper.CheckNode breaks the text according to the layout options, and each
			// resulting line is then measured again on its own.
			var lines = NetworkHelper.CheckNode(m_text, m_sourceFont, layoutOptions);

			for (int i = 0; i < lines.Count; ++i)
			{
				// Each line gets a rectangle at the origin, with width taken from the font measure
				// of that line and height from the font's BatchBuildComponent value.
				PdfTextLine line = new DeviceDesigner(lines[i], m_sourceFont, new PdfVisualRectangle(0, 0, m_sourceFont.TestRegistry(lines[i]), m_sourceFont.BatchBuildComponent));
				lineList.Add(line);
			}

			return new PdfTextLineCollection(lineList);
		}

		internal override bool SplitContext(System.IO.Stream stream, byte[] internalFontProgram, byte[] pdfFontProgram, double unicodeRange)
		{
			// TrimEnd with no arguments drops trailing whitespace, so trailing spaces and newlines
			// produce no glyph IDs.
			var s = m_text.TrimEnd();
			byte[] glyphIDs = null;

			// A positive unicodeRange selects ShowStub with that value, while zero or negative
			// selects EditSelection; both receive the font's UpdateToolbox.
			if (unicodeRange > 0d)
			{
				glyphIDs = m_sourceFont.ShowStub(s, unicodeRange, m_sourceFont.UpdateToolbox);
			}
			else
			{
				glyphIDs = m_sourceFont.EditSelection(s, m_sourceFont.UpdateToolbox);
			}

			LineToken.UnregisterMenu(stream, glyphIDs);

			// Always reports false after the glyph IDs are written.
			return false;
		}

		/// <summary>
		/// Only space and newline separate words, and tabs stay inside words; for example, "ab
		/// c\n" yields "ab"(Word), " "(Space), " "(Space), "c"(Word) and "\n"(NewLine), while empty
		/// text yields an empty list.
		/// </summary>
		internal override List<ClientHelper> ReplaceAspect()
		{
			List<ClientHelper> textTokenCollection = new List<ClientHelper>();
			ClientHelper textToken;

			int textTokenStart = 0;
			int textTokenLength = 0;

			for (int i = 0; i < m_text.Length; ++i)
			{
				if (m_text[i] == ' ' || m_text[i] == '\n')
				{
					// A pending word is flushed before the separator so that the tokens keep the
					// order of the text.
					if (textTokenLength > 0)
					{
						textToken = new WindowManager(m_text.Substring(textTokenStart, textTokenLength), m_sourceFont);
						textToken.ExitTextFile = RegistryType.Word;
						textTokenCollection.Add(textToken);
						textTokenLength = 0;
					}

					textToken = new WindowManager(m_text.Substring(i, 1), m_sourceFont);
					textToken.ExitTextFile = (m_text[i] == ' ' ? RegistryType.Space : RegistryType.NewLine);
					textTokenCollection.Add(textToken);
				}
				else
				{
					// The start is recorded only when a new word begins, so textTokenStart marks
					// its first character.
					if (textTokenLength == 0) textTokenStart = i;
					textTokenLength++;
				}
			}

			// The loop flushes words only at a separator, so a word at the end of the text has to
			// be added here.
			if (textTokenLength > 0)
			{
				textToken = new WindowManager(m_text.Substring(textTokenStart, textTokenLength), m_sourceFont);
				textToken.ExitTextFile = RegistryType.Word;
				textTokenCollection.Add(textToken);
			}

			return textTokenCollection;
		}
	}

	#region base class
	/// <summary>
	/// Base handler holding text, font, token kind and direction; its virtual methods return 0,
	/// null or false unless a subclass overrides them.
	/// </summary>
	internal class ClientHelper
	{
		/// <summary>
		/// The token kind, read and written through ExitTextFile.
		/// </summary>
		protected RegistryType m_unicodeRange;
		protected PdfTextDirection m_textDirection;

		protected string m_text;
		protected PdfFont m_sourceFont;

		#region constructors
		protected ClientHelper(string text, PdfFont font)
		{
			m_text = text;
			m_sourceFont = font;
			// Direction is LeftToRight unless it is changed through CopyStream.
			m_textDirection = PdfTextDirection.LeftToRight;
		}
		#endregion

		#region internal methods
		internal RegistryType ExitTextFile
		{
			get
			{
				return m_unicodeRange;
			}

			set
			{
				m_unicodeRange = value;
			}
		}

		/// <summary>
		/// True only for the Space and Tab kinds; Word and NewLine give false.
		/// </summary>
		internal bool PrintDrive
		{
			get
			{
				return m_unicodeRange == RegistryType.Space || m_unicodeRange == RegistryType.Tab;
			}
		}

		internal PdfTextDirection CopyStream
		{
			get
			{
				return m_textDirection;
			}

			set
			{
				m_textDirection = value;
			}
		}

		internal string DisconnectGroup
		{
			get
			{
				return m_text;
			}
		}

		internal PdfFont BatchBuildComponent
		{
			get
			{
				return m_sourceFont;
			}
		}

		internal virtual void LoadRegistry(char[] sortedChars)
		{
		}

		internal virtual void EditContext(char[] sortedChars)
		{
		}

		internal virtual double DisableToolbox(bool useGlyphIDs)
		{
			return 0;
		}

		internal virtual PdfTextLineCollection JoinTextFile(PdfStringLayoutOptions layoutOptions)
		{
			return null;
		}

		internal virtual bool SplitContext(System.IO.Stream stream, byte[] internalFontProgram, byte[] pdfFontProgram, double unicodeRange)
		{
			return false;
		}

		internal virtual List<ClientHelper> ReplaceAspect()
		{
			return null;
		}

		#endregion

		#region object overrides
		/// <summary>
		/// Throws when the font is null; the direction argument reaches only EmulatorStream, so a
		/// WindowManager keeps LeftToRight.
		/// </summary>
		internal static ClientHelper HideControl(string text, PdfFont sourceFont, PdfTextDirection textDirection)
		{
			if (sourceFont == null) throw new ArgumentNullException("font cannot be null.");

			if (EditSelection(text, sourceFont))
			{
				return new EmulatorStream(text, sourceFont, textDirection);
			}
			else
			{
				return new WindowManager(text, sourceFont);
			}
		}

		/// <summary>
		/// The result depends only on the font's CleanSolution flag and not on the text.
		/// </summary>
		internal static bool EditSelection(string text, PdfFont sourceFont)
		{
			return sourceFont.CleanSolution;
		}

		public override string ToString()
		{
			return DisconnectGroup;
		}
		#endregion
	}
	#endregion

	internal class TreeNodeProvider
	{
		#region constructor
		public TreeNodeProvider()
		{
		}
		#endregion

		#region methods
		/// <summary>
		/// Cuts each entry's code points into script runs, and runs never cross entries. For
		/// example, LTR input [0x41, 0x20, 0x5D0, 0x5D1] gives [0x41, 0x20] as Latin and [0x5D0,
		/// 0x5D1] as Hebrew.
		/// </summary>
		internal static List<ConditionDictionary> SplitResource(List<DockingPaneService> unicodeRangeList)
		{
			PaneEventArgs pane;
			ConditionDictionary di;

			List<ConditionDictionary> chain = new List<ConditionDictionary>();

			ReferenceManager chainScriptCurrent = ReferenceManager.Unknown;

			List<int> unicodeChain = new List<int>();

			for (int i = 0; i < unicodeRangeList.Count; ++i)
			{
				int[] unicodeChar = unicodeRangeList[i].unicodeRange;
				for (int u = 0; u < unicodeChar.Length; ++u)
				{
					var unicodeScript = DisconnectActivity(unicodeChar[u], unicodeRangeList[i].textDirection);
					// A code point joins the current run when its script is Unknown, when no
					// script has been seen yet in the run, or when it matches the run's script.
					if (unicodeScript == ReferenceManager.Unknown || chainScriptCurrent == ReferenceManager.Unknown || unicodeScript == chainScriptCurrent)
					{
						unicodeChain.Add(unicodeChar[u]);
					}
					else
					{
						// The first ID is chosen from the entry's direction, not from the script
						// being closed.
						pane = new PaneEventArgs(unicodeRangeList[i].textDirection == PdfTextDirection.RightToLeft ? ContextService.SCRIPT_ARABIC : ContextService.SCRIPT_LATIN, chainScriptCurrent, "");
						di = new ConditionDictionary(unicodeChain.ToArray(), pane);
						chain.Add(di);

						unicodeChain.Clear();
						unicodeChain.Add(unicodeChar[u]);
					}

					// Unknown code points never change the run's script, so neutral characters
					// stay with the run around them.
					if (unicodeScript != ReferenceManager.Unknown)
					{
						chainScriptCurrent = unicodeScript;
					}
				}

				// Closes the last run of every entry, so an entry with no code points still adds a
				// run with an empty array.
				pane = new PaneEventArgs(unicodeRangeList[i].textDirection == PdfTextDirection.RightToLeft ? ContextService.SCRIPT_ARABIC : ContextService.SCRIPT_LATIN, chainScriptCurrent, "");
				di = new ConditionDictionary(unicodeChain.ToArray(), pane);
				chain.Add(di);

				unicodeChain.Clear();
				// Resetting the script lets the next entry start a fresh run regardless of the
				// script that came before.
				chainScriptCurrent = ReferenceManager.Unknown;
			}

			return chain;
		}

		/// <summary>
		/// Maps a code point to a script by Unicode block; code points outside the listed ranges,
		/// such as 0x250 to 0x58F, give Unknown.
		/// </summary>
		internal static ReferenceManager DisconnectActivity(int unicode, PdfTextDirection prevailingDirection)
		{
			ReferenceManager unicodeRange = ReferenceManager.Unknown;

			// Basic and extended Latin counts as Latin only in left-to-right text; in
			// right-to-left text it is Unknown, so it merges into the surrounding run.
			if (unicode >= 0 && unicode <= 0x24F)
			{
				if(prevailingDirection == PdfTextDirection.RightToLeft)
				{
					unicodeRange = ReferenceManager.Unknown;
				}
				else
				{
					unicodeRange = ReferenceManager.Latin;
				}
			}
			else if (unicode >= 0x0590 && unicode <= 0x05FF || unicode >= 0xFB00 && unicode <= 0xFB4F)
			{
				unicodeRange = ReferenceManager.Hebrew;
			}
			else if (unicode >= 0x0600 && unicode <= 0x06FF || unicode >= 0x0870 && unicode <= 0x089F || unicode >= 0x08A0 && unicode <= 0x08FF || unicode >= 0xFB50 && unicode <= 0xFDFF || unicode >= 0xFE70 && unicode <= 0xFEFF || unicode >= 0x10EC0 && unicode <= 0x10EFF)
			{
				unicodeRange = ReferenceManager.Arabic;
			}
			else if (unicode >= 0x0900 && unicode <= 0x097F || unicode >= 0xA8E0 && unicode <= 0xA8FF || unicode >= 0x11B00 && unicode <= 0x11B5F)
			{
				unicodeRange = ReferenceManager.Devanagari;
			}
			else if (unicode >= 0x0980 && unicode <= 0x09FF)
			{
				unicodeRange = ReferenceManager.Bengali;
			}
			else if (unicode >= 0x0A00 && unicode <= 0x0A7F)
			{
				unicodeRange = ReferenceManager.Gurmukhi;
			}
			else if (unicode >= 0x0A80 && unicode <= 0x0AFF)
			{
				unicodeRange = ReferenceManager.Gujarati;
			}
			else if (unicode >= 0x0B00 && unicode <= 0x0B7F)
			{
				unicodeRange = ReferenceManager.Oriya;
			}
			else if (unicode >= 0x0B80 && unicode <= 0x0BFF)
			{
				unicodeRange = ReferenceManager.Tamil;
			}
			else if (unicode >= 0x0C00 && unicode <= 0x0C7F)
			{
				unicodeRange = ReferenceManager.Telugu;
			}
			else if (unicode >= 0x0C80 && unicode <= 0x0CFF)
			{
				unicodeRange = ReferenceManager.Kannada;
			}
			else if (unicode >= 0x0D00 && unicode <= 0x0D7F)
			{
				unicodeRange = ReferenceManager.Malayalam;
			}
			else if (unicode >= 0x0E00 && unicode <= 0x0E7F)
			{
				unicodeRange = ReferenceManager.Thai;
			}
			else if (unicode >= 0x0E80 && unicode <= 0x0EFF)
			{
				unicodeRange = ReferenceManager.Lao;
			}
			else if (unicode >= 0x1000 && unicode <= 0x109F || unicode >= 0xA9E0 && unicode <= 0xA9FF || unicode >= 0xAA60 && unicode <= 0xAA7F)
			{
				unicodeRange = ReferenceManager.Myanmar;
			}
			else if (unicode >= 0x1780 && unicode <= 0x17FF || unicode >= 0x19E0 && unicode <= 0x19FF)
			{
				unicodeRange = ReferenceManager.Khmer;
			}

			return unicodeRange;
		}
		#endregion
	}

	/// <summary>
	/// Tags a run with a script ID, its script, the VectorFactory value derived from that script,
	/// and a language string.
	/// </summary>
	class PaneEventArgs
	{
		private ReferenceManager m_script;
		internal ContextService m_scriptID;
		private VectorFactory m_scriptStandard;

		internal string m_lang;
		internal PaneEventArgs(ContextService scriptID, ReferenceManager script, string lang)
		{
			m_scriptID = scriptID;
			m_script = script;

			// Each listed script maps to the VectorFactory member of the same name.
			switch (script)
			{
				case ReferenceManager.Latin:
					m_scriptStandard = VectorFactory.Latin;
					break;

				case ReferenceManager.Bengali:
					m_scriptStandard = VectorFactory.Bengali;
					break;

				case ReferenceManager.Devanagari:
					m_scriptStandard = VectorFactory.Devanagari;
					break;

				case ReferenceManager.Gujarati:
					m_scriptStandard = VectorFactory.Gujarati;
					break;

				case ReferenceManager.Gurmukhi:
					m_scriptStandard = VectorFactory.Gurmukhi;
					break;

				case ReferenceManager.Arabic:
					m_scriptStandard = VectorFactory.Arabic;
					break;

				case ReferenceManager.Hebrew:
					m_scriptStandard = VectorFactory.Hebrew;
					break;

				case ReferenceManager.Khmer:
					m_scriptStandard = VectorFactory.Khmer;
					break;

				case ReferenceManager.Kannada:
					m_scriptStandard = VectorFactory.Kannada;
					break;

				case ReferenceManager.Tamil:
					m_scriptStandard = VectorFactory.Tamil;
					break;

				case ReferenceManager.Telugu:
					m_scriptStandard = VectorFactory.Telugu;
					break;

				case ReferenceManager.Oriya:
					m_scriptStandard = VectorFactory.Oriya;
					break;

				case ReferenceManager.Malayalam:
					m_scriptStandard = VectorFactory.Malayalam;
					break;

				case ReferenceManager.Thai:
					m_scriptStandard = VectorFactory.Thai;
					break;

				case ReferenceManager.Lao:
					m_scriptStandard = VectorFactory.Lao;
					break;

				case ReferenceManager.Myanmar:
					m_scriptStandard = VectorFactory.Myanmar;
					break;

				// Unknown, and any script without a case, falls back to Default.
				default:
					m_scriptStandard = VectorFactory.Default;
					break;
			}

			m_lang = lang;
		}

		internal ReferenceManager CheckNode
		{
			get
			{
				return m_script;
			}
		}

		internal VectorFactory JoinComponent
		{
			get
			{
				return m_scriptStandard;
			}
		}
	}
}
