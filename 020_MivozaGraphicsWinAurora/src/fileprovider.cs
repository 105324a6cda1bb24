/*
 * Holds one vertex: two coordinates and three colour channels.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class FileProvider
	{
		internal double valuesCount;
		internal double handlerCollection;
		internal double userDataLength;
		internal double keywordsID;
		internal double lastCaption;
	}
}
