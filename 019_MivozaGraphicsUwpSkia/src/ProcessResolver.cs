/*
 * Holds one decoded shading vertex: the transformed position in parentMessage and firstMessage,
 * and 0 to 1 RGB values in previousUrl, firstLine and namesList.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ProcessResolver
	{
		internal double parentMessage;
		internal double firstMessage;
		internal double previousUrl;
		internal double firstLine;
		internal double namesList;
	}
}
