/*
 * Configures a MenuItemResolver for one script and supplies its shaping rules. The constructor
 * sets the inherited flags and selects the MenuItemInvoker and ImageLayout modes. CloseView and
 * QuoteDeployment register feature tags, and the handlers between them, in a fixed order.
 * GenerateOptions tags every glyph with two category bytes that LoadFile and its wrappers later
 * test. ViewTreeNode and RemovePackage adjust how characters decompose and compose before
 * deferring to ConfigSettings. EmulatorService orders glyphs by the second of those bytes.
 */
namespace MivaFen.Xamarin.iOS
{
using System.Collections;
using System.Collections.Generic;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
internal class ViewLayout : MenuItemResolver
    {
    internal ViewLayout()
      {
      optionsCollection = true;
      parentFilter = true;
      logToken = true;
      urlSet = true;
      lastNames = false;
      wrapper = true;
      nextPropStore = true;
      colorToken = false;
      previousGenerator = true;
      filterInitialized = MenuItemInvoker.parentQuery;
      activePath = ImageLayout.sessionCount;
      }

    /// <summary>
    /// Category numbers 0 to 17 that the mask builders below pass to ContextSettings.DisposeDialog;
    /// containerCollection repeats versionList's value of 11.
    /// </summary>
    internal const int handlerHandle = 0;
    internal const int firstKeywords = 1;
    internal const int address = 2;
    internal const int handlerEnabled = 3;
    internal const int uriPosition = 4;
    internal const int propStoreEnabled = 5;
    internal const int outputPosition = 6;
    internal const int keywordsToken = 7;
    internal const int syncObjectHandle = 8;
    internal const int rootVariable = 9;
    internal const int keywordsHeader = 10;
    internal const int versionList = 11;
    internal const int previousQuery = 12;
    internal const int currentUrl = 13;
    internal const int currentAddress = 14;
    internal const int addressEnabled = 15;
    internal const int nameMap = 16;
    internal const int parentWrapper = 17;
    internal const int containerCollection = 11;
    /// <summary>
    /// Seventeen tag and flag pairs. CloseView walks them in two runs, splitting after entry 11, so
    /// reordering entries moves a tag between the two handler groups.
    /// </summary>
    internal static ControlLayout[] outputHandle = new ControlLayout[] {
      new ControlLayout(ActivityHelper.DisposeDialog(110, 117, 107, 116), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(97, 107, 104, 110), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(114, 112, 104, 102), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(114, 107, 114, 102), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(112, 114, 101, 102), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(98, 108, 119, 102), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(97, 98, 118, 102), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(104, 97, 108, 102), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(112, 115, 116, 102), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(118, 97, 116, 117), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(99, 106, 99, 116), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(105, 110, 105, 116), EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(112, 114, 101, 115), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(97, 98, 118, 115), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(98, 108, 119, 115), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(112, 115, 116, 115), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
      new ControlLayout(ActivityHelper.DisposeDialog(104, 97, 108, 110), EmulatorInvoker.activePath | EmulatorInvoker.parentQuery | EmulatorInvoker.optionsCollection | EmulatorInvoker.nextPropStore),
    };
    /// <summary>
    /// Order matters here: the two opening tags follow a ServerDesigner. The first eleven table
    /// entries then each follow a ConditionResolver stage, with DetachQueue(null) after each one. c
    /// carries over, so the second loop starts at entry 11 and registers the rest after a PathSet.
    /// </summary>
    internal override void CloseView(TextFileCollection sessionCount)
      {
      sessionCount.EnableForm.DetachQueue(new ServerDesigner());
      sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(108, 111, 99, 108), EmulatorInvoker.nextPropStore, 1);
      sessionCount.EnableForm.NavigateAction(ActivityHelper.DisposeDialog(99, 99, 109, 112), EmulatorInvoker.nextPropStore, 1);
      int c = 0;
      sessionCount.EnableForm.DetachQueue(new ConditionResolver());
      for (; c < 11; c++)
        {
        sessionCount.EnableForm.NavigateEditor(outputHandle[c].UncheckTemplate, outputHandle[c].AttachServer, 1);
        sessionCount.EnableForm.DetachQueue(null);
        }
      sessionCount.EnableForm.DetachQueue(new PathSet());
      for (; c < outputHandle.Length; c++)
        {
        sessionCount.EnableForm.NavigateEditor(outputHandle[c].UncheckTemplate, outputHandle[c].AttachServer, 1);
        }
      }
    internal override void QuoteDeployment(TextFileCollection sessionCount)
      {
      // One further tag is added, followed by a DiskEditor handler.
      sessionCount.EnableForm.ResolveReference(ActivityHelper.DisposeDialog(108, 105, 103, 97));
      sessionCount.EnableForm.DetachQueue(new MenuItemResolver.DiskEditor());
      }
    internal override object ReplaceFile(ConfigTable sessionCount)
      {
      return new AspectSet(sessionCount);
      }
    internal override void NavigateDrive(ConfigTable sessionCount, SymbolLayout activePath, OtfFont filterInitialized)
      {
      // The glyph id is read but not passed on; the work is done by ProcessIcon.
      int glyphId = sessionCount.DisableTreeNode;
      this.ProcessIcon(sessionCount, activePath, filterInitialized);
      }
    /// <summary>
    /// Both out values are zeroed first so they are assigned on the early return. The four listed
    /// code points report no decomposition, and all others go to ConfigSettings.ResolveReference.
    /// </summary>
    internal override bool ViewTreeNode(SelectionToken sessionCount, int activePath, out int filterInitialized, out int parentQuery)
      {
      filterInitialized = parentQuery = 0;
      switch (activePath)
        {
        case 2353:
        case 2524:
        case 2525:
        case 2964:
          return false;
        }
      return ConfigSettings.ResolveReference(sessionCount, activePath, out filterInitialized, out parentQuery);
      }
    /// <summary>
    /// parentQuery is zeroed so every return path assigns it. A character that ExitEditor flags
    /// from its ConfigSettings.OpenAddin value never composes. The pair 2479 followed by 2492 gives
    /// 2527 before the general table is consulted.
    /// </summary>
    internal override bool RemovePackage(SelectionToken sessionCount, int activePath, int filterInitialized, out int parentQuery)
      {
      parentQuery = 0;
      if (BookmarkHelper.ExitEditor(ConfigSettings.OpenAddin(activePath)))
        return false;
      if (activePath == 2479 && filterInitialized == 2492)
        {
        parentQuery = 2527;
        return true;
        }
      return ConfigSettings.DetachQueue(sessionCount, activePath, filterInitialized, out parentQuery);
      }
    /// <summary>
    /// Only the first RebuildSelection entries are categorised, even if the glyph array is longer.
    /// </summary>
    internal override void GenerateOptions(ConfigTable sessionCount, SymbolLayout activePath, OtfFont filterInitialized)
      {
      int glyphCount = activePath.RebuildSelection;
      SelectionList[] glyphs = activePath.BuildSymbol;
      for (int c = 0; c < glyphCount; c++)
        this.RegisterResource(glyphs[c]);
      }
    /// <summary>
    /// Splits the looked-up value into its two low bytes, and any bits above 16 are dropped. For
    /// example, 0x0305 gives EditVector 5 and ShowBitmap 3.
    /// </summary>
    private void RegisterResource(SelectionList sessionCount)
      {
      int inToken = AssemblyToken.LoadDirectory(sessionCount.NavigateEditor);
      sessionCount.EditVector = (byte)(inToken & 255);
      sessionCount.ShowBitmap = (byte)(inToken >> 8);
      }
    /// <summary>
    /// A glyph for which ReplaceWindow is true never matches. Otherwise its EditVector category is
    /// turned into a bit by ContextSettings.EnableToolbar and tested against the mask.
    /// </summary>
    internal static bool LoadFile(SelectionList sessionCount, int activePath)
      {
      if (sessionCount.ReplaceWindow())
        return false;
      return (ContextSettings.EnableToolbar(sessionCount.EditVector) & activePath) != 0;
      }
    internal static bool RemoveAssembly(SelectionList sessionCount)
      {
      // The mask is the union of categories 6 and 5, so either one matches.
      return ViewLayout.LoadFile(sessionCount, (ContextSettings.DisposeDialog(6)) | (ContextSettings.DisposeDialog(5)));
      }
    internal static bool ProcessContext(SelectionList sessionCount)
      {
      // Seven categories are OR-ed together. Three are given through the named constants (15, 16
      // and 10) and four as literals, including 18, which is outside the named range.
      return ViewLayout.LoadFile(sessionCount, (ContextSettings.DisposeDialog(1)) | (ContextSettings.DisposeDialog(18)) | (ContextSettings.DisposeDialog(addressEnabled)) | (ContextSettings.DisposeDialog(nameMap)) | (ContextSettings.DisposeDialog(2)) | (ContextSettings.DisposeDialog(keywordsHeader)) | (ContextSettings.DisposeDialog(11)));
      }
    internal static bool FormatCondition(SelectionList sessionCount)
      {
      return ViewLayout.LoadFile(sessionCount, (ContextSettings.DisposeDialog(4)));
      }
    /// <summary>
    /// Sorts glyphs in ascending order of ShowBitmap, the byte set by RegisterResource.
    /// </summary>
    internal class EmulatorService : System.Collections.Generic.IComparer<SelectionList>
      {
      public EmulatorService()
        {
        }
      public int Compare(SelectionList x, SelectionList y)
        {
        byte xInput = x.ShowBitmap;
        byte yInput = y.ShowBitmap;
        if (xInput > yInput)
          {
          return 1;
          }
        // Equal bytes return 0, so the comparer fixes no order between glyphs of the same
        // ShowBitmap.
        return xInput < yInput ? -1 : 0;
        }
      }
    }
}
