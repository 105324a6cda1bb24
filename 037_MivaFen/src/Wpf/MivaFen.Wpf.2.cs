/*
 * Looks up script, language and feature indices in a font's layout tables, then runs glyph-buffer
 * steps that assign glyph classes, clear and resolve attachment offsets and apply one lookup. The
 * value of tableTag picks which of the font's two table objects is searched. 65535 serves as the
 * "not found" index throughout. ProcessSelection yields a script index that ShowCondition takes;
 * both indices then feed ProcessAssistant, DeployOutline and TestAssembly, which check them
 * against the array bounds before use.
 */
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class ActionManager
  {
    internal const uint logPosition = 65535;
    internal const uint managerInitialized = 65535;
    internal const uint pathHeader = 65535;
    /// <summary>
    /// Shared empty array that SelectControl returns for an out-of-range feature index, so callers
    /// get an empty sequence instead of null.
    /// </summary>
    internal static ushort[] firstWindow = new ushort[0];

    /// <summary>
    /// The outer loop runs over the requested tags, so the caller's order sets the priority, not
    /// the table order. For example, with scriptTags [A, B] and a table holding B at 0 and A at 3,
    /// the result is index 3 with chosenScript A. scriptCount must not exceed scriptTags.Length.
    /// </summary>
    internal static bool ProcessSelection(OtfFont font, uint tableTag, uint[] scriptTags, uint scriptCount, out uint scriptIndex, out uint chosenScript)
    {
      // The value 1196643650 selects the PrintDrive tables; any other value selects ViewXmlFile.
      SolutionSettings scriptList = tableTag != 1196643650U ? font.ViewXmlFile.ExitSolution : font.PrintDrive.ExitSolution;
      for (uint tagIndex = 0; tagIndex < scriptCount; ++tagIndex)
      {
        for (uint index = 0; (long) index < (long) scriptList.CleanNetwork.Length; ++index)
        {
          if ((uint) scriptList.CleanNetwork[(int) index].NavigateEditor == scriptTags[(int) tagIndex])
          {
            scriptIndex = index;
            chosenScript = scriptTags[(int) tagIndex];
            return true;
          }
        }
      }
      // The fallback passes return false even when they find a script, so true means only that a
      // requested tag matched. They try PageHelper.outputHandle, then the value 1684434036, then
      // PageHelper.propStoreToken, and each reports its own constant as chosenScript.
      for (uint index = 0; (long) index < (long) scriptList.CleanNetwork.Length; ++index)
      {
        if (scriptList.CleanNetwork[(int) index].NavigateEditor == PageHelper.outputHandle)
        {
          scriptIndex = index;
          chosenScript = 1145457748U;
          return false;
        }
      }
      for (uint index = 0; (long) index < (long) scriptList.CleanNetwork.Length; ++index)
      {
        if (scriptList.CleanNetwork[(int) index].NavigateEditor == (PageHelper) 1684434036)
        {
          scriptIndex = index;
          chosenScript = 1684434036U;
          return false;
        }
      }
      for (uint index = 0; (long) index < (long) scriptList.CleanNetwork.Length; ++index)
      {
        if (scriptList.CleanNetwork[(int) index].NavigateEditor == PageHelper.propStoreToken)
        {
          scriptIndex = index;
          chosenScript = 1818326126U;
          return false;
        }
      }
      // ShowCondition checks for this sentinel and skips its search.
      scriptIndex = 65535U;
      chosenScript = 65535U;
      return false;
    }

    /// <summary>
    /// Same two-stage search as ProcessSelection, but over the language systems of one script.
    /// Requested tags win in caller order, and the fallback entry tagged 1684434036 returns false.
    /// A script index of 65535 goes straight to the sentinel.
    /// </summary>
    internal static bool ShowCondition(OtfFont font, uint tableTag, uint scriptIndex, uint[] languageTags, uint languageCount, out uint languageIndex)
    {
      if (scriptIndex != 65535U)
      {
        SolutionSettings scriptList = tableTag == 1196643650U ? font.PrintDrive.ExitSolution : font.ViewXmlFile.ExitSolution;
        for (uint tagIndex = 0; tagIndex < languageCount; ++tagIndex)
        {
          // The loop bound comes from SplitDomain, not ListAssistant.Length, so the two must agree
          // for the indexing to stay in range.
          for (uint index = 0; (int) index < scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.SplitDomain; ++index)
          {
            if ((uint) scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant[(int) index].UnregisterRegistry == languageTags[(int) tagIndex])
            {
              languageIndex = index;
              return true;
            }
          }
        }
        for (uint index = 0; (int) index < scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.SplitDomain; ++index)
        {
          if (scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant[(int) index].UnregisterRegistry == (ServerList) 1684434036)
          {
            languageIndex = index;
            return false;
          }
        }
      }
      languageIndex = 65535U;
      return false;
    }

    /// <summary>
    /// Walks the language system's UncheckDirectory in order and returns the first entry whose
    /// feature record has featureTag. The result is an index into the feature list, not a position
    /// within UncheckDirectory. Out-of-range indices or a null list give 65535 and false.
    /// </summary>
    internal static bool ProcessAssistant(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, uint featureTag, out uint featureIndex)
    {
      SolutionSettings scriptList = (SolutionSettings) null;
      LineScope featureList = (LineScope) null;
      if (tableTag == 1196643650U)
      {
        scriptList = font.PrintDrive.ExitSolution;
        featureList = font.PrintDrive.CloseDevice;
      }
      else if (tableTag == 1196445523U)
      {
        scriptList = font.ViewXmlFile.ExitSolution;
        featureList = font.ViewXmlFile.CloseDevice;
      }
      if (scriptIndex >= 0U && (long) scriptIndex < (long) scriptList.CleanNetwork.Length && (languageIndex >= 0U && (long) languageIndex < (long) scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant.Length && scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant[(int) languageIndex].HideXmlFile.UncheckDirectory != null))
      {
        foreach (ushort feature in scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant[(int) languageIndex].HideXmlFile.UncheckDirectory)
        {
          if (featureTag == (uint) featureList.TestFile[(int) feature].IncreaseProject)
          {
            featureIndex = (uint) feature;
            return true;
          }
        }
      }
      featureIndex = 65535U;
      return false;
    }

    /// <summary>
    /// Searches the whole feature list and ignores script and language. When tags repeat, the
    /// lowest index wins.
    /// </summary>
    internal static bool PublishComponent(OtfFont font, uint tableTag, uint featureTag, out uint featureIndex)
    {
      LineScope featureList = tableTag == 1196643650U ? font.PrintDrive.CloseDevice : font.ViewXmlFile.CloseDevice;
      int length = featureList.TestFile.Length;
      for (int index = 0; index < length; ++index)
      {
        if (featureTag == (uint) featureList.TestFile[index].IncreaseProject)
        {
          featureIndex = (uint) index;
          return true;
        }
      }
      featureIndex = 65535U;
      return false;
    }

    /// <summary>
    /// Returns the FormatNode count of the selected table. RegisterMemory rejects lookup indices at
    /// or above the same count on PrintDrive.
    /// </summary>
    internal static uint BatchBuildPage(OtfFont font, uint tableTag)
    {
      return (tableTag == 1196643650U ? font.PrintDrive.ResolveAssistant : font.ViewXmlFile.ResolveAssistant).FormatNode;
    }

    internal static ushort[] SelectControl(OtfFont font, uint tableTag, uint featureIndex, uint startOffset)
    {
      LineScope featureList = tableTag == 1196643650U ? font.PrintDrive.CloseDevice : font.ViewXmlFile.CloseDevice;
      // Any index at or past the end, including the 65535 sentinel, yields the shared empty array.
      return (long) featureIndex >= (long) featureList.TestFile.Length ? ActionManager.firstWindow : featureList.TestFile[(int) featureIndex].CleanAddin.SelectClient;
    }

    internal static bool PrintDisk(OtfFont font, uint tableTag, int[] coords, ref uint coordCount, out uint variationsIndex)
    {
      variationsIndex = 65535U;
      return false;
    }

    /// <summary>
    /// Reads the language system's ListPath directly as a feature index. 65535 there means no
    /// entry, so featureTag is 0 and the result is false. For example, ListPath 7 gives
    /// featureIndex 7, the tag of feature record 7, and true.
    /// </summary>
    internal static bool DeployOutline(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, out uint featureIndex, out uint featureTag)
    {
      LineScope featureList = tableTag != 1196643650U ? font.ViewXmlFile.CloseDevice : font.PrintDrive.CloseDevice;
      SolutionSettings scriptList = tableTag != 1196643650U ? font.ViewXmlFile.ExitSolution : font.PrintDrive.ExitSolution;
      ConditionLoader languageSystem = (ConditionLoader) null;
      if (scriptIndex >= 0U && (long) scriptIndex < (long) scriptList.CleanNetwork.Length && (languageIndex >= 0U && (long) languageIndex < (long) scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant.Length))
        languageSystem = scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant[(int) languageIndex].HideXmlFile;
      if (languageSystem != null)
      {
        featureIndex = (uint) languageSystem.ListPath;
        int tag;
        if (featureIndex == 65535U)
        {
          tag = 0;
        }
        else
        {
          LineType requiredTag = featureList.TestFile[(int) languageSystem.ListPath].IncreaseProject;
          tag = (int) requiredTag;
        }
        featureTag = (uint) tag;
      }
      else
      {
        featureIndex = 65535U;
        featureTag = 0U;
      }
      return featureIndex != 65535U;
    }

    /// <summary>
    /// Fills featureIndices with feature tag → feature index and leaves existing keys with other
    /// tags untouched. The loop runs backwards, so when two entries share a tag, the earlier one is
    /// written last and wins. For entries [3, 5] with the same tag T, T maps to 3.
    /// </summary>
    internal static void TestAssembly(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, Dictionary<int, int> featureIndices)
    {
      LineScope featureList = tableTag != 1196643650U ? font.ViewXmlFile.CloseDevice : font.PrintDrive.CloseDevice;
      SolutionSettings scriptList = tableTag != 1196643650U ? font.ViewXmlFile.ExitSolution : font.PrintDrive.ExitSolution;
      ConditionLoader languageSystem = (ConditionLoader) null;
      if (scriptIndex >= 0U && (long) scriptIndex < (long) scriptList.CleanNetwork.Length)
      {
        if (languageIndex >= 0U && (long) languageIndex < (long) scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant.Length)
          languageSystem = scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.ListAssistant[(int) languageIndex].HideXmlFile;
        else
          languageSystem = scriptList.CleanNetwork[(int) scriptIndex].SaveDeployment.OrderGroup;
      }
      // Reached when the script index is out of range or the chosen language system is null; the
      // dictionary is left unchanged.
      if (languageSystem == null)
        return;
      for (int index = languageSystem.UncheckDirectory.Length - 1; index >= 0; --index)
      {
        int key = (int) languageSystem.UncheckDirectory[index];
        DriveManager feature = featureList.TestFile[key];
        Dictionary<int, int> dictionary = featureIndices;
        LineType tag = feature.IncreaseProject;
        int tagKey = (int) tag;
        int value = key;
        dictionary[tagKey] = value;
      }
    }

    /// <summary>
    /// Always uses the PrintDrive table. It returns false without touching the glyphs when
    /// lookupIndex is at or above FormatNode; otherwise it wraps the glyph range in a NetworkTable
    /// and returns the lookup's result.
    /// </summary>
    internal static bool RegisterMemory(OtfFont font, int lookupIndex, int[] glyphs, int offset, int length, bool zeroContext)
    {
      ToolboxFactory substitutionTable = font.PrintDrive;
      if (lookupIndex >= substitutionTable.ResolveAssistant.FormatNode)
        return false;
      NetworkTable data = new NetworkTable(font, glyphs, offset, length, zeroContext);
      return new EditorSet(substitutionTable).ProcessSelection(lookupIndex).ProcessSelection(data);
    }

    internal static void ListCondition(BuilderStream buffer)
    {
      // The flag passed to SelectQueue is true only when CheckPath equals 1.
      buffer.SelectQueue(new StreamContext.DockingPane(), buffer.CheckPath == 1);
    }

    /// <summary>
    /// Handles only the first ViewXmlFile entries of PrintDrive; slots beyond that count are left
    /// alone. Each entry's CleanContext is looked up from its ListCondition value and its
    /// OrderContext is reset to 0.
    /// </summary>
    internal static void ClearDisk(OtfFont font, BuilderStream buffer)
    {
      PageStream glyphClasses = font.ReduceMenuItem;
      int count = buffer.ViewXmlFile;
      StreamContext[] infos = buffer.PrintDrive;
      for (int index = 0; index < count; ++index)
      {
        infos[index].CleanContext = glyphClasses.ShowDatabase(infos[index].ListCondition);
        infos[index].OrderContext = 0;
      }
    }

    internal static void UpdateWindow(OtfFont font, BuilderStream buffer)
    {
      ActionManager.ClearDisk(font, buffer);
    }

    /// <summary>
    /// Zeroes the offset and type of every attachment. CleanBuilder treats a zero TestAssembly as
    /// "no attachment", so stale links from earlier passes are dropped.
    /// </summary>
    internal static void UncheckGroup(OtfFont font, BuilderStream buffer)
    {
      int count = buffer.ViewXmlFile;
      for (int index = 0; index < count; ++index)
      {
        buffer.DetachOutline[index].TestAssembly = 0;
        buffer.DetachOutline[index].RegisterMemory = 0;
      }
    }

    internal static void CleanContext(OtfFont font, BuilderStream buffer)
    {
    }

    internal static void OrderContext(OtfFont font, BuilderStream buffer)
    {
      int count = buffer.ViewXmlFile;
      // DetachOutline is read only after ResolveSelection holds, so ClonePane runs first when
      // needed.
      if (!buffer.ResolveSelection)
        buffer.ClonePane();
      ResourceTable[] positions = buffer.DetachOutline;
      SelectionSet direction = buffer.UncheckMethod.managerInitialized;
      // Attachment chains are resolved only when bit 8 of lineSet is set, with a recursion depth
      // of 64 per entry.
      if ((buffer.lineSet & 8) != 0)
      {
        for (int index = 0; index < count; ++index)
          ActionManager.CleanBuilder(positions, count, index, direction, 64);
      }
      // A zero UncheckMethod skips scaling. Otherwise each nonzero DeployOutline adds its scaled,
      // rounded value to PrintDisk; for example, ToggleToolbar 0.2 and DeployOutline 12 add
      // round(2.4) = 2.
      if (font.UncheckMethod == 0.0)
        return;
      for (int index = 0; index < count; ++index)
      {
        if (positions[index].DeployOutline != 0)
          positions[index].PrintDisk += (int) System.Math.Round(font.ToggleToolbar * (double) positions[index].DeployOutline);
      }
    }

    /// <summary>
    /// TestAssembly holds a relative offset to the attached entry. It is cleared before recursing,
    /// so each entry is resolved at most once and a cycle stops at the cleared link.
    /// </summary>
    internal static void CleanBuilder(ResourceTable[] positions, int count, int index, SelectionSet direction, int depth)
    {
      int offset = positions[index].TestAssembly;
      int attachType = positions[index].RegisterMemory;
      if (offset == 0)
        return;
      positions[index].TestAssembly = 0;
      int attachedIndex = index + offset;
      // When the target lies past count or depth runs out, the link is dropped without adding
      // anything.
      if (attachedIndex >= count || depth == 0)
        return;
      // The attached entry is resolved first, so its values are final before they are added here.
      ActionManager.CleanBuilder(positions, count, attachedIndex, direction, depth - 1);
      // When bit 2 of the attachment type is set, only one axis is inherited, chosen by
      // CommandSet.PrintDisk on the direction.
      if ((attachType & 2) != 0)
      {
        if (CommandSet.PrintDisk(direction))
        {
          positions[index].DeployOutline += positions[attachedIndex].DeployOutline;
        }
        else
        {
          positions[index].PrintDisk += positions[attachedIndex].PrintDisk;
        }
      }
      else
      {
        positions[index].PrintDisk += positions[attachedIndex].PrintDisk;
        positions[index].DeployOutline += positions[attachedIndex].DeployOutline;
        // Both axes are inherited, then adjusted by the entries in between. For attachedIndex 2
        // and index 4, the first direction group subtracts the BatchBuildPage and SelectControl
        // values of entries 2 and 3; other directions add those of entries 3 and 4.
        if (direction == SelectionSet.managerInitialized || direction == SelectionSet.firstWindow)
        {
          for (int current = attachedIndex; current < index; ++current)
          {
            positions[index].PrintDisk -= positions[current].BatchBuildPage;
            positions[index].DeployOutline -= positions[current].SelectControl;
          }
        }
        else
        {
          for (int current = attachedIndex + 1; current < index + 1; ++current)
          {
            positions[index].PrintDisk += positions[current].BatchBuildPage;
            positions[index].DeployOutline += positions[current].SelectControl;
          }
        }
      }
    }

    /// <summary>
    /// Builds a QueueFactory from the plan, font and buffer and runs it over the font's ViewAspect.
    /// </summary>
    internal static void BuildResource(ProcessType plan, OtfFont font, BuilderStream buffer)
    {
      GroupLoader layout = font.ViewAspect;
      new QueueFactory(plan, font, buffer).ProcessSelection(layout);
    }
  }
}

