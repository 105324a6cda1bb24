/*
 * Parses a table header of two version words and 16-bit offsets, then seeks to each nonzero offset
 * measured from the header start and parses the subtable found there. ReplaceFile classifies a
 * glyph with the first ImageStack and, for class 3, also with the second, packing the result into
 * flag bits. EnableCommand reports whether the first ImageStack was present.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class ResourceCollection : OtfTable
  {
    /// <summary>
    /// Bit flags from 2 to 64; ReplaceFile returns 2, 4 or 8, and 112 is the union of 16, 32 and
    /// 64.
    /// </summary>
    internal const int currentCancel = 2;

    internal const int firstNames = 4;

    internal const int keywordsCount = 8;

    internal const int versionInitialized = 16;

    internal const int namesMap = 32;

    internal const int dataLength = 64;

    internal const int captionID = 112;

    private ushort previousName;

    /// <summary>
    /// The second version word; when it is 2 or more, the header carries one more offset.
    /// </summary>
    private ushort nextLog;

    private ImageStack currentValues;

    private ToolbarDesigner outputEnabled;

    /// <summary>
    /// The fifth header word is kept as read, and the parser never seeks to it.
    /// </summary>
    private ushort wrapperID;

    private ImageStack addressLength;

    private GroupTree previousUserData;

    internal ResourceCollection()
    {
      // Every instance gets the same fixed tag.
      this.tag = 1195656518;
    }

    internal ushort ExitTemplate
    {
      get
      {
        return this.previousName;
      }
      set
      {
        this.previousName = value;
      }
    }

    internal ushort GenerateView
    {
      get
      {
        return this.nextLog;
      }
      set
      {
        this.nextLog = value;
      }
    }

    internal ImageStack ProcessEmulator
    {
      get
      {
        return this.currentValues;
      }
      set
      {
        this.currentValues = value;
      }
    }

    internal ToolbarDesigner ProcessDeployment
    {
      get
      {
        return this.outputEnabled;
      }
      set
      {
        this.outputEnabled = value;
      }
    }

    internal ushort ListComponent
    {
      get
      {
        return this.wrapperID;
      }
      set
      {
        this.wrapperID = value;
      }
    }

    internal ImageStack FindNetwork
    {
      get
      {
        return this.addressLength;
      }
      set
      {
        this.addressLength = value;
      }
    }

    internal GroupTree SplitAddin
    {
      get
      {
        return this.previousUserData;
      }
      set
      {
        this.previousUserData = value;
      }
    }

    internal bool EnableCommand
    {
      get
      {
        return this.currentValues != null;
      }
    }

    internal static ResourceCollection ViewToolbox(Stream previousName, uint nextLog)
    {
      // The start position is the base for every offset read below.
      long position = previousName.Position;
      ResourceCollection resourceCollection = new ResourceCollection();
      if (nextLog > 0U)
      {
        // Only a positive size is checked, against the stream length measured from the header
        // start.
        resourceCollection.IsValid = (position + (long)((ulong)nextLog) <= previousName.Length);
      }
      resourceCollection.previousName = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      resourceCollection.nextLog = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      ushort glyphClassOffset = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      ushort attachListOffset = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      resourceCollection.wrapperID = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      ushort markClassOffset = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      ushort markSetsOffset = 0;
      if (resourceCollection.nextLog >= 2)
      {
        markSetsOffset = OtfTable.PrintBookmark(previousName, ref resourceCollection.isValid);
      }
      // A zero offset means the part is absent, and its property stays null. The stream position
      // ends wherever the last subtable parse leaves it.
      if (glyphClassOffset > 0)
      {
        previousName.Seek(position + (long)((ulong)glyphClassOffset), SeekOrigin.Begin);
        resourceCollection.currentValues = ImageStack.ViewToolbox(previousName);
      }
      if (attachListOffset > 0)
      {
        previousName.Seek(position + (long)((ulong)attachListOffset), SeekOrigin.Begin);
        resourceCollection.ProcessDeployment = ToolbarDesigner.ViewToolbox(previousName);
      }
      if (markClassOffset > 0)
      {
        previousName.Seek(position + (long)((ulong)markClassOffset), SeekOrigin.Begin);
        resourceCollection.addressLength = ImageStack.ViewToolbox(previousName);
      }
      if (markSetsOffset > 0)
      {
        previousName.Seek(position + (long)((ulong)markSetsOffset), SeekOrigin.Begin);
        resourceCollection.previousUserData = GroupTree.ViewToolbox(previousName);
      }
      return resourceCollection;
    }

    /// <summary>
    /// currentValues is used without a null check, so callers need EnableCommand to be true.
    /// Example: class 3 with mark class 5 in the second ImageStack gives 8 | 5 &lt;&lt; 8 = 1288;
    /// without that ImageStack the result is 8. Classes other than 1 to 3 give 0.
    /// </summary>
    internal short ReplaceFile(int previousName)
    {
      int glyphClass = this.currentValues.UpdateAction(previousName);
      switch (glyphClass)
      {
      case 1:
        return 2;
      case 2:
        return 4;
      case 3:
        glyphClass = 0;
        if (this.addressLength != null)
        {
          glyphClass = this.addressLength.UpdateAction(previousName);
        }
        return (short)(8 | glyphClass << 8);
      default:
        return 0;
      }
    }
  }
}
