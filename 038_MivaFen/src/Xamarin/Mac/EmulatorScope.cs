/*
 * Reads a record of three uints, then jumps to a nested DirectoryDictionary at an offset taken
 * from that record. The offset is added to a base position supplied by the caller, and
 * DeploymentInfo passes its own table start as that base.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class EmulatorScope:OtfTable
  {
    private uint _glyphCount;
    private uint _contextHeader;
    private uint _glyphLength;
    private DirectoryDictionary _menuData;

    internal EmulatorScope()
    {
    }

    internal uint LoadDatabase
    {
      get
      {
        return this._glyphCount;
      }
      set
      {
        this._glyphCount = value;
      }
    }

    internal uint AttachTextFile
    {
      get
      {
        return this._contextHeader;
      }
      set
      {
        this._contextHeader = value;
      }
    }

    internal uint IncreaseProcess
    {
      get
      {
        return this._glyphLength;
      }
      set
      {
        this._glyphLength = value;
      }
    }

    internal DirectoryDictionary InsertStore
    {
      get
      {
        return this._menuData;
      }
      set
      {
        this._menuData = value;
      }
    }

    /// <summary>
    /// messageCount is the absolute base position for the stored offset. When parentFilter is
    /// positive, it is a length used only to check that the stream holds that many more bytes.
    /// </summary>
    internal static EmulatorScope ClearSymbol(Stream activeOptions, int parentFilter, long messageCount)
    {
      EmulatorScope scopeRecord = new EmulatorScope();
      if (parentFilter > 0)
        scopeRecord.IsValid = activeOptions.Position + (long) parentFilter <= activeOptions.Length;
      scopeRecord._glyphCount = OtfTable.ExitBitmap(activeOptions, ref scopeRecord.isValid);
      scopeRecord._contextHeader = OtfTable.ExitBitmap(activeOptions, ref scopeRecord.isValid);
      scopeRecord._glyphLength = OtfTable.ExitBitmap(activeOptions, ref scopeRecord.isValid);
      // The third uint is an offset from the base. For example, a base of 100 and an offset of 40
      // seek to absolute position 140 before the nested read.
      long position = activeOptions.Seek(messageCount + (long) scopeRecord._glyphLength, SeekOrigin.Begin);
      scopeRecord._menuData = DirectoryDictionary.ClearSymbol(activeOptions, 0);
      return scopeRecord;
    }
  }
}
