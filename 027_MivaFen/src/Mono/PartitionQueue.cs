/*
 * Reads an anchor record and reports its design coordinates. Every format starts with the format
 * number and the x and y values. Format 2 adds an outline point index, and format 3 adds two more
 * 16-bit values. Those extra fields are read so that the whole record is consumed, but only the
 * coordinates are returned.
 */
namespace MivaFen.Mono
{
   using System;
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Anchor table.</summary>
   internal class PartitionQueue : OtfTable
   {
      /// <summary>Anchor format.</summary>
      private ushort format;
      /// <summary>Horizontal coordinate.</summary>
      private short xCoordinate;
      /// <summary>Vertical coordinate.</summary>
      private short yCoordinate;
      /// <summary>Index of the anchor point on the glyph outline (format 2).</summary>
      private ushort anchorPoint;

      /// <summary>Initializes a new instance of the PartitionQueue class.</summary>
      public PartitionQueue()
      {
      }

      /// <summary><para>Gets horizontal coordinate.</para><para /></summary>
      internal short ViewDatabase
      {
         get { return this.xCoordinate; }
      }

      /// <summary><para>Gets vertical coordinate.</para><para /></summary>
      internal short OpenProject
      {
         get { return this.yCoordinate; }
      }

      /// <summary>Allocates a new PartitionQueue instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <returns>The newly created PartitionQueue instance.</returns>
      internal static PartitionQueue AllocateMenu(Stream stream)
      {
         PartitionQueue anchor = new PartitionQueue();
         anchor.format = OtfTable.JoinImage(stream, ref anchor.isValid);
         anchor.xCoordinate = OtfTable.ListFile(stream, ref anchor.isValid);
         anchor.yCoordinate = OtfTable.ListFile(stream, ref anchor.isValid);
         // The point index is stored but plays no part in UncheckDockingPane.
         if (anchor.format == 2)
         {
            anchor.anchorPoint = OtfTable.JoinImage(stream, ref anchor.isValid);
         }

         if (anchor.format == 3)
         {
            // These two values are read and dropped so the stream moves past the full format 3
            // record.
            OtfTable.JoinImage(stream, ref anchor.isValid);
            OtfTable.JoinImage(stream, ref anchor.isValid);
         }

         return anchor;
      }

      /// <summary>Gets the anchor coordinates.</summary>
      /// <param name="font">Font the anchor belongs to.</param>
      /// <param name="x">Horizontal coordinate.</param>
      /// <param name="y">Vertical coordinate.</param>
      internal void UncheckDockingPane(OtfFont font, out double x, out double y)
      {
         // Formats 1 to 3 all return the stored coordinates unchanged.
         switch (this.format)
         {
            case 1:
            {
               x = this.xCoordinate;
               y = this.yCoordinate;
               return;
            }

            case 2:
            {
               x = this.xCoordinate;
               y = this.yCoordinate;
               return;
            }

            case 3:
            {
               x = this.xCoordinate;
               y = this.yCoordinate;
               return;
            }

            default:
            {
               // AllocateMenu accepts any format number, so an unknown format, such as 4, only
               // fails here when coordinates are requested.
               throw new NotSupportedException();
            }
         }
      }
   }
}
