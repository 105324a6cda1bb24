/*
 * Span record that IconTable reads as start x, byte count and source offset.
 */
namespace MivaFen.Render.Win
{
	internal class MenuProvider
	{
		internal int nodeCount;
		internal int colorHeader;
		internal int parentPropStore;
	}
}
