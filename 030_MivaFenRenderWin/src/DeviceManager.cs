/*
 * Builds font objects (MenuItemResolver) from PDF font dictionaries, with three entry points:
 * simple fonts, composite fonts through their first descendant, and Type 3 fonts. Each entry point
 * first gets a font program into EditView, either from a substitution mapping, the embedded font
 * file, a standard font or a named font. SetEncoding then builds a 256-entry code-to-glyph table
 * in CopyPage. SetWidths and the W and W2 parsers build flat width tables in UncheckMethod,
 * OrderCommand and SplitDirectory. Both steps read EditView.TestTemplate, so the font program must
 * be loaded before either runs. The only state kept across calls is the SaveDialog cache inside
 * the PdfFontSubstitution the caller passes in.
 */
using System;
using System.Collections;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Has only static members and keeps no fields, so nothing is carried between calls except what
    /// is written into the passed dictionaries and substitution object.
    /// </summary>
    class DeviceManager
    {
        /// <summary>
        /// Builds a simple (non-composite) font from its font dictionary. Returns null when no font
        /// program could be loaded, because the encoding and width steps need one. Otherwise it
        /// applies the encoding and widths and returns the font.
        /// </summary>
        internal static MenuItemResolver CreateFromCosDictionary(PdfCosDictionary pdfCosDictionary, PdfFontSubstitution fontSubstitution)
        {
            #region identify font

            string fontName = pdfCosDictionary.GetKeyValueAsString(PdfNames.BaseFont, String.Empty);
            string fontType = pdfCosDictionary.GetKeyValueAsString(PdfNames.Subtype, String.Empty);
            // True when the Encoding entry is missing or is a name rather than a dictionary. It is
            // only used below when there is no FontDescriptor.
            bool symbolicFont = pdfCosDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

            #endregion identified font

            MenuItemResolver dynamicFont = new MenuItemResolver();
            // When a FontDescriptor exists, it decides flags, metrics and the font program.
            // Without one, the font can only be loaded as a standard font by name.
            PdfCosDictionary descriptorDictionary = pdfCosDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptorDictionary != null)
            {
                SetPropertiesUsingDescriptorDictionary(dynamicFont, descriptorDictionary, fontName, fontType, false, fontSubstitution);
            }
            else
            {
                // One specific BaseFont value forces the symbolic load even when the dictionary
                // has an Encoding dictionary.
                if (fontName == BitmapSettings.RebuildWindow(9984))
                {
                    symbolicFont = true;
                }

                LoadStandardFont(dynamicFont, fontName, false, symbolicFont);
            }

            // Every loader may leave TestTemplate null. SetEncoding and SetWidths dereference it,
            // so the method bails out here first.
            if (dynamicFont.EditView.TestTemplate == null)
            {
                return null;
            }

            // Encoding runs before widths. In the no-Widths branch, SetWidths reads
            // EditView.TestTemplate.HideSelection, which SetEncoding has just rewritten.
            SetEncoding(dynamicFont, pdfCosDictionary);
            SetWidths(dynamicFont, pdfCosDictionary);

            return dynamicFont;
        }

        /// <summary>
        /// Handles a composite (Type 0) font by delegating to CreateCIDFont with its first
        /// descendant, the parent's Encoding object and the ToUnicode stream. Returns null for a
        /// missing or empty DescendantFonts array, a non-dictionary first entry, or a descendant
        /// subtype other than the two accepted strings.
        /// </summary>
        internal static MenuItemResolver CreateCIDCosDictionary(PdfCosDictionary pdfCosDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFontsArray = pdfCosDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFontsArray == null || descendantFontsArray.Length == 0)
            {
                return null;
            }

            // Only the first element is used; any further descendant fonts are ignored.
            PdfCosDictionary descendantFontDictionary = descendantFontsArray[0] as PdfCosDictionary;

            if (descendantFontDictionary == null)
            {
                return null;
            }

            string fontType = descendantFontDictionary.GetKeyValueAsString(PdfNames.Subtype, String.Empty);

            if (fontType != BitmapSettings.RebuildWindow(14391) && fontType != BitmapSettings.RebuildWindow(14418))
            {
                return null;
            }

            PdfCosObject encoding = pdfCosDictionary[PdfNames.Encoding];
            PdfCosStream toUnicodeCmapFilter = pdfCosDictionary[PdfNames.ToUnicode] as PdfCosStream;

            string type0fontName = pdfCosDictionary.GetKeyValueAsString(PdfNames.BaseFont, String.Empty);
            string descendantFontName = descendantFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, String.Empty);

            // When the names differ, the parent's BaseFont is written into the descendant
            // dictionary itself. The change therefore persists on that object, and the
            // substitution lookups in SetPropertiesUsingDescriptorDictionary see the Type 0 name.
            if (type0fontName != descendantFontName)
            {
                descendantFontDictionary[PdfNames.BaseFont] = new PdfCosName(type0fontName);
            }

            return CreateCIDFont(descendantFontDictionary, encoding, toUnicodeCmapFilter, fontSubstitution);
        }

        #region set widths methods

        /// <summary>
        /// Simple-font widths are taken as given, with a scale factor of 1.
        /// </summary>
        private static void SetWidths(MenuItemResolver dynamicFont, PdfCosDictionary fontCosDictionary)
        {
            SetWidths(dynamicFont, fontCosDictionary, 1d);
        }

        /// <summary>
        /// Widths are stored as triples (first code, last code, width) in UncheckMethod. For a
        /// simple font each triple covers one code. Example: FirstChar 32, LastChar 34 and Widths
        /// [250 333 408] give [32,32,250, 33,33,333, 34,34,408]. adjustBy1000 rescales each width
        /// before it is truncated to int.
        /// </summary>
        private static void SetWidths(MenuItemResolver dynamicFont, PdfCosDictionary fontCosDictionary, double adjustBy1000)
        {
            // Puts the descriptor's MissingWidth into the third slot of SplitDirectory. SaveForm
            // stays 0 when no descriptor was read, as in the Type 3 path.
            dynamicFont.SplitDirectory[2] = (ushort)dynamicFont.SaveForm;

            PdfCosArray widthsCosArray = fontCosDictionary[PdfNames.Widths] as PdfCosArray;

            if (widthsCosArray != null)
            {
                int firstChar = (int)fontCosDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontCosDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // An invalid range collapses to the single code 0. For example, FirstChar -1
                // becomes first = last = 0, so one triple [0,0,Widths[0]] is produced.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int num = 0;

                // The array is sized from the declared range, but len may be clamped below.
                // Triples past the end of the Widths array then stay all zero, for example
                // FirstChar 0 and LastChar 9 with only 4 widths.
                dynamicFont.UncheckMethod = new int[3 * (lastChar - firstChar + 1)];
                int len = (lastChar - firstChar + 1);

                if (len > widthsCosArray.Length)
                {
                    len = widthsCosArray.Length;
                }

                int j;

                for (j = 0; j < len; ++j)
                {
                    // The cast truncates toward zero. With a factor of 1, a width of 277.8 becomes
                    // 277.
                    num = (int)(widthsCosArray.GetElementAsNumber(j) * adjustBy1000);

                    dynamicFont.UncheckMethod[3 * j] = j + firstChar;
                    dynamicFont.UncheckMethod[3 * j + 1] = j + firstChar;
                    dynamicFont.UncheckMethod[3 * j + 2] = num;
                }

                return;
            }

            // Without a Widths array, the default triple covers codes 0 to 65535 with width 1000.
            // This replaces the earlier array, including the MissingWidth slot set above.
            dynamicFont.SplitDirectory = new int[] { 0, UInt16.MaxValue, 1000 };

            string fontName = fontCosDictionary.GetKeyValueAsString(PdfNames.BaseFont, String.Empty);

            if (fontName == String.Empty)
            {
                // An empty BaseFont is replaced by a fixed name before the lookup, so
                // DisconnectAssistant always receives a non-empty name.
                fontName = BitmapSettings.RebuildWindow(1899);
            }

            // Widths come from StubProvider, keyed by font name and the glyph-name table
            // SetEncoding left on the font program.
            dynamicFont.UncheckMethod = StubProvider.DisconnectAssistant(fontName, dynamicFont.EditView.TestTemplate.HideSelection);
        }

        #endregion

        /// <summary>
        /// Builds the CID font from the descendant dictionary. It sets DeleteDevice from the
        /// Encoding (name or CMap stream), loads the font program through the descriptor, and sets
        /// CopyPage from CIDToGIDMap or RegisterStore from the CIDSystemInfo. The W array is parsed
        /// into UncheckMethod triples and W2 into OrderCommand quintuples, with DW as the default
        /// width.
        /// </summary>
        private static MenuItemResolver CreateCIDFont(PdfCosDictionary fontDesciptorCosDictionary, PdfCosObject cidEncoding, PdfCosStream toUnicodeCmapStream, PdfFontSubstitution fontSubstitution)
        {
            MenuItemResolver type0DynamicFont = new MenuItemResolver();

            PdfCosDictionary fontDescriptorDictionary = fontDesciptorCosDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptorDictionary == null)
            {
                return null;
            }

            // Stays empty when CIDSystemInfo is absent, so none of the RegisterStore comparisons
            // further down can match.
            string cidSystemInfoString = "";
            PdfCosDictionary cidSystemInfoDictionary = fontDesciptorCosDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfoDictionary != null)
            {
                string registry = cidSystemInfoDictionary.GetKeyValueAsString(PdfNames.Registry, String.Empty);
                string ordering = cidSystemInfoDictionary.GetKeyValueAsString(PdfNames.Ordering, String.Empty);

                // Joins Registry and Ordering with a fixed separator. The result is only compared
                // against fixed strings below.
                cidSystemInfoString = registry + BitmapSettings.RebuildWindow(9874) + ordering;
            }

            PdfCosName name = cidEncoding as PdfCosName;

            if (name != null)
            {
                // Two predefined encoding names map to the same FormatReference(…, 2) call with
                // opposite flags. Any other name is passed to IncreasePath unchanged.
                if (name.Value == BitmapSettings.RebuildWindow(14613))
                {
                    type0DynamicFont.DeleteDevice = ControlAttribute.FormatReference(true, 2);
                }
                else if (name.Value == BitmapSettings.RebuildWindow(14636))
                {
                    type0DynamicFont.DeleteDevice = ControlAttribute.FormatReference(false, 2);
                }
                else
                {
                    type0DynamicFont.DeleteDevice = ControlAttribute.IncreasePath(name.Value);
                }
            }
            else if (cidEncoding is PdfCosStream)
            {
                // For an embedded CMap stream, two known CMapName values are recognised. Anything
                // else, including a stream without CMapName, falls through to RegisterDirectory,
                // which is given the stream itself.
                PdfCosName cmapName = (cidEncoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                if (cmapName != null)
                {
                    if (cmapName.Value == BitmapSettings.RebuildWindow(14659))
                    {
                        type0DynamicFont.DeleteDevice = ControlAttribute.IncreasePath(BitmapSettings.RebuildWindow(14678));
                    }
                    else if (cmapName.Value == BitmapSettings.RebuildWindow(14699))
                    {
                        type0DynamicFont.DeleteDevice = ControlAttribute.FormatReference(true, 2);
                    }
                }

                if(type0DynamicFont.DeleteDevice == null)
                {
                    type0DynamicFont.DeleteDevice = ControlAttribute.RegisterDirectory(cidEncoding as PdfCosStream);
                }
            }

            string subtype = fontDesciptorCosDictionary.GetKeyValueAsString(PdfNames.Subtype, String.Empty);

            // isType0Font is true here, so SetPropertiesUsingDescriptorDictionary never falls back
            // to a standard font. A failed load therefore leaves TestTemplate null and returns
            // null below.
            SetPropertiesUsingDescriptorDictionary(type0DynamicFont, fontDescriptorDictionary, fontDesciptorCosDictionary.GetKeyValueAsString(PdfNames.BaseFont, String.Empty), subtype, true, fontSubstitution);

            MenuStack otfFileManager = type0DynamicFont.EditView.TestTemplate;

            if (otfFileManager == null)
            {
                return null;
            }

            // Captured before any change to the font program and used to decide whether
            // CIDToGIDMap is read a second time.
            ProjectOptions phase = otfFileManager.ExitWindow;

            PdfCosStream cidToGidMapDictionary = fontDesciptorCosDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (cidToGidMapDictionary != null)
            {
                PdfStream cidToGidMapStream = cidToGidMapDictionary.DecodedStream;

                // Each glyph id is two bytes, big-endian. Bytes 00 05 map to 5 and 01 02 map to
                // 258. An odd trailing byte is never read because the length is halved with
                // integer division.
                type0DynamicFont.CopyPage = new UInt16[(int)cidToGidMapStream.Length / 2];

                for (int z1 = 0; z1 < type0DynamicFont.CopyPage.Length; ++z1)
                {
                    type0DynamicFont.CopyPage[z1] = (UInt16)((cidToGidMapStream.ReadByte() << 8) + cidToGidMapStream.ReadByte());
                }
            }
            else if (!type0DynamicFont.ConnectPartition)
            {
                otfFileManager.ResolveRegistry();

                if (cidSystemInfoString == BitmapSettings.RebuildWindow(14720))
                {
                    type0DynamicFont.RegisterStore = ControlAttribute.IncreasePath(BitmapSettings.RebuildWindow(14835));
                }
                else if (cidSystemInfoString == BitmapSettings.RebuildWindow(14741))
                {
                    type0DynamicFont.RegisterStore = ControlAttribute.IncreasePath(BitmapSettings.RebuildWindow(14868));
                }
                else if (cidSystemInfoString == BitmapSettings.RebuildWindow(14760))
                {
                    type0DynamicFont.RegisterStore = ControlAttribute.IncreasePath(BitmapSettings.RebuildWindow(14899));
                }
                else if (cidSystemInfoString == BitmapSettings.RebuildWindow(14785))
                {
                    type0DynamicFont.RegisterStore = ControlAttribute.IncreasePath(BitmapSettings.RebuildWindow(14936));
                }
                else if (cidSystemInfoString == BitmapSettings.RebuildWindow(14810))
                {
                    type0DynamicFont.RegisterStore = ControlAttribute.IncreasePath(BitmapSettings.RebuildWindow(14973));
                }
            }

            // Copies whatever TestTemplate the DeleteDevice set above exposes.
            type0DynamicFont.InsertProject = type0DynamicFont.DeleteDevice.TestTemplate;

            // For these two phases, CIDToGIDMap is decoded again with PdfNumberReader.ReadUShort
            // and a 64-byte scratch buffer. The resulting array replaces CopyPage.
            if (phase == ProjectOptions.firstName || phase == ProjectOptions.addressDisposed)
            {
                PdfCosStream cidToGidMapStream = fontDesciptorCosDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidToGidMapStream != null)
                {
                    byte[] buffer = new byte[64];

                    PdfStream decodedStream = cidToGidMapStream.DecodedStream;
                    type0DynamicFont.CopyPage = new UInt16[(int)decodedStream.Length / 2];

                    for (int k = 0; k < type0DynamicFont.CopyPage.Length; ++k)
                    {
                        type0DynamicFont.CopyPage[k] = PdfNumberReader.ReadUShort(decodedStream, buffer);
                    }
                }
            }

            // DW defaults to 1000 and is cast to ushort, so a fractional DW is truncated.
            ushort currentWidth = (ushort)fontDesciptorCosDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

            // The default triple covers every code from 0 to 65535 with the DW width. Codes not
            // listed in W use it.
            type0DynamicFont.SplitDirectory = new int[3];
            type0DynamicFont.SplitDirectory[0] = 0;
            type0DynamicFont.SplitDirectory[1] = UInt16.MaxValue;
            type0DynamicFont.SplitDirectory[2] = currentWidth;

            // W mixes two forms: "c [w1 w2 …]" gives consecutive codes from c, and "cfirst clast
            // w" gives one width for a range. Both are flattened into (first, last, width) triples
            // kept ordered by first code.
            PdfCosArray wPdfCosArray = fontDesciptorCosDictionary[PdfNames.W] as PdfCosArray;

            if (wPdfCosArray != null)
            {
                int firstCharCode;
                int lastCharCode;
                int width;

                PdfCosArray sPdfCosArray = null;
                ArrayList wWidths = new ArrayList();
                int lookupHint = 0;
                int n;
                int matchIndex;

                int wPdfCosArrayLen = wPdfCosArray.Length;
                
                for (int k = 0; k < wPdfCosArrayLen; )
                {
                    // A lone trailing element cannot start either form, so parsing stops there.
                    if (k + 1 >= wPdfCosArrayLen)
                    {
                        break;
                    }

                    // The cast to ushort wraps large values; 65536 becomes 0.
                    firstCharCode = (ushort)wPdfCosArray.GetElementAsNumber(k);

                    sPdfCosArray = (wPdfCosArray[k + 1] as PdfCosArray);

                    lookupHint = wWidths.Count;

                    //ensure in char code sequence
                    for (matchIndex = wWidths.Count - 3; matchIndex >= 0; matchIndex -= 3)
                    {
                        if (firstCharCode >= (int)wWidths[matchIndex])
                        {
                            break;
                        }

                        lookupHint = matchIndex;
                    }

                    if (sPdfCosArray == null)
                    {
                        // The range form needs two more elements after the first code; an
                        // incomplete tail ends parsing.
                        if (k + 2 >= wPdfCosArrayLen)
                        {
                            break;
                        }

                        lastCharCode = (int)wPdfCosArray.GetElementAsNumber(k + 1);
                        width = (int)wPdfCosArray.GetElementAsNumber(k + 2);

                        wWidths.Insert(lookupHint++, firstCharCode);
                        wWidths.Insert(lookupHint++, lastCharCode);
                        wWidths.Insert(lookupHint++, width);

                        k += 3;
                    }
                    else
                    {
                        int slen = sPdfCosArray.Length;

                        for (n = 0; n < slen; n++)
                        {
                            width = (int)sPdfCosArray.GetElementAsNumber(n);

                            // Code arithmetic wraps at 16 bits, so 65535 + 1 is stored as 0.
                            wWidths.Insert(lookupHint++, (int)(ushort)(firstCharCode + n));
                            wWidths.Insert(lookupHint++, (int)(ushort)(firstCharCode + n));
                            wWidths.Insert(lookupHint++, width);
                        }

                        k += 2;
                    }
                }

                // When the lowest first code is not 0, an all-zero triple is put in front.
                // Example: [1,1,500,2,2,600] becomes [0,0,0,1,1,500,2,2,600].
                if (wWidths.Count > 0 && (int)wWidths[0] != 0)
                {
                    wWidths.InsertRange(0, new int[3]);
                }

                type0DynamicFont.UncheckMethod = (int[])wWidths.ToArray(typeof(Int32));
            }

            // W2 holds vertical metrics as quintuples (first, last, w1y, v1x, v1y). It is parsed
            // the same way as W into OrderCommand.
            PdfCosArray w2CosPdfCosArray = fontDesciptorCosDictionary[PdfNames.W2] as PdfCosArray;

            if (w2CosPdfCosArray != null)
            {
                int firstCharCode;
                int lastCharCode;
                int w2;
                int v1;
                int v1y;

                PdfCosArray sCosPdfCosArray = null;
                ArrayList w2Widths = new ArrayList();
                int lookupHint = 0;
                int n;
                int matchIndex;
                int sCIDCount;

                int w2CosPdfCosArrayLen = w2CosPdfCosArray.Length;

                for (int k = 0; k < w2CosPdfCosArrayLen; )
                {
                    if (k + 1 >= w2CosPdfCosArrayLen)
                    {
                        break;
                    }

                    firstCharCode = (ushort)w2CosPdfCosArray.GetElementAsNumber(k);

                    sCosPdfCosArray = (w2CosPdfCosArray[k + 1] as PdfCosArray);

                    lookupHint = w2Widths.Count;
                    
                    //ensure in char code sequence
                    for (matchIndex = w2Widths.Count - 5; matchIndex >= 0; matchIndex -= 5)
                    {
                        if (firstCharCode >= (int)w2Widths[matchIndex])
                        {
                            break;
                        }

                        lookupHint = matchIndex;
                    }

                    if (sCosPdfCosArray != null)
                    {
                        // Each entry in the array form uses three numbers. Leftover elements that
                        // do not complete a group of three are ignored.
                        sCIDCount = sCosPdfCosArray.Length / 3;

                        for (n = 0; n < sCIDCount; ++n)
                        {
                            w2 = (int)sCosPdfCosArray.GetElementAsNumber(3 * n);
                            v1 = (int)sCosPdfCosArray.GetElementAsNumber(3 * n + 1);
                            v1y = (int)sCosPdfCosArray.GetElementAsNumber(3 * n + 2);

                            w2Widths.Insert(lookupHint++, (int)(ushort)(firstCharCode + n));
                            w2Widths.Insert(lookupHint++, (int)(ushort)(firstCharCode + n));
                            w2Widths.Insert(lookupHint++, w2);
                            w2Widths.Insert(lookupHint++, v1);
                            w2Widths.Insert(lookupHint++, v1y);
                        }

                        k += 2;
                    }
                    else
                    {
                        // The range form needs four elements after the first code; otherwise
                        // parsing stops.
                        if (k + 4 >= w2CosPdfCosArrayLen)
                        {
                            break;
                        }

                        lastCharCode = (int)w2CosPdfCosArray.GetElementAsNumber(k + 1);
                        w2 = (int)w2CosPdfCosArray.GetElementAsNumber(k + 2);
                        v1 = (int)w2CosPdfCosArray.GetElementAsNumber(k + 3);
                        v1y = (int)w2CosPdfCosArray.GetElementAsNumber(k + 4);

                        w2Widths.Insert(lookupHint++, firstCharCode);
                        w2Widths.Insert(lookupHint++, lastCharCode);
                        w2Widths.Insert(lookupHint++, w2);
                        w2Widths.Insert(lookupHint++, v1);
                        w2Widths.Insert(lookupHint++, v1y);

                        k += 5;
                    }
                }

                // Pads with an all-zero quintuple when the lowest first code is not 0, matching
                // the W handling.
                if (w2Widths.Count > 0 && (int)w2Widths[0] != 0)
                {
                    w2Widths.InsertRange(0, new int[5]);
                }

                type0DynamicFont.OrderCommand = (int[])w2Widths.ToArray(typeof(Int32));
            }

            return type0DynamicFont;
        }
        
        #region set descriptor util methods

        /// <summary>
        /// Copies descriptor metrics into the font and chooses where the font program comes from.
        /// The order is: whole-document substitution key, per-font substitution key, embedded
        /// FontFile*, exact-name mapping, fallback mapping key, standard font, then named font. If
        /// nothing loaded and the font is not Type 0, a fixed standard font is loaded last.
        /// </summary>
        private static void SetPropertiesUsingDescriptorDictionary(MenuItemResolver dynamicFont, PdfCosDictionary descriptorDictionary, string fontName, string fontType, bool isType0Font, PdfFontSubstitution fontSubstitution)
        {
            //name declared in pdf file

            String key = fontName;

            // When BaseFont is empty, the descriptor's FontName is used for createFontStream and
            // the standard-font test. The loaders further down still receive fontName.
            if (key == String.Empty)
            {
                key = descriptorDictionary.GetKeyValueAsString(PdfNames.FontName, String.Empty);
            }

            // Missing numeric entries become 0. SaveForm (MissingWidth) is later read by
            // SetWidths, and FormatReference's value-4 bit is the symbolic test in SetEncoding.
            dynamicFont.FormatReference = (Int32)descriptorDictionary.GetKeyValueAsNumber(PdfNames.Flags, 0);
            dynamicFont.RegisterDirectory = (Double)descriptorDictionary.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            dynamicFont.EnablePlugin = (Double)descriptorDictionary.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            dynamicFont.DeployCondition = (Double)descriptorDictionary.GetKeyValueAsNumber(PdfNames.Descent, 0);
            dynamicFont.AttachLine = (Double)descriptorDictionary.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            dynamicFont.IncreasePath = (Double)descriptorDictionary.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            dynamicFont.SaveForm = (Double)descriptorDictionary.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream ff1 = descriptorDictionary[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream ff2 = descriptorDictionary[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream ff3 = descriptorDictionary[PdfNames.FontFile3] as PdfCosStream;
            // When more than one is present, FontFile wins over FontFile2, and FontFile2 over
            // FontFile3.
            PdfCosStream fontFileCosStream = ff1 != null ? ff1 : ff2 != null ? ff2 : ff3;
            // ConnectPartition is first set from whether an embedded font file exists. Every
            // substitution and loader branch below resets it.
            dynamicFont.ConnectPartition = (fontFileCosStream != null);

            #region substitution rendererOptions

            // Each substitution branch keeps one loaded font per mapping key in SaveDialog. The
            // first font to use a key builds it from the mapped stream, and later fonts only copy
            // its EditView. The key is therefore loaded at most once per PdfFontSubstitution
            // instance.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(BitmapSettings.RebuildWindow(14445)))
            {
                if (!fontSubstitution.SaveDialog.ContainsKey(BitmapSettings.RebuildWindow(14445)))
                {
                    bool substituted = createFontStream(dynamicFont, key, fontType, fontSubstitution.Mappings[BitmapSettings.RebuildWindow(14445)], false, isType0Font);

                    // The whole resolver is cached, so later fonts reuse this one's EditView even
                    // when the load failed and EditView is null.
                    fontSubstitution.SaveDialog[BitmapSettings.RebuildWindow(14445)] = dynamicFont;
                }

                dynamicFont.EditView = fontSubstitution.SaveDialog[BitmapSettings.RebuildWindow(14445)].EditView;
                // Substituted programs are marked as not embedded. This steers SetEncoding and
                // CreateCIDFont onto their non-embedded paths.
                dynamicFont.ConnectPartition = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName + BitmapSettings.RebuildWindow(14498)))
            {
                if (!fontSubstitution.SaveDialog.ContainsKey(fontName + BitmapSettings.RebuildWindow(14498)))
                {
                    bool substituted = createFontStream(dynamicFont, key, fontType, fontSubstitution.Mappings[fontName + BitmapSettings.RebuildWindow(14498)], false, isType0Font);

                    fontSubstitution.SaveDialog[fontName + BitmapSettings.RebuildWindow(14498)] = dynamicFont;
                }

                dynamicFont.EditView = fontSubstitution.SaveDialog[fontName + BitmapSettings.RebuildWindow(14498)].EditView;
                dynamicFont.ConnectPartition = false;
            }
            else if (fontFileCosStream != null)
            {
                //process the embedded font file which is not substituted
                bool embeddedFont = createFontStream(dynamicFont, key, fontType, fontFileCosStream, isType0Font);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName)) //now try regular mapping
            {
                // The exact-name mapping is tried only after the embedded file, so an embedded
                // font overrides it, unlike the two suffix-style keys above.
                if (!fontSubstitution.SaveDialog.ContainsKey(fontName))
                {
                    bool substituted = createFontStream(dynamicFont, key, fontType, fontSubstitution.Mappings[fontName], false, isType0Font);

                    fontSubstitution.SaveDialog[fontName] = dynamicFont;
                }

                dynamicFont.EditView = fontSubstitution.SaveDialog[fontName].EditView;
                dynamicFont.ConnectPartition = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(BitmapSettings.RebuildWindow(14535)))
            {
                if (!fontSubstitution.SaveDialog.ContainsKey(BitmapSettings.RebuildWindow(14535)))
                {
                    bool substituted = createFontStream(dynamicFont, key, fontType, fontSubstitution.Mappings[BitmapSettings.RebuildWindow(14535)], false, isType0Font);

                    fontSubstitution.SaveDialog[BitmapSettings.RebuildWindow(14535)] = dynamicFont;
                }

                dynamicFont.EditView = fontSubstitution.SaveDialog[BitmapSettings.RebuildWindow(14535)].EditView;
                dynamicFont.ConnectPartition = false;
            }
            else if (!isType0Font && StubProvider.ExitDatabase(key))
            {
                // For non-Type 0 fonts accepted by StubProvider.ExitDatabase, one specific subtype
                // is loaded as a named font; all others are loaded as standard fonts.
                if (fontType != BitmapSettings.RebuildWindow(1963))
                {
                    LoadStandardFont(dynamicFont, fontName, true, false);
                }
                else
                {
                    LoadNamedFont(dynamicFont, fontName, fontType, true, isType0Font);
                }
            }
            else
            {
                LoadNamedFont(dynamicFont, fontName, fontType, true, isType0Font);
            }

            #endregion substitution rendererOptions

            // This final fallback applies only to non-Type 0 fonts. A Type 0 font with no program
            // stays unloaded so CreateCIDFont can return null.
            if (dynamicFont.EditView == null || dynamicFont.EditView.TestTemplate == null)
            {
                if (!isType0Font)
                {
                    LoadStandardFont(dynamicFont, BitmapSettings.RebuildWindow(14552), false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name with no stream and an empty type. On success it overwrites
        /// FormatReference with the loaded font's SearchPartition, replacing any Flags value read
        /// from the descriptor.
        /// </summary>
        private static void LoadStandardFont(MenuItemResolver dynamicFont, string fontName, bool useFontName, bool loadTt)
        {
            dynamicFont.ConnectPartition = false;
            dynamicFont.EditView = XmlFileManager.SavePath(null, String.Empty, fontName, 0, true, false, loadTt);

            if (dynamicFont.EditView.TestTemplate != null)
            {
                dynamicFont.FormatReference = dynamicFont.EditView.TestTemplate.SearchPartition;
            }
        }

        /// <summary>
        /// Loads a font by name and type with no stream, passing forCIDFont through.
        /// ConnectPartition is cleared because nothing comes from the PDF.
        /// </summary>
        private static void LoadNamedFont(MenuItemResolver dynamicFont, string fontName, string fontType, bool loadTt, bool forCIDFont)
        {
            dynamicFont.ConnectPartition = false;
            dynamicFont.EditView = XmlFileManager.SavePath(null, fontType, fontName, 0, true, forCIDFont, false);
        }

        /// <summary>
        /// Used for embedded files. The stream's own Subtype, which FontFile3 carries, replaces the
        /// font-dictionary subtype when present. The decoded data is loaded with ConnectPartition
        /// set to true.
        /// </summary>
        private static bool createFontStream(MenuItemResolver dynamicFont, string fontName, string fontType, PdfCosStream fontFileCosStream, bool forCIDFont)
        {
            fontType = fontFileCosStream.GetKeyValueAsString(PdfNames.Subtype, fontType);

            return createFontStream(dynamicFont, fontName, fontType, fontFileCosStream.DecodedStream, true, forCIDFont);
        }

        private static bool createFontStream(MenuItemResolver dynamicFont, string fontName, string fontType, Stream fontStream, bool loadTt, bool forCIDFont)
        {
            // The position is saved and restored around the load, so a caller reusing the same
            // stream sees it at its original offset.
            long pos = fontStream.Position;
            dynamicFont.ConnectPartition = loadTt;
            dynamicFont.EditView = XmlFileManager.SavePath(fontStream, fontType, fontName, 0, true, forCIDFont, false);
            fontStream.Position = pos;//restore stream pos

            // Reports only whether EditView was produced; callers still check TestTemplate
            // separately.
            return dynamicFont.EditView != null;
        }
        #endregion

        #region set encoding

        /// <summary>
        /// Builds the 256-entry code-to-glyph table for a simple or Type 3 font. It picks an
        /// encoding record from the font program and builds glyph names from the Encoding entry and
        /// its Differences. It then maps each code either by glyph name or through the selected
        /// record, depending on subtype and program kind. Finally it stores the names on the font
        /// program and the glyph ids in CopyPage.
        /// </summary>
        private static void SetEncoding(MenuItemResolver dynamicFont, PdfCosDictionary fontDictionary)
        {
            MenuStack fontFileManager = dynamicFont.EditView.TestTemplate;
            int encodingDiffvalue = 0;
            // Tests the value-4 bit of the flags. In the standard-font paths this value came from
            // the loaded font rather than the descriptor.
            bool symbolic = (dynamicFont.FormatReference & 4) == 4;
            OtfEncodingRecordTable windowsEncodingRecord = null;

            // The first record is the default when no later rule picks another.
            if (fontFileManager.DisconnectSolution != null && fontFileManager.DisconnectSolution.Length > 0)
            {
                windowsEncodingRecord = fontFileManager.DisconnectSolution[0];
            }

            ProjectOptions encodingPhase = fontFileManager.ExitWindow;

            if (fontFileManager.DisconnectSolution != null)
            {
                // Matching records overwrite earlier picks, so the last match wins. For example,
                // in the firstName phase, records [3/1, 1/0] end with the 1/0 record selected.
                for (int n = 0; n < fontFileManager.DisconnectSolution.Length; ++n)
                {
                    OtfEncodingRecordTable encodingRecord = fontFileManager.DisconnectSolution[n];

                    if (encodingPhase == ProjectOptions.querySet)
                    {
                        if (encodingRecord.PlatformID == 7)
                        {
                            windowsEncodingRecord = encodingRecord;
                        }
                        else if (encodingRecord.PlatformID == 3)
                        {
                            if (encodingRecord.EncodingID == 1)
                            {
                                windowsEncodingRecord = encodingRecord;
                            }
                        }
                    }
                    else if (encodingPhase == ProjectOptions.firstName)
                    {
                        if (encodingRecord.PlatformID == 1)
                        {
                            if (encodingRecord.EncodingID == 0)
                            {
                                windowsEncodingRecord = encodingRecord;
                                continue;
                            }
                        }
                        else if (encodingRecord.PlatformID == 3 && encodingRecord.EncodingID == 1)
                        {
                            windowsEncodingRecord = encodingRecord;
                        }
                        else if (symbolic && encodingRecord.PlatformID == 3)
                        {
                            if (encodingRecord.EncodingID == 0)
                            {
                                windowsEncodingRecord = encodingRecord;
                            }
                        }
                    }
                }
            }

            // When the font has no records at all, ReplaceDeployment keeps its previous value.
            if (windowsEncodingRecord != null)
            {
                fontFileManager.ReplaceDeployment = windowsEncodingRecord;
            }

            ushort[] cidByteCodes = new ushort[256];
            String[] fontEncoding = new String[256];
            var fontEncodingCosName = (fontDictionary[PdfNames.Encoding] as PdfCosName);

            // A bare Encoding name selects a whole predefined name table. Without an Encoding
            // entry, the array stays all null unless a branch below fills it.
            if (fontEncodingCosName != null)
            {
                fontEncoding = MethodOptions.ReplaceFunction(fontEncodingCosName.Value);
            }
            else
            {
                var encodingCosDictionary = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary);

                if (encodingCosDictionary != null)
                {
                    var baseEncodingCosName = encodingCosDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncodingCosName != null)
                    {
                        fontEncoding = MethodOptions.ReplaceFunction(baseEncodingCosName.Value);
                    }
                    else if (!dynamicFont.ConnectPartition && !symbolic)
                    {
                        // An Encoding dictionary without BaseEncoding falls back to a fixed table
                        // only for non-embedded, non-symbolic fonts; otherwise names start all
                        // null.
                        fontEncoding = MethodOptions.ReplaceFunction(BitmapSettings.RebuildWindow(9877));
                    }

                    var differencesCosArray = encodingCosDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differencesCosArray != null)
                    {
                        // Numbers set the current code and each following name is assigned to it
                        // and advances it. Example: [32 /space /a 40 /b] assigns codes 32, 33 and
                        // 40. Names before any number start at code 0.
                        for (int n = 0; n < differencesCosArray.Length; ++n)
                        {
                            PdfCosNumber b3 = differencesCosArray[n] as PdfCosNumber;

                            if (b3 != null)
                            {
                                encodingDiffvalue = (int)b3.Value;
                            }

                            PdfCosName cn1 = differencesCosArray[n] as PdfCosName;

                            // Codes outside 0 to 255 are skipped without stopping the scan.
                            if (cn1 != null && encodingDiffvalue >= 0 && encodingDiffvalue < fontEncoding.Length)
                            {
                                // The first character of the name value is dropped. A name of
                                // length 1 or less is ignored and does not advance the code.
                                if (cn1.Value.Length > 1)
                                {
                                    fontEncoding[encodingDiffvalue++] = cn1.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded program of the querySet kind supplies
                    // its own names via BitmapHelper.HideSelection.
                    if (dynamicFont.ConnectPartition && dynamicFont.EditView.TestTemplate.ExitWindow == ProjectOptions.querySet)
                    {
                        fontEncoding = (dynamicFont.EditView.TestTemplate as BitmapHelper).HideSelection;
                    }
                    else if (!dynamicFont.ConnectPartition && !symbolic)
                    {
                        fontEncoding = MethodOptions.ReplaceFunction(BitmapSettings.RebuildWindow(9877));
                    }
                    else if (dynamicFont.EditView.TestTemplate.PrintConfig == BitmapSettings.RebuildWindow(14575))
                    {
                        fontEncoding = MethodOptions.ReplaceFunction(BitmapSettings.RebuildWindow(2028));
                    }
                    else if (dynamicFont.EditView.TestTemplate.PrintConfig == BitmapSettings.RebuildWindow(14588))
                    {
                        fontEncoding = MethodOptions.ReplaceFunction(BitmapSettings.RebuildWindow(9984));
                    }
                }
            }

            // Names are stored on the font program before CloneEditor runs, so the initial
            // per-code lookup sees the new table.
            fontFileManager.HideSelection = fontEncoding;

            for (int n = 0; n < 256; n++)
            {
                // Every code first gets CloneEditor's result for the raw code; the phase-specific
                // passes below overwrite only codes that have a name.
                cidByteCodes[n] = (ushort)fontFileManager.CloneEditor(n);
            }

            // The mapping phase is re-chosen from the font dictionary's Subtype and the concrete
            // type of the loaded program. It replaces the phase taken from the program earlier,
            // and an unknown subtype keeps that earlier value.
            string fontTypeName = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, String.Empty);

            if (fontTypeName == BitmapSettings.RebuildWindow(1933))
            {
                encodingPhase = ProjectOptions.querySet;

                if (fontFileManager is SelectionResolver)
                {
                    encodingPhase = (fontFileManager as SelectionResolver).UnregisterMethod;
                }

                if (fontFileManager is ClientManager)
                {
                    encodingPhase = ProjectOptions.firstName;
                }
            }
            else if (fontTypeName == BitmapSettings.RebuildWindow(1946))
            {
                encodingPhase = ProjectOptions.querySet;

                if (fontFileManager is SelectionResolver)
                {
                    encodingPhase = (fontFileManager as SelectionResolver).UnregisterMethod;
                }

                if (fontFileManager is ClientManager)
                {
                    encodingPhase = ProjectOptions.firstName;
                }
            }
            else if (fontTypeName == BitmapSettings.RebuildWindow(1963))
            {
                if (fontFileManager is StubProvider || fontFileManager is AssemblyConverter)
                {
                    encodingPhase = ProjectOptions.querySet;
                }
                else if (fontFileManager is SelectionResolver)
                {
                    encodingPhase = (fontFileManager as SelectionResolver).UnregisterMethod;
                }
                else
                {
                    encodingPhase = ProjectOptions.firstName;
                }
            }
            else if (fontTypeName == BitmapSettings.RebuildWindow(14391))
            {
                encodingPhase = ProjectOptions.querySet;
            }
            else if (fontTypeName == BitmapSettings.RebuildWindow(14418))
            {
                encodingPhase = ProjectOptions.firstName;
            }

            // In this phase, glyphs are found by name through AttachTeltanex for every named code.
            if (encodingPhase == ProjectOptions.querySet)
            {
                for (int n = 0; n < 256; n++)
                {
                    if (fontEncoding[n] != null)
                    {
                        cidByteCodes[n] = (ushort)fontFileManager.AttachTeltanex(fontEncoding[n]);
                    }
                }
            }
            else if (encodingPhase == ProjectOptions.firstName)
            {
                // For a non-symbolic font with a platform 3 record, each name is turned into a
                // code through PdfAdobeGlyphList and looked up with CloneEditor.
                if (!symbolic && fontFileManager.ReplaceDeployment != null && fontFileManager.ReplaceDeployment.PlatformID == 3)//windows ms
                {
                    for (int n = 0; n < 256; n++)
                    {
                        if (fontEncoding[n] != null)
                        {
                            int pc1 = PdfAdobeGlyphList.LookupGlyphCode(fontEncoding[n]);

                            if (pc1 == 0)
                            {
                                // A name absent from the glyph list maps to glyph 0 instead of
                                // keeping the raw-code result.
                                cidByteCodes[n] = 0;
                            }
                            else
                            {
                                cidByteCodes[n] = (ushort)fontFileManager.CloneEditor(pc1);
                            }
                        }
                    }
                }
                else if (!symbolic && fontFileManager.ReplaceDeployment != null && fontFileManager.ReplaceDeployment.PlatformID == 1)
                {
                    for (int n = 0; n < 256; n++)
                    {
                        if (fontEncoding[n] != null)
                        {
                            // The name's position in MethodOptions.addressDisposed is used as the
                            // code. Position 0 is treated like "not found" and falls back to a
                            // name lookup.
                            encodingDiffvalue = Array.IndexOf(MethodOptions.addressDisposed, fontEncoding[n]);

                            if (encodingDiffvalue <= 0)
                            {
                                cidByteCodes[n] = (ushort)fontFileManager.AttachTeltanex(fontEncoding[n]);
                            }
                            else
                            {
                                cidByteCodes[n] = (ushort)fontFileManager.CloneEditor(encodingDiffvalue);
                            }
                        }
                    }
                }
                else if (fontFileManager.ReplaceDeployment == null || fontFileManager.ReplaceDeployment.Encoding != PdfFontEncoding.CustomTable)
                {
                    // Without a record, or with one whose encoding is not CustomTable, names are
                    // tried first. A zero result falls back to the raw code, so code n keeps
                    // CloneEditor(n).
                    for (int n = 0; n < 256; n++)
                    {
                        if (fontEncoding[n] != null)
                        {
                            cidByteCodes[n] = (ushort)fontFileManager.AttachTeltanex(fontEncoding[n]);

                            if (cidByteCodes[n] == 0)
                            {
                                cidByteCodes[n] = (ushort)fontFileManager.CloneEditor(n);
                            }
                        }
                    }
                }
            }

            // Any code that maps to a glyph but has no name gets one: first from the program's
            // HideSelection, otherwise from MethodOptions.filterPosition at the same index.
            for (int n = 0; n < 256; n++)
            {
                if (cidByteCodes[n] != 0 && fontEncoding[n] == null)
                {
                    if (fontFileManager.HideSelection != null)
                    {
                        if (fontFileManager.HideSelection[n] != null)
                        {
                            fontEncoding[n] = fontFileManager.HideSelection[n];
                            continue;
                        }
                    }

                    fontEncoding[n] = MethodOptions.filterPosition[n];
                }
            }

            fontFileManager.HideSelection = fontEncoding;

            dynamicFont.CopyPage = cidByteCodes;
            // Simple fonts always get FormatReference(true, 1), unlike the CID path's 2.
            dynamicFont.DeleteDevice = ControlAttribute.FormatReference(true, 1);

            // Only a bare Encoding name is recorded; an Encoding dictionary leaves
            // BatchBuildTemplate unset.
            if (fontEncodingCosName != null)
            {
                dynamicFont.DeleteDevice.BatchBuildTemplate = fontEncodingCosName.Value;
            }
        }

        #endregion encoding

        /// <summary>
        /// Builds a Type 3 font. It creates an AssemblyProvider program with no stream, sets its
        /// matrix from FontMatrix and bounds from FontBBox, and transforms those bounds through the
        /// matrix. It then applies the encoding and widths and hands CharProcs to the program.
        /// </summary>
        internal static MenuItemResolver CreateType3Font(PdfCosDictionary pdfCosDictionary)
        {
            #region identify font

            string fontName = pdfCosDictionary.GetKeyValueAsString(PdfNames.BaseFont, String.Empty);

            #endregion identified font

            // No FontDescriptor is read, so FormatReference and SaveForm stay at their initial
            // values for SetEncoding and SetWidths.
            MenuItemResolver dynamicFont = new MenuItemResolver()
            {
                EditView = XmlFileManager.SavePath(null, BitmapSettings.RebuildWindow(1982), String.Empty, 0, false, false, false),
            };

            var T3Font = dynamicFont.EditView.TestTemplate as AssemblyProvider;

            PdfCosArray fontMatrix = pdfCosDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                // Only a complete six-number matrix replaces ViewView; otherwise it keeps whatever
                // AssemblyProvider starts with.
                if (fontMatrix.Length == 6)
                {
                    double[] el = SelectionInvoker.RebuildWindow(fontMatrix);
                    T3Font.ViewView = new PdfMatrix(el[0], el[1], el[2], el[3], el[4], el[5]);
                }
            }

            PdfCosArray fontBBoxPdfCosArray = pdfCosDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBoxPdfCosArray != null)
            {
                if (fontBBoxPdfCosArray.Length == 4)
                {
                    // Only a four-number box replaces CheckPartition.
                    T3Font.CheckPartition = SelectionInvoker.RebuildWindow(fontBBoxPdfCosArray);
                }
            }

            // The box is mapped through the font matrix, so CheckPartition ends up in text-space
            // units rather than glyph units.
            T3Font.CheckPartition = T3Font.ViewView.TransformRectangle(T3Font.CheckPartition[0], T3Font.CheckPartition[1], T3Font.CheckPartition[2], T3Font.CheckPartition[3]);


            SetEncoding(dynamicFont, pdfCosDictionary);
            // Widths are in glyph space, so they are scaled by the horizontal matrix entry times
            // 1000. A FontMatrix of [0.001 0 0 0.001 0 0] gives factor 1; with 0.01 the factor is
            // 10, so width 50 becomes 500.
            SetWidths(dynamicFont, pdfCosDictionary, T3Font.ViewView.M11 * 1000.0d);

            PdfCosDictionary charProcs = pdfCosDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                // Glyph procedures are handed over last, after encoding and widths are in place.
                T3Font.DeployAction(charProcs);
            }

            return dynamicFont;
        }
    }
}
