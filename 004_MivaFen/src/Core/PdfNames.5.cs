/*
 * Maps PDF name strings to shared PdfCosName instances through the static versionCache, so lookups
 * can reuse one object per known name. RebuildToolbar stores the names from TU through Zoom, one
 * entry per key, each key spelled exactly as the member it holds. GetMatchingName reads that same
 * cache and falls back to building a fresh name for any key not stored there.
 */
using System;
using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Core
{
	/// <summary>
	/// Provides static PDF names cache.
	/// </summary>
	public partial class PdfNames
	{
		/// <summary>
		/// Fills versionCache by indexer assignment with this part of the name list; a key missing
		/// here cannot be served from the cache by GetMatchingName.
		/// </summary>
		private static void RebuildToolbar()
		{
			versionCache["TU"] = TU;
			versionCache["TwoColumnLeft"] = TwoColumnLeft;
			versionCache["TwoColumnRight"] = TwoColumnRight;
			versionCache["TwoPageLeft"] = TwoPageLeft;
			versionCache["TwoPageRight"] = TwoPageRight;
			versionCache["Tx"] = Tx;
			versionCache["Type"] = Type;
			versionCache["Type0"] = Type0;
			versionCache["Type1"] = Type1;
			versionCache["Type3"] = Type3;
			versionCache["U"] = U;
			versionCache["U3D"] = U3D;
			versionCache["U3DPath"] = U3DPath;
			versionCache["UF"] = UF;
			versionCache["UHC"] = UHC;
			versionCache["Underline"] = Underline;
			versionCache["UR"] = UR;
			versionCache["UR3"] = UR3;
			versionCache["URI"] = URI;
			versionCache["URL"] = URL;
			versionCache["Usage"] = Usage;
			versionCache["UseAttachments"] = UseAttachments;
			versionCache["UseNone"] = UseNone;
			versionCache["UseOC"] = UseOC;
			versionCache["UseOutlines"] = UseOutlines;
			versionCache["User"] = User;
			versionCache["UserProperties"] = UserProperties;
			versionCache["UserUnit"] = UserUnit;
			versionCache["UseThumbs"] = UseThumbs;
			versionCache["V"] = V;
			versionCache["V2"] = V2;
			versionCache["VA"] = VA;
			versionCache["VAlign"] = VAlign;
			versionCache["Version"] = Version;
			versionCache["Vertices"] = Vertices;
			versionCache["Video"] = Video;
			versionCache["View"] = View;
			versionCache["Views"] = Views;
			versionCache["ViewArea"] = ViewArea;
			versionCache["ViewClip"] = ViewClip;
			versionCache["ViewerPreferences"] = ViewerPreferences;
			versionCache["ViewState"] = ViewState;
			versionCache["VisiblePages"] = VisiblePages;
			versionCache["VOffset"] = VOffset;
			versionCache["W"] = W;
			versionCache["W2"] = W2;
			versionCache["Warichu"] = Warichu;
			versionCache["WC"] = WC;
			versionCache["Widget"] = Widget;
			versionCache["Width"] = Width;
			versionCache["Widths"] = Widths;
			versionCache["Win"] = Win;
			versionCache["WinAnsiEncoding"] = WinAnsiEncoding;
			versionCache["Window"] = Window;
			versionCache["Windowed"] = Windowed;
			versionCache["Wipe"] = Wipe;
			versionCache["WhitePoint"] = WhitePoint;
			versionCache["WP"] = WP;
			versionCache["WS"] = WS;
			versionCache["X"] = X;
			versionCache["XA"] = XA;
			versionCache["XD"] = XD;
			versionCache["XFA"] = XFA;
			versionCache["XHeight"] = XHeight;
			versionCache["XML"] = XML;
			versionCache["XN"] = XN;
			versionCache["XObject"] = XObject;
			versionCache["XStep"] = XStep;
			versionCache["XRef"] = XRef;
			versionCache["XRefStm"] = XRefStm;
			versionCache["XYZ"] = XYZ;
			versionCache["YStep"] = YStep;
			versionCache["ZaDb"] = ZaDb;
			versionCache["ZapfDingbats"] = ZapfDingbats;
			versionCache["Zoom"] = Zoom;
		}

		/// <summary>
		/// Returns name with specified value.
		/// </summary>
		/// <param name="inputKey">The name value.</param>
		/// <returns>The cached name, or a new name when none is cached.</returns>
		public static PdfCosName GetMatchingName(string inputKey)
		{
			// Returns the stored instance on a hit, so two calls with "Widget" give the same
			// object set above. On a miss the new PdfCosName is not added to the cache, so two
			// calls with an unstored key such as "Foo" give two distinct objects.
			if (versionCache.ContainsKey(inputKey))
				return versionCache[inputKey];
			else
				return new PdfCosName(inputKey);
		}
	}
}
