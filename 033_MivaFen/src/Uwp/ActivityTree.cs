/*
 * Holds one piece of text and its font, both inherited from VectorDictionary as lastData and
 * colorInitialized, and lets a layout caller trim it, append text, measure it, wrap it into lines
 * and write it encoded to a stream. Lines built here are NetworkEventArgs objects, each sized by
 * the same font measure used for the whole string. Width can be measured two ways: purely from
 * font metrics, or from metrics corrected by explicit per-character x positions. Writing goes
 * through SolutionCollection after the font encodes the text, so the text must be final, trimmed
 * or appended, before ExtractResource, Allocate or the write methods are called.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class ActivityTree : VectorDictionary
	{
		internal ActivityTree(string userData, PdfFont font)
			: base(userData, font)
		{
		}

		internal override void HideRegistry(char[] characters)
		{
			lastData = lastData.TrimStart(characters);
		}

		internal override void RebuildActivity(char[] characters)
		{
			lastData = lastData.TrimEnd(characters);
		}

		/// <summary>
		/// Only a CommandSite contributes text; any other DriveInfo leaves lastData unchanged.
		/// </summary>
		internal override void RegisterView(DriveInfo other)
		{
			var others = other as CommandSite;
			if (others != null)
				lastData += others.UncheckAssembly;
		}

		internal override double ExtractResource(double[] charXAdvArray, bool spaceAndTrimAtTheEnd)
		{
			var width = 0.0;

			// With no position array the width is the font's measure of the whole string.
			if (charXAdvArray == null || charXAdvArray.Length == 0)
			{
				width = colorInitialized.DisconnectBookmark(lastData);
			}
			else
			{
				// The first entry is the starting x position that later positions are compared
				// against.
				var prevXPos = charXAdvArray[0];

				for (var i = 0; i < lastData.Length; i++)
				{
					// Per-character width is the font's glyph width in thousandths of the size;
					// for example size 10 and width 500 give 5.0.
					var charWidth = colorInitialized.Size * colorInitialized.GetCharWidth(lastData[i]) / 1000.0;

					width += charWidth;
					// The first character, and any character past the end of the array, adds only
					// its font width and leaves prevXPos unchanged.
					if (i <= 0 || i >= charXAdvArray.Length)
						continue;

					var xPos = charXAdvArray[i];

					// A NaN position is replaced by prevXPos + charWidth, so it adds no extra gap.
					if (double.IsNaN(xPos))
						xPos = prevXPos + charWidth;

					// Adds the gap between where the character sits and where font metrics alone
					// would put it; for example widths 5 and 5 with positions [0, 7] give 5 + 5 +
					// (7 - 0 - 5) = 12.
					width += xPos - prevXPos - charWidth;
					prevXPos = xPos;
				}
			}

			return width;
		}

		internal override PdfTextLineCollection Allocate(PdfStringLayoutOptions options)
		{
			if (options == null)
				throw new System.ArgumentNullException("layoutOptions cannot be null.");

			if (options.Width <= 0.0)
				throw new System.ArgumentOutOfRangeException("width cannot be less than or equal to 0.");

			var lines = new System.Collections.Generic.List<PdfTextLine>();
			// DialogLayout breaks the text into line strings under the width and options given;
			// each becomes one line at origin 0,0.
			var lineTexts = DialogLayout.CloseConnection(lastData, colorInitialized, options);

			for (var i = 0; i < lineTexts.Count; i++)
			{
				// The rectangle's width is the measured line text and its height is the font's
				// RebuildAssembly value.
				PdfTextLine line = new NetworkEventArgs(lineTexts[i], colorInitialized, new PdfVisualRectangle(0.0, 0.0, colorInitialized.DisconnectBookmark(lineTexts[i]), colorInitialized.RebuildAssembly));
				lines.Add(line);
			}

			return new PdfTextLineCollection(lines);
		}

		/// <summary>
		/// Returns the whole text as one unwrapped line, sized like the lines from Allocate.
		/// </summary>
		internal override PdfTextLine RemoveProject()
		{
			return new NetworkEventArgs(lastData, colorInitialized,
			                              new PdfVisualRectangle(0.0, 0.0,
			                                                     colorInitialized.DisconnectBookmark(lastData), colorInitialized.RebuildAssembly));
		}

		internal override bool ClearStub(System.IO.Stream outputStream, byte[] tempBuffer, byte[] temp2, double lineWidth)
		{
			byte[] data = null;
			// Both ends are trimmed before encoding, so leading and trailing whitespace is never
			// written.
			var text = lastData.Trim();

			// A positive lineWidth selects the width-aware encoding; zero or negative uses the
			// plain one.
			if (lineWidth > 0.0)
				data = colorInitialized.BuildAction(text, lineWidth, colorInitialized.GenerateServer);
			else
				data = colorInitialized.CleanServer(text, colorInitialized.GenerateServer);

			SolutionCollection.EnableProject(outputStream, data);
			// Always reports false once the bytes are written.
			return false;
		}

		internal override void SelectBitmap(System.IO.Stream outputStream, byte[] tempBuffer, byte[] temp2, string expansionResource, PdfTextRenderingMode renderingMode,
		                                double fillColorR, double[] fillColor, double strokeColorR, double charSpacing)
		{
			// The text is passed to the font before encoding, ahead of the CleanServer call that
			// produces the bytes.
			colorInitialized.EditToolbar(lastData);
			var text = colorInitialized.CleanServer((PdfEncoding)StreamTree.CloneProcess, lastData, fillColor, colorInitialized.GenerateServer);

			// Writes the encoded text together with font size, character spacing, horizontal
			// scaling, render mode and the colour and spacing values passed in.
			SolutionCollection.DisableDeployment(outputStream, text, expansionResource, colorInitialized.Size, (int)renderingMode, colorInitialized.CharacterSpacing, colorInitialized.HorizontalScaling,
			                          fillColorR, strokeColorR, charSpacing);
		}
	}
}
