namespace MivaFen.NetCore
{
	internal class PfmExtendedMetrics
	{
		internal ushort size;
		internal byte[] scaleFields;
		internal ushort capHeight;
		internal ushort xHeight;
		internal ushort lowerCaseAscent;
		internal ushort lowerCaseDescent;
		internal short slant;
		internal short superscript;
		internal short subscript;
		internal short superscriptSize;
		internal short subscriptSize;
		internal short underlineOffset;
		internal short underlineWidth;
	}
}
