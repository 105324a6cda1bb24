/*
 * Fills the shared handlerHeader table, which maps name strings to PdfCosName instances, and
 * answers lookups against it. CheckBuilder stores one entry per name. Each key is the string
 * MemoryInfo.BatchBuildMethod returns for the given number, and each value is a PdfCosName member
 * of PdfNames. GetMatchingName returns the stored instance when it finds the key and otherwise
 * builds a fresh PdfCosName from the input. Because the table is shared, entries set here are seen
 * by every later lookup, and a lookup for one of these keys made before CheckBuilder has run gets
 * a new PdfCosName instead.
 */
using System;
using MivaFen.Core.Cos;
using System.Collections.Concurrent;
using MivaFen.Core.Xcontent;
using MivaFen.Core.Text;
using MivaFen.Wpf;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents predefined names used by the PDF specification.
    /// </summary>
    public partial class PdfNames
    {
        /// <summary>
        /// Builds the table of names.
        /// </summary>
        private static void CheckBuilder()
        {
            #region New HandlerHeader

            // Each key is computed by calling MemoryInfo.BatchBuildMethod at the moment
            // CheckBuilder runs, so calling it again recomputes the keys and stores the values
            // again. If two numbers produced the same string, the later line would decide which
            // PdfCosName that key returns.
            handlerHeader[MemoryInfo.BatchBuildMethod(134997)] = TU;
            handlerHeader[MemoryInfo.BatchBuildMethod(12710)] = TwoColumnLeft;
            handlerHeader[MemoryInfo.BatchBuildMethod(12739)] = TwoColumnRight;
            handlerHeader[MemoryInfo.BatchBuildMethod(12770)] = TwoPageLeft;
            handlerHeader[MemoryInfo.BatchBuildMethod(12795)] = TwoPageRight;
            handlerHeader[MemoryInfo.BatchBuildMethod(24006)] = Tx;
            handlerHeader[MemoryInfo.BatchBuildMethod(23810)] = Type;
            handlerHeader[MemoryInfo.BatchBuildMethod(71772)] = Type0;
            handlerHeader[MemoryInfo.BatchBuildMethod(20129)] = Type1;
            handlerHeader[MemoryInfo.BatchBuildMethod(72673)] = Type3;
            handlerHeader[MemoryInfo.BatchBuildMethod(23542)] = U;
            handlerHeader[MemoryInfo.BatchBuildMethod(458893)] = U3D;
            handlerHeader[MemoryInfo.BatchBuildMethod(458902)] = U3DPath;
            handlerHeader[MemoryInfo.BatchBuildMethod(527)] = UF;
            handlerHeader[MemoryInfo.BatchBuildMethod(458919)] = UHC;
            handlerHeader[MemoryInfo.BatchBuildMethod(16305)] = Underline;
            handlerHeader[MemoryInfo.BatchBuildMethod(458928)] = UR;
            handlerHeader[MemoryInfo.BatchBuildMethod(458935)] = UR3;
            handlerHeader[MemoryInfo.BatchBuildMethod(458944)] = URI;
            handlerHeader[MemoryInfo.BatchBuildMethod(458953)] = URL;
            handlerHeader[MemoryInfo.BatchBuildMethod(458962)] = Usage;
            handlerHeader[MemoryInfo.BatchBuildMethod(1918)] = UseAttachments;
            handlerHeader[MemoryInfo.BatchBuildMethod(1819)] = UseNone;
            handlerHeader[MemoryInfo.BatchBuildMethod(1905)] = UseOC;
            handlerHeader[MemoryInfo.BatchBuildMethod(1836)] = UseOutlines;
            handlerHeader[MemoryInfo.BatchBuildMethod(458975)] = User;
            handlerHeader[MemoryInfo.BatchBuildMethod(458986)] = UserProperties;
            handlerHeader[MemoryInfo.BatchBuildMethod(459017)] = UserUnit;
            handlerHeader[MemoryInfo.BatchBuildMethod(1861)] = UseThumbs;
            handlerHeader[MemoryInfo.BatchBuildMethod(25895)] = V;
            handlerHeader[MemoryInfo.BatchBuildMethod(459036)] = V2;
            handlerHeader[MemoryInfo.BatchBuildMethod(459043)] = VA;
            handlerHeader[MemoryInfo.BatchBuildMethod(459050)] = VAlign;
            handlerHeader[MemoryInfo.BatchBuildMethod(25740)] = Version;
            handlerHeader[MemoryInfo.BatchBuildMethod(459065)] = Vertices;
            handlerHeader[MemoryInfo.BatchBuildMethod(459084)] = Video;
            handlerHeader[MemoryInfo.BatchBuildMethod(26051)] = View;
            handlerHeader[MemoryInfo.BatchBuildMethod(459097)] = Views;
            handlerHeader[MemoryInfo.BatchBuildMethod(459110)] = ViewArea;
            handlerHeader[MemoryInfo.BatchBuildMethod(459129)] = ViewClip;
            handlerHeader[MemoryInfo.BatchBuildMethod(459148)] = ViewerPreferences;
            handlerHeader[MemoryInfo.BatchBuildMethod(88163)] = ViewState;
            handlerHeader[MemoryInfo.BatchBuildMethod(459185)] = VisiblePages;
            handlerHeader[MemoryInfo.BatchBuildMethod(459212)] = VOffset;
            handlerHeader[MemoryInfo.BatchBuildMethod(13692)] = W;
            handlerHeader[MemoryInfo.BatchBuildMethod(459229)] = W2;
            handlerHeader[MemoryInfo.BatchBuildMethod(459236)] = Warichu;
            handlerHeader[MemoryInfo.BatchBuildMethod(459253)] = WC;
            handlerHeader[MemoryInfo.BatchBuildMethod(13321)] = Widget;
            handlerHeader[MemoryInfo.BatchBuildMethod(24812)] = Width;
            handlerHeader[MemoryInfo.BatchBuildMethod(459260)] = Widths;
            handlerHeader[MemoryInfo.BatchBuildMethod(459275)] = Win;
            handlerHeader[MemoryInfo.BatchBuildMethod(72811)] = WinAnsiEncoding;
            handlerHeader[MemoryInfo.BatchBuildMethod(459284)] = Window;
            handlerHeader[MemoryInfo.BatchBuildMethod(459299)] = Windowed;
            handlerHeader[MemoryInfo.BatchBuildMethod(459318)] = Wipe;
            handlerHeader[MemoryInfo.BatchBuildMethod(459329)] = WhitePoint;
            handlerHeader[MemoryInfo.BatchBuildMethod(459352)] = WP;
            handlerHeader[MemoryInfo.BatchBuildMethod(459359)] = WS;
            handlerHeader[MemoryInfo.BatchBuildMethod(459366)] = X;
            handlerHeader[MemoryInfo.BatchBuildMethod(459371)] = XA;
            handlerHeader[MemoryInfo.BatchBuildMethod(459378)] = XD;
            handlerHeader[MemoryInfo.BatchBuildMethod(459385)] = XFA;
            handlerHeader[MemoryInfo.BatchBuildMethod(69312)] = XHeight;
            handlerHeader[MemoryInfo.BatchBuildMethod(459394)] = XML;
            handlerHeader[MemoryInfo.BatchBuildMethod(459403)] = XN;
            handlerHeader[MemoryInfo.BatchBuildMethod(24928)] = XObject;
            handlerHeader[MemoryInfo.BatchBuildMethod(76331)] = XStep;
            handlerHeader[MemoryInfo.BatchBuildMethod(450131)] = XRef;
            handlerHeader[MemoryInfo.BatchBuildMethod(450053)] = XRefStm;
            handlerHeader[MemoryInfo.BatchBuildMethod(449331)] = XYZ;
            handlerHeader[MemoryInfo.BatchBuildMethod(76344)] = YStep;
            handlerHeader[MemoryInfo.BatchBuildMethod(459410)] = ZaDb;
            handlerHeader[MemoryInfo.BatchBuildMethod(73217)] = ZapfDingbats;
            handlerHeader[MemoryInfo.BatchBuildMethod(459421)] = Zoom;
            #endregion
        }

        /// <summary>
        /// Gets the PDF matching cos name.
        /// </summary>
        /// <param name="inputKey">The input string.</param>
        /// <returns>The PDF matching cos name.</returns>
        public static PdfCosName GetMatchingName(string inputKey)
        {
            // The key is looked up twice, once by ContainsKey and once by the indexer, and a hit
            // returns the table's own stored instance. A name that differs from a stored key in
            // any character counts as unknown.
            if (handlerHeader.ContainsKey(inputKey))
            {
                return handlerHeader[inputKey];
            }
            else
            {
                // An unknown key gets a new PdfCosName on every call and is not added to the
                // table. Two lookups of the same unknown string therefore return two separate
                // objects, whereas a known key returns the one stored object each time.
                return new PdfCosName(inputKey);
            }
        }
    }
}
