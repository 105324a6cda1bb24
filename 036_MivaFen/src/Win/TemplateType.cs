/*
 * Parses and applies a class-based chained contextual table laid out like the OpenType chaining
 * context format that uses class definitions. SelectMenu reads the header, the coverage table, the
 * backtrack, input and lookahead class definitions and, for each input class, an array of rules,
 * with all offsets relative to the table start. ReduceWindow then walks a glyph array and matches
 * each covered glyph's rules against the classes of its neighbours. It replaces a matched span
 * with glyphs mapped through substitution lookups taken from EditVector.AllocateDisk. FindTeltanex
 * defers to the coverage table.
 */
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Win
{
  internal class TemplateType : StoreStack
  {
    internal TemplateType()
    {
    }

    internal ActionSet ProcessContext
    {
      get { return this.coverage; }
    }

    internal ConnectionOptions BuildBookmark
    {
      get { return this.backtrackClasses; }
    }

    internal ConnectionOptions FormatPath
    {
      get { return this.inputClasses; }
    }

    internal ConnectionOptions UncheckDevice
    {
      get { return this.lookaheadClasses; }
    }

    internal PageManager[][] ProcessStore
    {
      get { return this.classSets; }
    }

    internal static TemplateType SelectMenu(System.IO.Stream stream)
    {
      // Every header offset below, and every class set offset, is added to this start position.
      long pos = stream.Position;
      TemplateType table = new TemplateType();
      // Header fields are read in file order: a format value, then four 16-bit offsets (coverage,
      // backtrack, input and lookahead class definitions, whatever the local names say). A class
      // set count and that many class set offsets follow.
      table.messageToken = OtfTable.IncreaseMemory(stream, ref table.isValid);
      ushort gsubFeatureListOffset = OtfTable.IncreaseMemory(stream, ref table.isValid);
      ushort gsubLookupListOffset = OtfTable.IncreaseMemory(stream, ref table.isValid);
      ushort itemOffset = OtfTable.IncreaseMemory(stream, ref table.isValid);
      ushort extensionOffsetFour = OtfTable.IncreaseMemory(stream, ref table.isValid);
      ushort lookupCountFour = OtfTable.IncreaseMemory(stream, ref table.isValid);
      ushort[] offsets = new ushort[lookupCountFour];
      OtfTable.ProcessDirectory(stream, offsets, ref table.isValid);

      // A zero offset means the part is absent, and its field stays null.
      if (gsubFeatureListOffset > 0)
      {
        long newPos = stream.Seek(pos + gsubFeatureListOffset, SeekOrigin.Begin);
        table.coverage = ActionSet.ToggleAspect(stream);
      }

      if (gsubLookupListOffset > 0)
      {
        long newPos = stream.Seek(pos + gsubLookupListOffset, SeekOrigin.Begin);
        table.backtrackClasses = ConnectionOptions.ToggleAspect(stream);
      }

      if (itemOffset > 0)
      {
        long newPos = stream.Seek(pos + itemOffset, SeekOrigin.Begin);
        table.inputClasses = ConnectionOptions.ToggleAspect(stream);
      }

      if (extensionOffsetFour > 0)
      {
        long newPos = stream.Seek(pos + extensionOffsetFour, SeekOrigin.Begin);
        table.lookaheadClasses = ConnectionOptions.ToggleAspect(stream);
      }

      // There is one slot per class set, and a zero offset leaves the slot null, which
      // ReduceWindow checks before use.
      table.classSets = new PageManager[lookupCountFour][];
      for (int i = 0; i < lookupCountFour; i++)
      {
        if (offsets[i] != 0)
        {
          long newPos = stream.Seek(pos + offsets[i], SeekOrigin.Begin);

          // Each class set starts with a rule count and rule offsets relative to the class set
          // itself, hence pos + offsets[i] + subLookupTableOffsets[j].
          ushort subTableCountFour = OtfTable.IncreaseMemory(stream, ref table.isValid);
          ushort[] subLookupTableOffsets = new ushort[subTableCountFour];
          OtfTable.ProcessDirectory(stream, subLookupTableOffsets, ref table.isValid);

          table.classSets[i] = new PageManager[subTableCountFour];

          for (int j = 0; j < subTableCountFour; j++)
          {
            long currentOffset = stream.Seek(pos + offsets[i] + subLookupTableOffsets[j], SeekOrigin.Begin);

            table.classSets[i][j] = PageManager.ToggleAspect(stream);
          }
        }
      }

      return table;
    }

    /// <summary>
    /// Builds a new glyph list in which a glyph that starts a matching rule is replaced, together
    /// with its input span, by mapped glyphs. Every other glyph is copied through unchanged.
    /// </summary>
    internal override ushort[] ReduceWindow(params ushort[] glyphs)
    {
      System.Collections.Generic.List<ushort> gidList = new System.Collections.Generic.List<ushort>(glyphs.Length);

      for (int i = 0; i < glyphs.Length; i++)
      {
        bool doContinue = false;
        // Glyphs outside the coverage give -1 and are copied through unchanged.
        int iScript = this.coverage.AddFile(glyphs[i]);

        if ((iScript != -1) && (iScript < this.classSets.Length))
        {
          // The glyph's input class picks which class set's rules are tried.
          int iFeature = this.inputClasses.QuoteMenuItem(glyphs[i]);

          if ((iFeature != -1) && (iFeature < this.classSets.Length) && (this.classSets[iFeature] != null))
          {
            foreach (PageManager subTable in this.classSets[iFeature])
            {
              // OrderDevice holds the input classes that follow the current glyph. For example, at
              // i = 3 with a length-2 sequence, glyphs 4 and 5 must have those classes in order.
              int currentSequence = 0;
              int iNext = i + 1;
              while ((iNext < glyphs.Length) && (currentSequence < subTable.OrderDevice.Length))
              {
                iFeature = this.inputClasses.QuoteMenuItem(glyphs[iNext]);
                if (iFeature != subTable.OrderDevice[currentSequence])
                  break;
                iNext++;
                currentSequence++;
              }

              if (currentSequence == subTable.OrderDevice.Length)
              {
                currentSequence = 0;
                // ListPackage is matched backwards from the glyph just before i, so its first
                // entry describes the nearest preceding glyph.
                int iPrevious = i - 1;
                while ((iPrevious >= 0) && (currentSequence < subTable.ListPackage.Length))
                {
                  iFeature = this.backtrackClasses.QuoteMenuItem(glyphs[iPrevious]);
                  if (iFeature != subTable.ListPackage[currentSequence])
                    break;
                  iPrevious--;
                  currentSequence++;
                }

                if (currentSequence == subTable.ListPackage.Length)
                {
                  currentSequence = 0;
                  // Lookahead begins right after the input span, so with i = 3 and an input length
                  // of 2, checks start at glyph 6.
                  iNext = i + subTable.OrderDevice.Length + 1;
                  while ((iNext < glyphs.Length) && (currentSequence < subTable.DisposeEmulator.Length))
                  {
                    iFeature = this.lookaheadClasses.QuoteMenuItem(glyphs[iNext]);
                    if (iFeature != subTable.DisposeEmulator[currentSequence])
                      break;
                    iNext++;
                    currentSequence++;
                  }

                  if (currentSequence == subTable.DisposeEmulator.Length)
                  {
                    // Only DatabaseSite lookups with in-range indices are applied. Each record
                    // adds one mapped glyph, so the matched span is replaced by exactly the glyphs
                    // its records name.
                    int[] sigLookupRecords = subTable.ClearTextFile; //[0] = glyphId index, [1] = lookup index
                    MenuItemResolver[] lookups = EditVector.AllocateDisk.EditAddin;
                    for (int s = 0; s + 1 < sigLookupRecords.Length; s += 2)
                    {
                      int glyphId = sigLookupRecords[s];
                      int lookupIndex = sigLookupRecords[s + 1];
                      // Positions from 0 up to the input length stay within the matched span,
                      // which the earlier input match proved present, so glyphs[i + glyphId] stays
                      // in bounds.
                      if (glyphId < 0 || glyphId > subTable.OrderDevice.Length)
                        continue;
                      if (lookups == null || lookupIndex < 0 || lookupIndex >= lookups.Length)
                        continue;
                      DatabaseSite lookup = lookups[lookupIndex] as DatabaseSite;
                      if (lookup == null)
                        continue;

                      // Index 0 is the current glyph; higher indices take the input glyph
                      // at that position.
                      int targetGlyphId = (glyphId == 0) ? glyphs[i] : glyphs[i + glyphId];

                      targetGlyphId = (ushort)lookup.PublishBitmap(targetGlyphId);
                      gidList.Add((ushort)targetGlyphId);
                    }

                    // Skipping the rest of the input span lets the loop's i++ land on the first
                    // lookahead glyph, so i = 3 with length 2 gives a next i of 6. Later rules in
                    // the class set are not tried.
                    doContinue = true;
                    i += subTable.OrderDevice.Length;
                    break;
                  }
                }
              }
            }
          }
        }

        // No rule matched, so the glyph passes through as it is.
        if (!doContinue)
          gidList.Add(glyphs[i]);
      }

      return gidList.ToArray();
    }

    internal override bool FindTeltanex(int value)
    {
      return this.coverage.FindTeltanex(value);
    }

    /// <summary>
    /// ReduceWindow and FindTeltanex both consult the coverage table first.
    /// </summary>
    ActionSet coverage;

    /// <summary>
    /// Together with inputClasses and lookaheadClasses, this classifies the preceding glyphs, the
    /// glyphs of the input span and the following glyphs respectively.
    /// </summary>
    ConnectionOptions backtrackClasses;
    public override string ToString()
    {
      return DomainContext.RebuildFunction(164098);
    }
    ConnectionOptions inputClasses;

    ConnectionOptions lookaheadClasses;
    /// <summary>
    /// Holds the rules for each input class, indexed by the class value from inputClasses, with
    /// null where a class has no class set.
    /// </summary>
    PageManager[][] classSets;
  }
}
