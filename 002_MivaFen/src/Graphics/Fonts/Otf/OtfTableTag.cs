using System;
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfTableTag
	{
		/// <summary>
		/// Tags are four ASCII bytes packed big-endian into an int, so they compare directly with a
		/// uint32 read from the file.
		/// </summary>
		public const int Ttcf = (0x74 << 24) + (0x74 << 16) + (0x63 << 8) + 0x66;
		public const int Otto = (0x4F << 24) + (0x54 << 16) + (0x54 << 8) + 0x4F;

		/// <summary>
		/// True and Typ1 are other sfnt version tags that are accepted or recognised at the start
		/// of a font.
		/// </summary>
		public const int True = (0x74 << 24) + (0x72 << 16) + (0x75 << 8) + 0x65;
		public const int Typ1 = (0x74 << 24) + (0x79 << 16) + (0x70 << 8) + 0x31;

		public const int Avar = (0x61 << 24) + (0x76 << 16) + (0x61 << 8) + 0x72; // 'avar' Axis Variation Table
		public const int Head = (0x68 << 24) + (0x65 << 16) + (0x61 << 8) + 0x64; // 'head' Font Header Table
		public const int Maxp = (0x6D << 24) + (0x61 << 16) + (0x78 << 8) + 0x70; // 'maxp' Maximum Profile Table
		public const int Cmap = (0x63 << 24) + (0x6D << 16) + (0x61 << 8) + 0x70; // 'cmap' Character To Glyph Index Mapping Table
		public const int Colr = (0x43 << 24) + (0x4F << 16) + (0x4C << 8) + 0x52; // 'COLR' Color Table
		public const int Cpal = (0x43 << 24) + (0x50 << 16) + (0x41 << 8) + 0x4C; // 'CPAL' Color Palette Table
		public const int Cblc = (0x43 << 24) + (0x42 << 16) + (0x4C << 8) + 0x43; // 'CBLC' Color Bitmap Location Table
		public const int Cbdt = (0x43 << 24) + (0x42 << 16) + (0x44 << 8) + 0x54; // 'CBDT' Color Bitmap Data Table
		public const int Dsig = (0x44 << 24) + (0x53 << 16) + (0x49 << 8) + 0x47; // 'DSIG' Digital Signature Table
		public const int Name = (0x6E << 24) + (0x61 << 16) + (0x6D << 8) + 0x65; // 'name' Naming Table
		public const int Post = (0x70 << 24) + (0x6F << 16) + (0x73 << 8) + 0x74; // 'post' PostScript Table
		public const int Hhea = (0x68 << 24) + (0x68 << 16) + (0x65 << 8) + 0x61; // 'hhea' Horizontal Header Table
		public const int Hmtx = (0x68 << 24) + (0x6D << 16) + (0x74 << 8) + 0x78; // 'hmtx' Horizontal Metrics Table
		public const int Os2 = (0x4F << 24) + (0x53 << 16) + (0x2F << 8) + 0x32; // 'OS/2' OS/2 And Windows Metrics Table
		public const int Loca = (0x6C << 24) + (0x6F << 16) + (0x63 << 8) + 0x61; // 'loca' Index To Location Table
		public const int Glyf = (0x67 << 24) + (0x6C << 16) + (0x79 << 8) + 0x66; // 'glyf' Glyph Data Table
		public const int Cff = (0x43 << 24) + (0x46 << 16) + (0x46 << 8) + 0x20; // 'CFF ' Compact Font Format Table
		public const int Cvt = (0x63 << 24) + (0x76 << 16) + (0x74 << 8) + 0x20; // 'cvt ' Control Value Table
		public const int Kern = (0x6B << 24) + (0x65 << 16) + (0x72 << 8) + 0x6E; // 'kern' Kerning Table
		public const int Gdef = (0x47 << 24) + (0x44 << 16) + (0x45 << 8) + 0x46; // 'GDEF' Glyph Definition Table
		public const int Gsub = (0x47 << 24) + (0x53 << 16) + (0x55 << 8) + 0x42; // 'GSUB' Glyph Substitution Table
		public const int Gpos = (0x47 << 24) + (0x50 << 16) + (0x4F << 8) + 0x53; // 'GPOS' Glyph Positioning Table
		public const int Prep = (0x70 << 24) + (0x72 << 16) + (0x65 << 8) + 0x70; // 'prep' CVT Program Table
		public const int Fpgm = (0x66 << 24) + (0x70 << 16) + (0x67 << 8) + 0x6D; // 'fpgm' Font Program Table
		public const int Svg = (0x53 << 24) + (0x56 << 16) + (0x47 << 8) + 0x20; // 'SVG ' SVG Table
	}
}
