/*
 * Lays out and writes runs of text fragments for PDF content, with ImageService as a container of
 * fragments that implements the ViewResolver overrides. AspectType.ReplaceToolbar splits a string
 * into word, space and line-break fragments, tagged through EditIcon. ImageService lays these
 * fragments out into lines, emitting them in logical order or in right-to-left visual order.
 * SelectionContext is the shared base, with a factory that picks the fragment class from the font.
 * The width measurement, line objects and content-stream writers it calls into are supplied by the
 * font and line types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class ImageService : ViewResolver
	{
		/// <summary>
		/// Forward cursor over a fragment list; each CheckVector call hands out the next fragment
		/// and returns null once the list is exhausted.
		/// </summary>
		private class SymbolStream
		{
			protected List<SelectionContext> values;

			protected int count;

			internal SymbolStream(List<SelectionContext> values)
			{
				this.values = values;
				count = 0;
			}

			internal virtual SelectionContext CheckVector()
			{
				SelectionContext selectionContext = null;
				if (count >= values.Count)
				{
					return null;
				}
				List<SelectionContext> list = values;
				int num = count;
				count = num + 1;
				selectionContext = list[num];
				return selectionContext;
			}
		}

		private class AssistantTree : SymbolStream
		{
			internal AssistantTree(List<SelectionContext> values)
				: base(values)
			{
			}
		}

		/// <summary>
		/// Yields fragments in visual order for right-to-left layout: the whole sequence is
		/// reversed, but each run of adjacent LeftToRight fragments is flipped back so it still
		/// reads forwards. Example: [A(ltr), B(ltr), C(rtl)] reverses to [C, B, A]; the run B, A is
		/// restored to A, B, giving [C, A, B].
		/// </summary>
		private class ProcessInfo : SymbolStream
		{
			internal ProcessInfo(List<SelectionContext> values)
				: base(values)
			{
				// Works on a copy, so reordering never touches the caller's list.
				this.values = new List<SelectionContext>();
				this.values.AddRange(values);
				this.values.Reverse();
				for (int i = 0; i < this.values.Count; i++)
				{
					if (this.values[i].ExtractDeployment == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
					{
						int num = i + 1;
						while (num < this.values.Count && this.values[num].ExtractDeployment == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
						{
							num++;
						}
						int num2 = num - i;
						if (num2 > 1)
						{
							this.values.Reverse(i, num2);
						}
						// Skips past the run just handled; with the loop's own i++, scanning
						// resumes at the first fragment after the run.
						i = i + num2 - 1;
					}
				}
			}
		}

		private List<SelectionContext> selectionValues;

		internal List<SelectionContext> ExtractDeployment
		{
			get
			{
				return selectionValues;
			}
		}

		/// <summary>
		/// The base resolver gets an empty string and no font; the text lives only in the fragment
		/// list, and the direction chooses the line type and fragment order used in layout.
		/// </summary>
		internal ImageService(List<SelectionContext> values, MivaFen.Graphics.Text.PdfTextDirection textDirection)
			: base("", null)
		{
			selectionValues = values;
			base.activeValues = textDirection;
		}

		internal override void OpenPlugin(SelectionContext value)
		{
			selectionValues.Add(value);
		}

		/// <summary>
		/// Drops leading fragments whose EditIcon is 0 or urlDisposed, which are the space and
		/// line-break tags. Removal stops at the first fragment carrying any other tag.
		/// </summary>
		internal override void DisconnectWindow(char[] trimChars)
		{
			while (selectionValues.Count > 0)
			{
				if (selectionValues[0].EditIcon != 0 && selectionValues[0].EditIcon != ConfigHelper.urlDisposed)
				{
					break;
				}
				selectionValues.RemoveAt(0);
			}
		}

		/// <summary>
		/// Mirror of DisconnectWindow that removes trailing space and line-break fragments from the
		/// end of the list.
		/// </summary>
		internal override void TestIcon(char[] trimChars)
		{
			while (selectionValues.Count > 0)
			{
				if (selectionValues[selectionValues.Count - 1].EditIcon != 0 && selectionValues[selectionValues.Count - 1].EditIcon != ConfigHelper.urlDisposed)
				{
					break;
				}
				selectionValues.RemoveAt(selectionValues.Count - 1);
			}
		}

		/// <summary>
		/// Total width is the plain sum of each fragment's own measurement, in list order.
		/// </summary>
		internal override double ReplaceToolbar(double[] results, bool className)
		{
			double val = 0.0;
			for (int i = 0; i < selectionValues.Count; i++)
			{
				val += selectionValues[i].ShowActivity(className);
			}
			return val;
		}

		/// <summary>
		/// Greedy line breaking. num is the width left on the current line and flag marks a line
		/// with nothing placed yet. Example with width 100 and widths 40, 5, 40, 5, 40: the
		/// remaining width goes 60, 55, 15, 10; the last word needs 40 &gt; 10, so it starts a new
		/// line with 60 left.
		/// </summary>
		internal override MivaFen.Graphics.Text.PdfTextLineCollection OpenContext(MivaFen.Graphics.PdfStringLayoutOptions layoutArea)
		{
			List<MivaFen.Graphics.Text.PdfTextLine> list = new List<MivaFen.Graphics.Text.PdfTextLine>();
			ServerTable serverTable = null;
			SymbolStream symbolStream = null;
			if (base.activeValues == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
			{
				serverTable = new TemplateOptions();
				symbolStream = new AssistantTree(selectionValues);
			}
			else
			{
				serverTable = new MemoryProvider();
				symbolStream = new ProcessInfo(selectionValues);
			}
			list.Add(serverTable);
			double num = layoutArea.Width;
			bool flag = true;
			SelectionContext selectionContext;
			while ((selectionContext = symbolStream.CheckVector()) != null)
			{
				double num2 = selectionContext.ShowActivity(className: true);
				// Space and line-break fragments stay on the current line even when they overflow,
				// so trailing spaces never begin a new line. A urlDisposed fragment also closes
				// the line and starts a fresh one.
				if (selectionContext.PublishTreeNode)
				{
					flag = false;
					serverTable.FindXmlFile(selectionContext);
					num -= num2;
					if (selectionContext.EditIcon == ConfigHelper.urlDisposed)
					{
						serverTable = serverTable.ShowActivity();
						list.Add(serverTable);
						num = layoutArea.Width;
						flag = true;
					}
					continue;
				}
				// A word wider than the whole width is still placed when the line is fresh,
				// because flag is true; this prevents an endless run of empty lines.
				if (num2 > num && !flag)
				{
					serverTable = serverTable.ShowActivity();
					list.Add(serverTable);
					num = layoutArea.Width;
				}
				serverTable.FindXmlFile(selectionContext);
				num -= num2;
				flag = false;
			}
			return new MivaFen.Graphics.Text.PdfTextLineCollection(list);
		}

		/// <summary>
		/// Builds one unbroken line holding every fragment, in the same direction-dependent order
		/// as OpenContext.
		/// </summary>
		internal override MivaFen.Graphics.Text.PdfTextLine RemoveDirectory()
		{
			ServerTable serverTable = null;
			SymbolStream symbolStream = null;
			if (base.activeValues == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
			{
				serverTable = new TemplateOptions();
				symbolStream = new AssistantTree(selectionValues);
			}
			else
			{
				serverTable = new MemoryProvider();
				symbolStream = new ProcessInfo(selectionValues);
			}
			SelectionContext selectionContext;
			while ((selectionContext = symbolStream.CheckVector()) != null)
			{
				serverTable.FindXmlFile(selectionContext);
			}
			return serverTable;
		}

		/// <summary>
		/// Writes the fragments in stored logical order through a plain ServerTable rather than a
		/// direction-specific line.
		/// </summary>
		internal override bool ShowActivity(Stream mutableData, byte[] iccProfile, byte[] platformData, double outlineSet)
		{
			ServerTable serverTable = new ServerTable();
			for (int i = 0; i < selectionValues.Count; i++)
			{
				serverTable.FindXmlFile(selectionValues[i]);
			}
			serverTable.RemoveDirectory(mutableData, iccProfile, platformData, outlineSet);
			return false;
		}

		/// <summary>
		/// Text state is taken from the first fragment's font (spacing, scaling, size), so the list
		/// must be non-empty. The state setup, content and closing calls must run in this order.
		/// </summary>
		internal override void FindXmlFile(Stream optionalContentDisableData, byte[] rangeMaxData, byte[] pdfaMetadata, string version, MivaFen.Graphics.Text.PdfTextRenderingMode textRenderingMode, double footerTextIndentation, double[] rgbColor, double lineHeightMultiple, double additionalVerticalSpace)
		{
			PluginEventArgs.AllocateDomain(optionalContentDisableData, (int)textRenderingMode, selectionValues[0].SearchActivity.CharacterSpacing, selectionValues[0].SearchActivity.HorizontalScaling, footerTextIndentation, lineHeightMultiple, additionalVerticalSpace);
			PluginEventArgs.EnableNetwork(optionalContentDisableData, version, selectionValues[0].SearchActivity.Size);
			ShowActivity(optionalContentDisableData, rangeMaxData, pdfaMetadata, 0.0);
			PluginEventArgs.ReplaceTextFile(optionalContentDisableData);
		}
	}
	/// <summary>
	/// Plain-text fragment measured and encoded through its font; new instances are tagged as
	/// words.
	/// </summary>
	internal class AspectType : SelectionContext
	{
		internal AspectType(string value, PdfFont textFont)
			: base(value, textFont)
		{
			versionSet = ConfigHelper.keywordsMap;
		}

		internal override void OpenContext(char[] trimChars)
		{
			nextData = nextData.TrimStart(trimChars);
		}

		internal override void RemoveDirectory(char[] trimChars)
		{
			nextData = nextData.TrimEnd(trimChars);
		}

		internal override double ShowActivity(bool className)
		{
			return variable.HideServer(nextData);
		}

		internal override MivaFen.Graphics.Text.PdfTextLineCollection FindXmlFile(MivaFen.Graphics.PdfStringLayoutOptions layoutArea)
		{
			if (layoutArea == null)
			{
				throw new ArgumentNullException(SolutionQueue.TestLine(82350));
			}
			if (layoutArea.Width <= 0.0)
			{
				throw new ArgumentOutOfRangeException(SolutionQueue.TestLine(82409));
			}
			List<MivaFen.Graphics.Text.PdfTextLine> list = new List<MivaFen.Graphics.Text.PdfTextLine>();
			MivaFen.Graphics.Text.PdfTextLine item;
			// The splitting into line strings is done by Resource.DisconnectWindow. Each string
			// becomes a line whose rectangle sits at the origin and is as wide as the measured
			// string.
			List<string> list2 = Resource.DisconnectWindow(nextData, variable, layoutArea);
			for (int i = 0; i < list2.Count; i++)
			{
				item = new GroupDictionary(list2[i], variable, new MivaFen.Graphics.PdfVisualRectangle(0.0, 0.0, variable.HideServer(list2[i]), variable.SearchActivity));
				list.Add(item);
			}
			return new MivaFen.Graphics.Text.PdfTextLineCollection(list);
		}

		internal override bool ExtractImage(Stream mutableData, byte[] iccProfile, byte[] platformData, double outlineSet)
		{
			byte[] array = null;
			string value = nextData.TrimEnd();
			// A positive outlineSet selects the encoding variant that takes it; zero or negative
			// uses the plain encoding. Trailing whitespace is trimmed before either.
			array = ((!(outlineSet > 0.0)) ? variable.SaveProcess(value, variable.JoinLine) : variable.BatchBuildEditor(value, outlineSet, variable.JoinLine));
			PluginEventArgs.DeployMethod(mutableData, array);
			return false;
		}

		/// <summary>
		/// Splits the text at ' ' and '\n' into word fragments and single-character separator
		/// fragments. Example: "ab c\n" gives "ab" (keywordsMap), " " (0), "c" (keywordsMap), "\n"
		/// (urlDisposed). Repeated spaces each become their own fragment, and tabs stay inside
		/// words.
		/// </summary>
		internal override List<SelectionContext> ReplaceToolbar()
		{
			List<SelectionContext> list = new List<SelectionContext>();
			AspectType aspectType;
			int index = 0;
			int num = 0;
			for (int i = 0; i < nextData.Length; i++)
			{
				if (nextData[i] == ' ' || nextData[i] == '\n')
				{
					if (num > 0)
					{
						aspectType = new AspectType(nextData.Substring(index, num), variable);
						aspectType.EditIcon = ConfigHelper.keywordsMap;
						list.Add(aspectType);
						num = 0;
					}
					aspectType = new AspectType(nextData.Substring(i, 1), variable);
					aspectType.EditIcon = ((nextData[i] != ' ') ? ConfigHelper.urlDisposed : default(ConfigHelper));
					list.Add(aspectType);
				}
				else
				{
					if (num == 0)
					{
						index = i;
					}
					num++;
				}
			}
			// Flushes the final word when the text does not end with a separator.
			if (num > 0)
			{
				aspectType = new AspectType(nextData.Substring(index, num), variable);
				aspectType.EditIcon = ConfigHelper.keywordsMap;
				list.Add(aspectType);
			}
			return list;
		}
	}
	internal class SelectionContext
	{
		protected ConfigHelper versionSet;

		protected MivaFen.Graphics.Text.PdfTextDirection valuesLength;

		protected string nextData;

		protected PdfFont variable;

		internal ConfigHelper EditIcon
		{
			get
			{
				return versionSet;
			}
			set
			{
				versionSet = value;
			}
		}

		/// <summary>
		/// True for the 0 and urlDisposed tags, which ReplaceToolbar gives to spaces and line
		/// breaks; layout and trimming treat these fragments as separators.
		/// </summary>
		internal bool PublishTreeNode
		{
			get
			{
				if (versionSet != 0)
				{
					return versionSet == ConfigHelper.urlDisposed;
				}
				return true;
			}
		}

		internal MivaFen.Graphics.Text.PdfTextDirection ExtractDeployment
		{
			get
			{
				return valuesLength;
			}
			set
			{
				valuesLength = value;
			}
		}

		internal string CheckTextFile
		{
			get
			{
				return nextData;
			}
		}

		internal PdfFont SearchActivity
		{
			get
			{
				return variable;
			}
		}

		protected SelectionContext(string value, PdfFont textFont)
		{
			nextData = value;
			variable = textFont;
			valuesLength = MivaFen.Graphics.Text.PdfTextDirection.LeftToRight;
		}

		internal virtual void OpenContext(char[] trimChars)
		{
		}

		internal virtual void RemoveDirectory(char[] trimChars)
		{
		}

		internal virtual double ShowActivity(bool className)
		{
			return 0.0;
		}

		internal virtual MivaFen.Graphics.Text.PdfTextLineCollection FindXmlFile(MivaFen.Graphics.PdfStringLayoutOptions layoutArea)
		{
			return null;
		}

		internal virtual bool ExtractImage(Stream mutableData, byte[] iccProfile, byte[] platformData, double outlineSet)
		{
			return false;
		}

		internal virtual List<SelectionContext> ReplaceToolbar()
		{
			return null;
		}

		/// <summary>
		/// The font alone picks the fragment class. Only the OutlineSet branch receives
		/// markupDirection; an AspectType keeps the LeftToRight default set in the base
		/// constructor.
		/// </summary>
		internal static SelectionContext IncreaseTextFile(string textString, PdfFont textFont, MivaFen.Graphics.Text.PdfTextDirection markupDirection)
		{
			if (textFont == null)
			{
				throw new ArgumentNullException(SolutionQueue.TestLine(82284));
			}
			if (SaveProcess(textString, textFont))
			{
				return new OutlineSet(textString, textFont, markupDirection);
			}
			return new AspectType(textString, textFont);
		}

		internal static bool SaveProcess(string value, PdfFont textFont)
		{
			return textFont.ListAddin;
		}

		public override string ToString()
		{
			return CheckTextFile;
		}
	}
	/// <summary>
	/// Power-of-two flag values; searchKeywords, 112, is the union of 16, 32 and 64.
	/// </summary>
	internal class RegistryEditor
	{
		internal const int distributeBadge = 2;

		internal const int connectPlugin = 4;

		internal const int bundleIndex = 8;

		internal const int cancelButton = 16;

		internal const int additionalSource = 32;

		internal const int versionService = 64;

		internal const int searchKeywords = 112;
	}
}
