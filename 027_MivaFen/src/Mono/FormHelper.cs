/*
 * Reads a GDEF-tagged header with up to four offset sub-tables and turns a glyph's class into bit
 * flags. InsertDisk reads two version words, then three offsets with one stored field between the
 * second and third. A fourth offset is read only when the second version word is at least 2. Each
 * nonzero offset is resolved by seeking from the table start. BuildTeltanex maps the first class
 * table's answer to one of the flag constants. AddPane reports whether that first class table
 * exists.
 */
namespace MivaFen.Mono
{
  using System;
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class FormHelper : OtfTable
  {
    internal const int queryCache = 2;
    internal const int uriSet = 4;
    internal const int dataList = 8;
    internal const int generatorToken = 16;
    internal const int idPosition = 32;
    internal const int lastLine = 64;
    internal const int wrapperSet = 112;

    internal FormHelper()
    {
      this.tag = 1195656518; //TAG_GDEF
    }

    private ushort parentOptions; //fixed
    private ushort valuesPosition; //fixed
    private SymbolTable activeCancel;
    private DirectoryList filterCount;
    private ushort nameToken;
    private SymbolTable reasonInitialized;
    private PaneSite reasonList;

    internal ushort IncreaseGroup
    {
      get { return this.parentOptions; }
      set { this.parentOptions = value; }
    }

    internal ushort BuildToolbox
    {
      get { return this.valuesPosition; }
      set { this.valuesPosition = value; }
    }

    internal SymbolTable FormatCondition
    {
      get { return this.activeCancel; }
      set { this.activeCancel = value; }
    }

    internal DirectoryList CheckPage
    {
      get { return this.filterCount; }
      set { this.filterCount = value; }
    }

    internal ushort ViewOutline
    {
      get { return this.nameToken; }
      set { this.nameToken = value; }
    }

    internal SymbolTable QuoteDatabase
    {
      get { return this.reasonInitialized; }
      set { this.reasonInitialized = value; }
    }

    internal PaneSite BatchBuildView
    {
      get { return this.reasonList; }
      set { this.reasonList = value; }
    }

    internal bool AddPane
    {
      get { return this.activeCancel != null; }
    }

    internal static FormHelper InsertDisk(Stream parentOptions, uint valuesPosition)
    {
      long startPos = parentOptions.Position;

      FormHelper result = new FormHelper();

      if (valuesPosition > 0) //Prevent OutOfMemoryException
      {
        result.IsValid = startPos + valuesPosition <= parentOptions.Length;
      }

      result.parentOptions = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.valuesPosition = OtfTable.SaveImage(parentOptions, ref result.isValid);

      ushort scriptOffset = OtfTable.SaveImage(parentOptions, ref result.isValid);
      ushort featureListOffset = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.nameToken = OtfTable.SaveImage(parentOptions, ref result.isValid);
      ushort baseMapOffset = OtfTable.SaveImage(parentOptions, ref result.isValid); // GDEF Header

      ushort lookUpListTableOffset = 0;
      // For lower values this offset is absent; it stays 0 and reasonList stays null.
      if (result.valuesPosition >= 2) //version
      {
        lookUpListTableOffset = OtfTable.SaveImage(parentOptions, ref result.isValid);
      }

      // Every offset is relative to startPos, and zero means the sub-table is absent.
      if (scriptOffset > 0)
      {
        long actualPos = parentOptions.Seek(startPos + scriptOffset, SeekOrigin.Begin);
        result.activeCancel = SymbolTable.InsertDisk(parentOptions);
      }

      if (featureListOffset > 0)
      {
        long actualPos = parentOptions.Seek(startPos + featureListOffset, SeekOrigin.Begin);
        result.filterCount = DirectoryList.InsertDisk(parentOptions);
      }

      if (baseMapOffset > 0)
      {
        long actualPos = parentOptions.Seek(startPos + baseMapOffset, SeekOrigin.Begin);
        result.reasonInitialized = SymbolTable.InsertDisk(parentOptions);
      }

      if (lookUpListTableOffset > 0)
      {
        long actualPos = parentOptions.Seek(startPos + lookUpListTableOffset, SeekOrigin.Begin);
        result.reasonList = PaneSite.InsertDisk(parentOptions);
      }

      return result;
    }


    /// <summary>
    /// Requires activeCancel to be present, which AddPane reports.
    /// </summary>
    internal short BuildTeltanex(int parentOptions)
    {
      int subtableFmt = this.activeCancel.SplitStream(parentOptions);
      switch (subtableFmt)
      {
        case 1:
          return queryCache;

        case 2:
          return uriSet;

        case 3:
          subtableFmt = 0; //no bit means simple
          if (reasonInitialized != null)
          {
            subtableFmt = this.reasonInitialized.SplitStream(parentOptions);
          }
          // Class 3 keeps the second table's class in the high byte. Example: a second-table class
          // of 5 gives 8 | (5 << 8) = 1288. Without a second table the result is 8.
          return (short)(dataList | (subtableFmt << 8));
      }

      // Any class other than 1, 2 or 3 yields no flags.
      return 0;
    }
  }
}
