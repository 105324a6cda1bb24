/*
 * Holds one subtable header: a type, a flag word typed as PackageTable, a count followed by that
 * many offsets, and an extra value present only when the containerSet flag is set. ExtractVector
 * fills an existing instance from the current stream position, and ExtractStub folds the flags and
 * the extra value into one int.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Encryption;

using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>ViewTable holds a table type, its flags and its subtable offsets read from a font stream.</summary>
  /// <seealso cref="T:MivaFen.Graphics.Fonts.Otf.OtfTable"/>
  internal class ViewTable : OtfTable
  {
    #region fields

    protected ushort syncObjectMap;
    protected PackageTable lastCategory;
    protected ushort rootName;
    protected ushort[] childCancel;
    protected ushort rootKeywords;

    #endregion fields

    #region Constructor

    /// <summary>Initializes a new instance of the MivaFen.Xamarin.iOS.ViewTable class.</summary>
    internal ViewTable()
    {
    }

    #endregion Constructor

    #region [DataMemberAttribute]

    internal UInt16 CloseDatabase
    {
      get
      {
        return this.syncObjectMap;
      }

      set
      {
        this.syncObjectMap = value;
      }
    }

    internal PackageTable UnregisterDirectory
    {
      get
      {
        return this.lastCategory;
      }

      set
      {
        this.lastCategory = value;
      }
    }

    internal UInt16 TestView
    {
      get
      {
        return this.rootName;
      }

      set
      {
        this.rootName = value;
      }
    }

    internal ushort[] OrderAssistant
    {
      get
      {
        return this.childCancel;
      }

      set
      {
        this.childCancel = value;
      }
    }

    internal ushort RemoveMenuItem
    {
      get
      {
        return this.rootKeywords;
      }

      set
      {
        this.rootKeywords = value;
      }
    }

    #endregion DataMemberAttribute

    #region [DataContractMethod]

    /// <summary>
    /// Starts from the flag word and, when containerSet is set, ORs rootKeywords into the upper 16
    /// bits; for example rootKeywords 3 contributes 3 &lt;&lt; 16 = 196608. Without the flag the
    /// result is the flags alone.
    /// </summary>
    internal int ExtractStub()
    {
      int result = (int)this.lastCategory;

      if ((this.lastCategory & PackageTable.containerSet) == PackageTable.containerSet)
      {
        result = (this.rootKeywords << 16) | result;
      }

      return result;
    }

    ///<exclude/>
    internal static void ExtractVector(ViewTable table, System.IO.Stream stream)
    {
      table.syncObjectMap = OtfTable.ProcessEditor(stream, ref table.isValid);
      table.lastCategory = (PackageTable)OtfTable.ProcessEditor(stream, ref table.isValid);
      table.rootName = OtfTable.ProcessEditor(stream, ref table.isValid);
      // The count read just before sizes the offsets array, so that many offsets follow it
      // directly in the stream; a count of 0 reads none.
      table.childCancel = new ushort[table.rootName];
      OtfTable.OpenDeployment(stream, table.childCancel, ref table.isValid);

      // The extra value is read last and only when the flag is set, so it must sit after the
      // offset list in the stream.
      if ((table.UnregisterDirectory & PackageTable.containerSet) == PackageTable.containerSet)
      {
        table.rootKeywords = OtfTable.ProcessEditor(stream, ref table.isValid);
      }
    }

    #endregion DataContractMethod
  }
}
