/*
 * Reads a contextual substitution subtable and applies it to a glyph sequence. LoadTemplate reads
 * a format word, a coverage offset and a list of rule-set offsets, then reads each rule in each
 * set through FileEventArgs. SaveMenuItem walks the input and finds a covered glyph's rule set
 * through its coverage index. For each rule, it checks the following components, then the
 * preceding context backwards, then the context after the components. The first rule that matches
 * replaces that span through referenced lookups. Glyphs that no rule matches are copied unchanged.
 */
namespace MivaFen.Mono
{
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class FileType : ContextTable
  {
    private AspectAttribute cancelCache;
    private FileEventArgs[][] firstVariable;
    internal FileType()
    {
    }

    internal AspectAttribute ResolveConfig
    {
      get { return this.cancelCache; }
    }

    internal FileEventArgs[][] ClearLine
    {
      get { return this.firstVariable; }
    }


    internal static FileType LoadTemplate(Stream parentOptions)
    {
      long startPos = parentOptions.Position;

      FileType result = new FileType();

      result.uriHeader = OtfTable.SaveImage(parentOptions, ref result.isValid);

      ushort otfCoverageOffset = OtfTable.SaveImage(parentOptions, ref result.isValid);

      ushort ligSetCount = OtfTable.SaveImage(parentOptions, ref result.isValid);

      ushort[] otfLigSetOffsets = new ushort[ligSetCount];

      OtfTable.CheckStore(parentOptions, otfLigSetOffsets, ref result.isValid);

      if (otfCoverageOffset > 0)
      {
        // Offsets are relative to the subtable start; a zero offset leaves cancelCache null.
        long actualPos = parentOptions.Seek(startPos + otfCoverageOffset, SeekOrigin.Begin);
        result.cancelCache = AspectAttribute.InsertDisk(parentOptions); //coverage
      }

      result.firstVariable = new FileEventArgs[ligSetCount][];

      ushort ligatureCount;
      for (int setIndex = 0; setIndex < ligSetCount; setIndex++)
      {
        if (otfLigSetOffsets[setIndex] != 0) //can be NULL
        {
          // Rule-set offsets are relative to the subtable start.
          parentOptions.Seek(startPos + otfLigSetOffsets[setIndex], SeekOrigin.Begin);
          ligatureCount = OtfTable.SaveImage(parentOptions, ref result.isValid);


          ushort[] otfLigatureOffsets = new ushort[ligatureCount];
          OtfTable.CheckStore(parentOptions, otfLigatureOffsets, ref result.isValid);
          result.firstVariable[setIndex] = new FileEventArgs[ligatureCount];
          for (int i = 0; i < ligatureCount; i++)
          {
            // Rule offsets are relative to their own rule set, so both offsets are added to the
            // subtable start.
            long actualPos = parentOptions.Seek(startPos + otfLigSetOffsets[setIndex] + otfLigatureOffsets[i], SeekOrigin.Begin);
            result.firstVariable[setIndex][i] = FileEventArgs.InsertDisk(parentOptions);
          }
        }
      }

      return result;
    }

    internal override ushort[] SaveMenuItem(params ushort[] parentOptions)
    {
      List<ushort> gList = new List<ushort>(parentOptions.Length);
      for (int gInd = 0; gInd < parentOptions.Length; gInd++)
      {
        bool ligApplied = false;
        int ligTableCoverageIndex = cancelCache.ReplaceAddin(parentOptions[gInd]);
        if (ligTableCoverageIndex != -1 && ligTableCoverageIndex < this.firstVariable.Length)
        {
          foreach (FileEventArgs o in firstVariable[ligTableCoverageIndex])
          {
            int i = 0;
            // Components are compared starting with the glyph right after the covered one.
            int end = gInd + 1;
            while (end < parentOptions.Length && i < o.SplitToolbox.Length)
            {
              if (parentOptions[end] != o.SplitToolbox[i])
              {
                break;
              }
              end++;
              i++;
            }

            if (i == o.SplitToolbox.Length) //matches components
            {
              i = 0;
              // Backward context is compared walking leftwards from the glyph before the covered
              // one, so TestAspect[0] is the nearest preceding glyph.
              end = gInd - 1;
              while (end >= 0 && i < o.TestAspect.Length)
              {
                if (parentOptions[end] != o.TestAspect[i])
                {
                  break;
                }
                end--;
                i++;
              }
              if (i == o.TestAspect.Length) //matches backward
              {
                i = 0;
                // Forward context starts just after the last component. Example: input [5, 7, 9,
                // 11], where 7 is covered, a rule with components [9], backward [5] and forward
                // [11]. The components match at index 2, the backward context at index 0, and the
                // forward context at 1 + 1 + 1 = 3.
                end = gInd + o.SplitToolbox.Length + 1;
                while (end < parentOptions.Length && i < o.ViewDeployment.Length)
                {
                  if (parentOptions[end] != o.ViewDeployment[i])
                  {
                    break;
                  }
                  end++;
                  i++;
                }
                if (i == o.ViewDeployment.Length) //matches forward
                {
                  int[] otfSubstLookupRecords = o.GeneratePartition;
                  // The sequence is the covered glyph followed by the rule's components, which at
                  // this point equal the input; in the example above it is [7, 9].
                  ushort[] seqGlyphs = new ushort[o.SplitToolbox.Length + 1];
                  seqGlyphs[0] = parentOptions[gInd];
                  for (i = 1; i < seqGlyphs.Length; i++)
                  {
                    seqGlyphs[i] = (ushort)o.SplitToolbox[i - 1];
                  }

                  for (i = 0; i < otfSubstLookupRecords.Length; i += 2)
                  {
                    int otfGlyphSequenceIndex = otfSubstLookupRecords[i];
                    int otfLookupListIndex = otfSubstLookupRecords[i + 1];
                    int nextGlyphId = seqGlyphs[otfGlyphSequenceIndex];
                    // Each record pairs a position in the sequence with an index into
                    // CloseServer.ToggleSelection.FindCondition. That entry, as a MemoryQueue,
                    // maps the glyph at that position. Records apply in order, so a later record
                    // sees the result of an earlier one at the same position.
                    nextGlyphId = (ushort)(CloseServer.ToggleSelection.FindCondition[otfLookupListIndex] as MemoryQueue).SelectOptions(nextGlyphId);
                    seqGlyphs[otfGlyphSequenceIndex] = (ushort)nextGlyphId;
                  }
                  gList.AddRange(seqGlyphs);

                  ligApplied = true;
                  // Together with the loop's own increment, this skips the consumed components.
                  // Later glyphs are still matched against the original input, not the substituted
                  // output.
                  gInd += o.SplitToolbox.Length;
                  // The first matching rule in the set wins, and later rules are not tried.
                  break;
                }
              }

            }
          }
        }

        if (!ligApplied)
        {
          gList.Add(parentOptions[gInd]);
        }
      }

      return gList.ToArray();
    }

    internal override bool DisconnectBuilder(int parentOptions)
    {
      return this.cancelCache.DisconnectBuilder(parentOptions);
    }

    public override string ToString()
    {
      return OutlineCollection.CleanVector(0x1FDC2);
    }
  }
}
