/*
 * Plain holder of five mutable double fields, with no logic.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceDictionary
	{
		internal double logCount;
		internal double activeCaption;
		internal double keywordsInitialized;
		internal double nameHandle;
		internal double lineID;
	}
}
