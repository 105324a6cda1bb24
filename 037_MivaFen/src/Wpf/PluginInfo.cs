/*
 * Wraps a composite PDF font dictionary, one whose glyphs come from a DescendantFonts array, as a
 * PdfFont. The constructor reads the first descendant's default width (DW) and width array (W)
 * into a code-to-width map, and builds PdfFontMetrics from its font descriptor. GetCharWidth then
 * answers from that map. ConnectFile reads the descriptor again on every call and scales one of
 * its values by the font size. ReduceControl encodes text as a byte string wrapped in parentheses.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    //ReSharper disable once InconsistentNaming
    internal class PluginInfo : PdfFont
    {
        /// <summary>
        /// Holds the width for each character code listed in W. Codes not listed fall back to
        /// reasonAvailable.
        /// </summary>
        private Dictionary<int, int> wrapperCount;

        /// <summary>
        /// The default width: the DW entry, or 1000 when DW or the descendant dictionary is absent.
        /// </summary>
        private int reasonAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref = "PluginInfo" /> class.
        /// </summary>
        /// <param name = "generator">The COS dictionary.</param>
        internal PluginInfo(PdfCosDictionary generator)
        {
            cosFont = generator;

            wrapperCount = new Dictionary<int, int>();
            reasonAvailable = 1000;

            // cosFont is assigned first because ListBitmap reads the dictionary through CosFont.
            ListBitmap();
        }

        internal override double ConnectFile
        {
            get
            {
                // Unlike ListBitmap, this getter casts without null checks, so a font without
                // DescendantFonts or a descriptor throws here. A negative read (the -1 default)
                // falls back to the second key and then to 750. The result is that value per 1000
                // units of size, so Size 12 and 800 give 9.6.
                double delegateType = 750.0;
                PdfCosDictionary authors = null;
                authors = ((PdfCosArray)CosFont[PdfNames.DescendantFonts])[0] as PdfCosDictionary;

                authors = authors[PdfNames.FontDescriptor] as PdfCosDictionary;

                delegateType = authors.CopyAssembly(ReferenceConverter.ShowStub(69291), -1.0);
                if (delegateType < 0.0)
                {
                    delegateType = authors.CopyAssembly(ReferenceConverter.ShowStub(69242), -1.0);
                    if (delegateType < 0.0)
                    {
                        delegateType = 750;
                    }
                }

                return (Size * delegateType) / 1000.0;
            }
        }

        internal override double HideWindow
        {
            get
            {
                return Size;
            }
        }

        internal override bool NavigateBuilder
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only the first descendant is read. Any missing level (no array, no dictionary, no W, no
        /// descriptor) leaves the defaults in place and fontMetrics unset.
        /// </summary>
        private void ListBitmap()
        {
            PdfCosDictionary enabled = null;
            PdfCosArray isCore = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (isCore != null)
            {
                PdfCosDictionary dateTime = isCore[0] as PdfCosDictionary;
                if (dateTime != null)
                {
                    // get default width
                    reasonAvailable = dateTime.PrintAddin(PdfNames.DW, 1000);

                    PdfCosArray hostname = dateTime[PdfNames.W] as PdfCosArray;
                    if (hostname != null)
                    {
                        PdfCosArray uid = null;
                        int actionToolbox = hostname.Length;
                        int myMethod = 0;
                        // W holds entries in two forms, as in the PDF format. One is a start code
                        // followed by an array of widths for consecutive codes. The other is a
                        // first code, a last code and one width for the whole range. Example: [10
                        // [500 600] 20 22 300] maps 10 to 500, 11 to 600, and 20, 21 and 22 to
                        // 300. A later entry overwrites an earlier one for the same code.
                        while (myMethod < actionToolbox)
                        {
                            int tokenPane = (int)hostname.GetElementAsNumber(myMethod);
                            uid = hostname[myMethod + 1] as PdfCosArray;
                            if (uid != null)
                            {
                                int toggleAttachment = uid.Length;
                                int removeOutline = 0;
                                for (; removeOutline < toggleAttachment; removeOutline++)
                                {
                                    int cancelResolve = (int)uid.GetElementAsNumber(removeOutline);
                                    wrapperCount[tokenPane + removeOutline] = cancelResolve;
                                }

                                myMethod += 2;
                            }
                            else
                            {
                                int isDelay = (int)hostname.GetElementAsNumber(myMethod + 1);
                                int cancelResolve = (int)hostname.GetElementAsNumber(myMethod + 2);

                                // widths are looked up by char code, so only that range is stored
                                int removeOutline = Math.Max(tokenPane, 0);
                                int lastCode = Math.Min(isDelay, (int)char.MaxValue);
                                for (; removeOutline <= lastCode; removeOutline++)
                                {
                                    wrapperCount[removeOutline] = cancelResolve;
                                }

                                myMethod += 3;
                            }
                        }
                    }

                    enabled = dateTime[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (enabled != null)
            {
                // The name read from the descriptor, with the second argument as its fallback, has
                // its first character removed before it is passed to
                // TemplateHelper.RegisterSymbol.
                string generateName = TemplateHelper.RegisterSymbol(enabled.Change(ReferenceConverter.ShowStub(69223), ReferenceConverter.ShowStub(202)).Substring(1));
                PdfCosArray startPrivilege = enabled[PdfNames.FontBBox] as PdfCosArray;
                if (startPrivilege == null)
                {
                    // A missing FontBBox is replaced by a zero box, so PdfFontMetrics always
                    // receives four numbers.
                    startPrivilege = new PdfCosArray(new double[] { 0, 0, 0, 0 });
                }

                // Each metric defaults to 0 when its key is absent.
                double clearCache = enabled.CopyAssembly(ReferenceConverter.ShowStub(69242), 0.0);
                double resolveToken = enabled.CopyAssembly(ReferenceConverter.ShowStub(69257), 0.0);
                double copyNode = enabled.CopyAssembly(ReferenceConverter.ShowStub(69274), 0.0);
                double synchronizeImage = enabled.CopyAssembly(ReferenceConverter.ShowStub(69291), 0.0);
                double generatingNotation = enabled.CopyAssembly(ReferenceConverter.ShowStub(69312), 0.0);
                double connectDevice = enabled.CopyAssembly(ReferenceConverter.ShowStub(69329), 0.0);
                double detachAction = enabled.CopyAssembly(ReferenceConverter.ShowStub(69342), 0.0);
                double localizeAction = enabled.CopyAssembly(ReferenceConverter.ShowStub(69355), 0.0);
                double unregisterPropertyObject = enabled.CopyAssembly(ReferenceConverter.ShowStub(69374), 0.0);
                fontMetrics = new PdfFontMetrics(generateName,
                                                 clearCache, resolveToken, copyNode, synchronizeImage,
                                                 generatingNotation, connectDevice, detachAction, localizeAction,
                                                 unregisterPropertyObject, startPrivilege.SelectNetwork());
            }
        }

        internal override byte[] ReduceControl(PdfEncoding generator, string currentManager, double[] parentAddress, bool syncObjectLength)
        {
            // The buffer holds two bytes per element of DisableGroup(currentManager), plus one
            // byte at each end. The encoder fills it from index 1, and the two ends are then set
            // to the delimiters. Example: three elements give an 8-byte buffer with content in
            // bytes 1 to 6.
            byte[] converterType = new byte[DisableGroup(currentManager).Length * 2 + 2];
            int childName = DeviceType.RebuildActivity.ConnectFile(currentManager, converterType, 1);

            converterType[0] = 0x28; // '('
            converterType[converterType.Length - 1] = 0x29; // ')'

            return converterType;
        }

        /// <summary>
        /// Returns the width of the char
        /// </summary>
        /// <param name="charCode">The code of char</param>
        /// <returns>Char width</returns>
        public override double GetCharWidth(char charCode)
        {
            // The character code is used directly as the map key. A code without an entry returns
            // the default width, for example 1000 when DW is absent.
            int keywordsHandle = reasonAvailable;
            if (!wrapperCount.TryGetValue(charCode, out keywordsHandle))
            {
                keywordsHandle = reasonAvailable;
            }

            return keywordsHandle;
        }
    }
}
