/*
 * Builds glyph substitution and ligature lookups for one font at run time from built-in character
 * tables, and later applies them to a glyph run. OpenAddin creates a designer and calls
 * EnableForm, which resolves an index for each of seven fixed tags through the ConfigTable. For
 * each tag the font can use, CheckActivator builds a lookup and a compiled form of it. Filled
 * slots are packed to the front of three parallel arrays, with their count kept in sessionCount.
 * NavigateAction then walks those arrays and runs each compiled lookup over a SymbolLayout.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
internal class IconDesigner
{
/// <summary>
/// Number of filled slots at the front of the three arrays below, set by EnableForm.
/// </summary>
private int sessionCount;
/// <summary>
/// Per slot, the nonzero index that EditDevice.ReduceMenu returned for that slot's tag;
/// NavigateAction hands it to the converter before applying the lookup.
/// </summary>
private int[] activePath;
/// <summary>
/// Per slot, the lookup built for that tag; null marks a slot NavigateAction must skip.
/// </summary>
private CommandStack[] filterInitialized;
/// <summary>
/// Per slot, the compiled form of the lookup in the same slot, produced by
/// ConfigCollection.EnableToolbar.
/// </summary>
private DialogInvoker[] parentQuery;
internal IconDesigner()
{
this.sessionCount = 0;
this.activePath = new int[IconDesigner.optionsCollection.Length];
this.filterInitialized = new CommandStack[IconDesigner.optionsCollection.Length];
this.parentQuery = new DialogInvoker[IconDesigner.optionsCollection.Length];
}
/// <summary>
/// Seven four-byte tags, one per slot. The position i in this array, not the tag, selects the
/// builder in CheckActivator, which is why the last three entries can share a tag and still produce
/// different lookups.
/// </summary>
private static uint[] optionsCollection = { ActivityHelper.DisposeDialog(105, 110, 105, 116), ActivityHelper.DisposeDialog(109, 101, 100, 105), ActivityHelper.DisposeDialog(102, 105, 110, 97), ActivityHelper.DisposeDialog(105, 115, 111, 108), ActivityHelper.DisposeDialog(114, 108, 105, 103), ActivityHelper.DisposeDialog(114, 108, 105, 103), ActivityHelper.DisposeDialog(114, 108, 105, 103) };
internal int DisposeDialog
{
get { return this.sessionCount; }
set { this.sessionCount = value; }
}
internal int[] BatchBuildAction
{
get { return this.activePath; }
}
internal CommandStack[] LoadDialog
{
get { return this.filterInitialized; }
}
internal DialogInvoker[] FindClient
{
get { return this.parentQuery; }
}
/// <summary>
/// Returns null when neither builder produces anything. NavigateNode always returns false, so the
/// result depends only on EnableForm.
/// </summary>
internal static IconDesigner OpenAddin(ConfigTable sessionCount, OtfFont activePath)
{
IconDesigner designer = new IconDesigner();
if (designer.EnableForm(sessionCount, activePath))
return designer;
if (designer.NavigateNode(sessionCount, activePath))
return designer;
return null;
}
private bool EnableForm(ConfigTable sessionCount, OtfFont activePath)
{
ConfigCollection collection = new ConfigCollection(activePath.BuildSymbol);
int count = 0;
// count advances only when both the index is nonzero and a lookup is built. A rejected tag leaves
// its slot to be overwritten by the next tag, which keeps the filled slots contiguous.
for (int i = 0; i < IconDesigner.optionsCollection.Length; i++)
{
this.activePath[count] = sessionCount.EditDevice.ReduceMenu((LineCollection)IconDesigner.optionsCollection[i]);
if (this.activePath[count] != 0)
{
this.filterInitialized[count] = this.CheckActivator(sessionCount, activePath, i);
if (this.filterInitialized[count] != null)
{
this.parentQuery[count] = collection.EnableToolbar(this.filterInitialized[count]);
count++;
}
}
}
this.sessionCount = count;
return (count > 0);
}
/// <summary>
/// Always reports failure, so OpenAddin gives up after EnableForm.
/// </summary>
private bool NavigateNode(ConfigTable sessionCount, OtfFont activePath)
{
return false;
}
private CommandStack CheckActivator(ConfigTable sessionCount, OtfFont activePath, int filterInitialized)
{
// Positions 0 to 3 are single substitutions from column i of the form table. Positions 4 to 6 are
// ligatures from three ProjectStream tables, and any other position yields null.
if (filterInitialized < 4)
return this.ReduceMenu(sessionCount, activePath, filterInitialized);
switch (filterInitialized)
{
case 4:
return this.NavigateEditor(sessionCount, activePath, ProjectStream.filterInitialized, 8);
case 5:
return this.NavigateEditor(sessionCount, activePath, ProjectStream.sessionCount, 8);
case 6:
return this.NavigateEditor(sessionCount, activePath, ProjectStream.activePath, 0);
default:
return null;
}
}
private CommandStack ReduceMenu(ConfigTable sessionCount, OtfFont activePath, int filterInitialized)
{
// 179 is the size of the range 0x621 up to but not including 0x6d4, so each character in that
// range gets one slot.
int[] glyphs = new int[179];
int[] substitutes = new int[179];
int count = 0;
for (int i = 0x621; i < 0x6d4; i++)
{
// Row i - 0x621 of the form table, read at the requested column; for example, character 0x628
// reads row 7.
int formChar = ViewProvider.filterInitialized[i - 0x621][filterInitialized];
int glyph = activePath.ReplaceDatabase(i, null);
int formGlyph = activePath.ReplaceDatabase(formChar, null);
// A pair is kept only when the form exists, both glyphs are present (-1 means missing), the glyphs
// differ, and both fit in 16 bits.
if ((formChar != 0) && (glyph != -1) && (formGlyph != -1) && (glyph != formGlyph) && (glyph <= 0xffff) && (formGlyph <= 0xffff))
{
glyphs[count] = glyph;
substitutes[count] = formGlyph;
count++;
}
}
if (count == 0)
return null;
// The lookup is typed 1 and holds a single subtable whose format is set to 2, with coverage over
// the kept glyphs and a parallel array of substitutes.
PackageTree subtable = new PackageTree();
subtable.PrintDatabase = 2;
subtable.ShowVector = new RegistryOptions(glyphs, count);
subtable.SaveGroup = substitutes;
CommandStack lookup = new CommandStack();
lookup.RegisterBitmap = 1;
lookup.LoadOptions = new StubContext[1];
lookup.LoadOptions[0] = subtable;
return lookup;
}
private CommandStack NavigateEditor(ConfigTable sessionCount, OtfFont activePath, ProjectStream.ResourceCollection[] filterInitialized, int parentQuery)
{
int[] glyphs = new int[filterInitialized.Length];
int[] indexes = new int[filterInitialized.Length];
int count = 0;
// The scratch array is sized from the first entry's first ligature. Every ligature in the table
// must therefore have at most that many components, and the table must not be empty.
int[] components = new int[filterInitialized[0].AttachServer[0].UncheckTemplate.Length];
int componentCount = 0;
for (int i = 0; i < glyphs.Length; i++)
{
// An entry whose first character has no glyph is dropped. indexes records which table row each
// kept glyph came from.
int firstChar = filterInitialized[i].UncheckTemplate;
int firstGlyph = activePath.ReplaceDatabase(firstChar, null);
if (firstGlyph != -1)
{
glyphs[count] = firstGlyph;
indexes[count] = i;
count++;
}
}
ConnectionList subtable = new ConnectionList();
subtable.ShowVector = new RegistryOptions(glyphs, count);
System.Collections.Generic.List<DiskHelper[]> ligatureSets = new System.Collections.Generic.List<DiskHelper[]>();
for (int i = 0; i < count; i++)
{
ProjectStream.ResourceCollection entry = filterInitialized[indexes[i]];
System.Collections.Generic.List<DiskHelper> ligatures = new System.Collections.Generic.List<DiskHelper>();
// A ligature is added only if its result glyph exists and every component maps to a glyph.
for (int j = 0; j < entry.AttachServer.Length; j++)
{
DiskHelper ligature = new DiskHelper();
int ligatureChar = entry.AttachServer[j].AttachServer;
int ligatureGlyph = activePath.ReplaceDatabase(ligatureChar, null);
if (ligatureGlyph != -1)
{
ligature.FormatXmlFile = ligatureGlyph;
int[] componentChars = entry.AttachServer[j].UncheckTemplate;
bool valid = true;
componentCount = 0;
for (int k = 0; k < componentChars.Length; k++)
{
int componentChar = entry.AttachServer[j].UncheckTemplate[k];
int componentGlyph = activePath.ReplaceDatabase(componentChar, null);
// A zero component or a missing glyph rejects the whole ligature rather than shortening it.
if ((componentChar == 0) || (componentGlyph == -1))
{
valid = false;
break;
}
else
components[componentCount++] = componentGlyph;
}
if (valid)
{
ligature.CheckDockingPane = new int[componentCount];
System.Array.Copy(components, 0, ligature.CheckDockingPane, 0, componentCount);
ligatures.Add(ligature);
}
}
}
if (ligatures.Count == 0)
{
// A first glyph with no usable ligature is taken out of coverage; its empty set keeps the sets
// after it at their coverage index.
subtable.ShowVector.ReplaceAspect(glyphs[i]);
}
ligatureSets.Add(ligatures.ToArray());
}
// If every set is empty, no lookup is returned, so CheckActivator yields null and the slot is not
// filled.
if (!ligatureSets.Exists(set => set.Length > 0))
return null;
subtable.InsertProject = ligatureSets.ToArray();
CommandStack lookup = new CommandStack();
// Typed 4, holding one subtable built from the coverage and the ligature sets.
lookup.RegisterBitmap = 4;
lookup.LoadOptions = new StubContext[1];
lookup.LoadOptions[0] = subtable;
return lookup;
}
/// <summary>
/// Must run on a designer that EnableForm has filled. Each filled slot sets the converter's index
/// first and then applies that slot's compiled lookup, in slot order.
/// </summary>
internal void NavigateAction(OtfFont sessionCount, SymbolLayout activePath)
{
ConfigCollection collection = new ConfigCollection(sessionCount.BuildSymbol);
AssistantConverter converter = new AssistantConverter(0, sessionCount, activePath, null);
for (int i = 0; i < this.filterInitialized.Length; i++)
{
if (this.filterInitialized[i] != null)
{
converter.UpdateAction(this.activePath[i], true);
if (this.parentQuery[i] != null)
{
MenuTree.EnableAction(converter, collection, this.parentQuery[i]);
}
}
}
}
}
}
