/*
 * Reads three consecutive fields of a tag body at offset, offset + 4 and offset + 8, with no
 * further parsing or bounds check.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class StreamTable : FormResolver
  {
    internal int currentCategory;
    internal int variableCount;
    internal int urlHandle;

    protected internal StreamTable(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      this.currentCategory = MenuSet.PublishPage(data, offset + 4);
      this.variableCount = MenuSet.PublishPage(data, offset + 8);
    }
  }
}
