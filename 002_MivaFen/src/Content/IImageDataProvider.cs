/*
 * Declares one method that reads processed image line y into a buffer slice, and hides the
 * interface from editor listings.
 */
using System.ComponentModel;

namespace MivaFen.Content
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IImageDataProvider
	{
		void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count);
	}
}
