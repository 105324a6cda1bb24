/*
 * Reads three consecutive fields of a tag body, at offset, offset + 4 and offset + 8, into
 * urlHandle, currentCategory and lockHeader.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class XmlFileStream : FormResolver
  {
    internal int lockHeader;
    internal int currentCategory;
    internal int urlHandle;

    protected internal XmlFileStream(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      this.currentCategory = MenuSet.PublishPage(data, offset + 4);
      this.lockHeader = MenuSet.PublishPage(data, offset + 8);
    }
  }
}
