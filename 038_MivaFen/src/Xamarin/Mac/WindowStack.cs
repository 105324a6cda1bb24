/*
 * Parses the same layout as ConditionContext: a count at offset + 8 followed by that many 16-bit
 * entries. Its static conversions are forwarded to ConditionContext, so both types scale values
 * the same way.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class WindowStack : FormResolver
  {
    internal int[] addressInstance;
    internal int queryHeader;
    internal int currentCategory;
    internal int urlHandle;

    protected internal WindowStack(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
    {
      this.urlHandle = MenuSet.PublishPage(data, offset);
      this.currentCategory = MenuSet.PublishPage(data, offset + 4);
      this.queryHeader = MenuSet.PublishPage(data, offset + 8);
      // The entries need 2 bytes each after the 12-byte header. A negative count, or one larger
      // than the remaining bytes allow, throws before allocation.
      if (this.queryHeader < 0 || this.queryHeader > (data.Length - offset - 12) / 2)
      {
        throw new System.IndexOutOfRangeException();
      }
      this.addressInstance = new int[this.queryHeader];
      for (int i = 0; i < this.queryHeader; i++)
      {
        // Keeps only the low 16 bits, so each stored entry lies in 0..65535.
        this.addressInstance[i] = MenuSet.DetachConnection(data, offset + 12 + i * 2) & 0xffff;
      }
    }

    internal static double OrderStub(int value)
    {
      return ConditionContext.OrderStub(value);
    }

    /// <summary>
    /// The int argument is converted to double when passed to ConditionContext.LoadDialog.
    /// </summary>
    internal static short LoadDialog(int value)
    {
      return ConditionContext.LoadDialog(value);
    }

    internal static double AddDomain(int value)
    {
      return ConditionContext.AddDomain(value);
    }

    internal int EditActivator(int index)
    {
      return this.addressInstance[index];
    }
  }
}
