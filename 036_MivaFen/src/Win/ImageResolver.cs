/*
 * Interface with one bool method taking a NodeLoader, an OtfFont and a PluginStack.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal interface ImageResolver
	{
		bool SortTeltanex(NodeLoader reasonSet, OtfFont wrapperSet, PluginStack queryID);
	}
}
