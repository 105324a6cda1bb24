/*
 * Builds and describes one of a fixed set of built-in CID fonts as a PDF Type0 font. Each
 * constructor either picks a face and builds the dictionary with CreateFontDictionary, storing it
 * in UnregisterSolution, or takes an existing dictionary. It then calls LoadFontMetrics, which
 * reads that dictionary back into fontMetrics. The face index picks a base-font name from the
 * 32-entry name table in PathSerializerAddinService, and the face index divided by 4 picks a row
 * in its 8-row tables. Glyph widths depend only on the code unit and are scaled by Size / 1000 for
 * measuring, line fitting and word spacing, and text is written as a high and a low byte per
 * UTF-16 code unit.
 */
using System;

using System.Globalization;

using System.Text;



using MivaFen.Core;

using MivaFen.Core.Cos;

using MivaFen.Graphics;



namespace MivaFen.Win

{

    internal class EmulatorSerializerAddinService : PdfFont

    {

        /// <summary>
        /// Face index into the PathSerializerAddinService tables; the dictionary-taking constructor
        /// never sets it, so there it keeps the default value 0.
        /// </summary>
        private AssemblySettingsAddinService fontFace;



        /// <summary>
        /// Turns the standard face enum value into a face index by subtracting 100, so 105 becomes
        /// face 5, which uses table row 5 / 4 = 1. CreateFontDictionary reads fontFace and
        /// LoadFontMetrics reads UnregisterSolution, so this order of steps is required.
        /// </summary>
        internal EmulatorSerializerAddinService (Graphics.PdfStandardFontFace standardFontFace, double size)

        {

            int stdFontIndex = ((int) standardFontFace);



            fontFace = (AssemblySettingsAddinService) (stdFontIndex - 100);

            Size = size;

            UnregisterSolution = CreateFontDictionary ();

            LoadFontMetrics ();

        }



        internal EmulatorSerializerAddinService (AssemblySettingsAddinService face, double size)

        {

            fontFace = face;

            Size = size;

            UnregisterSolution = CreateFontDictionary ();

            LoadFontMetrics ();

        }



        /// <summary>
        /// LoadFontMetrics needs a DescendantFonts array whose first entry is a dictionary holding
        /// a FontDescriptor dictionary; otherwise one of its as-casts yields null and the next
        /// access throws.
        /// </summary>
        internal EmulatorSerializerAddinService (PdfCosDictionary dictionary)

        {

            UnregisterSolution = dictionary;

            LoadFontMetrics ();

        }



        #region Internal methods



        internal AssemblySettingsAddinService DetachDockingPane

        {

            get

            {

                return fontFace;

            }

            // A new face rebuilds both the dictionary and the metrics so they stay matched, while
            // assigning the current face does nothing.
            set

            {

                if (value != fontFace)

                {

                    fontFace = value;

                    UnregisterSolution = CreateFontDictionary ();

                    LoadFontMetrics ();

                }

            }

        }



        /// <summary>
        /// Delegates to GenerateProject, so every glyph width comes from the code-unit range alone.
        /// </summary>
        internal override double AddIcon (char c)

        {

            return GenerateProject (c);

        }



        /// <summary>
        /// Width in 1/1000 units of the font size: code units 0–255 give 500 and everything else
        /// gives 1000, so at Size 12 'A' measures 6 and a CJK character measures 12.
        /// </summary>
        internal double GenerateProject (char c)

        {

            if (c < 256)

            {

                return 500d;

            }



            return 1000d;

        }



        #endregion



        #region Private methods



        /// <summary>
        /// Builds a Type0 dictionary whose DescendantFonts array holds one CIDFontType2 dictionary,
        /// which in turn holds the CIDSystemInfo and FontDescriptor dictionaries. FontName and
        /// BaseFont come from the face index, and every other value comes from row fontIndex / 4,
        /// so faces 12 to 15 all share row 3.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary ()

