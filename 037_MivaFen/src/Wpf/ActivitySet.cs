/*
 * Parses a line-based font metrics text from a stream into an EmulatorType, in three passes over
 * one StreamReader. The first pass reads a header of key/value lines. The second reads
 * per-character lines that fill the width table and derive the space width, the widest glyph and
 * the lowest and highest codes. The last pass only scans for the closing marker. Each pass must
 * find its marker line in order, or the method throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Wpf
{
    internal class ActivitySet
    {
        /// <summary>
        /// Reads from the stream's current position up to the closing marker; a missing marker, a
        /// bad number or a short line ends in an exception rather than a partial result.
        /// </summary>
        internal static EmulatorType QuoteAction(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            string line = reader.ReadLine();

            // An empty stream yields a null first line and throws before the prefix check.
            if (line == null)
            {
                throw new Exception(FunctionContext.SearchEditor(73419));
            }
            // The first line only has to begin with the expected prefix; anything after it on that
            // line is ignored.
            if (!line.StartsWith(FunctionContext.SearchEditor(73468)))
            {
                throw new Exception(FunctionContext.SearchEditor(73501));
            }

            // Starts from the EmulatorType constructor defaults, so header keys that never appear
            // keep those values.
            EmulatorType afmFile = new EmulatorType();
            bool startCharMetrics = false;
            string[] parts;
            string key;

            do
            {
                line = reader.ReadLine();

				if (line == null) { break; }

                // Only spaces split tokens and empty entries are dropped, so runs of spaces are
                // fine but a tab stays inside its token.
                parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than two tokens are skipped, so even the key that opens the
                // character block needs some token after it. Unknown keys are ignored, and a
                // repeated key overwrites the earlier value.
                if (parts.Length > 1)
                {
                    key = parts[0];
                    if (key == FunctionContext.SearchEditor(73665))
                    {
                        afmFile.FindPage = parts[1];
                    }
                    else if (key == FunctionContext.SearchEditor(73699))
                    {
                        afmFile.UncheckEditor = parts[1];
                    }
                    else if (key == FunctionContext.SearchEditor(73733))
                    {
                        afmFile.ReduceNode = parts[1];
                    }
                    else if (key == FunctionContext.SearchEditor(73754))
                    {
                        afmFile.ReduceMenuItem = parts[1];
                    }
                    else if (key == FunctionContext.SearchEditor(73682))
                    {
                        // FontBBox needs four numbers after the key; fewer numbers throw an
                        // IndexOutOfRangeException.
                        afmFile.FindSymbol = new double[] { double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture), double.Parse(parts[3], CultureInfo.InvariantCulture), double.Parse(parts[4], CultureInfo.InvariantCulture) };
                    }
                    else if (key == FunctionContext.SearchEditor(73767))
                    {
                        afmFile.ResolveSelection = parts[1];
                    }
                    else if (key == FunctionContext.SearchEditor(73796))
                    {
                        afmFile.ViewAspect = parts[1];
                    }
                    else if (key == FunctionContext.SearchEditor(73846))
                    {
                        // Numbers use the invariant culture, so 1.5 parses the same on any
                        // machine; text that is not a number throws FormatException.
                        afmFile.UncheckMethod = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73884))
                    {
                        afmFile.ToggleToolbar = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73716))
                    {
                        afmFile.RebuildTeltanex = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73865))
                    {
                        afmFile.HideAddin = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73899))
                    {
                        afmFile.CheckPath = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73910))
                    {
                        afmFile.AttachBitmap = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73921))
                    {
                        afmFile.DetachOutline = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73956))
                    {
                        afmFile.DisablePackage = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73993))
                    {
                        afmFile.PrintDrive = double.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                    else if (key == FunctionContext.SearchEditor(73821))
                    {
                        // True only when the value equals the expected word exactly, case
                        // included; any other value gives false.
                        afmFile.ViewXmlFile = parts[1] == FunctionContext.SearchEditor(74049);
                    }
                    else if (key == FunctionContext.SearchEditor(74016))
                    {
                        // Setting this flag is the only exit from the header loop other than the
                        // stream running out.
                        startCharMetrics = true;
                    }
                }
            }
            while (!startCharMetrics);

            // Reached when the stream ended inside the header.
            if (!startCharMetrics)
            {
                throw new Exception(FunctionContext.SearchEditor(74058));
            }

            bool hasEndCharMetrics = false;
            // maxY ends as the width of code 32, or 0 if that code never appears; minY keeps the
            // largest width seen, starting at 0.
            double maxY = 0, minY = 0;
			// With no character lines the range stays 999 to 0; a lone code of 1200 leaves minChar
			// at 999 and maxChar at 1200.
			int minChar = 999, maxChar = 0;
            while (true)
            {
                line = reader.ReadLine();

				if (line == null) { break; }

                // The end marker is matched by prefix, so it must start the line with no leading
                // spaces.
                if (line.StartsWith(FunctionContext.SearchEditor(74167)))
                {
                    hasEndCharMetrics = true;
                    break;
                }

                // Semicolons also split, so several key/value pairs on one line become one flat
                // token list scanned from the left.
                parts = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                // -1 means no code has been seen on this line yet.
                int charCode = -1;

                for (int i = 0; i < parts.Length; i++)
                {
                    bool data = false;
                    key = parts[i];
					if (key == FunctionContext.SearchEditor(33048))
					{
						// The code uses int.Parse in the current culture; a key that is the last
						// token throws IndexOutOfRangeException.
						charCode = int.Parse(parts[i + 1]);
					}
					else if (key == FunctionContext.SearchEditor(74196))
					{
						// Storing a width ends the scan of the line; a width that comes before any
						// code is stored under key -1.
						afmFile.ChangeVector[charCode] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture);
						data = true;
					}

                    if (data)
                    {
                        break;
                    }
                }

                // A line that sets a code but no width makes the lookups below throw
                // KeyNotFoundException unless an earlier line already gave that code a width.
                if (charCode != -1)
                {
                    if (charCode == 32) { maxY = afmFile.ChangeVector[charCode]; };
                    if (charCode < minChar) minChar = charCode;
                    if (charCode > maxChar) maxChar = charCode;

                    // Example: widths 250, 600 and 500 leave minY at 600.
                    if (afmFile.ChangeVector[charCode] > minY) minY = afmFile.ChangeVector[charCode];
                }
            }
            // These are set before the end-marker check, but a missing marker throws, so the
            // object is then never returned.
            afmFile.SelectSolution = maxY;
            afmFile.NavigateReference = minChar;
            afmFile.RebuildOptions = maxChar;
            afmFile.ToggleActivator = minY;

            // The stream ended before the end marker of the character block.
            if (!hasEndCharMetrics)
            {
                throw new Exception(FunctionContext.SearchEditor(74201));
            }
            bool hasEndFontMetrics = false;
            do
            {
                line = reader.ReadLine();
				if (line == null) { break; }
				// Lines between the character block and this marker are read and discarded.
				if (line.StartsWith(FunctionContext.SearchEditor(74306)))
                {
                    hasEndFontMetrics = true;
                }
            }
            while (!hasEndFontMetrics);

            // The stream ended without the final marker.
            if (!hasEndFontMetrics)
            {
                throw new Exception(FunctionContext.SearchEditor(74335));
            }
            return afmFile;
        }
    }
}
