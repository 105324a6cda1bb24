/*
 * Holds two long values and a long array as settable properties.
 */
namespace MivaFen.Render.Mono
{
	internal class PageStream
	{
		public PageStream()
		{			
		}

		internal long RegisterAspect { get; set; }
		internal long CheckToolbox { get; set; }
		internal long[] UncheckAssistant { get; set; }
	}
}
