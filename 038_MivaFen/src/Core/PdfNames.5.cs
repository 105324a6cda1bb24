/*
 * Maps lookup strings to the shared PdfCosName instances that PdfNames exposes as static members,
 * and resolves any string to a name object. ConnectActivity fills the shared addressInstance
 * table, using keys produced by FileCollection.DetachQueue from numeric arguments. GetMatchingName
 * reads that same table. A key that is found gives back the one shared instance, and any other
 * string gives a newly built PdfCosName. GetMatchingName can only return a shared instance for
 * keys that ConnectActivity has already entered, so the table has to be filled before lookups rely
 * on it.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;


namespace MivaFen.Core
{
    public partial class PdfNames
    {
        /// <summary>
        /// Adds one table entry per statement. Each key comes from FileCollection.DetachQueue and
        /// each value is an existing static PdfCosName member of this class. Because the values are
        /// those same static objects, a later lookup hands back the identical instance rather than
        /// a copy with the same text. Adding a name here means adding one more line of the same
        /// form, with the key that DetachQueue yields for it.
        /// </summary>
        private static void ConnectActivity()
        {
            // Every line writes through the indexer rather than an add method. So the table ends
            // up holding whatever value was assigned last for a given key string.
            addressInstance[FileCollection.DetachQueue(134723)] = TU;
            addressInstance[FileCollection.DetachQueue(14481)] = TwoColumnLeft;
            addressInstance[FileCollection.DetachQueue(14510)] = TwoColumnRight;
            addressInstance[FileCollection.DetachQueue(14541)] = TwoPageLeft;
            addressInstance[FileCollection.DetachQueue(14566)] = TwoPageRight;
            addressInstance[FileCollection.DetachQueue(24659)] = Tx;
            addressInstance[FileCollection.DetachQueue(24463)] = Type;
            addressInstance[FileCollection.DetachQueue(78352)] = Type0;
            addressInstance[FileCollection.DetachQueue(20797)] = Type1;
            addressInstance[FileCollection.DetachQueue(70304)] = Type3;
            addressInstance[FileCollection.DetachQueue(24195)] = U;
            addressInstance[FileCollection.DetachQueue(457622)] = U3D;
            addressInstance[FileCollection.DetachQueue(457631)] = U3DPath;
            addressInstance[FileCollection.DetachQueue(456)] = UF;
            addressInstance[FileCollection.DetachQueue(457648)] = UHC;
            addressInstance[FileCollection.DetachQueue(16973)] = Underline;
            addressInstance[FileCollection.DetachQueue(457657)] = UR;
            addressInstance[FileCollection.DetachQueue(457664)] = UR3;
            addressInstance[FileCollection.DetachQueue(457673)] = URI;
            addressInstance[FileCollection.DetachQueue(457682)] = URL;
            addressInstance[FileCollection.DetachQueue(457691)] = Usage;
            addressInstance[FileCollection.DetachQueue(1752)] = UseAttachments;
            addressInstance[FileCollection.DetachQueue(1653)] = UseNone;
            addressInstance[FileCollection.DetachQueue(1739)] = UseOC;
            addressInstance[FileCollection.DetachQueue(1670)] = UseOutlines;
            addressInstance[FileCollection.DetachQueue(457704)] = User;
            addressInstance[FileCollection.DetachQueue(457715)] = UserProperties;
            addressInstance[FileCollection.DetachQueue(457746)] = UserUnit;
            addressInstance[FileCollection.DetachQueue(1695)] = UseThumbs;
            addressInstance[FileCollection.DetachQueue(26683)] = V;
            addressInstance[FileCollection.DetachQueue(457765)] = V2;
            addressInstance[FileCollection.DetachQueue(457772)] = VA;
            addressInstance[FileCollection.DetachQueue(457779)] = VAlign;
            addressInstance[FileCollection.DetachQueue(26382)] = Version;
            addressInstance[FileCollection.DetachQueue(457794)] = Vertices;
            addressInstance[FileCollection.DetachQueue(457813)] = Video;
            addressInstance[FileCollection.DetachQueue(26419)] = View;
            addressInstance[FileCollection.DetachQueue(457826)] = Views;
            addressInstance[FileCollection.DetachQueue(457839)] = ViewArea;
            addressInstance[FileCollection.DetachQueue(457858)] = ViewClip;
            addressInstance[FileCollection.DetachQueue(457877)] = ViewerPreferences;
            addressInstance[FileCollection.DetachQueue(88716)] = ViewState;
            addressInstance[FileCollection.DetachQueue(457914)] = VisiblePages;
            addressInstance[FileCollection.DetachQueue(457941)] = VOffset;
            addressInstance[FileCollection.DetachQueue(13143)] = W;
            addressInstance[FileCollection.DetachQueue(457958)] = W2;
            addressInstance[FileCollection.DetachQueue(457965)] = Warichu;
            addressInstance[FileCollection.DetachQueue(457982)] = WC;
            addressInstance[FileCollection.DetachQueue(12772)] = Widget;
            addressInstance[FileCollection.DetachQueue(25679)] = Width;
            addressInstance[FileCollection.DetachQueue(457989)] = Widths;
            addressInstance[FileCollection.DetachQueue(458004)] = Win;
            addressInstance[FileCollection.DetachQueue(70421)] = WinAnsiEncoding;
            addressInstance[FileCollection.DetachQueue(458013)] = Window;
            addressInstance[FileCollection.DetachQueue(458028)] = Windowed;
            addressInstance[FileCollection.DetachQueue(458047)] = Wipe;
            addressInstance[FileCollection.DetachQueue(458058)] = WhitePoint;
            addressInstance[FileCollection.DetachQueue(458081)] = WP;
            addressInstance[FileCollection.DetachQueue(458088)] = WS;
            addressInstance[FileCollection.DetachQueue(458095)] = X;
            addressInstance[FileCollection.DetachQueue(458100)] = XA;
            addressInstance[FileCollection.DetachQueue(458107)] = XD;
            addressInstance[FileCollection.DetachQueue(458114)] = XFA;
            addressInstance[FileCollection.DetachQueue(66464)] = XHeight;
            addressInstance[FileCollection.DetachQueue(458123)] = XML;
            addressInstance[FileCollection.DetachQueue(458132)] = XN;
            addressInstance[FileCollection.DetachQueue(25542)] = XObject;
            addressInstance[FileCollection.DetachQueue(72273)] = XStep;
            addressInstance[FileCollection.DetachQueue(458139)] = XRef;
            addressInstance[FileCollection.DetachQueue(458150)] = XRefStm;
            addressInstance[FileCollection.DetachQueue(449095)] = XYZ;
            addressInstance[FileCollection.DetachQueue(72286)] = YStep;
            addressInstance[FileCollection.DetachQueue(458167)] = ZaDb;
            addressInstance[FileCollection.DetachQueue(70827)] = ZapfDingbats;
            addressInstance[FileCollection.DetachQueue(458178)] = Zoom;

        }

        /// <summary>
        /// Returns the shared PdfCosName for a known key, or a new PdfCosName built from inputKey
        /// otherwise. Callers therefore get the same object on every call for a known name, but a
        /// different object on each call for an unknown one. Any code comparing names by reference
        /// only works for names that are in the table.
        /// </summary>
        public static PdfCosName GetMatchingName(string inputKey)
        {
            // Checks the key before reading it, so a missing key falls through to the construction
            // below instead of reaching the indexer. A hit costs two lookups, one here and one on
            // the next line.
            if (addressInstance.ContainsKey(inputKey))
            {
                return addressInstance[inputKey];
            }
            // The new instance is not stored in addressInstance. Repeating the same unknown key
            // builds a fresh object each time and leaves the table unchanged.
            return new PdfCosName(inputKey);
        }
    }
}
