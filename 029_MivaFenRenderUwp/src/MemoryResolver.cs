/*
 * Holds five double fields and nothing else; its constructor leaves them all at zero.
 */
#pragma warning disable 1591

namespace MivaFen.Render.Uwp
{
	internal class MemoryResolver
	{
		internal double keywordsSet;
		internal double handlerInstance;
		internal double wrapperCollection;
		internal double pathInitialized;
		internal double sessionLength;

		public MemoryResolver()
		{
		}
	}
}
