/*
 * A growable array of doubles used as both stack and queue: values are pushed at top and removed
 * from top or bottom, both ends reset to the start once it empties, and the indexer counts from
 * the oldest live item.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
internal class ProjectEditor
{
private bool flag;
private double[] items;
private int top;
private int bottom;
internal ProjectEditor() : this(128)
{
}
internal ProjectEditor(int capacity) : this(capacity, false)
{
}
internal ProjectEditor(int capacity, bool flag)
{
this.items = new double[capacity];
this.top = -1;
this.bottom = 0;
this.flag = flag;
}
/// <summary>
/// Live item count; an empty buffer gives -1 - 0 + 1 = 0.
/// </summary>
internal int RemoveDomain
{
get
{
return top - bottom + 1;
}
}
internal void IncreaseAssistant(double value)
{
if (this.top + 1 >= this.items.Length)
{
double[] a = new double[this.items.Length + 128];
System.Array.Copy(this.items, 0, a, 0, this.items.Length);
this.items = a;
}
this.top++;
this.items[this.top] = value;
}
internal double BatchBuildDisk()
{
// Returns 0 when empty rather than throwing.
if (RemoveDomain == 0)
return 0;
return items[this.top];
}
internal double GenerateDockingPane()
{
if (RemoveDomain == 0)
return 0;
double r = this.items[this.top];
this.top--;
if (RemoveDomain == 0)
SplitContext();
return r;
}
internal double JoinControl()
{
double r = 0;
if (RemoveDomain == 0)
return 0;
r = this.items[this.bottom];
this.bottom++;
if (RemoveDomain == 0)
SplitContext();
return r;
}
internal void SplitContext()
{
this.top = -1;
this.bottom = 0;
}
[System.Runtime.CompilerServices.IndexerName("UpdateMemory")]
internal double this[int index]
{
get
{
return this.items[index + this.bottom];
}
}
/// <summary>
/// Rotates the newest length items by shift, right for positive and left for negative: length 3,
/// shift 1 turns [a,b,c] into [c,a,b], and shift -1 gives [b,c,a]; length 0 or a shift that is a
/// multiple of length changes nothing.
/// </summary>
internal void LoadToolbox(int length, int shift)
{
if ((length == 0) | (shift == 0))
return;
else if ((shift % length) == 0)
return;
shift = shift % length;
double[] b = new double[length];
if (shift > 0)
{
int j = shift;
for (int i = 0; i < length; i++)
{
b[j] = this.items[this.top - length + 1 + i];
j++;
if (j >= b.Length)
j = 0;
}
}
else
{
int j = (b.Length + shift - 1);
for (int i = length - 1; i >= 0; --i)
{
b[j] = this.items[this.top - (length - 1 - i)];
j--;
if (j < 0)
j = b.Length - 1;
}
}
System.Array.Copy(b, 0, this.items, this.top - b.Length + 1, b.Length);
}
}
}
