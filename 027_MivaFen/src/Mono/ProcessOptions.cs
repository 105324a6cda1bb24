/*
 * Reads a cursive attachment positioning subtable: its format, a coverage table, and an entry and
 * an exit anchor for each covered glyph. Anchors are stored flat, two per glyph, in the order
 * their offsets appear. All offsets are measured from the subtable's first byte.
 */
namespace MivaFen.Mono
{
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Cursive attachment positioning subtable.</summary>
   internal class ProcessOptions : TeltanexToken
   {
      /// <summary>Positioning format.</summary>
      protected ushort urlInstance;
      /// <summary>Coverage.</summary>
      protected ComponentQueue optionsPosition;
      /// <summary>Entry and exit anchors, two per covered glyph.</summary>
      protected PartitionQueue[] nodeCache;

      /// <summary>Initializes a new instance of the ProcessOptions class.</summary>
      public ProcessOptions()
      {
      }

      /// <summary><para>Gets positioning format.</para><para /></summary>
      internal ushort ReduceQueue
      {
         get { return this.urlInstance; }
         set { this.urlInstance = value; }
      }

      /// <summary><para>Gets coverage.</para><para /></summary>
      internal ComponentQueue UncheckBitmap
      {
         get { return this.optionsPosition; }
      }

      /// <summary><para>Gets entry and exit anchors.</para><para /></summary>
      internal PartitionQueue[] ExitDrive
      {
         get { return this.nodeCache; }
      }

      /// <summary>Allocates a new ProcessOptions instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <returns>The newly created ProcessOptions instance.</returns>
      internal static ProcessOptions AllocateMenu(Stream stream)
      {
         long start = stream.Position;
         ProcessOptions table = new ProcessOptions();
         table.urlInstance = OtfTable.JoinImage(stream, ref table.isValid);
         ushort coverageOffset = OtfTable.JoinImage(stream, ref table.isValid);
         ushort entryExitCount = OtfTable.JoinImage(stream, ref table.isValid);
         // Two slots per record. For example, a count of 3 gives 6 slots, and the glyph with
         // coverage index 1 owns slots 2 and 3.
         table.nodeCache = new PartitionQueue[entryExitCount * 2];
         ushort[] anchorOffsets = new ushort[entryExitCount * 2];
         OtfTable.RegisterBitmap(stream, anchorOffsets, ref table.isValid);
         // A zero offset leaves the coverage null.
         if (coverageOffset > 0)
         {
            stream.Seek(start + coverageOffset, SeekOrigin.Begin);
            table.optionsPosition = ComponentQueue.AllocateMenu(stream);
         }

         for (int index = 0; index < anchorOffsets.Length; index++)
         {
            // A zero offset marks an absent anchor, and its slot stays null, so readers of
            // ExitDrive must allow for null entries.
            if (anchorOffsets[index] != 0)
            {
               stream.Seek(start + anchorOffsets[index], SeekOrigin.Begin);
               table.nodeCache[index] = PartitionQueue.AllocateMenu(stream);
            }
         }

         return table;
      }

      /// <inheritdoc />
      internal override bool GenerateStore(int glyph)
      {
         return this.optionsPosition.GenerateStore(glyph);
      }

      /// <summary>Converts the value of the current object to its equivalent string representation.</summary>
      /// <returns>String representation of the current object.</returns>
      public override string ToString()
      {
         return ClientSettings.CloneDirectory(131602);
      }
   }
}
