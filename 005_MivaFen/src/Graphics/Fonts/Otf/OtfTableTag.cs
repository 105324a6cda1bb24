namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Represents table tags in OTF font and collection.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OtfTableTag
	{
		/// <summary>
		/// Table tag representing file starts from C header in OTF collection file.
		/// </summary>
		public const int Ttcf = 0x74746366;

		/// <summary>
		/// Table tag representing OTF CCF font.
		/// </summary>
		public const int Otto = 0x4F54544F;
		
		/// <summary>
		/// Table tag representing OTF TTF font.
		/// </summary>
		public const int True = 0x74727565;

		/// <summary>
		/// Table tag representing Type 1 font.
		/// </summary>
		public const int Typ1 = 0x74797031;

		/// <summary>
		/// Table tag representing 'avar' axis variation table.
		/// </summary>
		public const int Avar = 0x61766172;
		/// <summary>
		/// Table tag representing 'head' OTF header.
		/// </summary>
		public const int Head = 0x68656164;
		/// <summary>
		/// Table tag representing 'maxp' maximum profile table.
		/// </summary>
		public const int Maxp = 0x6D617870;
		/// <summary>
		/// Table tag representing 'cmap' table.
		/// </summary>
		public const int Cmap = 0x636D6170;
		/// <summary>
		/// Table tag representing 'colr' table.
		/// </summary>
		public const int Colr = 0x434F4C52;

		/// <summary>
		/// Table tag representing 'cpal' table.
		/// </summary>
		public const int Cpal = 0x4350414C;

		/// <summary>
		/// Table tag representing 'cblc' bitmap location table.
		/// </summary>
		public const int Cblc = 0x43424C43;
		/// <summary>
		/// Table tag representing 'cbdt' bitmap data table.
		/// </summary>
		public const int Cbdt = 0x43424454;
		/// <summary>
		/// Table tag representing 'dsig' digital signature table.
		/// </summary>
		public const int Dsig = 0x44534947;

		/// <summary>
		/// Table tag representing 'name' naming table.
		/// </summary>
		public const int Name = 0x6E616D65;
		/// <summary>
		/// Table tag representing 'post' postscprit table.
		/// </summary>
		public const int Post = 0x706F7374;
		/// <summary>
		/// Table tag representing 'hhea' horizontal header table.
		/// </summary>
		public const int Hhea = 0x68686561;

		/// <summary>
		/// Table tag representing 'hmtx' horizontal metrics table.
		/// </summary>
		public const int Hmtx = 0x686D7478;
		/// <summary>
		/// Table tag representing 'os/2' os2 table
		/// </summary>
		public const int Os2 = 0x4F532F32;
		/// <summary>
		/// Table tag representing 'loca' glyph location table.
		/// </summary>
		public const int Loca = 0x6C6F6361;
		/// <summary>
		/// Table tag representing 'glyf' glyphs table.
		/// </summary>
		public const int Glyf = 0x676C7966;
		/// <summary>
		/// Table tag representing 'cff ' table.		
		/// </summary>
		public const int Cff = 0x43464620;
		/// <summary>
		/// Table tag representing 'cvt ' table(control value).
		/// </summary>
		public const int Cvt = 0x63767420;
		/// <summary>
		/// Table tag representing 'kern' truetype kerning table (different from OpenType kerning table in 'gpos' table).
		/// </summary>
		public const int Kern = 0x6B65726E;
		/// <summary>
		/// Table tag representing 'gdef' OpenType table.
		/// </summary>
		public const int Gdef = 0x47444546;
		/// <summary>
		/// Table tag representing 'gsub' OpenType table.
		/// </summary>
		public const int Gsub = 0x47535542;
		/// <summary>
		/// Table tag representing 'gpos' OpenType table.
		/// </summary>
		public const int Gpos = 0x47504F53;
		/// <summary>
		/// Table tag representing 'prep' pre-program table.
		/// </summary>
		public const int Prep = 0x70726570;
		/// <summary>
		/// Table tag representing 'fpgm' font program table.
		/// </summary>
		public const int Fpgm = 0x6670676D;

		/// <summary>
		/// Table tag represents Adobe's OpenType-SVG 'SVG' table.
		/// </summary>
		public const int Svg = 0x53564720;
	}
}
