/*
 * Holds the metrics of one font read from an AFM file. ConditionHelper.BatchBuildLine creates an
 * instance, overwrites whichever header values the file names, fills Widths from the metric lines,
 * and then sets SpaceWidth, MaxWidth, FirstChar and LastChar from those widths. Values the file
 * never mentions keep the constructor defaults. Flags is recomputed on every read, so it follows
 * later changes.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS {
	internal class AssistantSerializer {

		#region data

		string fontName;
		string fullName;
		string familyName;
		string weight;
		double italicAngle;
		bool isFixedPitch;
		string characterSet;
		double[] fontBBox;

		double underlinePosition;
		double underlineThickness;
		double capHeight;
		double xHeight;
		double ascender;
		double descender;
		double stdHW;
		double stdVW;
		/// <summary>
		/// Maps a character code to its advance width. Only a getter exists, so callers add entries
		/// to this one dictionary in place, and a repeated code overwrites the earlier width.
		/// </summary>
		Dictionary<int, double> widths;
		
		double spaceWidth;
		double maxWidth;
		int firstChar;
		int lastChar;

		string encodingScheme = "StartChar";

		#endregion

		#region constructor

		/// <summary>
		/// Seeds defaults such as a bounding box of -50, -200, 1000, 900 and an ascender of 800, so
		/// a file without those keys still yields complete metrics. The four computed values stay
		/// at zero until the parser sets them.
		/// </summary>
		internal AssistantSerializer() {
			fontName = "";
			fullName = "";
			familyName = "";
			weight = "";
			italicAngle = 0;
			isFixedPitch = false;
			characterSet = "";
			fontBBox = new double[] {-50, -200, 1000, 900};
			underlinePosition = -100;
			underlineThickness = 50;
			encodingScheme = "StartChar";
			capHeight = 700;
			xHeight = 480;
			ascender = 800;
			descender = -200;
			stdHW = 0;
			stdVW = 80;
			widths = new Dictionary<int, double>();
		}

		#endregion

		#region properties

		internal string FontName {
			get { return fontName; }
			set { fontName = value; }
		}

		internal string FullName {
			get { return fullName; }
			set { fullName = value; }
		}

		internal string FamilyName {
			get { return familyName; }
			set { familyName = value; }
		}

		internal string Weight {
			get { return weight; }
			set { weight = value; }
		}

		internal double ItalicAngle {
			get { return italicAngle; }
			set { italicAngle = value; }
		}

		internal bool IsFixedPitch {
			get { return isFixedPitch; }
			set { isFixedPitch = value; }
		}

		internal string CharacterSet {
			get { return characterSet; }
			set { characterSet = value; }
		}

		internal double[] FontBBox {
			get { return fontBBox; }
			set { fontBBox = value; }
		}

		internal double UnderlinePosition {
			get { return underlinePosition; }
			set { underlinePosition = value; }
		}

		internal double UnderlineThickness {
			get { return underlineThickness; }
			set { underlineThickness = value; }
		}

		internal string EncodingScheme {
			get { return encodingScheme; }
			set { encodingScheme = value; }
		}

		internal double CapHeight {
			get { return capHeight; }
			set { capHeight = value; }
		}

		internal double XHeight {
			get { return xHeight; }
			set { xHeight = value; }
		}

		internal double Ascender {
			get { return ascender; }
			set { ascender = value; }
		}

		internal double Descender {
			get { return descender; }
			set { descender = value; }
		}

		internal double StdHW {
			get { return stdHW; }
			set { stdHW = value; }
		}

		internal double StdVW {
			get { return stdVW; }
			set { stdVW = value; }
		}

		internal Dictionary<int, double> Widths {
			get { return widths; }
		}

		/// <summary>
		/// The == comparisons are ordinal and case-sensitive, so only the exact weight "Bold" and
		/// the encodings "VAR" or "POSTSCRIPT" match. Exactly one of bits 32 and 4 is always set.
		/// For example, fixed pitch with "AdobeStandardEncoding", italic angle -12 and weight
		/// "Bold" gives 1 | 4 | 64 | 262144 = 262213.
		/// </summary>
		internal int Flags {
			get {
				int nFlags = 0;

				if (IsFixedPitch) {
					nFlags |= 1;
				}

				if (EncodingScheme == "VAR" || EncodingScheme == "POSTSCRIPT") {
					nFlags |= 32;
				} else {
					nFlags |= 4;
				}
				
				if (ItalicAngle < 0) {
					nFlags |= 64;
				}

				if (FontName.IndexOf("Caps") >= 0 || FontName.EndsWith("SC")) {
					nFlags |= 131072;
				}

				if (Weight == "Bold") {
					nFlags |= 262144;
				}

				return nFlags;
			}
		}
		#endregion

		#region properties computed from the char metrics

		internal double SpaceWidth {
			get { return spaceWidth; }
			set { spaceWidth = value; }
		}

		internal double MaxWidth {
			get { return maxWidth; }
			set { maxWidth = value; }
		}

		internal int FirstChar {
			get { return firstChar; }
			set { firstChar = value; }
		}

		internal int LastChar {
			get { return lastChar; }
			set { lastChar = value; }
		}
		#endregion
	}
}
