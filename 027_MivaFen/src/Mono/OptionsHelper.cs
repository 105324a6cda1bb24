/*
 * Reads and applies a single substitution subtable, which maps one glyph to one glyph. Format 1
 * adds a signed delta to every covered glyph. Format 2 uses the glyph's coverage index to pick
 * from a substitute array. The coverage table is read last, by seeking from the subtable's start,
 * after the format-specific fields have been consumed in sequence.
 */
namespace MivaFen.Mono
{
   using System;
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Single substitution subtable.</summary>
   internal class OptionsHelper : TeltanexToken
   {
      /// <summary>Substitution format.</summary>
      private ushort format;
      /// <summary>Coverage offset.</summary>
      private ushort coverageOffset;
      /// <summary>Coverage.</summary>
      private ComponentQueue coverage;
      /// <summary>Delta added to the glyph id (format 1).</summary>
      private short deltaGlyphId;
      /// <summary>Substitute glyphs count.</summary>
      private ushort glyphCount;
      /// <summary>Substitute glyphs (format 2).</summary>
      private int[] substituteGlyphs;

      /// <summary>Initializes a new instance of the OptionsHelper class.</summary>
      public OptionsHelper()
      {
      }

      /// <summary><para>Gets substitution format.</para><para /></summary>
      internal ushort ReduceQueue
      {
         get { return this.format; }
         set { this.format = value; }
      }

      /// <summary><para>Gets coverage offset.</para><para /></summary>
      internal ushort ClearSolution
      {
         get { return this.coverageOffset; }
         set { this.coverageOffset = value; }
      }

      /// <summary><para>Gets coverage.</para><para /></summary>
      internal ComponentQueue UncheckBitmap
      {
         get { return this.coverage; }
         set { this.coverage = value; }
      }

      /// <summary><para>Gets delta added to the glyph id.</para><para /></summary>
      internal short SelectAction
      {
         get { return this.deltaGlyphId; }
         set { this.deltaGlyphId = value; }
      }

      /// <summary><para>Gets substitute glyphs count.</para><para /></summary>
      internal ushort ChangeFile
      {
         get { return this.glyphCount; }
         set { this.glyphCount = value; }
      }

      /// <summary><para>Gets substitute glyphs.</para><para /></summary>
      internal int[] ProcessDomain
      {
         get { return this.substituteGlyphs; }
         set { this.substituteGlyphs = value; }
      }

      /// <summary>Allocates a new OptionsHelper instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <returns>The newly created OptionsHelper instance.</returns>
      internal static OptionsHelper AllocateMenu(Stream stream)
      {
         // The coverage offset is relative to this position, which is the subtable's first byte.
         long start = stream.Position;
         OptionsHelper table = new OptionsHelper();
         table.format = OtfTable.JoinImage(stream, ref table.isValid);
         table.coverageOffset = OtfTable.JoinImage(stream, ref table.isValid);
         // An unknown format only marks the table invalid. The coverage table is still read, and
         // DisableDrive then leaves every glyph unchanged.
         switch (table.format)
         {
            case 1:
            {
               table.deltaGlyphId = OtfTable.ListFile(stream, ref table.isValid);
               break;
            }

            case 2:
            {
               table.glyphCount = OtfTable.JoinImage(stream, ref table.isValid);
               // A count of 0 gives an empty array, so every covered glyph falls outside it and
               // stays unchanged.
               table.substituteGlyphs = new int[table.glyphCount];
               OtfTable.RegisterBitmap(stream, table.substituteGlyphs, ref table.isValid);
               break;
            }

            default:
            {
               table.isValid = false;
               break;
            }
         }
         // A zero offset leaves coverage null. DisableDrive checks for that and returns glyphs
         // unchanged.
         if (table.coverageOffset > 0)
         {
            stream.Seek(start + table.coverageOffset, SeekOrigin.Begin);
            table.coverage = ComponentQueue.AllocateMenu(stream);
         }
         return table;
      }

      /// <inheritdoc />
      internal override bool GenerateStore(int glyph)
      {
         return this.coverage.GenerateStore(glyph);
      }

      /// <inheritdoc />
      internal override int DisableDrive(int glyph)
      {
         int result = glyph;
         switch (this.format)
         {
            case 1:
            {
               // DisposeGroup yields the glyph's coverage index, and a negative value means the
               // glyph is not covered.
               if (this.coverage != null && this.coverage.DisposeGroup(glyph) >= 0)
               {
                  // The delta is signed. For example, glyph 40 with delta -3 becomes 37.
                  result = glyph + this.deltaGlyphId;
               }

               break;
            }

            case 2:
            {
               if (this.coverage != null)
               {
                  int coverageIndex = this.coverage.DisposeGroup(glyph);
                  // An index past the substitute array leaves the glyph as is. For example, index
                  // 5 with only 5 substitutes is rejected.
                  if (coverageIndex >= 0 && coverageIndex < this.substituteGlyphs.Length)
                  {
                     result = this.substituteGlyphs[coverageIndex];
                  }
               }

               break;
            }
         }
         return result;
      }

      /// <inheritdoc />
      internal override ushort[] OpenControl(params ushort[] glyphs)
      {
         // Changes the caller's array in place and keeps its length, narrowing each result back to
         // ushort.
         for (int index = 0; index < glyphs.Length; index++)
         {
            glyphs[index] = (ushort)this.DisableDrive(glyphs[index]);
         }

         return glyphs;
      }

      /// <summary>Converts the value of the current object to its equivalent string representation.</summary>
      /// <returns>String representation of the current object.</returns>
      public override string ToString()
      {
         return ClientSettings.CloneDirectory(131575);
      }
   }
}
