/*
 * Keeps lookup state for a font whose glyphs are addressed by integer code. ClearPackage fills a
 * map from code to decoded content stream taken from a font dictionary. SelectForm later returns
 * the stream for a code, or null, so ClearPackage must run first. The matrix and the four-number
 * array are plain settable state.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    class AssemblyOptions : QueueSettings
    {
        Dictionary<int, PdfStream> KnownStacks;
        PdfMatrix LocalMeta;
        double[] KeywordsList;
        OtfEncodingRecordTable[] LastOrder;

        internal AssemblyOptions()
        {
            handlerEnabled = TeltanexLoader.firstFont;
            LocalMeta = new PdfMatrix();
            // Starts as 0, 0, 1, 1 until CleanDialog is assigned.
            KeywordsList = new double[] { 0, 0, 1, 1 };
            KnownStacks = new Dictionary<int, PdfStream>();
            LastOrder = new OtfEncodingRecordTable[1];
        }

        internal Graphics.PdfMatrix ExtractActivator { get { return LocalMeta; } set { LocalMeta = value; } }
        internal double[] CleanDialog { get { return KeywordsList; } set { KeywordsList = value; } }
        internal override OtfEncodingRecordTable[] GeneratePackage
        {
            get { return LastOrder; }
        }

        internal PdfStream SelectForm(int cHLTVSpecialCharID)
        {
            PdfStream retval = null;

            if (KnownStacks.ContainsKey(cHLTVSpecialCharID))
                retval = KnownStacks[cHLTVSpecialCharID];

            return retval;
        }

        internal override int PublishStub(int code)
        {
            // Only 0xF000 is remapped, to 0; every other code is returned unchanged.
            if (code == 0xF000)
                code = 0;
            return code;
        }

        protected override GlyphDefinition GenerateMethod(int code, double size)
        {
            return null;
        }

        internal override int CleanComponent(string name)
        {
            return -1;
        }

        internal void ClearPackage(PdfCosDictionary fontDictionary)
        {
            // Position i in addressMap is the key. Null names are skipped, and a missing or
            // non-stream entry leaves any earlier value for that key in place.
            for (int i = 0; i < addressMap.Length; i++)
            {
                if (addressMap[i] != null)
                {
                    PdfCosStream cosStream = fontDictionary[SymbolScope.ResolveFile(1) + addressMap[i]] as PdfCosStream;
                    if (cosStream != null)
                        KnownStacks[i] = cosStream.DecodedStream;
                }
            }
        }
    }
}