#region Next file

namespace MivaFen.Wpf
{
  /// <summary>
  /// Bit-flag constants of single powers of two, plus masks that combine them: 14 is 2|4|8, 224 is
  /// 32|64|128, and 65280 covers bits 8 to 15.
  /// </summary>
  internal class TreeNode
  {
    internal const int logPosition = 1;
    internal const int managerInitialized = 2;
    internal const int pathHeader = 4;
    internal const int firstWindow = 8;
    internal const int lockMap = 14;
    internal const int generatorDisposed = 16;
    internal const int nextPath = 224;
    internal const int addressInstance = 65280;
  }
}

#endregion
#region Next file

namespace MivaFen.Wpf
{
  /// <summary>
  /// Immutable pair of a uint tag and a ViewSet, set once in the constructor and exposed read-only.
  /// </summary>
  internal class ViewLayout
  {
    private uint tag;
    private ViewSet value;

    internal ViewLayout(uint tag, ViewSet value)
    {
      this.tag = tag;
      this.value = value;
    }

    internal uint SortAddin
    {
      get
      {
        return this.tag;
      }
    }

    internal ViewSet CopyAddin
    {
      get
      {
        return this.value;
      }
    }
  }
}

#endregion
#region Next file

namespace MivaFen.Wpf
{
  /// <summary>
  /// Holds match settings set through its setter methods. UpdateWindow and UncheckGroup test one
  /// glyph against them; OrderContext matches a run of glyphs through the context's iterator, with
  /// logPosition as the run-length cap.
  /// </summary>
  internal class DriveTree
  {
    internal const int logPosition = 64;
    private int lookupProps;
    private bool ignoreZwnj;
    private bool ignoreZwj;
    private bool perSyllable;
    private byte syllable;
    private DriveTree.ActionTable matcher;
    private object matchData;
    /// <summary>
    /// -1 has all bits set, so every glyph passes the mask test in UpdateWindow until TestAssembly
    /// narrows it.
    /// </summary>
    private int mask = -1;

