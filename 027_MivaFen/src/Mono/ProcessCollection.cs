/*
 * Reads and applies a ligature substitution subtable, which replaces a run of glyphs with one
 * glyph. AllocateMenu reads the coverage table and a two-level structure. Each covered glyph's
 * coverage index selects a ligature set, and each set lists DomainTree records. OpenControl scans
 * the input from left to right. When a covered glyph's components match the glyphs that follow it,
 * the first matching ligature in its set replaces the whole run, so the output can be shorter than
 * the input.
 */
namespace MivaFen.Mono
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Ligature substitution subtable.</summary>
   internal class ProcessCollection : TeltanexToken
   {
      /// <summary>Coverage.</summary>
      private ComponentQueue coverage;
      /// <summary>Ligature sets.</summary>
      private DomainTree[][] ligatureSets;

      /// <summary>Initializes a new instance of the ProcessCollection class.</summary>
      public ProcessCollection()
      {
      }

      /// <summary><para>Gets coverage.</para><para /></summary>
      internal ComponentQueue UncheckBitmap
      {
         get { return this.coverage; }
         set { this.coverage = value; }
      }

      /// <summary><para>Gets ligature sets.</para><para /></summary>
      internal DomainTree[][] ReplaceRegistry
      {
         get { return this.ligatureSets; }
         set { this.ligatureSets = value; }
      }

      /// <summary>Allocates a new ProcessCollection instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <returns>The newly created ProcessCollection instance.</returns>
      internal static ProcessCollection AllocateMenu(Stream stream)
      {
         long start = stream.Position;
         ProcessCollection table = new ProcessCollection();
         // The format value is read only to advance the stream and is not kept.
         OtfTable.JoinImage(stream, ref table.isValid);
         int coverageOffset = OtfTable.JoinImage(stream, ref table.isValid);
         ushort setCount = OtfTable.JoinImage(stream, ref table.isValid);
         ushort[] setOffsets = new ushort[setCount];
         OtfTable.RegisterBitmap(stream, setOffsets, ref table.isValid);
         // The coverage table is read by seeking, so this can happen only after the set offset
         // array has been consumed in sequence.
         if (coverageOffset > 0)
         {
            stream.Seek(start + coverageOffset, SeekOrigin.Begin);
            table.coverage = ComponentQueue.AllocateMenu(stream);
         }

         table.ligatureSets = new DomainTree[setCount][];
         ushort ligatureCount;
         for (int setIndex = 0; setIndex < setCount; setIndex++)
         {
            // Set offsets are relative to the subtable's start.
            stream.Seek(start + setOffsets[setIndex], SeekOrigin.Begin);
            ligatureCount = OtfTable.JoinImage(stream, ref table.isValid);
            ushort[] ligatureOffsets = new ushort[ligatureCount];
            OtfTable.RegisterBitmap(stream, ligatureOffsets, ref table.isValid);
            table.ligatureSets[setIndex] = new DomainTree[ligatureCount];
            for (int ligatureIndex = 0; ligatureIndex < ligatureCount; ligatureIndex++)
            {
               // Ligature offsets are relative to their own set's start. For example, start 200,
               // set offset 30 and ligature offset 6 gives position 236.
               stream.Seek(start + setOffsets[setIndex] + ligatureOffsets[ligatureIndex], SeekOrigin.Begin);
               table.ligatureSets[setIndex][ligatureIndex] = DomainTree.AllocateMenu(stream);
            }
         }

         return table;
      }

      /// <inheritdoc />
      internal override bool GenerateStore(int glyph)
      {
         return this.coverage.GenerateStore(glyph);
      }

      /// <inheritdoc />
      internal override ushort[] OpenControl(params ushort[] glyphs)
      {
         List<ushort> result = new List<ushort>();
         // Without a coverage table the input is returned unchanged and the collected list is
         // discarded.
         if (this.coverage != null)
         {
            bool substituted;
            for (int index = 0; index < glyphs.Length; index++)
            {
               int coverageIndex = this.coverage.DisposeGroup(glyphs[index]);
               // Glyphs that are uncovered, or whose index has no set, are copied through.
               if (coverageIndex >= 0 && coverageIndex < this.ligatureSets.Length)
               {
                  DomainTree[] ligatures = this.ligatureSets[coverageIndex];
                  substituted = false;
                  // Ligatures are tried in their stored order, and the first full match wins.
                  for (int ligatureIndex = 0; ligatureIndex < ligatures.Length; ligatureIndex++)
                  {
                     int matched = 0;
                     // Stops at the end of the input or at the first differing glyph. A ligature
                     // that runs past the input end never reaches a full match.
                     for (int position = index + 1; position < glyphs.Length && matched < ligatures[ligatureIndex].FreeAction.Length; ++position, ++matched)
                     {
                        if (glyphs[position] != ligatures[ligatureIndex].FreeAction[matched])
                        {
                           break;
                        }
                     }

                     // A ligature with no components always matches here, so the covered glyph
                     // alone is replaced.
                     if (matched == ligatures[ligatureIndex].FreeAction.Length)
                     {
                        substituted = true;
                        result.Add((ushort)ligatures[ligatureIndex].CleanNetwork);
                        // Skips the consumed components, and the loop's own increment moves past
                        // the first glyph. For example, with input [f, f, i], a ligature on the
                        // first f with components [f, i] gives matched 2 and index 2. The next
                        // step ends the scan with only the ligature glyph in the output.
                        index += matched;
                        break;
                     }
                  }

                  if (!substituted)
                  {
                     result.Add(glyphs[index]);
                  }
               }
               else
               {
                  result.Add(glyphs[index]);
               }
            }

            glyphs = result.ToArray();
         }

         return glyphs;
      }

      /// <summary>Converts the value of the current object to its equivalent string representation.</summary>
      /// <returns>String representation of the current object.</returns>
      public override string ToString()
      {
         return ClientSettings.CloneDirectory(131203);
      }
   }
}
