/*
 * Base type for glyph-class tables. InsertDisk reads a format word and hands the rest of the
 * stream to ViewConverter for format 1 or VectorResolver for format 2. SplitStream returns a
 * glyph's class; this base version returns -1.
 */
namespace MivaFen.Mono
{
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class SymbolTable : OtfTable
  {
    protected ushort uriHeader;

    public SymbolTable()
    {
    }

    internal ushort ShowView
    {
      get { return this.uriHeader; }
      set { this.uriHeader = value; }
    }

    internal static SymbolTable InsertDisk(Stream parentOptions)
    {
      bool isValid = true;
      SymbolTable result = null;

      ushort format = OtfTable.SaveImage(parentOptions, ref isValid);
      switch (format)
      {
        case 1:
          result = ViewConverter.LoadTemplate(parentOptions);
          break;

        case 2:
          result = VectorResolver.ListProject(parentOptions);
          break;

        default:
          isValid = false;
          break;
      }

      // Any other format returns null, so callers must expect a null table.
      return result;
    }
    internal virtual int SplitStream(int parentOptions)
    {
      return -1;
    }
  }
}