    internal void SelectControl(bool value)
    {
      this.ignoreZwnj = value;
    }

    internal void PrintDisk(bool value)
    {
      this.ignoreZwj = value;
    }

    internal void DeployOutline(int value)
    {
      this.lookupProps = value;
    }

    internal void TestAssembly(int value)
    {
      this.mask = value;
    }

    internal void RegisterMemory(bool value)
    {
      this.perSyllable = value;
    }

    /// <summary>
    /// Keeps the syllable only while perSyllable is set, so RegisterMemory must be called first.
    /// Zero turns off the syllable test in UpdateWindow.
    /// </summary>
    internal void ListCondition(byte value)
    {
      this.syllable = this.perSyllable ? value : (byte) 0;
    }

    internal void ClearDisk(DriveTree.ActionTable matcher, object matchData)
    {
      this.matcher = matcher;
      this.matchData = matchData;
    }

    /// <summary>
    /// Gives logPosition when the mask test fails, the syllable differs or the matcher rejects;
    /// managerInitialized when the matcher accepts; and pathHeader when no matcher is set. For
    /// example, mask 2 against UpdateWindow 4 gives 0, so logPosition.
    /// </summary>
    internal DriveTree.TextFileInfo UpdateWindow(StreamContext info, int glyph)
    {
      if ((info.UpdateWindow & this.mask) == 0 || this.syllable != 0 && this.syllable != info.CleanBuilder)
        return DriveTree.TextFileInfo.logPosition;
      if (this.matcher != null)
      {
        if (!this.matcher.SortAddin(info, glyph, this.matchData))
          return DriveTree.TextFileInfo.logPosition;
        return DriveTree.TextFileInfo.managerInitialized;
      }
      return DriveTree.TextFileInfo.pathHeader;
    }

