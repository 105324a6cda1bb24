/*
 * Parses a rule table whose rule sets are chosen by a class value, and applies its rules to glyph
 * arrays. FindComponent reads three parts: outputID, which decides whether a value may start a
 * rule; propStoreMap, a SymbolService that gives a value's class; and OpenClient, the rule sets of
 * EmulatorFactory rules. CopyClient keeps every value as it is unless a rule matches by class, in
 * which case it rewrites the matched run through lookups named in the rule.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class ConditionSet : TemplateStack
  {
    private DeviceCollection outputID;
    private SymbolService propStoreMap;
    private EmulatorFactory[][] logInstance;

    #region Properties.

    internal SymbolService TogglePartition
    {
      get { return this.propStoreMap; }
    }

    internal EmulatorFactory[][] OpenClient
    {
      get { return this.logInstance; }
    }

    #endregion

    internal static new ConditionSet FindComponent(Stream currentState)
    {
      long initialPosition = currentState.Position;

      ConditionSet keywordService = new ConditionSet();

      keywordService.firstPropStore = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort propertyOffset = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort propStoreMapOffset = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort plugInProviderCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort[] pluginInProviders = new ushort[plugInProviderCount];
      OtfTable.ToggleIcon(currentState, pluginInProviders, ref keywordService.isValid);

      // Both sub-tables have optional offsets, but CopyClient and ReduceOutline use them directly,
      // so those methods need both offsets to be nonzero.
      if (propertyOffset > 0)
      {
        currentState.Seek(initialPosition + propertyOffset, SeekOrigin.Begin);
        keywordService.outputID = DeviceCollection.FindEditor(currentState);
      }

      if (propStoreMapOffset > 0)
      {
        long position = currentState.Seek(initialPosition + propStoreMapOffset, SeekOrigin.Begin);
        keywordService.propStoreMap = SymbolService.FindEditor(currentState);
      }

      keywordService.logInstance = new EmulatorFactory[plugInProviderCount][];

      ushort entryCount;
      for (int g = 0; g < plugInProviderCount; g++)
      {
        // A zero set offset leaves a null slot, and CopyClient skips null slots.
        if (pluginInProviders[g] != 0)
        {
          long position = currentState.Seek(initialPosition + pluginInProviders[g], SeekOrigin.Begin);

          entryCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);
          ushort[] entryOffsets = new ushort[entryCount];
          OtfTable.ToggleIcon(currentState, entryOffsets, ref keywordService.isValid);

          keywordService.logInstance[g] = new EmulatorFactory[entryCount];
          for (int c = 0; c < entryCount; c++)
          {
            // Rule offsets count from their set: table start + set offset + rule offset.
            currentState.Seek(initialPosition + pluginInProviders[g] + entryOffsets[c], SeekOrigin.Begin);
            keywordService.logInstance[g][c] = EmulatorFactory.FindEditor(currentState);
          }
        }
      }

      return keywordService;
    }

    #region TT_FuncSubst.

    /// <summary>
    /// Answers through outputID, the same table that gates CopyClient.
    /// </summary>
    internal override bool ReduceOutline(int inputComponentIndex)
    {
      return outputID.ReduceOutline(inputComponentIndex);
    }

    #region TT_MapContext.

    internal override UInt16[] CopyClient(params UInt16[] currentState)
    {
      List<UInt16> result = new List<UInt16>(currentState.Length);

      bool anySubstituted;

      for (int m = 0; m < currentState.Length; m++)
      {
        anySubstituted = false;

        int coverageIndex = outputID.LoadOptions(currentState[m]);

        // The coverage index only decides whether a rule may start here. The rule set itself is
        // chosen by the class from propStoreMap on the next line.
        if (coverageIndex != -1 && coverageIndex < logInstance.Length)
        {
          int glyphIndex = propStoreMap.EditTeltanex(currentState[m]);

          if (glyphIndex != -1 && glyphIndex < logInstance.Length && logInstance[glyphIndex] != null)
          {
            foreach (EmulatorFactory sublookupRecord in logInstance[glyphIndex])
            {
              int s = 0;
              // Compares the class of each following value with DisableStore, not the value
              // itself. If the input ends first, s falls short and the rule fails.
              for (int mm = m + 1; mm < currentState.Length && s < sublookupRecord.DisableStore.Length; mm++, s++)
              {
                glyphIndex = propStoreMap.EditTeltanex(currentState[mm]);
                if (glyphIndex != sublookupRecord.DisableStore[s]) break;
              }

              if (s == sublookupRecord.DisableStore.Length)
              {
                int[] substitute = sublookupRecord.CloseDomain;
                UInt16[] matched = new UInt16[sublookupRecord.DisableStore.Length + 1];
                // A full match guarantees that the input holds DisableStore.Length values after m,
                // so the copy stays in range.
                Array.Copy(currentState, m, matched, 0, matched.Length);
                // CloseDomain holds pairs of (position in matched, PrintControl index); an odd
                // trailing value is ignored. Example: input a,b,c with a one-entry DisableStore
                // matching b's class gives matched a,b, and the pair (1,k) replaces b with lookup
                // k's ShowServer(b).
                for (int i = 0; i + 1 < substitute.Length; i += 2)
                {
                  int index = substitute[i];
                  int lookupListIndex = substitute[i + 1];

                  if (index < 0 || index > sublookupRecord.DisableStore.Length) continue;

                  int currentGlyph = matched[index];

                  currentGlyph = (ExtractXmlFile.JoinQueue.PrintControl[lookupListIndex] as FormEditor).ShowServer(currentGlyph);
                  matched[index] = (UInt16)currentGlyph;
                }
                result.AddRange(matched);

                anySubstituted = true;
                // Steps past the run so its values are not emitted twice: with m=0 and one
                // DisableStore entry, m becomes 1 and the loop moves on to 2.
                m += sublookupRecord.DisableStore.Length;
                break;
              }
            }
          }
        }

        if (!anySubstituted) result.Add(currentState[m]);
      }

      return result.ToArray();
    }

    #endregion

    public override string ToString()
    {
      return "gsub TT_MapContext Chaining 1";
    }

    #endregion
    
  }
}
