/*
 * Base type for subtables that map glyphs, and holds one int position field. Subclasses override
 * the virtual hooks for testing coverage, mapping one glyph and mapping an array of glyphs. By
 * default, SelectOptions returns -1, SaveMenuItem returns null, and SearchOutline and
 * DisconnectBuilder throw NotImplementedException.
 */
namespace MivaFen.Mono
{
  using System;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class DeviceScope : OtfTable
  {
    private int containerPosition;
    public DeviceScope()
    {
    }

    internal int JoinRegistry
    {
      get { return this.containerPosition; }
      set { this.containerPosition = value; }
    }

    internal virtual bool SearchOutline()
    {
      throw new NotImplementedException();
    }

    internal virtual bool DisconnectBuilder(int parentOptions)
    {
      throw new NotImplementedException();
    }

    internal virtual int SelectOptions(int parentOptions)
    {
      return -1;
    }

    internal virtual ushort[] SaveMenuItem(params ushort[] parentOptions)
    {
      return null;
    }
  }
}
