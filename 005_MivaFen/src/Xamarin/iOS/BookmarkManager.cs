/*
 * Parses a rule table whose rules match a run of input values together with context before and
 * after it, then applies those rules to an array of glyph values. RebuildToolbar fills outputID,
 * which maps a value to a rule-set index, and CopyContext, which holds the rule sets of
 * ComponentEditor rules. CopyClient scans the input, and for the first rule in the selected set
 * whose three sequences all match, it rewrites the matched run through other lookups named by
 * index pairs. ReduceOutline answers through the same DeviceCollection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class BookmarkManager : AssistantOptions
  {
    private DeviceCollection outputID;        
    private ComponentEditor[][] currentVersion;

    #region Properties.

    internal DeviceCollection QuoteTeltanex
    {
      get { return this.outputID; }
    }

    internal ComponentEditor[][] CopyContext
    {
      get { return this.currentVersion; }
    }

    #endregion

    internal static new BookmarkManager RebuildToolbar(System.IO.Stream previousMessage)
    {
      long initialPosition = previousMessage.Position;   

      BookmarkManager keywordService = new BookmarkManager();

      keywordService.firstPropStore = OtfTable.AddDevice(previousMessage, ref keywordService.isValid);
      ushort outputIDOffset = OtfTable.AddDevice(previousMessage, ref keywordService.isValid);
      ushort languageCount = OtfTable.AddDevice(previousMessage, ref keywordService.isValid);
      ushort[] languageOffsets = new ushort[languageCount];
      OtfTable.ToggleIcon(previousMessage, languageOffsets, ref keywordService.isValid);

      // CopyClient and ReduceOutline call outputID directly, so they need this offset to be
      // nonzero.
      if (outputIDOffset > 0)
      {
        long position = previousMessage.Seek(initialPosition + outputIDOffset, SeekOrigin.Begin);
        keywordService.outputID = DeviceCollection.FindEditor(previousMessage);
      }

      keywordService.currentVersion = new ComponentEditor[languageCount][];

      ushort entryCount;
      for (int l = 0; l < languageCount; l++)
      {
        // A zero set offset leaves that slot null, and CopyClient checks for null before using a
        // set.
        if (languageOffsets[l] != 0)
        {
          previousMessage.Seek(initialPosition + languageOffsets[l], SeekOrigin.Begin);

          entryCount = OtfTable.AddDevice(previousMessage, ref keywordService.isValid);
          ushort[] entryOffsets = new ushort[entryCount];
          OtfTable.ToggleIcon(previousMessage, entryOffsets, ref keywordService.isValid);

          keywordService.currentVersion[l] = new ComponentEditor[entryCount];
          for (int e = 0; e < entryCount; e++)
          {
            // Entry offsets count from their set, not from the table: a set at 40 with entry
            // offset 6 is read at table start + 46.
            long position = previousMessage.Seek(initialPosition + languageOffsets[l] + entryOffsets[e], SeekOrigin.Begin);
            keywordService.currentVersion[l][e] = ComponentEditor.FindEditor(previousMessage);
          }
        }
      }

      return keywordService;
    }

    #region TT_FuncSubst.

    #region TT_MapContext.

    internal override UInt16[] CopyClient(params UInt16[] currentState)
    {
      List<UInt16> result = new List<UInt16>(currentState.Length);

      bool anySubstituted;

      for (int g = 0; g < currentState.Length; g++)
      {
        anySubstituted = false;

        // The index from outputID picks the rule set. A result of -1 means no rule starts here,
        // and the value is copied through unchanged.
        int scriptIndex = outputID.LoadOptions(currentState[g]);

        if (scriptIndex != -1 && scriptIndex < currentVersion.Length && currentVersion[scriptIndex] != null)
        {
          foreach (ComponentEditor backtrack in currentVersion[scriptIndex])
          {
            int c = 0;
            int gg = g + 1;

            // First check: the DisableStore values must equal the values right after position g,
            // in order.
            while (gg < currentState.Length && c < backtrack.DisableStore.Length)
            {
              if (currentState[gg] != backtrack.DisableStore[c]) break;
              gg++;
              c++;
            }

            if (c == backtrack.DisableStore.Length)
            {
              c = 0;
              gg = g - 1;
              // Second check: walks backwards from g-1, so FindOptions[0] is compared with the
              // value just before g.
              while (gg >= 0 && c < backtrack.FindOptions.Length)
              {
                if (currentState[gg] != backtrack.FindOptions[c]) break;
                gg--;
                c++;
              }

              if (c == backtrack.FindOptions.Length)
              {
                c = 0;
                // Third check: starts past the DisableStore run, at g + DisableStore.Length + 1.
                gg = g + backtrack.DisableStore.Length + 1;
                while (gg < currentState.Length && c < backtrack.CloneView.Length)
                {
                  if (currentState[gg] != backtrack.CloneView[c]) break;
                  gg++;
                  c++;
                }

                if (c == backtrack.CloneView.Length)
                {
                  int[] substitute = backtrack.CloseDomain;
                  // Only the run is rewritten, meaning the value at g plus the DisableStore
                  // values; the context matched by the second and third checks is left as it is.
                  int[] inputGlyphs = new int[backtrack.DisableStore.Length + 1];
                  for (int i = 0; i < inputGlyphs.Length; i++) inputGlyphs[i] = currentState[g + i];
                  // CloseDomain holds pairs of (position in the run, PrintControl index). A
                  // trailing unpaired value is ignored, and positions outside the run are skipped.
                  // Example: input 5,7,9,11 at g=1, with DisableStore [9], FindOptions [5] and
                  // CloneView [11], gives the run 7,9, which each pair may rewrite.
                  for (int s = 0; s + 1 < substitute.Length; s += 2)
                  {
                    int index = substitute[s]; //original input index.
                    int lookupListindex = substitute[s + 1];

                    if (index < 0 || index > backtrack.DisableStore.Length) continue;

                    int currentGlyphIndex = inputGlyphs[index];

                    currentGlyphIndex = (ExtractXmlFile.JoinQueue.PrintControl[lookupListindex] as FormEditor).ShowServer(currentGlyphIndex);
                    inputGlyphs[index] = currentGlyphIndex;
                  }
                  foreach (int glyph in inputGlyphs) result.Add((UInt16)glyph);

                  anySubstituted = true;
                  // Moves g past the run; with the loop's own increment, scanning resumes right
                  // after it. Each input value is therefore emitted exactly once, and the output
                  // keeps the input's length. break stops later rules from being tried once one
                  // has applied.
                  g += backtrack.DisableStore.Length;
                  break;
                }
              }
            }
          }
        }

        if (!anySubstituted) result.Add(currentState[g]);
      }

      return result.ToArray();
    }

    #endregion

    /// <summary>
    /// Answers through the same DeviceCollection that selects the rule sets.
    /// </summary>
    internal override bool ReduceOutline(int inputComponentIndex)
    {
      return outputID.ReduceOutline(inputComponentIndex);
    }

    #endregion
    
    public override string ToString()
    {
      return "gsub TT_MapContext";
    }
  }
}
