/*
 * Reads a tag body's header at fixed positions: urlHandle at offset and activeUrl at offset + 12.
 * The other fields, including the ConnectionContext built by MenuSet.Allocate, are all read from
 * offset + 4.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class ResourceList : FormResolver
  {
    internal ConnectionContext parentManager;
    internal int logHandle;
    internal int activeUrl;
    internal int namesCount;
    internal int nextWindow;
    internal int currentCategory;
    internal int urlHandle;

    protected internal ResourceList(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      this.currentCategory = MenuSet.PublishPage(data, offset + 4);
      this.nextWindow = MenuSet.PublishPage(data, offset + 4);
      this.parentManager = MenuSet.Allocate(data, offset + 4);
      this.activeUrl = MenuSet.PublishPage(data, offset + 12);
      this.logHandle = MenuSet.PublishPage(data, offset + 4);
      this.namesCount = MenuSet.PublishPage(data, offset + 4);
    }
  }
}
