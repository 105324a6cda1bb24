/*
 * Reads a single-substitution subtable and maps glyph IDs through it. InsertDisk reads a format
 * word and a coverage offset. For format 1 it then reads a signed delta; for format 2 it reads a
 * count-prefixed array of replacement IDs. Finally it seeks to the coverage table relative to the
 * subtable start. SelectOptions uses the coverage index to choose the replacement and returns
 * uncovered glyphs unchanged; SaveMenuItem applies it to every element of an array.
 */
namespace MivaFen.Mono
{
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class DialogSettings : DeviceScope
  {
    private ushort uriHeader;
    private ushort nodeCollection;
    private AspectAttribute cancelCache;
    private short parentUserData;
    private ushort generatorID;
    private int[] keywordsMap;

    public DialogSettings()
    {
    }

    internal ushort ShowView
    {
      get { return this.uriHeader; }
      set { this.uriHeader = value; }
    }

    internal ushort DetachLine
    {
      get { return this.nodeCollection; }
      set { this.nodeCollection = value; }
    }

    internal AspectAttribute ResolveConfig
    {
      get { return this.cancelCache; }
      set { this.cancelCache = value; }
    }

    internal short LoadSelection
    {
      get { return this.parentUserData; }
      set { this.parentUserData = value; }
    }

    internal ushort OpenPath
    {
      get { return this.generatorID; }
      set { this.generatorID = value; }
    }

    internal int[] DisconnectDirectory
    {
      get { return this.keywordsMap; }
      set { this.keywordsMap = value; }
    }

    internal static DialogSettings InsertDisk(Stream parentOptions)
    {
      long startPos = parentOptions.Position;

      DialogSettings result = new DialogSettings();

      result.uriHeader = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.nodeCollection = OtfTable.SaveImage(parentOptions, ref result.isValid);

      // An unknown format marks the subtable invalid, but the coverage table is still read below.
      switch (result.uriHeader)
      {
        case 1:
          result.parentUserData = OtfTable.EnableContext(parentOptions, ref result.isValid);
          break;
        case 2:
          result.generatorID = OtfTable.SaveImage(parentOptions, ref result.isValid);
          result.keywordsMap = new int[result.generatorID];
          OtfTable.CheckStore(parentOptions, result.keywordsMap, ref result.isValid);
          break;
        default:
          result.isValid = false;
          break;
      }

      // A zero offset means there is no coverage table; cancelCache then stays null, and
      // SelectOptions returns every glyph unchanged.
      if (result.nodeCollection > 0)
      {
        long actualPos = parentOptions.Seek(startPos + result.nodeCollection, SeekOrigin.Begin);
        result.cancelCache = AspectAttribute.InsertDisk(parentOptions);
      }

      return result;
    }

    internal override bool DisconnectBuilder(int parentOptions)
    {
      return this.cancelCache.DisconnectBuilder(parentOptions);
    }

    internal override int SelectOptions(int parentOptions)
    {
      int result = parentOptions;
      switch (this.uriHeader)
      {
        case 1:
          if (this.cancelCache != null && this.cancelCache.ReplaceAddin(parentOptions) >= 0)
            result = parentOptions + this.parentUserData;
          break;
        case 2:
          if (this.cancelCache != null)
          {
            int index = this.cancelCache.ReplaceAddin(parentOptions);
            // Example: a glyph at coverage index 2 becomes keywordsMap[2]. An index past the end
            // of the array leaves the glyph unchanged.
            if (index >= 0 && index < this.keywordsMap.Length)
            {
              result = this.keywordsMap[index];
            }
          }
          break;
      }
      return result;
    }

    internal override ushort[] SaveMenuItem(params ushort[] parentOptions)
    {
      // Changes the caller's array in place and returns that same array. The cast to ushort wraps
      // any result outside 0..65535.
      for (int i = 0; i < parentOptions.Length; i++)
        parentOptions[i] = (ushort)this.SelectOptions(parentOptions[i]);
      return parentOptions;
    }

    public override string ToString()
    {
      return OutlineCollection.CleanVector(0x200BB);
    }
  }
}
