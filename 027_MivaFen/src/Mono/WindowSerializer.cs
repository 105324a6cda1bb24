/*
 * Reads and applies a class-based context substitution subtable. SearchDevice reads a coverage
 * table, a class definition, and rule sets indexed by glyph class. OpenControl walks the input:
 * for a covered glyph, that glyph's class picks a rule set. A rule lists the classes the following
 * glyphs must have. On a match, the run is copied, and each (position, lookup index) pair in the
 * rule applies a lookup from the shared lookup list to one glyph of the run. Glyphs that match
 * nothing are copied unchanged.
 */
namespace MivaFen.Mono
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Context substitution subtable, format 2 (class based).</summary>
   internal class WindowSerializer : NetworkResolver
   {
      /// <summary>Coverage.</summary>
      private ComponentQueue coverage;
      /// <summary>Class definition.</summary>
      private DockingPaneStack classDefinition;
      /// <summary>Sub-class rule sets.</summary>
      private StubStream[][] subClassSets;

      /// <summary>Initializes a new instance of the WindowSerializer class.</summary>
      internal WindowSerializer()
      {
      }

      /// <summary>Gets the class definition.</summary>
      internal DockingPaneStack SaveEditor
      {
         get { return this.classDefinition; }
      }

      /// <summary>Gets the sub-class rule sets.</summary>
      internal StubStream[][] ExtractTreeNode
      {
         get { return this.subClassSets; }
      }

      /// <summary>Allocates a new WindowSerializer instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <returns>The newly created WindowSerializer instance.</returns>
      internal static WindowSerializer SearchDevice(Stream stream)
      {
         // The coverage, class definition and set offsets are all relative to this position.
         long start = stream.Position;
         WindowSerializer table = new WindowSerializer();
         // The format is stored in the urlInstance field, which is declared outside this class.
         table.urlInstance = OtfTable.JoinImage(stream, ref table.isValid);
         ushort coverageOffset = OtfTable.JoinImage(stream, ref table.isValid);
         ushort classDefinitionOffset = OtfTable.JoinImage(stream, ref table.isValid);
         ushort setCount = OtfTable.JoinImage(stream, ref table.isValid);
         ushort[] setOffsets = new ushort[setCount];
         OtfTable.RegisterBitmap(stream, setOffsets, ref table.isValid);
         if (coverageOffset > 0)
         {
            stream.Seek(start + coverageOffset, SeekOrigin.Begin);
            table.coverage = ComponentQueue.AllocateMenu(stream);
         }

         if (classDefinitionOffset > 0)
         {
            stream.Seek(start + classDefinitionOffset, SeekOrigin.Begin);
            table.classDefinition = DockingPaneStack.AllocateMenu(stream);
         }

         table.subClassSets = new StubStream[setCount][];
         ushort ruleCount;
         for (int setIndex = 0; setIndex < setCount; setIndex++)
         {
            // A zero set offset leaves that class's set null, and OpenControl skips null sets.
            if (setOffsets[setIndex] != 0)
            {
               stream.Seek(start + setOffsets[setIndex], SeekOrigin.Begin);
               ruleCount = OtfTable.JoinImage(stream, ref table.isValid);
               ushort[] ruleOffsets = new ushort[ruleCount];
               OtfTable.RegisterBitmap(stream, ruleOffsets, ref table.isValid);
               table.subClassSets[setIndex] = new StubStream[ruleCount];
               for (int ruleIndex = 0; ruleIndex < ruleCount; ruleIndex++)
               {
                  // Rule offsets are relative to their set's start, not to the subtable's start.
                  stream.Seek(start + setOffsets[setIndex] + ruleOffsets[ruleIndex], SeekOrigin.Begin);
                  table.subClassSets[setIndex][ruleIndex] = StubStream.AllocateMenu(stream);
               }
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
         // Output has the input's length here, because each applied lookup changes one glyph
         // through DisableDrive and the run is copied back whole.
         List<ushort> result = new List<ushort>(glyphs.Length);
         bool substituted;
         for (int index = 0; index < glyphs.Length; index++)
         {
            substituted = false;
            int coverageIndex = this.coverage.DisposeGroup(glyphs[index]);
            // DisposeGroup returns -1 for an uncovered glyph. The coverage index is only
            // range-checked, and the glyph's class, not this index, selects the rule set.
            if (coverageIndex != -1 && coverageIndex < this.subClassSets.Length)
            {
               int glyphClass = this.classDefinition.ProcessMenu(glyphs[index]);
               if (glyphClass != -1 && glyphClass < this.subClassSets.Length && this.subClassSets[glyphClass] != null)
               {
                  foreach (StubStream rule in this.subClassSets[glyphClass])
                  {
                     int matched = 0;
                     int position = index + 1;
                     // ReduceAspect holds the classes required after the first glyph. Matching
                     // stops at the input end or at the first class mismatch.
                     while (position < glyphs.Length && matched < rule.ReduceAspect.Length)
                     {
                        glyphClass = this.classDefinition.ProcessMenu(glyphs[position]);
                        if (glyphClass != rule.ReduceAspect[matched])
                        {
                           break;
                        }

                        ++position;
                        ++matched;
                     }

                     if (matched == rule.ReduceAspect.Length)
                     {
                        // AddView is a flat list of pairs: an even entry is a position within the
                        // run and the next odd entry is a lookup index. For example, [1, 4]
                        // applies lookup 4 to the run's second glyph.
                        int[] records = rule.AddView;
                        ushort[] sequence = new ushort[rule.ReduceAspect.Length + 1];
                        // Copies the first glyph plus the matched followers, so the run is
                        // ReduceAspect.Length + 1 long.
                        Array.Copy(glyphs, index, sequence, 0, sequence.Length);
                        matched = 0;
                        // A trailing unpaired entry is ignored because the loop needs both entries
                        // of a pair.
                        for (; matched + 1 < records.Length; matched += 2)
                        {
                           int sequenceIndex = records[matched];
                           int lookupIndex = records[matched + 1];
                           // Positions outside the run are skipped, leaving the run unchanged at
                           // that record.
                           if (sequenceIndex < 0 || sequenceIndex >= sequence.Length)
                           {
                              continue;
                           }

                           int glyph = sequence[sequenceIndex];
                           // ElementAtOrDefault yields null for an index past the list. The as
                           // cast yields null for entries that are not ActivitySite, and either
                           // way the glyph is left unchanged.
                           ActivitySite lookup = OpenQueue.CleanPath.AllocateTextFile.ElementAtOrDefault(lookupIndex) as ActivitySite;
                           if (lookup != null)
                           {
                              // DisableDrive runs every subtable of that lookup in order on this
                              // one glyph.
                              glyph = (ushort)lookup.DisableDrive(glyph);
                           }

                           // Written back immediately, so a later record aimed at the same
                           // position sees this result.
                           sequence[sequenceIndex] = (ushort)glyph;
                        }

                        result.AddRange(sequence);
                        substituted = true;
                        // Skips the matched followers, and the loop's increment moves past the
                        // first glyph. For example, a 3-glyph run starting at index 2 resumes
                        // scanning at index 5.
                        index += rule.ReduceAspect.Length;
                        break;
                     }
                  }
               }
            }

            if (!substituted)
            {
               result.Add(glyphs[index]);
            }
         }

         return result.ToArray();
      }

      /// <summary>Converts the value of the current object to its equivalent string representation.</summary>
      /// <returns>String representation of the current object.</returns>
      public override string ToString()
      {
         return ClientSettings.CloneDirectory(131101);
      }
   }
}
