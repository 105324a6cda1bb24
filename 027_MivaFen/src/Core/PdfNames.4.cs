/*
 * Maps PDF name strings to shared PdfCosName instances held in the syncObjectHandle table.
 * DisposeMethod fills the table with the predefined names from TU through Zoom, each key pointing
 * at the static field of the same name. GetMatchingName reads the table back, so a registered name
 * resolves to that single instance, while any other key gets a freshly built one.
 */
using System;

using MivaFen.Core.Cos;

namespace MivaFen.Core
{
	public partial class PdfNames
	{
		#region Public Methods

		/// <summary>
		/// Checks the table first and returns the stored instance when the key is present.
		/// Otherwise it builds a new PdfCosName on every call, so two calls with an unregistered
		/// key such as "Foo" give two distinct objects. Two calls with "Type" give the same static
		/// Type field once DisposeMethod has stored it.
		/// </summary>
		public static PdfCosName GetMatchingName(string inputKey)
		{
			if (syncObjectHandle.ContainsKey(inputKey) == true)
			{
				return syncObjectHandle[inputKey];
			}
			else
			{
				// Unregistered names are not added to the table here, so lookups never grow it and
				// the next call with the same key builds yet another instance.
				return new PdfCosName(inputKey);
			}
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Stores each static name field under its exact spelling, so near-identical keys like
		/// "URI" and "URL", or "Type", "Type0", "Type1" and "Type3", stay separate entries.
		/// </summary>
		private static void DisposeMethod()
		{
			syncObjectHandle["TU"] = TU;
			syncObjectHandle["TwoColumnLeft"] = TwoColumnLeft;
			syncObjectHandle["TwoColumnRight"] = TwoColumnRight;
			syncObjectHandle["TwoPageLeft"] = TwoPageLeft;
			syncObjectHandle["TwoPageRight"] = TwoPageRight;
			syncObjectHandle["Tx"] = Tx;
			syncObjectHandle["Type"] = Type;
			syncObjectHandle["Type0"] = Type0;
			syncObjectHandle["Type1"] = Type1;
			syncObjectHandle["Type3"] = Type3;
			syncObjectHandle["U"] = U;
			syncObjectHandle["U3D"] = U3D;
			syncObjectHandle["U3DPath"] = U3DPath;
			syncObjectHandle["UF"] = UF;
			syncObjectHandle["UHC"] = UHC;
			syncObjectHandle["Underline"] = Underline;
			syncObjectHandle["UR"] = UR;
			syncObjectHandle["UR3"] = UR3;
			syncObjectHandle["URI"] = URI;
			syncObjectHandle["URL"] = URL;
			syncObjectHandle["Usage"] = Usage;
			syncObjectHandle["UseAttachments"] = UseAttachments;
			syncObjectHandle["UseNone"] = UseNone;
			syncObjectHandle["UseOC"] = UseOC;
			syncObjectHandle["UseOutlines"] = UseOutlines;
			syncObjectHandle["User"] = User;
			syncObjectHandle["UserProperties"] = UserProperties;
			syncObjectHandle["UserUnit"] = UserUnit;
			syncObjectHandle["UseThumbs"] = UseThumbs;
			syncObjectHandle["V"] = V;
			syncObjectHandle["V2"] = V2;
			syncObjectHandle["VA"] = VA;
			syncObjectHandle["VAlign"] = VAlign;
			syncObjectHandle["Version"] = Version;
			syncObjectHandle["Vertices"] = Vertices;
			syncObjectHandle["Video"] = Video;
			syncObjectHandle["View"] = View;
			syncObjectHandle["Views"] = Views;
			syncObjectHandle["ViewArea"] = ViewArea;
			syncObjectHandle["ViewClip"] = ViewClip;
			syncObjectHandle["ViewerPreferences"] = ViewerPreferences;
			syncObjectHandle["ViewState"] = ViewState;
			syncObjectHandle["VisiblePages"] = VisiblePages;
			syncObjectHandle["VOffset"] = VOffset;
			syncObjectHandle["W"] = W;
			syncObjectHandle["W2"] = W2;
			syncObjectHandle["Warichu"] = Warichu;
			syncObjectHandle["WC"] = WC;
			syncObjectHandle["Widget"] = Widget;
			syncObjectHandle["Width"] = Width;
			syncObjectHandle["Widths"] = Widths;
			syncObjectHandle["Win"] = Win;
			syncObjectHandle["WinAnsiEncoding"] = WinAnsiEncoding;
			syncObjectHandle["Window"] = Window;
			syncObjectHandle["Windowed"] = Windowed;
			syncObjectHandle["Wipe"] = Wipe;
			syncObjectHandle["WhitePoint"] = WhitePoint;
			syncObjectHandle["WP"] = WP;
			syncObjectHandle["WS"] = WS;
			syncObjectHandle["X"] = X;
			syncObjectHandle["XA"] = XA;
			syncObjectHandle["XD"] = XD;
			syncObjectHandle["XFA"] = XFA;
			syncObjectHandle["XHeight"] = XHeight;
			syncObjectHandle["XML"] = XML;
			syncObjectHandle["XN"] = XN;
			syncObjectHandle["XObject"] = XObject;
			syncObjectHandle["XStep"] = XStep;
			syncObjectHandle["XRef"] = XRef;
			syncObjectHandle["XRefStm"] = XRefStm;
			syncObjectHandle["XYZ"] = XYZ;
			syncObjectHandle["YStep"] = YStep;
			// "ZaDb" and "ZapfDingbats" are two separate keys, each bound to its own field, so
			// each spelling resolves only through its own entry.
			syncObjectHandle["ZaDb"] = ZaDb;
			syncObjectHandle["ZapfDingbats"] = ZapfDingbats;
			syncObjectHandle["Zoom"] = Zoom;
		}

		#endregion Private Methods
	}
}