        {

            int fontIndex = ((int) fontFace);

            int subTypeIndex = fontIndex / 4;



            // Font descriptor style dictionary

            PdfCosDictionary style = new PdfCosDictionary ();

            // Column 3 of keywordsCollection goes here, and columns 0–2 feed CIDSystemInfo below.
            style[PdfNames.Panose] = new PdfCosString (PathSerializerAddinService.keywordsCollection[subTypeIndex][3]);

            // Font descriptor

            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer ();

            descriptor[PdfNames.Type] = PdfNames.FontDescriptor;

            descriptor[PdfNames.FontName] = new PdfCosName (PathSerializerAddinService.uriHeader[fontIndex]);

            descriptor[PdfNames.Flags] = new PdfCosNumber (PathSerializerAddinService.currentCaption[subTypeIndex]);

            // The box is stored as a ToolbarListAddinService wrapping the table string rather than
            // as a PdfCosArray, and LoadFontMetrics has a branch that parses this form.
            descriptor[PdfNames.FontBBox] = new ToolbarListAddinService (PathSerializerAddinService.namesInstance[subTypeIndex]);

            // currentName columns 0–10 are written in order as ItalicAngle through MissingWidth;
            // ExtractQueue relies on column 4 being CapHeight.
            descriptor[PdfNames.ItalicAngle] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][0]);

