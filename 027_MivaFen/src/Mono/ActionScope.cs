/*
 * Parses a table tagged as GSUB from a stream and links it to three sub-tables. InsertDisk records
 * the stream position where the table starts and reads five 16-bit header fields in order. It then
 * seeks to that start plus each of the last three fields and hands the stream to the
 * ActivatorAttribute, SolutionContext and ReferenceEventArgs readers in turn. Every SaveImage call
 * updates the shared isValid flag, so a short read marks the table invalid without stopping the
 * parse.
 */
namespace MivaFen.Mono
{
  using System;
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class ActionScope : OtfTable
  {
    internal ActionScope()
    {
      this.tag = 1196643650; //TAG_GSUB
    }

    private ushort parentOptions; //fixed
    private ushort valuesPosition; //fixed
    private ushort previousWindow;
    private ushort fontEnabled;
    private ushort activeOptions;
    private ActivatorAttribute dataSet;
    private SolutionContext nextNames;
    private ReferenceEventArgs urlID;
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

    internal ushort QuoteVector
    {
      get { return this.previousWindow; }
      set { this.previousWindow = value; }
    }

    internal ushort TestDrive
    {
      get { return this.fontEnabled; }
      set { this.fontEnabled = value; }
    }

    internal ushort OpenPartition
    {
      get { return this.activeOptions; }
      set { this.activeOptions = value; }
    }

    internal ActivatorAttribute FreeDirectory
    {
      get { return this.dataSet; }
      set { this.dataSet = value; }
    }

    internal SolutionContext EditAssembly
    {
      get { return this.nextNames; }
      set { this.nextNames = value; }
    }

    internal ReferenceEventArgs ToggleSelection
    {
      get { return this.urlID; }
      set { this.urlID = value; }
    }

    internal static ActionScope InsertDisk(Stream parentOptions, uint valuesPosition, PdfTrueTypeFontFeatures addressCollection)
    {
      long startPos = parentOptions.Position;

      ActionScope result = new ActionScope();

      // The bounds check runs only when the caller supplies a nonzero declared length; with zero,
      // the table is assumed to fit in the stream.
      if (valuesPosition > 0) //Prevent OutOfMemoryException
      {
        // Example: a table starting at 100 with declared length 50 in a 140-byte stream gives 150
        // > 140, so the table is marked invalid.
        result.IsValid = startPos + valuesPosition <= parentOptions.Length;
      }

      result.parentOptions = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.valuesPosition = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.previousWindow = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.fontEnabled = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.activeOptions = OtfTable.SaveImage(parentOptions, ref result.isValid);

      // Each sub-table offset is added to startPos, not to the current position. Every seek is
      // therefore absolute, and the three sub-table reads do not depend on how far the earlier
      // reads advanced the stream.
      long actualPos = parentOptions.Seek(startPos + result.previousWindow, SeekOrigin.Begin);
      result.dataSet = ActivatorAttribute.InsertDisk(parentOptions, 0);

      actualPos = parentOptions.Seek(startPos + result.fontEnabled, SeekOrigin.Begin);
      result.nextNames = SolutionContext.InsertDisk(parentOptions, 0, addressCollection);

      actualPos = parentOptions.Seek(startPos + result.activeOptions, SeekOrigin.Begin);
      // The table itself is passed to this last reader, and by this point its header and the first
      // two sub-tables are already filled in.
      result.urlID = ReferenceEventArgs.InsertDisk(parentOptions, 0, null, result);

      return result;
    }
  }
}
