/*
 * Blends source pixels into a destination buffer in place using the screen formula s + d − s·d,
 * evaluated in 8-bit integer arithmetic. When a pixel's coverage byte is below 255, each overload
 * first scales the source channels and alpha by it. Pixels whose coverage or resulting alpha is
 * zero are skipped. Source and destination colours are premultiplied by their alphas, then each
 * channel is screened and the alphas are combined the same way. FormatTemplate targets packed ARGB
 * ints or RGBA byte quadruples, UnregisterConfig targets three-byte RGB with no alpha, and
 * AttachToolbar targets one byte per pixel. Each of these comes in a per-pixel-source form and a
 * single-colour form.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Mac
{
/// <summary>
/// Another OutlineQueue subclass with no fields, so instances carry no state between calls.
/// </summary>
internal class SymbolDesigner : OutlineQueue
{
public SymbolDesigner()
{
}
/// <summary>
/// Screens lockHandle packed ARGB source pixels from nextPath at childManager into previousFilter
/// at firstValues, using coverage bytes from variableDisposed at urlPosition.
/// </summary>
internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
byte r, g, b, R, G, B, A, c1, c2, c3, dR, dG, dB, dA;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
A = (byte)((nextPath[(childManager + i)] >> 24) & 0xFF);
R = (byte)((nextPath[(childManager + i)] >> 16) & 0xFF);
G = (byte)((nextPath[(childManager + i)] >> 8) & 0xFF);
B = (byte)(nextPath[(childManager + i)] & 0xFF);
if (variableDisposed[urlPosition + i] < 255)
{
// (x·c + 255) >> 8 approximates x·c / 255 while keeping 255 · 255 at 255. For example, R = 200
// with coverage 128 gives 25855 >> 8 = 100.
R = (byte)((R * variableDisposed[urlPosition + i] + 0xFF) >> 8);
G = (byte)((G * variableDisposed[urlPosition + i] + 0xFF) >> 8);
B = (byte)((B * variableDisposed[urlPosition + i] + 0xFF) >> 8);
A = (byte)((A * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
// A source whose alpha ends up zero would change nothing, so the destination is left as it was.
if (A != 0)
{
// premultiply source
r = (byte)((R * A + 0xFF) >> 8);
g = (byte)((G * A + 0xFF) >> 8);
b = (byte)((B * A + 0xFF) >> 8);
// dest
dA = (byte)((previousFilter[(firstValues + i)] >> 24) & 0xFF);
dR = (byte)((previousFilter[(firstValues + i)] >> 16) & 0xFF);
dG = (byte)((previousFilter[(firstValues + i)] >> 8) & 0xFF);
dB = (byte)(previousFilter[(firstValues + i)] & 0xFF);
// premultiply dest
c1 = (byte)((dR * dA + 0xFF) >> 8);
c2 = (byte)((dG * dA + 0xFF) >> 8);
c3 = (byte)((dB * dA + 0xFF) >> 8);
// Screen of two premultiplied channels. For example, 128 and 128 give 128 + 128 − 64 = 192. The
// result never falls below either input.
dR = (byte)(r + c1 - ((r * c1 + 0xFF) >> 8));
dG = (byte)(g + c2 - ((g * c2 + 0xFF) >> 8));
dB = (byte)(b + c3 - ((b * c3 + 0xFF) >> 8));
// Alpha uses the same screen expression, which is the usual union of two coverages.
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
// Stores the screened values together with the combined alpha in ARGB order.
previousFilter[(firstValues + i)] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
}
}
}
}
/// <summary>
/// Solid-colour version: nextPath is unpacked as ARGB once per covered pixel, then scaled by that
/// pixel's coverage.
/// </summary>
internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
{
byte r, g, b, R, G, B, A, c1, c2, c3, dR, dG, dB, dA;
for (int i = 0; i < lockHandle; i++)
{
if (childManager[variableDisposed + i] != 0)
{
A = (byte)((nextPath >> 24) & 0xFF);
R = (byte)((nextPath >> 16) & 0xFF);
G = (byte)((nextPath >> 8) & 0xFF);
B = (byte)(nextPath & 0xFF);
if (childManager[variableDisposed + i] < 255)
{
R = (byte)((R * childManager[variableDisposed + i] + 0xFF) >> 8);
G = (byte)((G * childManager[variableDisposed + i] + 0xFF) >> 8);
B = (byte)((B * childManager[variableDisposed + i] + 0xFF) >> 8);
A = (byte)((A * childManager[variableDisposed + i] + 0xFF) >> 8);
}
if (A != 0)
{
// premultiply source
r = (byte)((R * A + 0xFF) >> 8);
g = (byte)((G * A + 0xFF) >> 8);
b = (byte)((B * A + 0xFF) >> 8);
// dest
dA = (byte)((previousFilter[(firstValues + i)] >> 24) & 0xFF);
dR = (byte)((previousFilter[(firstValues + i)] >> 16) & 0xFF);
dG = (byte)((previousFilter[(firstValues + i)] >> 8) & 0xFF);
dB = (byte)(previousFilter[(firstValues + i)] & 0xFF);
// premultiply dest
c1 = (byte)((dR * dA + 0xFF) >> 8);
c2 = (byte)((dG * dA + 0xFF) >> 8);
c3 = (byte)((dB * dA + 0xFF) >> 8);
dR = (byte)(r + c1 - ((r * c1 + 0xFF) >> 8));
dG = (byte)(g + c2 - ((g * c2 + 0xFF) >> 8));
dB = (byte)(b + c3 - ((b * c3 + 0xFF) >> 8));
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
previousFilter[(firstValues + i)] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
}
}
}
}
/// <summary>
/// RGBA byte version with four bytes per pixel for both the source and the destination, and one
/// coverage byte per pixel.
/// </summary>
internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
byte r, g, b, R, G, B, A, c1, c2, c3, dR, dG, dB, dA;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
R = (byte)nextPath[childManager + i * 4];
G = (byte)nextPath[childManager + i * 4 + 1];
B = (byte)nextPath[childManager + i * 4 + 2];
A = (byte)nextPath[childManager + i * 4 + 3];
if (variableDisposed[urlPosition + i] < 255)
{
R = (byte)((R * variableDisposed[urlPosition + i] + 0xFF) >> 8);
G = (byte)((G * variableDisposed[urlPosition + i] + 0xFF) >> 8);
B = (byte)((B * variableDisposed[urlPosition + i] + 0xFF) >> 8);
A = (byte)((A * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
if (A != 0)
{
// premultiply source
r = (byte)((R * A + 0xFF) >> 8);
g = (byte)((G * A + 0xFF) >> 8);
b = (byte)((B * A + 0xFF) >> 8);
// dest
dR = (byte)previousFilter[firstValues + i * 4];
dG = (byte)previousFilter[firstValues + i * 4 + 1];
dB = (byte)previousFilter[firstValues + i * 4 + 2];
dA = (byte)previousFilter[firstValues + i * 4 + 3];
// premultiply dest
c1 = (byte)((dR * dA + 0xFF) >> 8);
c2 = (byte)((dG * dA + 0xFF) >> 8);
c3 = (byte)((dB * dA + 0xFF) >> 8);
dR = (byte)(r + c1 - ((r * c1 + 0xFF) >> 8));
dG = (byte)(g + c2 - ((g * c2 + 0xFF) >> 8));
dB = (byte)(b + c3 - ((b * c3 + 0xFF) >> 8));
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
// Writes back four bytes per pixel, with the combined alpha in the fourth byte.
previousFilter[firstValues + i * 4] = dR;
previousFilter[firstValues + i * 4 + 1] = dG;
previousFilter[firstValues + i * 4 + 2] = dB;
previousFilter[firstValues + i * 4 + 3] = dA;
}
}
}
}
/// <summary>
/// Solid ARGB colour screened into an RGBA byte destination.
/// </summary>
internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
{
byte r, g, b, R, G, B, A, c1, c2, c3, dR, dG, dB, dA;
for (int i = 0; i < lockHandle; i++)
{
if (childManager[variableDisposed + i] != 0)
{
A = (byte)((nextPath >> 24) & 0xFF);
R = (byte)((nextPath >> 16) & 0xFF);
G = (byte)((nextPath >> 8) & 0xFF);
B = (byte)(nextPath & 0xFF);
if (childManager[variableDisposed + i] < 255)
{
R = (byte)((R * childManager[variableDisposed + i] + 0xFF) >> 8);
G = (byte)((G * childManager[variableDisposed + i] + 0xFF) >> 8);
B = (byte)((B * childManager[variableDisposed + i] + 0xFF) >> 8);
A = (byte)((A * childManager[variableDisposed + i] + 0xFF) >> 8);
}
if (A != 0)
{
// premultiply source
r = (byte)((R * A + 0xFF) >> 8);
g = (byte)((G * A + 0xFF) >> 8);
b = (byte)((B * A + 0xFF) >> 8);
// dest
dR = (byte)previousFilter[firstValues + i * 4];
dG = (byte)previousFilter[firstValues + i * 4 + 1];
dB = (byte)previousFilter[firstValues + i * 4 + 2];
dA = (byte)previousFilter[firstValues + i * 4 + 3];
// premultiply dest
c1 = (byte)((dR * dA + 0xFF) >> 8);
c2 = (byte)((dG * dA + 0xFF) >> 8);
c3 = (byte)((dB * dA + 0xFF) >> 8);
dR = (byte)(r + c1 - ((r * c1 + 0xFF) >> 8));
dG = (byte)(g + c2 - ((g * c2 + 0xFF) >> 8));
dB = (byte)(b + c3 - ((b * c3 + 0xFF) >> 8));
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
previousFilter[firstValues + i * 4] = dR;
previousFilter[firstValues + i * 4 + 1] = dG;
previousFilter[firstValues + i * 4 + 2] = dB;
previousFilter[firstValues + i * 4 + 3] = dA;
}
}
}
}
/// <summary>
/// Screens an RGBA byte source into a destination of three bytes per pixel with no alpha.
/// </summary>
internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
// a stays 255 because the destination has no alpha. For every byte d, (d·255 + 255) >> 8 equals d
// (for example, 200 stays 200), so the destination colour enters the screen unchanged.
byte a = 255;
byte r, g, b, R, G, B, A, c1, c2, c3, dR, dG, dB;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
R = (byte)nextPath[childManager + i * 4];
G = (byte)nextPath[childManager + i * 4 + 1];
B = (byte)nextPath[childManager + i * 4 + 2];
A = (byte)nextPath[childManager + i * 4 + 3];
if (variableDisposed[urlPosition + i] < 255)
{
R = (byte)((R * variableDisposed[urlPosition + i] + 0xFF) >> 8);
G = (byte)((G * variableDisposed[urlPosition + i] + 0xFF) >> 8);
B = (byte)((B * variableDisposed[urlPosition + i] + 0xFF) >> 8);
A = (byte)((A * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
if (A != 0)
{
// premultiply source
r = (byte)((R * A + 0xFF) >> 8);
g = (byte)((G * A + 0xFF) >> 8);
b = (byte)((B * A + 0xFF) >> 8);
// dest
dR = (byte)previousFilter[firstValues + (i * 3)];
dG = (byte)previousFilter[firstValues + (i * 3) + 1];
dB = (byte)previousFilter[firstValues + (i * 3) + 2];
// premultiply dest
c1 = (byte)((dR * a + 0xFF) >> 8);
c2 = (byte)((dG * a + 0xFF) >> 8);
c3 = (byte)((dB * a + 0xFF) >> 8);
dR = (byte)(r + c1 - ((r * c1 + 0xFF) >> 8));
dG = (byte)(g + c2 - ((g * c2 + 0xFF) >> 8));
dB = (byte)(b + c3 - ((b * c3 + 0xFF) >> 8));
// Only colour is stored, because the three-byte layout has no place for alpha.
previousFilter[firstValues + (i * 3)] = dR;
previousFilter[firstValues + (i * 3) + 1] = dG;
previousFilter[firstValues + (i * 3) + 2] = dB;
}
}
}
}
/// <summary>
/// Solid ARGB colour screened into the three-byte RGB destination, with the destination again
/// treated as opaque.
/// </summary>
internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
{
byte a = 255;
byte r, g, b, R, G, B, A, c1, c2, c3, dR, dG, dB;
for (int i = 0; i < lockHandle; i++)
{
if (childManager[variableDisposed + i] != 0)
{
A = (byte)((nextPath >> 24) & 0xFF);
R = (byte)((nextPath >> 16) & 0xFF);
G = (byte)((nextPath >> 8) & 0xFF);
B = (byte)(nextPath & 0xFF);
if (childManager[variableDisposed + i] < 255)
{
R = (byte)((R * childManager[variableDisposed + i] + 0xFF) >> 8);
G = (byte)((G * childManager[variableDisposed + i] + 0xFF) >> 8);
B = (byte)((B * childManager[variableDisposed + i] + 0xFF) >> 8);
A = (byte)((A * childManager[variableDisposed + i] + 0xFF) >> 8);
}
if (A != 0)
{
// premultiply source
r = (byte)((R * A + 0xFF) >> 8);
g = (byte)((G * A + 0xFF) >> 8);
b = (byte)((B * A + 0xFF) >> 8);
// dest
dR = (byte)previousFilter[firstValues + (i * 3)];
dG = (byte)previousFilter[firstValues + (i * 3) + 1];
dB = (byte)previousFilter[firstValues + (i * 3) + 2];
// premultiply dest
c1 = (byte)((dR * a + 0xFF) >> 8);
c2 = (byte)((dG * a + 0xFF) >> 8);
c3 = (byte)((dB * a + 0xFF) >> 8);
dR = (byte)(r + c1 - ((r * c1 + 0xFF) >> 8));
dG = (byte)(g + c2 - ((g * c2 + 0xFF) >> 8));
dB = (byte)(b + c3 - ((b * c3 + 0xFF) >> 8));
previousFilter[firstValues + (i * 3)] = dR;
previousFilter[firstValues + (i * 3) + 1] = dG;
previousFilter[firstValues + (i * 3) + 2] = dB;
}
}
}
}
/// <summary>
/// Screens a two-byte-per-pixel source (R, then G) into a destination of one byte per pixel.
/// </summary>
internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
byte a = 255;
byte R, G, A, c1, dG;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
R = (byte)nextPath[childManager + (i * 2)];
G = (byte)nextPath[childManager + (i * 2) + 1];
if (variableDisposed[urlPosition + i] < 255)
{
R = (byte)((R * variableDisposed[urlPosition + i] + 0xFF) >> 8);
G = (byte)((G * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
// G acts as the weight: nothing is written when it is zero. Otherwise R × G is screened into the
// byte, for example 200 × 128 → (25600 + 255) >> 8 = 100.
if (G != 0)
{
// dest
A = (byte)((R * G + 0xFF) >> 8);
dG = (byte)previousFilter[firstValues + i];
// Since a is 255, c1 equals the destination byte itself.
c1 = (byte)((dG * a + 0xFF) >> 8);
dG = (byte)(A + c1 - ((A * c1 + 0xFF) >> 8));
previousFilter[firstValues + i] = dG;
}
}
}
}
/// <summary>
/// Single-colour form: the low byte of nextPath is R and the next byte is G, and the upper 16 bits
/// are ignored.
/// </summary>
internal override void AttachToolbar(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
{
byte a = 255;
byte R, G, A, c1, dG;
for (int i = 0; i < lockHandle; i++)
{
if (childManager[variableDisposed + i] != 0)
{
G = (byte)((nextPath >> 8) & 0xFF);
R = (byte)(nextPath & 0xFF);
if (childManager[variableDisposed + i] < 255)
{
R = (byte)((R * childManager[variableDisposed + i] + 0xFF) >> 8);
G = (byte)((G * childManager[variableDisposed + i] + 0xFF) >> 8);
}
if (G != 0)
{
// dest
A = (byte)((R * G + 0xFF) >> 8);
dG = (byte)previousFilter[firstValues + i];
c1 = (byte)((dG * a + 0xFF) >> 8);
// The screened value replaces the destination byte, so 100 over 100 gives 100 + 100 − 39 = 161.
dG = (byte)(A + c1 - ((A * c1 + 0xFF) >> 8));
previousFilter[firstValues + i] = dG;
}
}
}
}
}
}