            descriptor[PdfNames.Ascent] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][1]);

            descriptor[PdfNames.Descent] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][2]);

            descriptor[PdfNames.Leading] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][3]);

            descriptor[PdfNames.CapHeight] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][4]);

            descriptor[PdfNames.XHeight] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][5]);

            descriptor[PdfNames.StemV] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][6]);

            descriptor[PdfNames.StemH] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][7]);

            descriptor[PdfNames.AvgWidth] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][8]);

            descriptor[PdfNames.MaxWidth] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][9]);

            descriptor[PdfNames.MissingWidth] = new PdfCosNumber (PathSerializerAddinService.currentName[subTypeIndex][10]);

            descriptor[PdfNames.Style] = style;

            // the CMap dictionary

            PdfCosDictionary cidsystemcinfo = new PdfCosDictionary ();

            cidsystemcinfo[PdfNames.Registry] = new PdfCosString (PathSerializerAddinService.keywordsCollection[subTypeIndex][0]);

            cidsystemcinfo[PdfNames.Ordering] = new PdfCosString (PathSerializerAddinService.keywordsCollection[subTypeIndex][1]);

            cidsystemcinfo[PdfNames.Supplement] = new ToolbarListAddinService (PathSerializerAddinService.keywordsCollection[subTypeIndex][2]);



            // cid font dictionary

            PdfCosDictionaryContainer cidfont = new PdfCosDictionaryContainer ();

            cidfont[PdfNames.Type] = PdfNames.Font;

            cidfont[PdfNames.Subtype] = PdfNames.CIDFontType2;

            cidfont[PdfNames.BaseFont] = new PdfCosName (PathSerializerAddinService.uriHeader[fontIndex]);

            cidfont[PdfNames.CIDSystemInfo] = cidsystemcinfo;

            cidfont[PdfNames.FontDescriptor] = descriptor;

            // W takes the raw width string for the row, and DW supplies 1000 for any CID that
            // string does not list.
            cidfont[PdfNames.W] = new ToolbarListAddinService (PathSerializerAddinService.dataHeader[subTypeIndex]);

            cidfont[PdfNames.DW] = new PdfCosNumber (1000d);



            // Type0 font dictionary

            PdfCosDictionaryContainer df = new PdfCosDictionaryContainer ();

            df[PdfNames.Type] = PdfNames.Font;

            df[PdfNames.Subtype] = PdfNames.Type0;

            df[PdfNames.Encoding] = new PdfCosName (PathSerializerAddinService.versionToken[subTypeIndex]);

            df[PdfNames.BaseFont] = new PdfCosName (PathSerializerAddinService.uriHeader[fontIndex]);



            // since this type of font dictionary has only one element, the descendat font array,

            // we directly create it here

            PdfCosArray arr = new PdfCosArray ();

            arr.Add (cidfont);

            df[PdfNames.DescendantFonts] = arr;



            return df;

        }



        /// <summary>
        /// Rebuilds fontMetrics from whatever UnregisterSolution holds, whether it was built here
        /// or passed in, so it must run after UnregisterSolution is set.
        /// </summary>
        private void LoadFontMetrics ()

        {

            PdfCosArray arr = UnregisterSolution[PdfNames.DescendantFonts] as PdfCosArray;

            PdfCosDictionary cidFontDict = arr[0] as PdfCosDictionary;



            PdfCosDictionary fontDescriptorDictionary = cidFontDict[PdfNames.FontDescriptor] as PdfCosDictionary;

            // The descriptor value returned by OpenDrive loses its first character through
            // Substring(1) before DisconnectForm turns it into the metrics name.
            string name = DiskProviderAddinService.DisconnectForm (fontDescriptorDictionary.OpenDrive (VectorSiteAddinService.EditPlugin (135824), VectorSiteAddinService.EditPlugin (340)).Substring (1));



            // getting the FontBBox

            PdfCosArray fontBBoxArray = fontDescriptorDictionary[PdfNames.FontBBox] as PdfCosArray;



            // Font bbox might be not written as an array.

            // In this case try to parse it from the native string token

            if (fontBBoxArray == null)

            {

                // A FontBBox held as a ToolbarListAddinService, the way CreateFontDictionary
                // stores it, is parsed from its ExitEmulator text instead.
                ToolbarListAddinService fontBBoxString = fontDescriptorDictionary[PdfNames.FontBBox] as ToolbarListAddinService;



                if (fontBBoxString != null)

                {

                    // Splitting on blanks and brackets turns "[0 -200 1000 900]" into four tokens;
                    // any other token count leaves fontBBoxArray null.
                    string[] bbox = fontBBoxString.ExitEmulator.Split (new char[] {' ', '[', ']'}, StringSplitOptions.RemoveEmptyEntries);



                    if (bbox.Length == 4)

                    {

                        fontBBoxArray = new PdfCosArray ();

                        double value = 0;



                        for (int i = 0; i < bbox.Length; ++i)

                        {

                            // The invariant culture makes '.' the decimal point on every system,
                            // and a token that fails to parse is added as 0 because TryParse sets
                            // value to 0 on failure.
                            double.TryParse (bbox[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);

                            fontBBoxArray.Add (new PdfCosNumber (value));

                        }

                    }

                }

            }



            // Reached when FontBBox is missing, has another type, or does not split into exactly
            // four tokens.
            if (fontBBoxArray == null)

            {

                // default font bbox

                fontBBoxArray = new PdfCosArray (new double[] {0, 0, 1000, 1000});

            }



            double ascent = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (133011), 0d);

            double descent = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (134730), 0d);

            double leading = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (136961), 0d);

            double capHeight = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (133606), 0d);

            double xHeight = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (141629), 0d);

            double stemV = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (140089), 0d);

            double stemH = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (140076), 0d);

            double avgWidth = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (133069), 0d);

            double maxWidth = fontDescriptorDictionary.FindProject (VectorSiteAddinService.EditPlugin (137296), 0d);



            fontMetrics = new Graphics.PdfFontMetrics (name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBoxArray.DeleteDevice ());

        }



        /// <summary>
        /// Computed from the table rather than the dictionary: Size times CapHeight (column 4) of
        /// the face's row, divided by 1000, so Size 12 on row 0 (718) gives 8.616. A font built
        /// from a passed-in dictionary reads row 0 here because fontFace stays 0.
        /// </summary>
        internal override double ExtractQueue

        {

            get

            {

                int subTypeIndex = ((int) fontFace) / 4;



                return Size * PathSerializerAddinService.currentName[subTypeIndex][4] / 1000d;

            }

        }



        internal override double IncreaseStore

        {

            get { return Size; }

        }



        internal override bool CheckMethod

        {

            get { return false; }

        }



        /// <summary>
        /// Counts how many leading characters fit in width, adding each character's GenerateProject
        /// width times Size / 1000. For example, at Size 10 and width 12, 'a' and 'b' cost 5 each
        /// and 'c' would bring the total to 15, so the scan stops at index 2.
        /// </summary>
        protected internal override int GetFittedTextLength (string text, double width, PdfStringLayoutOptions slo)

        {

            int textLength = text.Length;

            int index = 0;

            int lastSplitIndex = 0;

            int lastBlankStringIndex = 0;

            int lineBreakIndex = -1;

            double charWidth;

            double stringWidth = 0;



            int fittedLength = 0;

            char[] delimiters = new char[] {' ', '\r', '\n'};



            while (index < textLength)

            {

                // Set before any break, so when the loop breaks it always equals the index being
                // examined.
                lastSplitIndex = index;



                if (text[index] == ' ')

                {

                    lastBlankStringIndex = index;

                }



                // A carriage return or line feed ends the scan before its width is added.
                if (text[index] == '\r' || text[index] == '\n')

                {

                    lineBreakIndex = index;

                    break;

                }



                charWidth = this.AddIcon (text[index]) * Size / 1000d;



                // The character that would push the total past width is not counted, so if even
                // the first one does, the result is 0.
                if (stringWidth + charWidth > width)

                {

                    break;

                }



                stringWidth += charWidth;

                ++index;

            }



            // The break character is counted, so "ab\ncd" gives 3 and the next line starts at 'c';
            // for "\r\n" only the '\r' is included.
            if (lineBreakIndex == index)

            {

                fittedLength = lineBreakIndex + 1;

            }

            else if (lastSplitIndex == index || index == textLength)

            {

                // Covers both a width overflow, where lastSplitIndex equals index, and text that
                // fits entirely, giving 2 in the example above and text.Length when everything
                // fits.
                fittedLength = index;

            }

            else if (lastSplitIndex == 0)

            {

                if (lastBlankStringIndex == 0)

                {

                    int splitIndex = text.IndexOfAny (delimiters, lastBlankStringIndex);



                    if (splitIndex == -1)

                    {

                        fittedLength = text.Length;

                    }

                    else

                    {

                        fittedLength = (splitIndex + 1);

                    }

                }

                else

                {

                    fittedLength = lastBlankStringIndex + 1;

                }

            }

            else

            {

                fittedLength = lastSplitIndex + 1;

            }



            return fittedLength;

        }



        /// <summary>
        /// Each UTF-16 code unit's high byte (c &gt;&gt; 8) and low byte are passed to the format
        /// string, so 'A' (0x0041) gives 0 and 65, and U+20AC gives 32 and 172. The opening and
        /// closing strings wrap the whole run, and ChangeIcon on UnregisterCondition turns the
        /// built string into the returned bytes.
        /// </summary>
        internal override byte[] GenerateBookmark (string text)

        {

            StringBuilder sb = new StringBuilder (VectorSiteAddinService.EditPlugin (4894));



            for (int i = 0; i < text.Length; ++i)

            {

                int c = text[i];

                sb.AppendFormat (CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin (253142), ((c >> 8) & 0xff), (c & 0xff));

            }



            sb.Append (VectorSiteAddinService.EditPlugin (4897));



            return (AddinEventArgsAddinService.UnregisterCondition.ChangeIcon (sb.ToString ()));

        }



        /// <summary>
        /// Produces the same two-byte run as GenerateBookmark, plus a spacing value placed before
        /// every blank.
        /// </summary>
        internal override byte[] ProcessStream (string text, double width)

        {

            byte[] pBuffer = null;

            int spaceCount = 0;



            for (int i = 0; i < text.Length; ++i)

            {

                if (text[i] == ' ')

                {

                    spaceCount++;

                }

            }



            string valueString = "";



            if (spaceCount > 0)

            {

                // The leftover width is spread over the blanks in 1/1000 units of Size: width 100,
                // AllocateVector returning 70, 3 blanks and Size 10 give 1000 * 30 / 3 / 10 =
                // 1000, and a negative leftover gives a negative value. With no blanks this step
                // is skipped, which avoids dividing by zero and leaves valueString empty.
                double additionalWordSpacing = 1000d * (width - this.AllocateVector (text)) / spaceCount / Size;

                valueString = string.Format (CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin (253171), additionalWordSpacing);

            }



            StringBuilder sb = new StringBuilder (VectorSiteAddinService.EditPlugin (4894));



            for (int i = 0; i < text.Length; ++i)

            {

                if (text[i] == ' ')

                {

                    // The spacing string goes in front of the blank's own code unit.
                    sb.Append (valueString);

                }



                int c = text[i];

                sb.AppendFormat (CultureInfo.InvariantCulture, VectorSiteAddinService.EditPlugin (253142), ((c >> 8) & 0xff), (c & 0xff));

            }



            sb.Append (VectorSiteAddinService.EditPlugin (4897));



            pBuffer = AddinEventArgsAddinService.UnregisterCondition.ChangeIcon (sb.ToString ());

            return (pBuffer);

        }



        #endregion

    }

}
