/*
 * Reads a count, then that many 16-bit offsets, then one ViewTable per offset, seeking to the
 * table start plus that offset before each read. The arguments decide which reader builds the
 * entries: a non-null deviceResolver wins and uses FormSerializer, otherwise a non-null
 * clientSerializer uses ConnectionTree.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Encryption;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>ImageTable holds a count of tables, their offsets and the tables read from a font stream.</summary>
  /// <seealso cref="T:MivaFen.Graphics.Fonts.Otf.OtfTable"/>
  internal class ImageTable : OtfTable
  {
    #region fields

    private ushort tableCount;
    private UInt16[] tableOffsets;
    private ViewTable[] tables;

    #endregion fields

    #region Constructor

    /// <summary>Initializes a new instance of the MivaFen.Xamarin.iOS.ImageTable class.</summary>
    internal ImageTable()
    {
    }

    #endregion Constructor

    #region [DataMemberAttribute]

    internal UInt16 SortAddin
    {
      get
      {
        return this.tableCount;
      }

      set
      {
        this.tableCount = value;
      }
    }

    internal ushort[] GenerateDrive
    {
      get
      {
        return this.tableOffsets;
      }

      set
      {
        this.tableOffsets = value;
      }
    }

    internal ViewTable[] UnregisterStub
    {
      get
      {
        return this.tables;
      }

      set
      {
        this.tables = value;
      }
    }

    #endregion DataMemberAttribute

    #region [DataContractMethod]

    internal static ImageTable CopyTreeNode(Stream stream, int length, DeviceResolver deviceResolver, ClientSerializer clientSerializer)
    {
      long tableStart = stream.Position;

      ImageTable table = new ImageTable();

      // The bound check runs only for a positive length; length 0 leaves the validity flag as it
      // was.
      if (length > 0)
      {
        table.IsValid = (tableStart + length <= stream.Length);
      }

      table.tableCount = OtfTable.ProcessEditor(stream, ref table.isValid);

      // The offsets array and the tables array both take tableCount entries, so a count of 0
      // yields empty arrays and no seeks.
      table.tableOffsets = new UInt16[table.tableCount];
      OtfTable.OpenDeployment(stream, table.tableOffsets, ref table.isValid);

      table.tables = new ViewTable[table.tableCount];

      if (deviceResolver != null)
      {
        for (int i = 0; i < table.tableCount; i++)
        {
          //seek new offset
          long newPos = stream.Seek(tableStart + table.tableOffsets[i], SeekOrigin.Begin);

          table.tables[i] = FormSerializer.CopyTreeNode(stream, 0, deviceResolver);
        }
      }
      else if (clientSerializer != null)
      {
        for (int i = 0; i < table.tableCount; i++)
        {
          //seek new offset
          long newPos = stream.Seek(tableStart + table.tableOffsets[i], SeekOrigin.Begin);

          table.tables[i] = ConnectionTree.CopyTreeNode(stream, 0, clientSerializer);
        }
      }
      // When both resolvers are null, the tables array keeps tableCount null entries and the
      // stream is left right after the offset list.
      return table;
    }

    #endregion DataContractMethod
  }
}
