/*
 * Rewrites a string into canonically composed form in three ordered phases. First each character
 * is expanded: Hangul syllables arithmetically, others through a sorted lookup table. Next,
 * combining marks are stably sorted by combining class. Last, a left-to-right pass merges each
 * starter with following characters that compose with it. Combining classes and composition
 * partners come from page tables indexed by a character's high and low byte.
 */
using System;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
internal class GroupDictionary
{

/// <summary>
/// Hangul syllables number 19 × 21 × 28 = 11172, so 0xd7a3 is SyllableBase + 11171.
/// </summary>
const int SyllableBase = 0xac00, LeadingBase = 0x1100, VowelBase = 0x1161, TrailingBase = 0x11a7,
LeadingCount = 19, VowelCount = 21, TrailingCount = 28;
static readonly int VowelTrailingCount = VowelCount * TrailingCount, SyllableCount = LeadingCount * VowelTrailingCount;

internal static string UpdateOptions(String text)
{
StringBuilder result = new StringBuilder();
for (int i = 0; i < text.Length; ++i)
{
char ch = text[i];
if (SyllableBase <= ch && ch <= 0xd7a3)
result.Append(DecomposeHangul(ch));
else
{
// The returned index selects the expansion text in VectorToken.nodeInitialized; -1 keeps the
// character unchanged.
int index = FindDecomposition(ch);
if (index == -1)
result.Append(ch);
else
result.Append(VectorToken.nodeInitialized[index]);
}
}

ReorderCombiningMarks(result);

int lastClass = 0, starterPos = 0;
for (int pos = 0; pos < result.Length; ++pos)
{
int charClass = GetCombiningClass(result[pos]);
// A character can join the current starter only if it follows the starter directly or has a
// different class from the previous kept character.
if (pos > 0 && (lastClass == 0 || lastClass != charClass))
{
char a = result[starterPos], b = result[pos];
int composed = ComposePair(a, b);
if (composed != -1)
{
result[starterPos] = (char)composed;
result.Remove(pos, 1);
// After a merge the removed slot is revisited, so the next character is tried against the new
// starter.
pos--;
if (pos == starterPos)
lastClass = 0;
else
lastClass = GetCombiningClass(result[pos - 1]);
continue;
}
}
if (charClass == 0)
starterPos = pos;
lastClass = charClass;
}
return result.ToString();
}

static int FindDecomposition(char ch)
{
// Binary search over (code, index) pairs, so even slots must be sorted ascending.
int low = 0, high = ImageDesigner.nodeInitialized.Length / 2;
while (true)
{
int mid = (low + high) / 2;
int code = ImageDesigner.nodeInitialized[mid * 2];

if (ch == code)
return ImageDesigner.nodeInitialized[mid * 2 + 1];
else if (mid == low)
return -1;
else if (ch > code)
low = mid;
else
high = mid;
}
}

static int GetCombiningClass(char ch)
{
int high = ch >> 8, low = ch & 0xff;
// A page of -1 means every character with that high byte has class 0.
int page = SolutionService.nextData[high];
if (page > -1)
return SolutionService.nodeInitialized[page, low];
return 0;
}

static void ReorderCombiningMarks(StringBuilder text)
{
bool sorted = false;
while (!sorted)
{
sorted = true;
int lastClass = 0;
if (text.Length > 0)
lastClass = GetCombiningClass(text[0]);
for (int i = 0; i < text.Length - 1; ++i)
{
int cls = GetCombiningClass(text[i + 1]);
if (cls != 0 && lastClass > cls)
{
// Sinks the mark left past higher classes and stops at any equal or lower class, including a
// starter (0), so equal classes keep their order.
for (int q = i + 1; q > 0; --q)
{
if (GetCombiningClass(text[q - 1]) <= cls)
break;
char a = text[q];
text[q] = text[q - 1];
text[q - 1] = a;
sorted = false;
}
// The previous character's larger class remains the comparison value for the next position.
cls = lastClass;
}
lastClass = cls;
}
}
}

static int GetCompositionIndex(char ch)
{
if (ch >> 8 >= NodeDesigner.userDataHeader.Length)
   return -1;
int page = NodeDesigner.userDataHeader[ch >> 8];
if (page == -1)
   return -1;
return NodeDesigner.valuesEnabled[page, ch & 0xff];
}

static int ComposePair(char first, char second)
{
int a = ComposeHangul(first, second);
if (a != -1)
return a;

int b = GetCompositionIndex(first);
// Index ranges pick the table: [containerSet, syncObjectSet) means first has one partner, at or
// above syncObjectSet second has one, otherwise a grid lookup.
if (NodeDesigner.containerSet <= b && b < NodeDesigner.syncObjectSet)
{
if (second == NodeDesigner.nextData[b - NodeDesigner.containerSet, 0])
return NodeDesigner.nextData[b - NodeDesigner.containerSet, 1];
return -1;
}

int c = GetCompositionIndex(second);
if (c >= NodeDesigner.syncObjectSet)
{
if (first == NodeDesigner.childId[c - NodeDesigner.syncObjectSet, 0])
return NodeDesigner.childId[c - NodeDesigner.syncObjectSet, 1];
return -1;
}

if (b >= 0 && b < NodeDesigner.sessionLength &&
c >= NodeDesigner.sessionLength && c < NodeDesigner.containerSet)
{
char[] d = NodeDesigner.nodeInitialized[b];
if (c - NodeDesigner.sessionLength < d.Length)
{
char e = d[c - NodeDesigner.sessionLength];
// A zero entry marks a pair with no composite.
if (e == '\0')
return -1;
return e;
}
}

return -1;
}

static String DecomposeHangul(char ch)
{
int a = ch - SyllableBase;
if (a < 0 || a >= SyllableCount)
return ch.ToString();

StringBuilder result = new StringBuilder();

// For U+AC01, a = 1, which gives 0x1100, 0x1161 and trailing 0x11A8.
int b = LeadingBase + a / VowelTrailingCount;
int c = VowelBase + (a % VowelTrailingCount) / TrailingCount;
int d = TrailingBase + a % TrailingCount;

result.Append((char)b);
result.Append((char)c);
if (d != TrailingBase)
result.Append((char)d);

return result.ToString();
}

static int ComposeHangul(char first, char second)
{
int a = first - LeadingBase;
if (0 <= a && a < LeadingCount)
{
int b = second - VowelBase;
if (0 <= b && b < VowelCount)
return SyllableBase + (a * VowelCount + b) * TrailingCount;
}

int c = first - SyllableBase;
// Only a syllable without a trailing consonant (index divisible by 28) can absorb one.
if (0 <= c && c < SyllableCount && c % TrailingCount == 0)
{
int d = second - TrailingBase;
if (0 <= d && d <= TrailingCount)
return first + d;
}
return -1;
}
}
}
