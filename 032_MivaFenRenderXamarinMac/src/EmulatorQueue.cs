/*
 * Blends source pixels into a destination buffer in place using the three-branch soft-light
 * formula, weighted by a coverage byte per pixel. Each overload walks lockHandle pixels from its
 * destination, source and coverage offsets. It leaves a pixel untouched when its coverage is zero
 * or its coverage-scaled source alpha m is zero. The FormatTemplate overloads differ only in
 * layout: the destination is packed ARGB ints or RGBA byte quadruples, and the source is either
 * one pixel per destination pixel or a single packed colour for all of them. UnregisterConfig
 * writes into a three-byte destination with no alpha and treats it as opaque. Colour is blended in
 * doubles and rounded back to bytes, while alpha is combined in integer arithmetic.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
namespace MivaFen.Render.Xamarin.Mac
{
/// <summary>
/// Overrides the OutlineQueue blending entry points and declares no fields of its own, so calls
/// share no state.
/// </summary>
internal class EmulatorQueue : OutlineQueue
{
public EmulatorQueue()
{
}
/// <summary>
/// Blends lockHandle packed-int pixels of nextPath, starting at childManager, into previousFilter
/// starting at firstValues. Coverage bytes come from variableDisposed starting at urlPosition. In
/// both arrays bits 24–31 hold alpha, followed by red, green and blue.
/// </summary>
internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
byte R, G, B, A;
double Rd, Gd, Bd, Ad;
double ar, ag, ab;
byte dR, dG, dB, dA;
double dRd, dGd, dBd;
double q;
double m;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
A = (byte)((nextPath[(childManager + i)] >> 24) & 0xFF);
R = (byte)((nextPath[(childManager + i)] >> 16) & 0xFF);
G = (byte)((nextPath[(childManager + i)] >> 8) & 0xFF);
B = (byte)(nextPath[(childManager + i)] & 0xFF);
// Dividing by 65025 (255 × 255) brings the channel and the coverage to the 0..1 range in one step.
// For example, R = 255 with coverage 128 gives 32640 / 65025 ≈ 0.502.
Rd = ((R * variableDisposed[urlPosition + i]) / 65025.0);
Gd = ((G * variableDisposed[urlPosition + i]) / 65025.0);
Bd = ((B * variableDisposed[urlPosition + i]) / 65025.0);
Ad = ((A * variableDisposed[urlPosition + i]) / 65025.0);
ar = Rd;
ag = Gd;
ab = Bd;
m = Ad;
// Coverage is already known to be nonzero, so m is zero only when the source alpha byte is zero,
// and such pixels keep their old value.
if (m > 0)
{
// dest
dA = (byte)((previousFilter[firstValues + i] >> 24) & 0xFF);
dR = (byte)((previousFilter[firstValues + i] >> 16) & 0xFF);
dG = (byte)((previousFilter[firstValues + i] >> 8) & 0xFF);
dB = (byte)(previousFilter[firstValues + i] & 0xFF);
// Destination channels are only divided by 255, not by their alpha, before they enter the formula
// as the destination colour terms.
dRd = dR / 255.0;
dGd = dG / 255.0;
dBd = dB / 255.0;
// A destination alpha of zero is replaced by 1, giving q = 1/255, so the later divisions by q
// never divide by zero.
int qq = (dA == 0) ? 1 : dA;
q = qq / 255.0;
// The output alpha uses the source alpha scaled by coverage through (x·c + 255) >> 8. For example,
// A = 255 and coverage 128 give 32895 >> 8 = 128. Full coverage keeps A as it is.
if (variableDisposed[urlPosition + i] < 255)
{
A = (byte)((A * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
// First soft-light branch, used when the source term is below half of m. Example with m = 1, q =
// 1, dRd = 0.5 and ar = 0.25: 0.5 · (1 + 0.5 · (0.5 − 1)) = 0.375, which rounds to byte 96, so the
// destination darkens.
if ((2.0 * ar) < m)
{
dRd = dRd * (m + (1.0 - dRd / q) * ((2.0 * ar) - m)) + ar * (1.0 - q) + dRd * (1.0 - m);
}
else if (((8.0 * dRd) <= q))
{
// Second branch, used for a lighter source over a dark destination (8·d ≤ q). Example with ar =
// 0.75, dRd = 0.1, m = q = 1: 0.1 · (1 + 0.9 · 0.5 · 2.2) = 0.199.
dRd = dRd * (m + (1.0 - dRd / q) * ((2.0 * ar) - m) * (3.0 - (8.0 * dRd) / q)) + ar * (1.0 - q) + dRd * (1.0 - m);
}
else
{
// Third branch, which uses a square root for a lighter source over a brighter destination. Example
// with ar = 0.75, dRd = 0.25, m = q = 1: 0.25 + (0.5 − 0.25) · 0.5 = 0.375.
dRd = dRd * m + (Math.Sqrt(dRd / q) * q - dRd) * ((2.0 * ar) - m) + ar * (1.0 - q) + dRd * (1.0 - m);
}
// Green and blue repeat the same three branches with their own source and destination terms. The
// terms m and q are shared by all three channels.
if ((2.0 * ag) < m)
{
dGd = dGd * (m + (1.0 - dGd / q) * ((2.0 * ag) - m)) + ag * (1.0 - q) + dGd * (1.0 - m);
}
else if (((8.0 * dGd) <= q))
{
dGd = dGd * (m + (1.0 - dGd / q) * ((2.0 * ag) - m) * (3.0 - (8.0 * dGd) / q)) + ag * (1.0 - q) + dGd * (1.0 - m);
}
else
{
dGd = dGd * m + (Math.Sqrt(dGd / q) * q - dGd) * ((2.0 * ag) - m) + ag * (1.0 - q) + dGd * (1.0 - m);
}
if ((2.0 * ab) < m)
{
dBd = dBd * (m + (1.0 - dBd / q) * ((2.0 * ab) - m)) + ab * (1.0 - q) + dBd * (1.0 - m);
}
else if (((8.0 * dBd) <= q))
{
dBd = dBd * (m + (1.0 - dBd / q) * ((2.0 * ab) - m) * (3.0 - (8.0 * dBd) / q)) + ab * (1.0 - q) + dBd * (1.0 - m);
}
else
{
dBd = dBd * m + (Math.Sqrt(dBd / q) * q - dBd) * ((2.0 * ab) - m) + ab * (1.0 - q) + dBd * (1.0 - m);
}
// Adding 0.5 before the byte cast rounds to the nearest value instead of truncating.
dR = (byte)(dRd * 255.0 + 0.5);
dG = (byte)(dGd * 255.0 + 0.5);
dB = (byte)(dBd * 255.0 + 0.5);
// Alpha is combined as A + dA − A·dA/255 in integer form. For example, 128 and 128 give 128 + 128
// − 64 = 192. An opaque side keeps the result at 255.
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
// Repacks the pixel in the same ARGB bit layout that was read, overwriting the destination slot.
previousFilter[firstValues + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
}
}
}
}
/// <summary>
/// Same blend as the first overload, but one packed colour, nextPath, applies to every pixel, and
/// coverage comes from childManager starting at variableDisposed.
/// </summary>
internal override void FormatTemplate(int[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
{
byte A;
byte dR, dG, dB, dA;
// The top byte goes into R1, which then serves as alpha (m and A), while G1, B1 and A1 serve as
// red, green and blue. The colour is therefore read in the same ARGB layout as the pixels.
byte R1 = (byte)((nextPath >> 24) & 0xFF);
byte G1 = (byte)((nextPath >> 16) & 0xFF);
byte B1 = (byte)((nextPath >> 8) & 0xFF);
byte A1 = (byte)(nextPath & 0xFF);
for (int i = 0; i < lockHandle; i++)
{
if (childManager[variableDisposed + i] != 0)
{
// The three colour terms and m are derived exactly as in the first overload, scaled by this
// pixel's coverage over 65025.
double Rd = (G1 * childManager[variableDisposed + i]) / 65025.0;
double Gd = (B1 * childManager[variableDisposed + i]) / 65025.0;
double Bd = ((A1) * childManager[variableDisposed + i]) / 65025.0;
double m = (R1 * childManager[variableDisposed + i]) / 65025.0;
if (m > 0)
{
double q;
double dfuncra;
double dfuncga;
double dfuncba;
dA = (byte)((previousFilter[firstValues + i] >> 24) & 0xFF);
dR = (byte)((previousFilter[firstValues + i] >> 16) & 0xFF);
dG = (byte)((previousFilter[firstValues + i] >> 8) & 0xFF);
dB = (byte)(previousFilter[firstValues + i] & 0xFF);
dfuncra = dR / 255.0;
dfuncga = dG / 255.0;
dfuncba = dB / 255.0;
// Guards the division by q as before, so a transparent destination counts as alpha 1/255.
int qq = (dA == 0) ? 1 : dA;
q = qq / 255.0;
// Starts the output alpha from the colour's top byte and reduces it only when coverage is partial.
A = R1;
if (childManager[variableDisposed + i] < 255)
{
A = (byte)((R1 * childManager[variableDisposed + i] + 0xFF) >> 8);
}
// The soft-light branches below are identical to those in the first overload, including the 2·s <
// m and 8·d ≤ q tests.
if ((2.0 * Rd) < m)
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else if (((8.0 * dfuncra) <= q))
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m) * (3.0 - (8.0 * dfuncra) / q)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else
{
dfuncra = dfuncra * m + (Math.Sqrt(dfuncra / q) * q - dfuncra) * ((2.0 * Rd) - m) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
if ((2.0 * Gd) < m)
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else if (((8.0 * dfuncga) <= q))
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m) * (3.0 - (8.0 * dfuncga) / q)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else
{
dfuncga = dfuncga * m + (Math.Sqrt(dfuncga / q) * q - dfuncga) * ((2.0 * Gd) - m) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
if ((2.0 * Bd) < m)
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else if (((8.0 * dfuncba) <= q))
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m) * (3.0 - (8.0 * dfuncba) / q)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else
{
dfuncba = dfuncba * m + (Math.Sqrt(dfuncba / q) * q - dfuncba) * ((2.0 * Bd) - m) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
dR = (byte)(dfuncra * 255.0 + 0.5);
dG = (byte)(dfuncga * 255.0 + 0.5);
dB = (byte)(dfuncba * 255.0 + 0.5);
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
// Writes the result back as a packed ARGB int.
previousFilter[firstValues + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
}
}
}
}
/// <summary>
/// Byte-buffer version: destination and source both hold four bytes per pixel in R, G, B, A order,
/// so pixel i starts at offset + i·4, while coverage is one byte per pixel.
/// </summary>
internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
byte R, G, B, A;
byte dR, dG, dB, dA;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
// Reads the source pixel's four bytes; alpha is the fourth byte.
R = (byte)nextPath[childManager + i * 4];
G = (byte)nextPath[childManager + i * 4 + 1];
B = (byte)nextPath[childManager + i * 4 + 2];
A = (byte)nextPath[childManager + i * 4 + 3];
double Rd = (R * variableDisposed[urlPosition + i]) / 65025.0;
double Gd = (G * variableDisposed[urlPosition + i]) / 65025.0;
double Bd = (B * variableDisposed[urlPosition + i]) / 65025.0;
double m = (A * variableDisposed[urlPosition + i]) / 65025.0;
if (m > 0)
{
double q;
double dfuncra;
double dfuncga;
double dfuncba;
dR = (byte)previousFilter[firstValues + i * 4];
dG = (byte)previousFilter[firstValues + i * 4 + 1];
dB = (byte)previousFilter[firstValues + i * 4 + 2];
// Destination alpha is the fourth byte of the quadruple and feeds q and the combined alpha.
dA = (byte)previousFilter[firstValues + i * 4 + 3];
dfuncra = (dR / 255.0);
dfuncga = (dG / 255.0);
dfuncba = (dB / 255.0);
int qq = (dA == 0) ? 1 : dA;
q = qq / 255.0;
if (variableDisposed[urlPosition + i] < 255)
{
A = (byte)((A * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
if ((2.0 * Rd) < m)
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else if (((8.0 * dfuncra) <= q))
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m) * (3.0 - (8.0 * dfuncra) / q)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else
{
dfuncra = dfuncra * m + (Math.Sqrt(dfuncra / q) * q - dfuncra) * ((2.0 * Rd) - m) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
if ((2.0 * Gd) < m)
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else if (((8.0 * dfuncga) <= q))
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m) * (3.0 - (8.0 * dfuncga) / q)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else
{
dfuncga = dfuncga * m + (Math.Sqrt(dfuncga / q) * q - dfuncga) * ((2.0 * Gd) - m) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
if ((2.0 * Bd) < m)
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else if (((8.0 * dfuncba) <= q))
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m) * (3.0 - (8.0 * dfuncba) / q)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else
{
dfuncba = dfuncba * m + (Math.Sqrt(dfuncba / q) * q - dfuncba) * ((2.0 * Bd) - m) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
dR = (byte)(dfuncra * 255.0 + 0.5);
dG = (byte)(dfuncga * 255.0 + 0.5);
dB = (byte)(dfuncba * 255.0 + 0.5);
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
// Stores the four blended bytes in the same R, G, B, A order they were read.
previousFilter[firstValues + i * 4] = dR;
previousFilter[firstValues + i * 4 + 1] = dG;
previousFilter[firstValues + i * 4 + 2] = dB;
previousFilter[firstValues + i * 4 + 3] = dA;
}
}
}
}
/// <summary>
/// Solid-colour version for an RGBA byte destination. nextPath is unpacked with its top byte as
/// alpha, as in the other single-colour overload.
/// </summary>
internal override void FormatTemplate(byte[] previousFilter, int firstValues, int lockHandle, int nextPath, byte[] childManager, int variableDisposed)
{
byte A;
byte dR, dG, dB, dA;
byte R1 = (byte)((nextPath >> 24) & 0xFF);
byte G1 = (byte)((nextPath >> 16) & 0xFF);
byte B1 = (byte)((nextPath >> 8) & 0xFF);
byte A1 = (byte)(nextPath & 0xFF);
for (int i = 0; i < lockHandle; i++)
{
if (childManager[variableDisposed + i] != 0)
{
double Rd = (G1 * childManager[variableDisposed + i]) / 65025.0;
double Gd = (B1 * childManager[variableDisposed + i]) / 65025.0;
double Bd = (A1 * childManager[variableDisposed + i]) / 65025.0;
double m = (R1 * childManager[variableDisposed + i]) / 65025.0;
if (m > 0)
{
double q;
double dfuncra;
double dfuncga;
double dfuncba;
dR = (byte)previousFilter[firstValues + i * 4];
dG = (byte)previousFilter[firstValues + i * 4 + 1];
dB = (byte)previousFilter[firstValues + i * 4 + 2];
dA = (byte)previousFilter[firstValues + i * 4 + 3];
dfuncra = (dR / 255.0);
dfuncga = (dG / 255.0);
dfuncba = (dB / 255.0);
// Transparent destination alpha becomes 1 here as well, to keep q nonzero.
int qq = (dA == 0) ? 1 : dA;
q = qq / 255.0;
// The output alpha again starts from the colour's top byte.
A = R1;
if (childManager[variableDisposed + i] < 255)
{
A = (byte)((R1 * childManager[variableDisposed + i] + 0xFF) >> 8);
}
if ((2.0 * Rd) < m)
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else if (((8.0 * dfuncra) <= q))
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m) * (3.0 - (8.0 * dfuncra) / q)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else
{
dfuncra = dfuncra * m + (Math.Sqrt(dfuncra / q) * q - dfuncra) * ((2.0 * Rd) - m) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
if ((2.0 * Gd) < m)
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else if (((8.0 * dfuncga) <= q))
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m) * (3.0 - (8.0 * dfuncga) / q)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else
{
dfuncga = dfuncga * m + (Math.Sqrt(dfuncga / q) * q - dfuncga) * ((2.0 * Gd) - m) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
if ((2.0 * Bd) < m)
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else if (((8.0 * dfuncba) <= q))
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m) * (3.0 - (8.0 * dfuncba) / q)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else
{
dfuncba = dfuncba * m + (Math.Sqrt(dfuncba / q) * q - dfuncba) * ((2.0 * Bd) - m) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
dR = (byte)(dfuncra * 255.0 + 0.5);
dG = (byte)(dfuncga * 255.0 + 0.5);
dB = (byte)(dfuncba * 255.0 + 0.5);
dA = (byte)(A + dA - ((A * dA + 0xFF) >> 8));
// Writes back four bytes per pixel in R, G, B, A order.
previousFilter[firstValues + i * 4] = dR;
previousFilter[firstValues + i * 4 + 1] = dG;
previousFilter[firstValues + i * 4 + 2] = dB;
previousFilter[firstValues + i * 4 + 3] = dA;
}
}
}
}
/// <summary>
/// Blends an RGBA byte source into a three-byte RGB destination, so destination pixel i starts at
/// firstValues + i·3 while source pixel i starts at childManager + i·4.
/// </summary>
internal override void UnregisterConfig(byte[] previousFilter, int firstValues, int lockHandle, byte[] nextPath, int childManager, byte[] variableDisposed, int urlPosition)
{
byte a;
for (int i = 0; i < lockHandle; i++)
{
if (variableDisposed[urlPosition + i] != 0)
{
byte R = nextPath[childManager + i * 4];
byte G = nextPath[childManager + i * 4 + 1];
byte B = nextPath[childManager + i * 4 + 2];
byte A = nextPath[childManager + i * 4 + 3];
double Rd = (R * variableDisposed[urlPosition + i]) / 65025.0;
double Gd = (G * variableDisposed[urlPosition + i]) / 65025.0;
double Bd = ((B) * variableDisposed[urlPosition + i]) / 65025.0;
double m = (A * variableDisposed[urlPosition + i]) / 65025.0;
if (m > 0)
{
double q;
double dfuncra;
double dfuncga;
double dfuncba;
// dest
byte dR = previousFilter[firstValues + i * 3];
byte dG = previousFilter[firstValues + i * 3 + 1];
byte dB = previousFilter[firstValues + i * 3 + 2];
// The destination has no alpha, so a is fixed at 255 and q is exactly 1. This makes every (1 − q)
// term zero and the destination is blended as fully opaque.
a = 255;
dfuncra = (dR / 255.0);
dfuncga = (dG / 255.0);
dfuncba = (dB / 255.0);
int qq = (a == 0) ? 1 : a;
q = qq / 255.0;
if (variableDisposed[urlPosition + i] < 255)
{
A = (byte)((A * variableDisposed[urlPosition + i] + 0xFF) >> 8);
}
if ((2.0 * Rd) < m)
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else if (((8.0 * dfuncra) <= q))
{
dfuncra = dfuncra * (m + (1.0 - dfuncra / q) * ((2.0 * Rd) - m) * (3.0 - (8.0 * dfuncra) / q)) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
else
{
dfuncra = dfuncra * m + (Math.Sqrt(dfuncra / q) * q - dfuncra) * ((2.0 * Rd) - m) + Rd * (1.0 - q) + dfuncra * (1.0 - m);
}
if ((2.0 * Gd) < m)
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else if (((8.0 * dfuncga) <= q))
{
dfuncga = dfuncga * (m + (1.0 - dfuncga / q) * ((2.0 * Gd) - m) * (3.0 - (8.0 * dfuncga) / q)) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
else
{
dfuncga = dfuncga * m + (Math.Sqrt(dfuncga / q) * q - dfuncga) * ((2.0 * Gd) - m) + Gd * (1.0 - q) + dfuncga * (1.0 - m);
}
if ((2.0 * Bd) < m)
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else if (((8.0 * dfuncba) <= q))
{
dfuncba = dfuncba * (m + (1.0 - dfuncba / q) * ((2.0 * Bd) - m) * (3.0 - (8.0 * dfuncba) / q)) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
else
{
dfuncba = dfuncba * m + (Math.Sqrt(dfuncba / q) * q - dfuncba) * ((2.0 * Bd) - m) + Bd * (1.0 - q) + dfuncba * (1.0 - m);
}
// Only the three colour bytes are written, because the destination has no alpha slot to update.
dR = (byte)(255 * dfuncra + 0.5);
dG = (byte)(255 * dfuncga + 0.5);
dB = (byte)(255 * dfuncba + 0.5);
previousFilter[firstValues + i * 3] = dR;
previousFilter[firstValues + i * 3 + 1] = dG;
previousFilter[firstValues + i * 3 + 2] = dB;
}
}
}
}
}
}
