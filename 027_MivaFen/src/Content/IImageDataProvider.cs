/*
 * Editor-hidden interface whose one method takes a row y and a buffer range.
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
