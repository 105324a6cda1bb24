/*
 * Provides widths and metrics for a font whose dictionary lists DescendantFonts. The constructor
 * stores the dictionary and calls Enable, which reads the first descendant font's default width
 * and W array into a code-to-width map and builds PdfFontMetrics from its FontDescriptor.
 * GetCharWidth looks codes up in that map, CloneReference encodes text as a byte string in
 * parentheses, and DisableDevice scales a descriptor metric by the font size.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    internal class SolutionList : PdfFont
    {
        #region Private members
        /// <summary>
        /// Maps each character code to its width as read from the W array; codes not in the map
        /// fall back to nodePosition.
        /// </summary>
        private Dictionary<Int32, Int32> nodeInstance;
        /// <summary>
        /// Default width for codes without an entry: the descendant font's DW, or 1000 when DW is
        /// absent.
        /// </summary>
        private Int32 nodePosition;
        #endregion


        #region Constructors
        internal SolutionList(PdfCosDictionary syncObjectHandle)
        {
            cosFont = syncObjectHandle;
            nodeInstance = new Dictionary<Int32, Int32>();
            // Set before Enable runs, so a font without a usable descendant font keeps 1000.
            nodePosition = 1000;
            Enable();
        }
        #endregion


        #region Private properties
        internal override Double DisableDevice
        {
            get
            {
                Double capHeight = 750D;

                PdfCosDictionary fontDescriptor = null;

                fontDescriptor = (((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary);
                // A value of -1 marks a missing entry: the first key is tried, then a second, and
                // 750 is used if neither gives a non-negative value.
                capHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66312), -1D);
                if (capHeight < 0)
                {
                    capHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66263), -1D);
                    if (capHeight < 0)
                    {
                        capHeight = 750D;
                    }
                }
                // Scales from 1000-unit glyph space to the font size, so Size 12 with a value of
                // 700 gives 8.4.
                return Size * capHeight / 1000;
            }
        }

        internal override Double NavigateLine
        {
            get
            {
                return Size;
            }
        }
        internal override Boolean ExitActivity
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Private methods
        private void Enable()
        {
            PdfCosDictionary fontDescriptor = null;
            PdfCosArray descendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts != null)
            {
                PdfCosDictionary descendentFont = descendantFonts[0] as PdfCosDictionary;
                if (descendentFont != null)
                {
                    nodePosition = descendentFont.ChangeConnection(PdfNames.DW, 1000);
                    PdfCosArray glyphSpacing = descendentFont[PdfNames.W] as PdfCosArray;
                    if (glyphSpacing != null)
                    {
                        Int32 codeFrom;
                        Int32 codeTo;
                        Int32 glyphWidth;
                        Int32 glyphEnd;
                        Int32 glyphStart;
                        Int32 i;
                        Int32 length;
                        PdfCosArray glyphSpacingValues = null;
                        length = glyphSpacing.Length;
                        // The W array mixes two forms, and i advances by 2 or 3 depending on which
                        // form starts at i; a later entry for the same code overwrites an earlier
                        // one.
                        for (i = 0; i < length; )
                        {
                            codeFrom = (Int32)glyphSpacing.GetElementAsNumber(i);
                            glyphSpacingValues = glyphSpacing[i + 1] as PdfCosArray;
                            // In the form "first [w1 w2 ...]", consecutive codes from first get
                            // the listed widths, so 10 [500 600] sets code 10 to 500 and code 11
                            // to 600; these codes are not clamped.
                            if (glyphSpacingValues != null)
                            {
                                glyphEnd = glyphSpacingValues.Length;
                                for (glyphStart = 0; glyphStart < glyphEnd; ++glyphStart)
                                {
                                    glyphWidth = (Int32)glyphSpacingValues.GetElementAsNumber(glyphStart);
                                    nodeInstance[codeFrom + glyphStart] = glyphWidth;
                                }
                                i += 2;
                            }
                            else
                            {
                                // In the form "first last w", every code in the range gets w,
                                // clipped to 0..Char.MaxValue, so 20 22 700 sets codes 20, 21 and
                                // 22 to 700; a range whose last is below first adds nothing.
                                codeTo = (Int32)glyphSpacing.GetElementAsNumber(i + 1);
                                glyphWidth = (Int32)glyphSpacing.GetElementAsNumber(i + 2);
                                Int32 rangeStart = Math.Max(codeFrom, 0);
                                Int32 rangeEnd = Math.Min(codeTo, (Int32)Char.MaxValue);
                                for (glyphStart = rangeStart; glyphStart <= rangeEnd; ++glyphStart)
                                {
                                    nodeInstance[glyphStart] = glyphWidth;
                                }
                                i += 3;
                            }
                        }
                    }
                    fontDescriptor = descendentFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (fontDescriptor != null)
            {
                // The name is read with a default, its first character is dropped, and the rest
                // goes through ComponentTable.DisconnectFile.
                String fontName = ComponentTable.DisconnectFile(fontDescriptor.ViewCommand(ClientSettings.CloneDirectory(66244), ClientSettings.CloneDirectory(131)).Substring(1));
                PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
                if (fontBBox == null)
                {
                    // A missing FontBBox becomes four zeros, so UnregisterSymbol always has an
                    // array to convert.
                    fontBBox = new PdfCosArray(new Double[] { 0, 0, 0, 0 });
                }
                // Each metric falls back to 0 when the descriptor does not supply it.
                Double italicAngle = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66263), 0);
                Double ascent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66278), 0);
                Double descent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66295), 0);
                Double capHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66312), 0);
                Double xHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66333), 0);
                Double stemV = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66350), 0);
                Double stemH = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66363), 0);
                Double averageWidth = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66376), 0);
                Double maxWidth = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66395), 0);
                fontMetrics = new PdfFontMetrics(fontName, italicAngle, ascent, descent, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, fontBBox.UnregisterSymbol());
            }
        }
        #endregion

        #region Overridden methods
        internal override Byte[] CloneReference(MivaFen.Core.Encodings.PdfEncoding syncObjectHandle, String firstNode, Double[] nodeInstance, Boolean handlerID)
        {
            // Allocates two bytes per element of IncreasePackage's result plus one for each
            // parenthesis, so a 3-element result gives 8 bytes.
            Byte[] result = new Byte[IncreasePackage(firstNode).Length * 2 + 2];

            // Writing starts at index 1, leaving index 0 free for the opening parenthesis.
            Int32 length = ViewContext.NavigatePage.DisableDevice(firstNode, result, 1);
            result[0] = (Byte)'(';
            result[result.Length - 1] = (Byte)')';

            return result;
        }

        public override double GetCharWidth(char charCode)
        {
            Int32 node = nodePosition;
            // Codes missing from the map return the default width, for example 1000 when DW is
            // absent.
            if (!nodeInstance.TryGetValue(charCode, out node))
            {
                node = nodePosition;
            }
            return node;
        }
        #endregion
    }
}
