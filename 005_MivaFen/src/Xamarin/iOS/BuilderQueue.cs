using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
/// <summary>
/// Hebrew shaping rules. They compose letter and mark pairs into presentation forms.
/// </summary>
internal class BuilderQueue : MenuItemResolver
{
internal BuilderQueue()
{
this.optionsCollection = false;
this.parentFilter = false;
this.logToken = false;
this.urlSet = false;
this.lastNames = false;
this.wrapper = false;
this.nextPropStore = true;
this.previousGenerator = false;
this.colorToken = true;
this.filterInitialized = MenuItemInvoker.optionsCollection;
this.activePath = ImageLayout.filterInitialized;
}
/// <summary>
/// Dagesh forms indexed by letter minus 0x5d0. A zero marks a letter with no such form, and
/// RemovePackage then reports it as not found.
/// </summary>
private static int[] idAvailable = { 0xfb30, 0xfb31, 0xfb32, 0xfb33, 0xfb34, 0xfb35, 0xfb36, 0, 0xfb38, 0xfb39, 0xfb3a, 0xfb3b, 0xfb3c, 0, 0xfb3e, 0, 0xfb40, 0xfb41, 0, 0xfb43, 0xfb44, 0, 0xfb46, 0xfb47, 0xfb48, 0xfb49, 0xfb4a };
internal override bool RemovePackage(SelectionToken sessionCount, int activePath, int filterInitialized, out int parentQuery)
{
// The shared composition rule takes priority. The presentation forms below are tried only when it
// finds nothing and CleanAssistant is false.
bool found = ConfigSettings.DetachQueue(sessionCount, activePath, filterInitialized, out parentQuery);
if (!found)
{
if (!sessionCount.BatchBuildAction.CleanAssistant)
{ // hebrew presentation forms.
switch (filterInitialized)
{
case 0x5b4:
if (activePath == 0x5d9)
{ // yod with hiriq.
parentQuery = 0xfb1d;
found = true;
}
break;
case 0x5b7:
if (activePath == 0x5f2)
{ // yod yod with patah.
parentQuery = 0xfb1f;
found = true;
}
else if (activePath == 0x5d0)
{ // alef with patah.
parentQuery = 0xfb2e;
found = true;
}
break;
case 0x5b8:
if (activePath == 0x5d0)
{ // alef with qamats.
parentQuery = 0xfb2f;
found = true;
}
break;
case 0x5b9:
if (activePath == 0x5d5)
{ // vav with holam.
parentQuery = 0xfb4b;
found = true;
}
break;
case 0x5bc:
if ((activePath >= 0x5d0) && (activePath <= 0x5ea))
{ // letters with dagesh.
// For example, bet 0x5d1 gives index 1 and the form 0xfb31.
parentQuery = BuilderQueue.idAvailable[activePath - 0x5d0];
found = (parentQuery != 0);
}
else if (activePath == 0xfb2a)
{ // shin with shin dot and dagesh.
parentQuery = 0xfb2c;
found = true;
}
else if (activePath == 0xfb2b)
{ // shin with sin dot and dagesh.
parentQuery = 0xfb2d;
found = true;
}
break;
case 0x5bf:
if (activePath == 0x5d1)
{ // bet with rafe.
parentQuery = 0xfb4c;
found = true;
}
else if (activePath == 0x5db)
{ // kaf with rafe.
parentQuery = 0xfb4d;
found = true;
}
else if (activePath == 0x5e4)
{ // pe with rafe.
parentQuery = 0xfb4e;
found = true;
}
break;
case 0x5c1:
if (activePath == 0x5e9)
{ // shin with shin dot.
parentQuery = 0xfb2a;
found = true;
}
else if (activePath == 0xfb49)
{ // shin with dagesh and shin dot.
parentQuery = 0xfb2c;
found = true;
}
break;
case 0x5c2:
if (activePath == 0x5e9)
{ // shin with sin dot.
parentQuery = 0xfb2b;
found = true;
}
else if (activePath == 0xfb49)
{ // shin with dagesh and sin dot.
parentQuery = 0xfb2d;
found = true;
}
break;
default:
break;
}
}
}
return found;
}
/// <summary>
/// Scans windows of three glyphs within the range. In the first window whose classes match, the
/// last two glyphs are swapped and the scan stops, so each call makes at most one swap.
/// </summary>
internal override void DisconnectView(ConfigTable sessionCount, SymbolLayout activePath, int filterInitialized, int parentQuery)
{
SelectionList[] glyphs = activePath.BuildSymbol;
// Starting at filterInitialized + 2 keeps i - 2 inside the range.
for (int i = filterInitialized + 2; i < parentQuery; i++)
{
int first = glyphs[i - 2].UpdateAction();
int second = glyphs[i - 1].UpdateAction();
int third = glyphs[i].UpdateAction();
if ((first == 20 || first == 21) &&
(second == 22 || second == 23) &&
(third == 25 || third == 220))
{
// The layout is updated for the span before the array entries are swapped.
activePath.TestBookmark(i - 1, i + 1);
SelectionList temp = glyphs[i];
glyphs[i] = glyphs[i - 1];
glyphs[i - 1] = temp;
return;
}
}
}
}
}