    internal DriveTree.ActivatorManager UncheckGroup(RegistryEventArgs context, StreamContext info)
    {
      if (!context.NavigateReference(info, this.lookupProps))
        return DriveTree.ActivatorManager.managerInitialized;
      // Gives pathHeader only when UpdateStub holds and neither IncreaseToolbar nor ExitFunction
      // blocks it. Each of those checks is ignored when the matching flag is set.
      if (info.UpdateStub() && (this.ignoreZwnj || !info.IncreaseToolbar()) && (this.ignoreZwj || !info.ExitFunction()))
        return DriveTree.ActivatorManager.pathHeader;
      return DriveTree.ActivatorManager.logPosition;
    }

    /// <summary>
    /// Fails unless count equals data.BatchBuildPage. Data index 0 is never compared, and input is
    /// read one slot behind, so input needs count−1 entries.
    /// </summary>
    internal static bool CleanContext(NetworkTable data, int count, int[] input, int inputStart, DriveTree.ActionTable matcher, object matchData)
    {
      if (count != data.BatchBuildPage)
        return false;
      StreamContext info = new StreamContext();
      for (int index = 1; index < count; ++index)
      {
        info.ListCondition = data.ProcessAssistant[index];
        if (!matcher.SortAddin(info, input[index - 1], matchData))
          return false;
      }
      return true;
    }

