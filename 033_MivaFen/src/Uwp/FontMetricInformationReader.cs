/*
 * Parses an AFM text stream into AfmInformation in three passes over the same StreamReader. The
 * first pass requires a StartFontMetrics header, then reads header keys until StartCharMetrics.
 * The second pass reads one character per line until EndCharMetrics and collects widths and
 * summary values. The third pass skips lines until EndFontMetrics. A missing header, section or
 * end marker raises an exception, so callers get either a complete result or a failure. Unknown
 * keys are ignored. The reader is never disposed, so the caller's stream stays open.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Uwp
{
    internal class FontMetricInformationReader
    {
        public FontMetricInformationReader()
        {
        }

        internal static AfmInformation Read(Stream stream)
        {
            StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);

            // Only the first line is checked for the StartFontMetrics prefix. A blank or comment
            // line before it causes a rejection.
            string line = reader.ReadLine();

            if (line == null)
            {
                throw new Exception("The AFM stream is empty.");
            }

            if (!line.StartsWith("StartFontMetrics"))
            {
                throw new Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");
            }

            AfmInformation properties = new AfmInformation();

            bool canContinue = false;

            while (true)
            {
                line = reader.ReadLine();

                if (line == null)
                {
                    break;
                }

                // Tokens are split on spaces only. A line with one token or none, such as a bare
                // keyword, is skipped.
                string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length <= 1)
                {                    
                    continue;
                }

                string tag = parts[0];

                switch (tag)
                {
                    case "FontName":
                        {
                            properties.FontName = parts[1];
                            break;
                        }
                    case "FullName":
                        {
                            // Multi-word values are rejoined with single spaces, so runs of spaces
                            // inside the name collapse to one.
                            properties.FullName = string.Join(" ", parts, 1, parts.Length - 1);
                            break;
                        }
                    case "FamilyName":
                        {
                            properties.FamilyName = string.Join(" ", parts, 1, parts.Length - 1);
                            break;
                        }
                    case "Weight":
                        {
                            properties.Weight = parts[1];
                            break;
                        }
                    case "FontBBox":
                        {
                            // Needs four numeric tokens after the keyword. Fewer tokens raise an
                            // IndexOutOfRangeException, and non-numbers raise a FormatException.
                            properties.FontBBox = new double[] { double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture), double.Parse(parts[3], CultureInfo.InvariantCulture), double.Parse(parts[4], CultureInfo.InvariantCulture) };
                            break;
                        }
                    case "EncodingScheme":
                        {
                            properties.EncodingScheme = parts[1];
                            break;
                        }
                    case "CharacterSet":
                        {
                            properties.CharacterSet = parts[1];
                            break;
                        }
                    case "CapHeight":
                        {
                            properties.CapHeight = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "XHeight":
                        {
                            properties.XHeight = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "Ascender":
                        {
                            properties.Ascender = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "Descender":
                        {
                            properties.Descender = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "StdHW":
                        {
                            properties.StdHW = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "StdVW":
                        {
                            properties.StdVW = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "UnderlinePosition":
                        {
                            properties.UnderlinePosition = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "UnderlineThickness":
                        {
                            properties.UnderlineThickness = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "ItalicAngle":
                        {
                            properties.ItalicAngle = double.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        }
                    case "IsFixedPitch":
                        {
                            // Only the exact lowercase token "true" sets fixed pitch. Any other
                            // value leaves it false.
                            properties.IsFixedPitch = parts[1] == "true";
                            break;
                        }
                    case "StartCharMetrics":
                        {
                            canContinue = true;
                            break;
                        }
                }

                if (canContinue == true)
                {
                    break;
                }
            }

            if (!canContinue)
            {
                throw new Exception("The StartCharMetrics section is missing in AFM stream.");
            }

            bool hasCharMetrics = false;

            double spaceWidth = 0;
            double maxWidth = 0;

            // firstChar starts above any 8-bit code so that the first code read lowers it.
            Int32 firstChar = 999;
            Int32 lastChar = 0;

            while (true)
            {
                line = reader.ReadLine();

                if (line == null)
                {
                    break;
                }

                if (line.StartsWith("EndCharMetrics"))
                {
                    hasCharMetrics = true;
                    break;
                }

                // Semicolons separate the fields of a char-metric line. Example: "C 32 ; WX 250 ;
                // N space ;" yields C, 32, WX, 250, N and space, which records width 250 for code
                // 32.
                string[] parts = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                int charCode = 0;

                for (int i = 0; i < parts.Length; i++)
                {
                    bool end = false;

                    string tag = parts[i];

                    switch (tag)
                    {
                        case "C":
                            {
                                // Uses the current culture, unlike the width values, which are
                                // parsed with the invariant culture.
                                charCode = int.Parse(parts[i + 1]);//Start to read values for this character code
                                break;
                            }
                        case "WX":
                            {
                                properties.CharWidths[charCode] = double.Parse(parts[i + 1], CultureInfo.InvariantCulture);

                                // Scanning of the line stops at the first width, so later fields
                                // such as the name and the bounding box are never read.
                                end = true;
                                break;
                            }
                    }

                    if (end)
                    {
                        break;
                    }
                }

                // Code -1 marks an unencoded glyph. Its width is stored under key -1 but is kept
                // out of the space, range and maximum summaries.
                if (charCode != -1)
                {
                    if (charCode == 32)
                    {
                        spaceWidth = properties.CharWidths[charCode];
                    }

                    if (charCode < firstChar)
                    {
                        firstChar = charCode;
                    }

                    if (charCode > lastChar)
                    {
                        lastChar = charCode;
                    }


                    if (properties.CharWidths[charCode] > maxWidth)
                    {
                        maxWidth = properties.CharWidths[charCode];
                    }
                }

                // Resetting to -1 has no effect on the next line, because each line starts again
                // from 0.
                charCode = -1;
            }

            // The summaries are stored before the EndCharMetrics check, so they are already set on
            // the object even when the check then throws.
            properties.SpaceWidth = spaceWidth;
            properties.FirstChar = firstChar;
            properties.LastChar = lastChar;
            properties.MaxWidth = maxWidth;

            if (!hasCharMetrics)
            {
                throw new Exception("The EndCharMetrics section is missing in AFM stream.");
            }

            // Lines after EndCharMetrics, such as kerning data, are read and discarded. Only the
            // final marker matters.
            bool hasValidEnd = false;

            while (true)
            {
                line = reader.ReadLine();

                if (line == null)
                {
                    break;
                }

                if (line.StartsWith("EndFontMetrics"))
                {
                    hasValidEnd = true;

                    break;
                }
            }

            if (!hasValidEnd)
            {
                throw new Exception("The EndFontMetrics section is missing in AFM stream.");
            }

            return properties;
        }
    }
}
