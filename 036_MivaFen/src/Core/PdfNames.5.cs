/*
 * Fills the shared lookup table lastFont with predefined PdfCosName objects and resolves names
 * through it. Each entry pairs a key string, produced by ActivatorEditor.ConnectActivity from its
 * own number, with one of the name fields of this partial class. GetMatchingName consults that
 * table first. Callers therefore get the shared predefined object for any key that FindTemplate
 * has stored, and a newly built name for anything else. The table has to be filled before lookups,
 * or every key falls through to a new name.
 */
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Core
{
    /// <summary>
    /// Defines commonly used PDF names.
    /// </summary>
    public partial class PdfNames
    {
        /// <summary>
        /// Adds the entries from TU through Zoom in one pass. Each value is read from a field of
        /// this class at the moment the line runs. Those fields must already hold their name
        /// objects here, otherwise the table stores their default value for that key.
        /// </summary>
        private static void FindTemplate()
        {
            // A lookup only hits when the caller passes exactly the string that ConnectActivity
            // returns for the number on that line, so changing a number here changes which input
            // maps to the name.
            lastFont[ActivatorEditor.ConnectActivity(167627)] = TU;
            lastFont[ActivatorEditor.ConnectActivity(12710)] = TwoColumnLeft;
            lastFont[ActivatorEditor.ConnectActivity(12739)] = TwoColumnRight;
            lastFont[ActivatorEditor.ConnectActivity(12770)] = TwoPageLeft;
            lastFont[ActivatorEditor.ConnectActivity(12795)] = TwoPageRight;
            lastFont[ActivatorEditor.ConnectActivity(25470)] = Tx;
            lastFont[ActivatorEditor.ConnectActivity(24746)] = Type;
            lastFont[ActivatorEditor.ConnectActivity(72074)] = Type0;
            lastFont[ActivatorEditor.ConnectActivity(20129)] = Type1;
            lastFont[ActivatorEditor.ConnectActivity(73341)] = Type3;
            lastFont[ActivatorEditor.ConnectActivity(23542)] = U;
            lastFont[ActivatorEditor.ConnectActivity(491802)] = U3D;
            lastFont[ActivatorEditor.ConnectActivity(491811)] = U3DPath;
            lastFont[ActivatorEditor.ConnectActivity(1120)] = UF;
            lastFont[ActivatorEditor.ConnectActivity(491828)] = UHC;
            lastFont[ActivatorEditor.ConnectActivity(16305)] = Underline;
            lastFont[ActivatorEditor.ConnectActivity(491837)] = UR;
            lastFont[ActivatorEditor.ConnectActivity(491844)] = UR3;
            lastFont[ActivatorEditor.ConnectActivity(171741)] = URI;
            lastFont[ActivatorEditor.ConnectActivity(491853)] = URL;
            lastFont[ActivatorEditor.ConnectActivity(491862)] = Usage;
            lastFont[ActivatorEditor.ConnectActivity(1918)] = UseAttachments;
            lastFont[ActivatorEditor.ConnectActivity(1819)] = UseNone;
            lastFont[ActivatorEditor.ConnectActivity(1905)] = UseOC;
            lastFont[ActivatorEditor.ConnectActivity(1836)] = UseOutlines;
            lastFont[ActivatorEditor.ConnectActivity(491875)] = User;
            lastFont[ActivatorEditor.ConnectActivity(491886)] = UserProperties;
            lastFont[ActivatorEditor.ConnectActivity(491917)] = UserUnit;
            lastFont[ActivatorEditor.ConnectActivity(1861)] = UseThumbs;
            lastFont[ActivatorEditor.ConnectActivity(25046)] = V;
            lastFont[ActivatorEditor.ConnectActivity(491936)] = V2;
            lastFont[ActivatorEditor.ConnectActivity(491943)] = VA;
            lastFont[ActivatorEditor.ConnectActivity(491950)] = VAlign;
            lastFont[ActivatorEditor.ConnectActivity(24497)] = Version;
            lastFont[ActivatorEditor.ConnectActivity(491965)] = Vertices;
            lastFont[ActivatorEditor.ConnectActivity(491984)] = Video;
            lastFont[ActivatorEditor.ConnectActivity(24777)] = View;
            lastFont[ActivatorEditor.ConnectActivity(491997)] = Views;
            lastFont[ActivatorEditor.ConnectActivity(492010)] = ViewArea;
            lastFont[ActivatorEditor.ConnectActivity(492029)] = ViewClip;
            lastFont[ActivatorEditor.ConnectActivity(492048)] = ViewerPreferences;
            lastFont[ActivatorEditor.ConnectActivity(88832)] = ViewState;
            lastFont[ActivatorEditor.ConnectActivity(492085)] = VisiblePages;
            lastFont[ActivatorEditor.ConnectActivity(492112)] = VOffset;
            lastFont[ActivatorEditor.ConnectActivity(13692)] = W;
            lastFont[ActivatorEditor.ConnectActivity(492129)] = W2;
            lastFont[ActivatorEditor.ConnectActivity(492136)] = Warichu;
            lastFont[ActivatorEditor.ConnectActivity(492153)] = WC;
            lastFont[ActivatorEditor.ConnectActivity(13321)] = Widget;
            lastFont[ActivatorEditor.ConnectActivity(26264)] = Width;
            lastFont[ActivatorEditor.ConnectActivity(492160)] = Widths;
            lastFont[ActivatorEditor.ConnectActivity(492175)] = Win;
            lastFont[ActivatorEditor.ConnectActivity(73458)] = WinAnsiEncoding;
            lastFont[ActivatorEditor.ConnectActivity(492184)] = Window;
            lastFont[ActivatorEditor.ConnectActivity(492199)] = Windowed;
            lastFont[ActivatorEditor.ConnectActivity(492218)] = Wipe;
            lastFont[ActivatorEditor.ConnectActivity(492229)] = WhitePoint;
            lastFont[ActivatorEditor.ConnectActivity(492252)] = WP;
            lastFont[ActivatorEditor.ConnectActivity(492259)] = WS;
            lastFont[ActivatorEditor.ConnectActivity(492266)] = X;
            lastFont[ActivatorEditor.ConnectActivity(492271)] = XA;
            lastFont[ActivatorEditor.ConnectActivity(492278)] = XD;
            lastFont[ActivatorEditor.ConnectActivity(492285)] = XFA;
            lastFont[ActivatorEditor.ConnectActivity(69528)] = XHeight;
            lastFont[ActivatorEditor.ConnectActivity(492294)] = XML;
            lastFont[ActivatorEditor.ConnectActivity(492303)] = XN;
            lastFont[ActivatorEditor.ConnectActivity(26380)] = XObject;
            lastFont[ActivatorEditor.ConnectActivity(76532)] = XStep;
            lastFont[ActivatorEditor.ConnectActivity(483376)] = XRef;
            lastFont[ActivatorEditor.ConnectActivity(483298)] = XRefStm;
            lastFont[ActivatorEditor.ConnectActivity(171269)] = XYZ;
            lastFont[ActivatorEditor.ConnectActivity(76545)] = YStep;
            lastFont[ActivatorEditor.ConnectActivity(492310)] = ZaDb;
            lastFont[ActivatorEditor.ConnectActivity(73314)] = ZapfDingbats;
            lastFont[ActivatorEditor.ConnectActivity(492321)] = Zoom;
        }

        /// <summary>
        /// Gets a matching name from predefined PDF names.
        /// </summary>
        /// <param name="inputKey">The string for which to find a matching name.</param>
        /// <returns>A matching name from predefined list or a new name if no match is found.</returns>
        public static PdfCosName GetMatchingName(string inputKey)
        {
            // The key is tested and then read in a second lookup. A hit therefore costs two
            // searches of the table.
            if (lastFont.ContainsKey(inputKey))
            {
                // Every caller asking for the same key gets the same shared instance, so callers
                // share one object per predefined name.
                return lastFont[inputKey];
            }

            // A miss is not stored in lastFont. Each call with the same unknown key builds a
            // separate PdfCosName, and the table keeps only the predefined entries.
            return new PdfCosName(inputKey);
        }

    }
}
