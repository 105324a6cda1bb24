/*
 * Holds the values read from an AFM file and combines some of them into a PDF font descriptor
 * flags value. It starts from constructor defaults, so a file missing keywords still yields
 * numbers. FontMetricInformationReader fills the properties. Character widths live in a dictionary
 * keyed by character code that has no setter, so callers add entries to it rather than replace it.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
	internal class Type1FontMetrics
	{
		String fontName;
		String fullName;
		String familyName;
		String weight;
		double italicAngle;
		bool isFixedPitch;
		string characterSet;
		double[] fontBBox;
		double underlinePosition;
		double underlineThickness;
		string encodingScheme = "FontSpecific";
		double capHeight;
		double xHeight;
		double ascender;
		double descender;
		double stdHW;
		double stdVW;
		/// <summary>
		/// Keyed by character code; a key exists only for codes that had a WX value.
		/// </summary>
		Dictionary<int, double> widths;
		double spaceWidth;
		double maxWidth;
		int firstChar;
		int lastChar;

		/// <summary>
		/// The bounding box, heights, stems and underline values are fallbacks kept when the AFM
		/// file lacks those keywords. The derived width and range fields stay 0 until the reader
		/// sets them.
		/// </summary>
		internal Type1FontMetrics()
		{
			this.fontName = "";
			this.fullName = "";
			this.familyName = "";
			this.weight = "";
			this.italicAngle = 0;
			this.isFixedPitch = false;
			this.characterSet = "";
			this.fontBBox = new double[4] {-50, -200, 1000, 900};
			this.underlinePosition = -100;
			this.underlineThickness = 50;
			this.encodingScheme = "FontSpecific";
			this.capHeight = 700;
			this.xHeight = 480;
			this.ascender = 800;
			this.descender = -200;
			this.stdHW = 0;
			this.stdVW = 80;
			this.widths = new Dictionary<int, double>();
		}

		internal string FontName
		{
			get { return this.fontName; }
			set { this.fontName = value; }
		}

		internal string FullName
		{
			get { return this.fullName; }
			set { this.fullName = value; }
		}

		internal string FamilyName
		{
			get { return this.familyName; }
			set { this.familyName = value; }
		}

		internal string Weight
		{
			get { return this.weight; }
			set { this.weight = value; }
		}

		internal double ItalicAngle
		{
			get { return this.italicAngle; }
			set { this.italicAngle = value; }
		}

		internal bool IsFixedPitch
		{
			get { return this.isFixedPitch; }
			set { this.isFixedPitch = value; }
		}

		internal string CharacterSet
		{
			get { return this.characterSet; }
			set { this.characterSet = value; }
		}

		/// <summary>
		/// The array is returned as is. The reader replaces the default with a new four-element
		/// array rather than editing it.
		/// </summary>
		internal double[] FontBBox
		{
			get { return this.fontBBox; }
			set { this.fontBBox = value; }
		}

		internal double UnderlinePosition
		{
			get { return this.underlinePosition; }
			set { this.underlinePosition = value; }
		}

		internal double UnderlineThickness
		{
			get { return this.underlineThickness; }
			set { this.underlineThickness = value; }
		}

		internal string EncodingScheme
		{
			get { return this.encodingScheme; }
			set { this.encodingScheme = value; }
		}

		internal double CapHeight
		{
			get { return this.capHeight; }
			set { this.capHeight = value; }
		}

		internal double XHeight
		{
			get { return this.xHeight; }
			set { this.xHeight = value; }
		}

		internal double Ascender
		{
			get
			{
				return this.ascender;
			}
			set
			{
				this.ascender = value;
			}
		}

		internal double Descender
		{
			get { return this.descender; }
			set { this.descender = value; }
		}

		internal double StdHW
		{
			get { return this.stdHW; }
			set { this.stdHW = value; }
		}

		internal double StdVW
		{
			get { return this.stdVW; }
			set { this.stdVW = value; }
		}

		internal Dictionary<int, double> Widths
		{
			get { return this.widths; }
		}

		/// <summary>
		/// Builds PDF font descriptor flag bits: 1 for fixed pitch, 32 for the two standard
		/// encoding names or 4 otherwise, 64 for a negative italic angle, 131072 when the name
		/// contains Caps or ends in SC, and 262144 for Bold. Bold with ItalicAngle -12 and
		/// StandardEncoding gives 32 + 64 + 262144 = 262240.
		/// </summary>
		internal int Flags
		{
			get
			{
				int flags = 0;

				if (this.IsFixedPitch) flags |= (1 << 0);

				if (this.EncodingScheme == "AdobeStandardEncoding" || this.EncodingScheme == "StandardEncoding")
					flags |= (1 << 5);
				else
					flags |= (1 << 2);

				if (this.ItalicAngle < 0) flags |= (1 << 6);

				// Both tests are case-sensitive on FontName.
				if (this.FontName.IndexOf("Caps") >= 0 || this.FontName.EndsWith("SC"))
					flags |= (1 << 17);

				// Only the exact weight Bold counts. Math.Pow(2, 18) is 262144, bit 18.
				if (this.Weight == "Bold")
					flags |= ((int)Math.Pow(2, 18));

				return flags;
			}
		}

		/// <summary>
		/// This width, MaxWidth, FirstChar and LastChar are derived by the reader from the
		/// character metrics rather than read as keywords.
		/// </summary>
		internal double SpaceWidth
		{
			get
			{
				return this.spaceWidth;
			}
			set
			{
				this.spaceWidth = value;
			}
		}

		internal double MaxWidth
		{
			get
			{
				return this.maxWidth;
			}
			set
			{
				this.maxWidth = value;
			}
		}

		internal int FirstChar
		{
			get
			{
				return this.firstChar;
			}
			set
			{
				this.firstChar = value;
			}
		}

		internal int LastChar
		{
			get
			{
				return this.lastChar;
			}
			set
			{
				this.lastChar = value;
			}
		}


	}
}
