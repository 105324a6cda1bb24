/*
 * Lays out text that may mix directions as segments shaped with a PdfUnicodeTrueTypeFont. The
 * constructor normalizes line breaks, turns the text into code points, splits them into line
 * inputs and then into text segments, and lays out each segment. textSegments and segmentLayouts
 * are parallel lists matched by index, and DetachVector relies on that match when it walks both
 * together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class OutlineLayout : ConfigLayout
	{
		private List<EmulatorCollection> textSegments;
		private List<VectorTree> segmentLayouts;

		internal OutlineLayout(String text, PdfFont font, PdfTextDirection direction)
			: base(text, font)
		{
			lineInitialized = direction;

			//process embedded line breakers
			//convert '\r' to '\n'
			//remove additional '\n'
			String vNormalizeString = text.Replace(Encoding.ASCII.GetString(new Byte[] { 0xD, 0xA }), Encoding.ASCII.GetString(new Byte[] { 0xA })).Replace(new string(new char[] { (char)0x0A, (char)0x0A }), Encoding.ASCII.GetString(new Byte[] { 0xA })).Replace(Encoding.ASCII.GetString(new Byte[] { 0xD }), Encoding.ASCII.GetString(new Byte[] { 0xA }));

			List<LineLayout> vInputs = null;

			// Works on the normalized text; because CR LF pairs are replaced before lone CRs, a
			// Windows line break becomes one LF rather than two.
			Int32[] vCodePoints = DirectoryStream.RemoveAddin(vNormalizeString);

			Boolean vContainsBidirectionalCharacters = OptionsDesigner.UpdateCommand(vCodePoints);
			if (vContainsBidirectionalCharacters)
			{
				DriveStream lineBreaker = DriveStream.PrintAssembly(vCodePoints, direction == PdfTextDirection.RightToLeft ? (EmulatorEditor)1 : (EmulatorEditor)0);

				Int32 paragraphsCount = OptionsDesigner.UpdateEmulator(lineBreaker);
				vInputs = OptionsDesigner.RemoveAddin(lineBreaker, direction);
			}
			else
			{
				// Without such characters the whole text becomes one LeftToRight input, whatever
				// direction was passed in.
				LineLayout lineInput = new LineLayout();
				lineInput.activeAddress = PdfTextDirection.LeftToRight;
				lineInput.childCaption = vCodePoints;
				vInputs = new List<LineLayout>();
				vInputs.Add(lineInput);
			}

			// The cast throws InvalidCastException for any other PdfFont type.
			PdfUnicodeTrueTypeFont unicodeTrueTypeFont = (PdfUnicodeTrueTypeFont)font;
			this.segmentLayouts = new List<VectorTree>(); ;

			ProjectResolver layouter = new ProjectResolver();

			this.textSegments = ServerScope.UnregisterSolution(vInputs);

			// Each layout is appended in segment order, so after the loop segmentLayouts[i]
			// belongs to textSegments[i].
			for (Int32 i = 0; i < this.textSegments.Count; ++i)
			{
				VectorTree process = layouter.UnregisterSolution(this.textSegments[i].RemoveAddin, unicodeTrueTypeFont, this.textSegments[i].UpdateEmulator.sessionEnabled, this.textSegments[i].UpdateEmulator.ToggleBitmap);
				this.segmentLayouts.Add(process);
			}

            childCaption = RegistryResolver.childCaption;
        }

		internal override List<ConfigLayout> DetachVector()
		{
			List<ConfigLayout> result = new List<ConfigLayout>();

			for (Int32 i = 0; i < textSegments.Count; ++i)
			{
				// Every sub-layout not flagged HideBuilder takes the next word in order, so words
				// must have at least that many entries.
				List<VectorTree> process = segmentLayouts[i].RemoveView();
				EmulatorCollection processTextSegment = textSegments[i];

				String[] words = processTextSegment.ToggleBitmap();
				// For these segments the words are reversed before they are matched to
				// sub-layouts. For example, {"a","b","c"} becomes {"c","b","a"}.
				if (processTextSegment.UpdateEmulator.sessionEnabled == PluginList.activeAddress)
				{
					String[] reversedWords = new String[words.Length];
					for (Int32 j = words.Length - 1; j >= 0; --j)
					{
						reversedWords[words.Length - j - 1] = words[j];
					}
					words = reversedWords;
				}

				Int32 index = 0;
				for (Int32 j = 0; j < process.Count; ++j)
				{
					GroupCollection line;
					// Flagged sub-layouts take no word: a first value of 32 yields a space piece
					// of kind 0, and any other value yields a line-feed piece of kind 1.
					if (process[j].HideBuilder)
					{
						line = new GroupCollection(process[j].DetachVector[0] == 32 ? Encoding.ASCII.GetString(new Byte[] { 0x20 }) : Encoding.ASCII.GetString(new Byte[] { 0xA }), process[j], nextWindow);
						line.RemoveView = (RegistryResolver)(process[j].DetachVector[0] == 32 ? 0 : 1);
					}
					else
					{
						line = new GroupCollection(words[index], process[j], nextWindow);
						++index;
					}

					line.OpenFile = processTextSegment.UpdateEmulator.sessionEnabled == PluginList.sessionEnabled ? (PdfTextDirection)0 : (PdfTextDirection)1;

					result.Add(line);
				}
			}

			return result;
		}

		internal override void ViewMethod(Char[] trimChars)
		{
			// Drops leading layouts whose DetachVector holds exactly one nonzero value and stops
			// at the first that doesn't; RebuildTeltanex applies the same rule from the end of the
			// list.
			while (segmentLayouts.Count > 0)
			{
				if (segmentLayouts[0].DetachVector.Length != 1 || segmentLayouts[0].DetachVector[0] == 0)
					break;
				segmentLayouts.RemoveAt(0);
			}
		}

		internal override void RebuildTeltanex(Char[] trimChars)
		{
			while (segmentLayouts.Count > 0)
			{
				if (segmentLayouts[segmentLayouts.Count - 1].DetachVector.Length != 1 || segmentLayouts[segmentLayouts.Count - 1].DetachVector[0] == 0)
					break;
				segmentLayouts.RemoveAt(segmentLayouts.Count - 1);
			}
		}

		internal override Double DetachDirectory(Boolean includeSpaces)
		{
			// Sums InsertPackage over all segment layouts, multiplies by 1000 / ReplaceDrive, then
			// by Size / 1000 and by HorizontalScaling / 100. For example, a sum of 1024 with
			// ReplaceDrive 2048, Size 12 and scaling 100 gives 1024 * 1000 / 2048 = 500, then 500
			// * 12 / 1000 = 6.
			Double sum = 0;
			PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)nextWindow;
			Double unitsPerThousand = 1000.0 / unicodeFont.ReplaceDrive;
			for (Int32 i = 0; i < segmentLayouts.Count; ++i)
				sum += segmentLayouts[i].InsertPackage;
			return ((sum * unitsPerThousand) * nextWindow.Size) / 1000 * nextWindow.HorizontalScaling / 100;
		}

		internal override PdfTextLineCollection InsertPackage(PdfStringLayoutOptions options)
		{
			throw new NotSupportedException();
		}

		internal override Boolean HideBuilder(Stream stream, Byte[] prefixBytes, Byte[] suffixBytes, Double spacing)
		{
			throw new NotSupportedException();
		}
	}
}