    internal static bool OrderContext(RegistryEventArgs context, int count, int[] input, int inputStart, DriveTree.ActionTable matcher, object matchData, ref int endPosition, int[] matchPositions, int[] totalComponentCount)
    {
      // Runs of logPosition (64) or more are rejected at once.
      if (count >= DriveTree.logPosition)
        return false;
      BuilderStream buffer = context.CleanBuilder;
      ToolboxTree iterator = context.UncheckEditor;
      iterator.DeployOutline(buffer.DisablePackage);
      iterator.SelectControl(matcher, matchData);
      iterator.PrintDisk(input, inputStart);
      int totalComponents = 0;
      int firstLigatureId = buffer.ListStream().CleanWindow();
      int firstLigatureComponent = buffer.ListStream().FormatDrive();
      DriveTree.ControlList ligatureState = DriveTree.ControlList.logPosition;
      int[] unsafeTo = new int[1];
      // Each step records the iterator position in matchPositions[index + 1], so matchPositions
      // needs count + 1 slots. Slot 0 gets the start position once all steps succeed.
      for (int index = 0; index < count; ++index)
      {
        if (!iterator.UpdateWindow(unsafeTo))
        {
          // On failure, endPosition comes from the iterator's unsafeTo value, not from the last
          // matched position.
          endPosition = unsafeTo[0];
          return false;
        }
        matchPositions[index + 1] = iterator.PublishComponent;
        int ligatureId = buffer.PrintDrive[iterator.PublishComponent].CleanWindow();
        int ligatureComponent = buffer.PrintDrive[iterator.PublishComponent].FormatDrive();
        // When the start glyph sits inside a ligature component, a glyph from another ligature or
        // component triggers a backward search of the output for that ligature's base entry
        // (component 0). The result is cached in ligatureState, so the search runs at most once
        // per call.
        if (firstLigatureId != 0 && firstLigatureComponent != 0)
        {
          if (firstLigatureId != ligatureId || firstLigatureComponent != ligatureComponent)
          {
            if (ligatureState == DriveTree.ControlList.logPosition)
            {
              bool found = false;
              StreamContext[] output = buffer.FindSymbol;
              int position = buffer.ViewAspect;
              for (; position != 0 && output[position - 1].CleanWindow() == firstLigatureId; --position)
              {
                if (output[position - 1].FormatDrive() == 0)
                {
                  --position;
                  found = true;
                  break;
                }
              }
              if (found && iterator.ListCondition(output[position]) == DriveTree.ActivatorManager.managerInitialized)
                ligatureState = DriveTree.ControlList.pathHeader;
              else
                ligatureState = DriveTree.ControlList.managerInitialized;
            }
            if (ligatureState == DriveTree.ControlList.managerInitialized)
              return false;
          }
        }
        else if (ligatureId != 0 && ligatureComponent != 0 && ligatureId != firstLigatureId)
        {
          return false;
        }
        totalComponents += buffer.PrintDrive[iterator.PublishComponent].ExitComponent();
      }
      endPosition = iterator.PublishComponent + 1;
      if (totalComponentCount != null)
      {
        // The start glyph's components are counted only when the caller asks for a total.
        totalComponents += buffer.ListStream().ExitComponent();
        totalComponentCount[0] = totalComponents;
      }
      matchPositions[0] = buffer.DisablePackage;
      return true;
    }

    internal enum TextFileInfo
    {
      logPosition,
      managerInitialized,
      pathHeader,
    }

    internal enum ActivatorManager
    {
      logPosition,
      managerInitialized,
      pathHeader,
    }

    /// <summary>
    /// The base matcher rejects every glyph; TextFileResolver accepts a glyph only when it equals
    /// info.ListCondition.
    /// </summary>
    internal class ActionTable
    {
      internal virtual bool SortAddin(StreamContext info, int glyph, object data)
      {
        return false;
      }
    }

    internal class TextFileResolver : DriveTree.ActionTable
    {
      internal override bool SortAddin(StreamContext info, int glyph, object data)
      {
        return info.ListCondition == glyph;
      }
    }

    /// <summary>
    /// States of the cached ligature check in OrderContext: logPosition means not yet checked,
    /// managerInitialized means failed, and pathHeader means passed.
    /// </summary>
    private enum ControlList
    {
      logPosition,
      managerInitialized,
      pathHeader,
    }
  }
}
#endregion
