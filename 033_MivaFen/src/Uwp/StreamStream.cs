/*
 * Interface of two boolean methods taking a LineScope and a DirectoryCollection.
 */
namespace MivaFen.Uwp
{
	using Graphics.Fonts.Otf;
	using Graphics.Fonts.Otf.Tables.GlyphIndexLocation;

	internal interface StreamStream
	{
		bool AllocateSymbol(LineScope scope);
		bool ExtractAssembly(DirectoryCollection directories);
	}
}
