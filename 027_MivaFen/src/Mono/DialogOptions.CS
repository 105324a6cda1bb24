namespace MivaFen.Mono
{
	internal class DialogOptions
	{
		internal int namesAvailable;

		internal ConfigScope[] captionCache;

		internal int namesID;

		internal int outputMap;
	}
}
