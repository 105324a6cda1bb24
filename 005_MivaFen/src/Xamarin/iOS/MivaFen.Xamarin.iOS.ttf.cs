/*
 * Turns per-character form tables and ligature tables into glyph-substitution lookups for one
 * font, then applies them to a text run. TemplateLoader.RemoveDirectory checks each feature tag
 * with the resolver, builds a single-substitution or ligature lookup for every tag the resolver
 * enables, and turns each lookup into a subtable with MenuItemService. PublishTreeNode later walks
 * the loaded slots in tag order and runs each subtable over the run. QueueResolver and
 * MethodLoader are gated by the two flags in WindowSettings. DiskFactory wraps one lookup's
 * subtables in handlers and asks them in order.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
/// <summary>
/// Holds three parallel arrays, indexed alike, with one slot for each feature tag that loaded; only
/// the first TestIcon slots hold results.
/// </summary>
internal class TemplateLoader {
/// <summary>
/// Every array gets one slot per entry of featureTags, so at most that many lookups can load.
/// </summary>
internal TemplateLoader() {
count = 0;
lookupFlags = new int[featureTags.Length];
lookups = new TemplateScope[featureTags.Length];
subtables = new DatabaseContext[featureTags.Length];
}
/// <summary>
/// Seven tags built from four-byte groups; the position of a tag, not its value, picks the lookup
/// in CreateLookup.
/// </summary>
private static uint[] featureTags = new uint[] { ViewProvider.TestIcon (0x69, 0x6e, 0x69, 0x74), ViewProvider.TestIcon (0x6d, 0x65, 0x64, 0x69), ViewProvider.TestIcon (0x66, 0x69, 0x6e, 0x61), ViewProvider.TestIcon (0x69, 0x73, 0x6f, 0x6c), ViewProvider.TestIcon (0x72, 0x6c, 0x69, 0x67), ViewProvider.TestIcon (0x72, 0x6c, 0x69, 0x67), ViewProvider.TestIcon (0x72, 0x6c, 0x69, 0x67) };
/// <summary>
/// Number of filled slots; LoadFeatures sets it, and zero means no lookup loaded.
/// </summary>
int count;
internal int TestIcon { get { return count; } set { count = value; } }
/// <summary>
/// Flag returned by the resolver for each loaded tag; PublishTreeNode passes it to the event args
/// before running that slot's subtable.
/// </summary>
int[] lookupFlags;
internal int[] OpenPlugin { get { return lookupFlags; } }
TemplateScope[] lookups;
internal TemplateScope[] ReplaceToolbar { get { return lookups; } }
DatabaseContext[] subtables;
internal DatabaseContext[] OpenContext { get { return subtables; } }
/// <summary>
/// Returns a loader with at least one lookup, or null. The shown LoadFallback always returns false,
/// so null means no feature tag produced a lookup.
/// </summary>
internal static TemplateLoader RemoveDirectory (SolutionResolver resolver, OtfFont font) {
TemplateLoader result;
result = new TemplateLoader ();
if (result.LoadFeatures (resolver, font)) {
return result;
}
if (result.LoadFallback (resolver, font)) {
return result;
}
return null;
}
/// <summary>
/// Slot `loaded` is written before the checks, and `loaded` only advances once a lookup is built. A
/// tag that is off or yields no lookup therefore has its slot overwritten by the next tag. For
/// example, if tag 0 fails and tag 1 succeeds, tag 1's flag, lookup and subtable all land in slot
/// 0.
/// </summary>
private bool LoadFeatures (SolutionResolver resolver, OtfFont font) {
MenuItemService builder;
builder = new MenuItemService (font.RegisterImage);
int loaded;
loaded = 0;
for (int i = 0; i < featureTags.Length; i++) {
lookupFlags [loaded] = resolver.RemoveTemplate.JoinVector ((FunctionSite)(int)featureTags [i]);
// A zero flag means the resolver does not enable this tag, so no lookup is built for it.
if (lookupFlags [loaded] != 0) {
lookups [loaded] = CreateLookup (resolver, font, i);
if (lookups [loaded] != null) {
subtables [loaded] = builder.DisconnectWindow (lookups [loaded]);
loaded++;
}
}
}
count = loaded;
return loaded > 0;
}
private bool LoadFallback (SolutionResolver resolver, OtfFont font) {
return false;
}
/// <summary>
/// Indices 0 to 3 choose a form column of the single-substitution table. Indices 4 to 6 choose a
/// ligature table and the flag passed with it. Any other index gives null.
/// </summary>
private TemplateScope CreateLookup (SolutionResolver resolver, OtfFont font, int featureIndex) {
if (featureIndex < 4) {
return CreateSingleSubstitution (resolver, font, featureIndex);
}
switch (featureIndex) {
case 4:
return CreateLigatureSubstitution (resolver, font, AssistantStack.keywordsMap, 8);
case 5:
return CreateLigatureSubstitution (resolver, font, AssistantStack.activeValues, 8);
case 6:
return CreateLigatureSubstitution (resolver, font, AssistantStack.urlDisposed, 0);
default:
break;
}
return null;
}
/// <summary>
/// Scans 179 code points, 1569 through 1747. Each row of FileConverter.keywordsMap is read at
/// column formIndex to find the replacement character.
/// </summary>
private TemplateScope CreateSingleSubstitution (SolutionResolver resolver, OtfFont font, int formIndex) {
int[] _cids;
_cids = new int[179];
int[] _gids;
_gids = new int[179];
int count;
count = 0;
PageEditor substitution;
for (int ch = 1569; ch < 1748; ch++) {
int formChar;
// Row ch - 1569 belongs to code point ch, so code point 1569 reads row 0 and 1747 reads row 178.
formChar = FileConverter.keywordsMap [ch - 1569] [formIndex];
int sourceGlyph;
sourceGlyph = font.DeployMethod (ch, null);
int targetGlyph;
targetGlyph = font.DeployMethod (formChar, null);
// A pair is kept only when a replacement exists (nonzero), both characters have glyphs (-1 means
// none), the glyphs differ and both fit in 16 bits. Pairs are packed from the front in code point
// order.
if (formChar != 0 && sourceGlyph != -1 && targetGlyph != -1 && sourceGlyph != targetGlyph && sourceGlyph <= 65535 && targetGlyph <= 65535) {
_cids [count] = sourceGlyph;
_gids [count] = targetGlyph;
count++;
}
}
// Returns null when no pair qualified, so LoadFeatures leaves this tag out.
if (count == 0) {
return null;
}
substitution = new PageEditor ();
substitution.ShowCommand = 2;
substitution.RemovePackage = new NetworkService (_cids, _cids.Length);
substitution.BuildBuilder = _gids;
TemplateScope result;
result = new TemplateScope () { UncheckConnection = 1, SortControl = new OptionsQueue[1] {substitution}};
return result;
}
/// <summary>
/// Requires a non-empty table, because the component buffer is sized from the first rule of
/// table[0]. The first loop packs the glyphs of first characters the font has. Alongside each
/// glyph, _gids temporarily stores the table row it came from, not a glyph.
/// </summary>
private TemplateScope CreateLigatureSubstitution (SolutionResolver resolver, OtfFont font, AssistantStack.StoreTable[] table, int lookupFlag) {
int[] _cids;
_cids = new int[table.Length];
int[] _gids;
_gids = new int[table.Length];
int count;
count = 0;
int[] components;
components = new int[((table [0]).CopyPackage [0]).CheckVector.Length];
int componentCount;
componentCount = 0;
AssistantStack.StoreTable entry;
for (int u = 0; u < _cids.Length; u++) {
int firstChar;
firstChar = (table [u]).CheckVector;
int firstGlyph;
firstGlyph = font.DeployMethod (firstChar, null);
if (firstGlyph != -1) {
_cids [count] = firstGlyph;
// Example: if row 0's first character has no glyph and row 1's does, slot 0 holds row 1's glyph
// and _gids[0] = 1.
_gids [count] = u;
count++;
}
}
GroupDesigner ligatureSubst;
ligatureSubst = new GroupDesigner ();
// Coverage is built from only the first `count` first-glyphs, in the same order as the ligature
// sets added below.
ligatureSubst.RemovePackage = new NetworkService (_cids, count);
List<LineContext[]> ligatureSets;
ligatureSets = new List<LineContext[]> ();
// Builds one set for each covered first glyph. A ligature is kept only if the ligature character
// and every component character have glyphs.
for (int z = 0; z < count; z++) {
entry = table [_gids [z]];
List<LineContext> group;
group = new List<LineContext> ();
for (int v = 0; v < entry.CopyPackage.Length; v++) {
LineContext ligature;
ligature = new LineContext ();
int ligatureChar;
ligatureChar = (entry.CopyPackage [v]).CopyPackage;
int ligatureGlyph;
ligatureGlyph = font.DeployMethod (ligatureChar, null);
if (ligatureGlyph != -1) {
ligature.HideConnection = ligatureGlyph;
int[] _rule;
_rule = (entry.CopyPackage [v]).CheckVector;
bool found;
found = true;
// The shared components buffer is reused for each rule; resetting the count discards any partial
// glyphs left by a rule that failed.
componentCount = 0;
for (int o = 0; o < _rule.Length; o++) {
int componentChar;
componentChar = (entry.CopyPackage [v]).CheckVector [o];
int componentGlyph;
componentGlyph = font.DeployMethod (componentChar, null);
// A zero component character or one with no glyph rejects the whole rule.
if (componentChar == 0 || componentGlyph == -1) {
found = false;
break;
}
components [componentCount++] = componentGlyph;
}
if (found) {
// Copies only the filled part of the buffer, so each ligature owns an exact-length component
// array.
ligature.GenerateDisk = new int[componentCount];
System.Array.Copy (components, 0, ligature.GenerateDisk, 0, componentCount);
group.Add (ligature);
}
}
}
// A first glyph with no usable ligatures is removed from coverage; its empty set keeps the sets
// after it at their coverage index.
if (group.Count == 0) {
ligatureSubst.RemovePackage.DisconnectAspect (_cids [z]);
}
ligatureSets.Add (group.ToArray ());
}
// Null when no set holds a ligature.
if (!ligatureSets.Exists (set => set.Length > 0)) {
return null;
}
ligatureSubst.SelectDockingPane = ligatureSets.ToArray ();
TemplateScope result;
result = new TemplateScope () { UncheckConnection = 4, SortControl = new OptionsQueue[1] {ligatureSubst}};
return result;
}
/// <summary>
/// Builds one args object for the run and reuses it for every slot. Slots are visited in tag order,
/// so earlier features run before later ones.
/// </summary>
internal void PublishTreeNode (OtfFont font, DriveResolver run) {
MenuItemService builder;
builder = new MenuItemService (font.RegisterImage);
IconEventArgs args;
args = new IconEventArgs (0, font, run, null);
for (int i = 0; i < lookups.Length; i++) {
if (lookups [i] != null) {
// The slot's resolver flag is set on the args before its subtable runs; slots with no lookup are
// skipped entirely.
args.ReplaceReference (lookupFlags [i], true);
if (subtables [i] != null) {
VectorService.SaveProcess (args, builder, subtables [i]);
}
}
}
}
}
/// <summary>
/// Shaping step: runs the loaded feature lookups over a run when the settings enable shaping.
/// </summary>
internal class QueueResolver : AddinConverter {
public QueueResolver ()
:
base()
{
}
/// <summary>
/// Returns false when shaping is off or no loader can be built. Otherwise it uses the loader held
/// in the settings, or builds one from the font, applies it to the run and returns true.
/// </summary>
public bool CheckVector (SolutionResolver resolver, OtfFont font, DriveResolver run) {
WindowSettings settings;
settings = (WindowSettings)resolver.GeneratePlugin;
if (!settings.TestIcon) {
return false;
}
bool retry;
retry = true;
TemplateLoader loader;
loader = null;
while (retry) {
retry = false;
loader = settings.OpenPlugin;
if (loader == null) {
loader = TemplateLoader.RemoveDirectory (resolver, font);
if (loader == null) {
return false;
}
}
}
loader.PublishTreeNode (font, run);
return true;
}
}
/// <summary>
/// Static ligature tables. Each StoreTable pairs a first character with the GroupScope rules that
/// can follow it. Each rule lists the remaining component characters and the character that
/// replaces the sequence.
/// </summary>
internal class AssistantStack {
public AssistantStack () {
}
internal static StoreTable[] activeValues = new StoreTable[] { new StoreTable (0xfe91, new GroupScope[] { new GroupScope (new int[] { 0xfee2 }, 0xfc08), new GroupScope (new int[] { 0xfee4 }, 0xfc9f), new GroupScope (new int[] { 0xfea0 }, 0xfc9c), new GroupScope (new int[] { 0xfea4 }, 0xfc9d), new GroupScope (new int[] { 0xfea8 }, 0xfc9e) }), new StoreTable (0xfe92, new GroupScope[] { new GroupScope (new int[] { 0xfeae }, 0xfc6a), new GroupScope (new int[] { 0xfee6 }, 0xfc6d), new GroupScope (new int[] { 0xfef2 }, 0xfc6f) }), new StoreTable (0xfe97, new GroupScope[] { new GroupScope (new int[] { 0xfee2 }, 0xfc0e), new GroupScope (new int[] { 0xfee4 }, 0xfca4), new GroupScope (new int[] { 0xfea0 }, 0xfca1), new GroupScope (new int[] { 0xfea4 }, 0xfca2), new GroupScope (new int[] { 0xfea8 }, 0xfca3) }), new StoreTable (0xfe98, new GroupScope[] { new GroupScope (new int[] { 0xfeae }, 0xfc70), new GroupScope (new int[] { 0xfee6 }, 0xfc73), new GroupScope (new int[] { 0xfef2 }, 0xfc75) }), new StoreTable (0xfe9b, new GroupScope[] { new GroupScope (new int[] { 0xfee2 }, 0xfc12) }), new StoreTable (0xfe9f, new GroupScope[] { new GroupScope (new int[] { 0xfee4 }, 0xfca8) }), new StoreTable (0xfea3, new GroupScope[] { new GroupScope (new int[] { 0xfee4 }, 0xfcaa) }), new StoreTable (0xfea7, new GroupScope[] { new GroupScope (new int[] { 0xfee4 }, 0xfcac) }), new StoreTable (0xfeb3, new GroupScope[] { new GroupScope (new int[] { 0xfee4 }, 0xfcb0) }), new StoreTable (0xfeb7, new GroupScope[] { new GroupScope (new int[] { 0xfee4 }, 0xfd30) }), new StoreTable (0xfed3, new GroupScope[] { new GroupScope (new int[] { 0xfef2 }, 0xfc32) }), new StoreTable (0xfedf, new GroupScope[] { new GroupScope (new int[] { 0xfe9e }, 0xfc3f), new GroupScope (new int[] { 0xfea0 }, 0xfcc9), new GroupScope (new int[] { 0xfea2 }, 0xfc40), new GroupScope (new int[] { 0xfea4 }, 0xfcca), new GroupScope (new int[] { 0xfea6 }, 0xfc41), new GroupScope (new int[] { 0xfea8 }, 0xfccb), new GroupScope (new int[] { 0xfee2 }, 0xfc42), new GroupScope (new int[] { 0xfee4 }, 0xfccc), new GroupScope (new int[] { 0xfef2 }, 0xfc44), new GroupScope (new int[] { 0xfeec }, 0xfccd), new GroupScope (new int[] { 0xfe82 }, 0xfef5), new GroupScope (new int[] { 0xfe84 }, 0xfef7), new GroupScope (new int[] { 0xfe88 }, 0xfef9), new GroupScope (new int[] { 0xfe8e }, 0xfefb) }), new StoreTable (0xfee0, new GroupScope[] { new GroupScope (new int[] { 0xfef0 }, 0xfc86), new GroupScope (new int[] { 0xfe82 }, 0xfef6), new GroupScope (new int[] { 0xfe84 }, 0xfef8), new GroupScope (new int[] { 0xfe88 }, 0xfefa), new GroupScope (new int[] { 0xfe8e }, 0xfefc) }), new StoreTable (0xfee3, new GroupScope[] { new GroupScope (new int[] { 0xfea0 }, 0xfcce), new GroupScope (new int[] { 0xfea4 }, 0xfccf), new GroupScope (new int[] { 0xfea8 }, 0xfcd0), new GroupScope (new int[] { 0xfee4 }, 0xfcd1) }), new StoreTable (0xfee7, new GroupScope[] { new GroupScope (new int[] { 0xfee2 }, 0xfc4e), new GroupScope (new int[] { 0xfee4 }, 0xfcd5), new GroupScope (new int[] { 0xfea0 }, 0xfcd2), new GroupScope (new int[] { 0xfea4 }, 0xfcd3) }), new StoreTable (0xfee8, new GroupScope[] { new GroupScope (new int[] { 0xfef2 }, 0xfc8f) }), new StoreTable (0xfef3, new GroupScope[] { new GroupScope (new int[] { 0xfea0 }, 0xfcda), new GroupScope (new int[] { 0xfea4 }, 0xfcdb), new GroupScope (new int[] { 0xfea8 }, 0xfcdc), new GroupScope (new int[] { 0xfee4 }, 0xfcdd) }), new StoreTable (0xfef4, new GroupScope[] { new GroupScope (new int[] { 0xfeae }, 0xfc91), new GroupScope (new int[] { 0xfee6 }, 0xfc94) }) };
internal static StoreTable[] urlDisposed = new StoreTable[] { new StoreTable (0x651, new GroupScope[] { new GroupScope (new int[] { 0x64c }, 0xfc5e), new GroupScope (new int[] { 0x64e }, 0xfc60), new GroupScope (new int[] { 0x64f }, 0xfc61), new GroupScope (new int[] { 0x650 }, 0xfc62), new GroupScope (new int[] { 0x64b }, 0xf2ee) }) };
internal static StoreTable[] keywordsMap = new StoreTable[] { new StoreTable (0xfedf, new GroupScope[] { new GroupScope (new int[] { 0xfee4, 0xfea4 }, 0xfd88), new GroupScope (new int[] { 0xfee0, 0xfeea }, 0xf201), new GroupScope (new int[] { 0xfee4, 0xfea0 }, 0xf211) }) };
/// <summary>
/// One ligature rule: CheckVector gives the components after the first character and CopyPackage
/// gives the ligature character.
/// </summary>
internal class GroupScope {
private int[] components;
private int ligature;
internal GroupScope (int[] components, int ligature) {
this.components = components;
this.ligature = ligature;
}
internal int[] CheckVector { get {
return components; } }
internal int CopyPackage { get {
return ligature; } }
}
/// <summary>
/// Groups every ligature rule that starts with the same first character; CheckVector is that
/// character and CopyPackage holds the rules.
/// </summary>
internal class StoreTable {
private int firstChar;
private GroupScope[] ligatures;
internal StoreTable (int firstChar, GroupScope[] ligatures) {
this.firstChar = firstChar;
this.ligatures = ligatures;
}
internal int CheckVector { get {
return firstChar; } }
internal GroupScope[] CopyPackage { get {
return ligatures; } }
}
}
/// <summary>
/// Marking step. When its flag is set, it tags entries of the run and marks the run, but it reports
/// false on every path.
/// </summary>
internal class MethodLoader : AddinConverter {
public MethodLoader ()
:
base()
{
}
public bool CheckVector (SolutionResolver resolver, OtfFont font, DriveResolver run) {
if (!((WindowSettings)resolver.GeneratePlugin).DisconnectWindow) {
return false;
}
int length;
// Only the first InsertOutline entries are examined, even if the array is longer.
length = run.InsertOutline;
FileProvider[] entries;
entries = run.RegisterImage;
for (int i = 0; i < length; i++) {
FileProvider entry;
entry = entries [i];
if (entry.GeneratePartition ()) {
int value;
value = entry.EnableNetwork ();
// Even values give 8 and odd values give 9. A negative odd value such as -3 has remainder -1, so
// it also gets 9.
if (value % 2 == 0) {
entry.RegisterImage = 8;
} else {
entry.RegisterImage = 9;
}
// Sets this bit on the run once per matching entry; repeated ORs leave it unchanged.
run.timerID |= 0x1000000;
}
}
return false;
}
}
/// <summary>
/// Per-resolver switches read by the shaping and marking steps, plus a cached loader that starts
/// null.
/// </summary>
internal class WindowSettings {
private bool markingEnabled;
internal bool DisconnectWindow { get { return markingEnabled; } set { markingEnabled = value; } }
private bool shapingEnabled;
internal bool TestIcon { get { return shapingEnabled; } set { shapingEnabled = value; } }
private TemplateLoader loader;
internal TemplateLoader OpenPlugin { get { return loader; } }
/// <summary>
/// Fixed at eight slots by the constructor.
/// </summary>
private int[] values;
internal int[] ReplaceToolbar { get { return values; } }
internal WindowSettings () {
values = new int[8];
loader = null;
}
}
/// <summary>
/// Runs one lookup by wrapping each of its subtables in a handler chosen by the subtable's type
/// number, 1 through 9.
/// </summary>
internal class DiskFactory : DatabaseContext {
private TeltanexSettings[] handlers;
public DiskFactory (ControlSerializer lookup)
:
base()
{
urlDisposed = lookup;
// Handlers line up one-to-one with the lookup's subtables, so handler o belongs to subtable o.
handlers = new TeltanexSettings[lookup.SortControl.Length];
for (int o = 0; o < handlers.Length; o++) {
switch (((lookup.SortControl [o]).DisablePage)) {
case 1:
handlers [o] = new CommandContext ((ViewDictionary)(object)lookup.SortControl [o]);
break;
case 2:
handlers [o] = new MenuType ((ConditionProvider)(object)lookup.SortControl [o]);
break;
case 3:
handlers [o] = new ServerSite ((MenuItemContext)(object)lookup.SortControl [o]);
break;
case 4:
handlers [o] = new FunctionService ((DirectoryOptions)(object)lookup.SortControl [o]);
break;
case 5:
handlers [o] = new PaneInfo ((EditorContext)(object)lookup.SortControl [o]);
break;
case 6:
handlers [o] = new AddinSite ((OptionsDictionary)(object)lookup.SortControl [o]);
break;
case 7:
handlers [o] = new BuilderDictionary ((DomainManager)(object)lookup.SortControl [o]);
break;
case 8:
handlers [o] = ConnectionSettings.ExtractDeployment ((DeploymentType)(object)lookup.SortControl [o]);
break;
case 9:
handlers [o] = new ControlCollection (SolutionQueue.TestLine (0x14370));
break;
// An unrecognised type number leaves that handler slot null.
default:
break;
}
}
}
/// <summary>
/// Asks handlers in subtable order and stops at the first one that reports true; returns false if
/// none do.
/// </summary>
internal override bool CheckVector (IconEventArgs args) {
bool result;
result = false;
for (int o = 0; o < handlers.Length; o++) {
result = handlers [o].DisconnectWindow (args);
if (result) {
break;
}
}
return result;
}
/// <summary>
/// Passes the glyph test to the lookup stored by the constructor.
/// </summary>
internal override bool CopyPackage (int glyph) {
return urlDisposed.DisconnectEmulator (glyph);
}
}
}
