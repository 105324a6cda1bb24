/*
 * Composites spans of pixels into raster buffers, with a per-pixel coverage mask. NodeType
 * combines source and destination with an integer screen formula (s + d − s·d/255), and
 * ConfigStack uses a three-branch soft-light formula in double precision. Every overload walks
 * activeTimer pixels and reads the destination from currentHandler. The source is either an array
 * read from its own offset or one packed ARGB int reused for every pixel. The mask is one byte per
 * pixel, read from the last offset argument. Pixels with mask 0, or with an effective source alpha
 * of 0, leave the destination untouched; two delegates and an enum close the file.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
/// <summary>
/// Screen-style compositor in integer arithmetic. Its overloads differ only in pixel layout: packed
/// ARGB ints, RGBA bytes (4 per pixel), RGB bytes (3 per pixel), or a single gray byte. Products of
/// two bytes are divided by 255 through (x*y + 0xff) &gt;&gt; 8. For example 255*255 gives (65025 +
/// 255) &gt;&gt; 8 = 255, and 128*128 gives 16639 &gt;&gt; 8 = 64, so results stay in 0..255.
/// </summary>
internal class NodeType : OutlineList
{

#region constructors

public NodeType ()
{
}

#endregion //constructors

#region Methods

/// <summary>
/// Packed-int destination and packed-int source, both laid out as alpha in bits 24-31, red in
/// 16-23, green in 8-15 and blue in 0-7. For pixel i it reads source[sessionSet + i],
/// destination[currentHandler + i] and mask[lastWrapper + i], then writes the destination back in
/// place. An activeTimer of 0 or less does nothing.
/// </summary>
internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;
byte resR, resG, resB, opacityByte, premG, premB;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
// A zero mask byte means no coverage, so the pixel is skipped and the destination keeps its value.
if (nodeCache[lastWrapper + lineLayout] != 0)
{
//! extract 4-channel source color
sourceA = (byte)((optionsCount[sessionSet + lineLayout] >> 24) & 0xff);
sourceR = (byte)((optionsCount[sessionSet + lineLayout] >> 16) & 0xff);
sourceG = (byte)((optionsCount[sessionSet + lineLayout] >> 8) & 0xff);
// The & 0xff after each shift is needed because >> on a negative int is arithmetic. Pixels with
// alpha of 128 or more are stored as negative ints, and without the mask the sign bits would leak
// into the extracted byte.
sourceB = (byte)(optionsCount[sessionSet + lineLayout] & 0xff);

// Partial coverage scales all four source channels. For example 200 at mask 128 gives (25600 +
// 255) >> 8 = 100. Full coverage (255) skips the step, which leaves the values as they are.
if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceR = (byte)(((sourceR * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceG = (byte)(((sourceG * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceB = (byte)(((sourceB * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceA = (byte)(((sourceA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

// After coverage scaling the source alpha can round down to 0. In that case there is nothing to
// add, and the destination pixel is left as read.
if (sourceA != 0)
{
//! premultiply source color components
resR = (byte)(((sourceR * sourceA + 0xff) >> 8));
resG = (byte)(((sourceG * sourceA + 0xff) >> 8));
resB = (byte)(((sourceB * sourceA + 0xff) >> 8));

//! extract destination 4-channel color
destA = (byte)((versionCache[currentHandler + lineLayout] >> 24) & 0xff);
destR = (byte)((versionCache[currentHandler + lineLayout] >> 16) & 0xff);
destG = (byte)((versionCache[currentHandler + lineLayout] >> 8) & 0xff);
destB = (byte)(versionCache[currentHandler + lineLayout] & 0xff);

//! premultiply destination color components
opacityByte = (byte)(((destR * destA + 0xff) >> 8));
premG = (byte)(((destG * destA + 0xff) >> 8));
premB = (byte)(((destB * destA + 0xff) >> 8));

// Screen combination of the premultiplied source and destination channels. For example s = 128 and
// d = 128 give 128 + 128 − 64 = 192. The result is never darker than either input.
destR = (byte)(resR + opacityByte - ((resR * opacityByte + 0xff) >> 8));
destG = (byte)(resG + premG - ((resG * premG + 0xff) >> 8));
destB = (byte)(resB + premB - ((resB * premB + 0xff) >> 8));
// The alpha channel uses the same union formula with the coverage-scaled source alpha. For example
// 128 over 128 gives 192, and an opaque destination (255) stays 255.
destA = (byte)(sourceA + destA - ((sourceA * destA + 0xff) >> 8));

// Repacks into the same ARGB bit layout. Shifting an alpha of 128 or more into bits 24-31 makes
// the int negative, which the extraction masks above undo on the next read.
versionCache[currentHandler + lineLayout] = (destA << 24) + (destR << 16) + (destG << 8) + (destB);
}
}
}
}

/// <summary>
/// Same blend with one packed ARGB color (optionsCount) as the source for every pixel, and the mask
/// read from sessionSet[nodeCache + i].
/// </summary>
internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;
byte resR, resG, resB, opacityByte, premG, premB;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (sessionSet[nodeCache + lineLayout] != 0)
{
//! extract 4-channel source color
sourceA = (byte)((optionsCount >> 24) & 0xff);
// The color is unpacked again for each pixel because the coverage step below overwrites
// sourceR/G/B/A. Unpacking once before the loop would compound each pixel's coverage into the
// next.
sourceR = (byte)((optionsCount >> 16) & 0xff);
sourceG = (byte)((optionsCount >> 8) & 0xff);
sourceB = (byte)(optionsCount & 0xff);

if (sessionSet[nodeCache + lineLayout] < 255)
{
sourceR = (byte)(((sourceR * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceG = (byte)(((sourceG * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceB = (byte)(((sourceB * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceA = (byte)(((sourceA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
}

if (sourceA != 0)
{
//! premultiply source color components
resR = (byte)(((sourceR * sourceA + 0xff) >> 8));
resG = (byte)(((sourceG * sourceA + 0xff) >> 8));
resB = (byte)(((sourceB * sourceA + 0xff) >> 8));

//! extract destination 4-channel color
destA = (byte)((versionCache[currentHandler + lineLayout] >> 24) & 0xff);
destR = (byte)((versionCache[currentHandler + lineLayout] >> 16) & 0xff);
destG = (byte)((versionCache[currentHandler + lineLayout] >> 8) & 0xff);
destB = (byte)(versionCache[currentHandler + lineLayout] & 0xff);

//! premultiply destination color components
opacityByte = (byte)(((destR * destA + 0xff) >> 8));
premG = (byte)(((destG * destA + 0xff) >> 8));
premB = (byte)(((destB * destA + 0xff) >> 8));

destR = (byte)(resR + opacityByte - ((resR * opacityByte + 0xff) >> 8));
destG = (byte)(resG + premG - ((resG * premG + 0xff) >> 8));
destB = (byte)(resB + premB - ((resB * premB + 0xff) >> 8));
destA = (byte)(sourceA + destA - ((sourceA * destA + 0xff) >> 8));

versionCache[currentHandler + lineLayout] = (destA << 24) + (destR << 16) + (destG << 8) + (destB);
}
}
}
}

/// <summary>
/// RGBA byte buffers, four bytes per pixel, in the order R, G, B, A. Pixel i of the source starts
/// at sessionSet + 4*i and pixel i of the destination at currentHandler + 4*i. The mask stays one
/// byte per pixel at lastWrapper + i.
/// </summary>
internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;
byte resR, resG, resB, opacityByte, premG, premB;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (nodeCache[lastWrapper + lineLayout] != 0)
{
//! extract 4-channel source color
sourceR = optionsCount[sessionSet + (4 * lineLayout)];
sourceG = optionsCount[sessionSet + (4 * lineLayout) + 1];
sourceB = optionsCount[sessionSet + (4 * lineLayout) + 2];
sourceA = optionsCount[sessionSet + (4 * lineLayout) + 3];

if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceR = (byte)(((sourceR * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceG = (byte)(((sourceG * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceB = (byte)(((sourceB * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceA = (byte)(((sourceA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

if (sourceA != 0)
{
//! premultiply source color components
resR = (byte)(((sourceR * sourceA + 0xff) >> 8));
resG = (byte)(((sourceG * sourceA + 0xff) >> 8));
resB = (byte)(((sourceB * sourceA + 0xff) >> 8));

//! extract destination 4-channel color
destR = versionCache[currentHandler + (4 * lineLayout)];
destG = versionCache[currentHandler + (4 * lineLayout) + 1];
destB = versionCache[currentHandler + (4 * lineLayout) + 2];
destA = versionCache[currentHandler + (4 * lineLayout) + 3];

//! premultiply destination color components
opacityByte = (byte)(((destR * destA + 0xff) >> 8));
premG = (byte)(((destG * destA + 0xff) >> 8));
premB = (byte)(((destB * destA + 0xff) >> 8));

destR = (byte)(resR + opacityByte - ((resR * opacityByte + 0xff) >> 8));
destG = (byte)(resG + premG - ((resG * premG + 0xff) >> 8));
destB = (byte)(resB + premB - ((resB * premB + 0xff) >> 8));
destA = (byte)(sourceA + destA - ((sourceA * destA + 0xff) >> 8));

// Writes all four bytes back in the same R, G, B, A order they were read in.
versionCache[currentHandler + (4 * lineLayout)] = destR;
versionCache[currentHandler + (4 * lineLayout) + 1] = destG;
versionCache[currentHandler + (4 * lineLayout) + 2] = destB;
versionCache[currentHandler + (4 * lineLayout) + 3] = destA;
}
}
}
}

/// <summary>
/// One packed ARGB int color blended into an RGBA byte buffer. The color is decoded from the int
/// bit layout (alpha high), while the destination bytes are read and written in R, G, B, A order.
/// </summary>
internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;
byte resR, resG, resB, opacityByte, premG, premB;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (sessionSet[nodeCache + lineLayout] != 0)
{
//! extract 4-channel source color
sourceA = (byte)((optionsCount >> 24) & 0xff);
sourceR = (byte)((optionsCount >> 16) & 0xff);
sourceG = (byte)((optionsCount >> 8) & 0xff);
sourceB = (byte)(optionsCount & 0xff);

if (sessionSet[nodeCache + lineLayout] < 255)
{
sourceR = (byte)(((sourceR * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceG = (byte)(((sourceG * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceB = (byte)(((sourceB * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceA = (byte)(((sourceA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
}

if (sourceA != 0)
{
//! premultiply source color components
resR = (byte)(((sourceR * sourceA + 0xff) >> 8));
resG = (byte)(((sourceG * sourceA + 0xff) >> 8));
resB = (byte)(((sourceB * sourceA + 0xff) >> 8));

//! extract destination 4-channel color
destR = versionCache[currentHandler + (4 * lineLayout)];
destG = versionCache[currentHandler + (4 * lineLayout) + 1];
destB = versionCache[currentHandler + (4 * lineLayout) + 2];
destA = versionCache[currentHandler + (4 * lineLayout) + 3];

//! premultiply destination color components
opacityByte = (byte)(((destR * destA + 0xff) >> 8));
premG = (byte)(((destG * destA + 0xff) >> 8));
premB = (byte)(((destB * destA + 0xff) >> 8));

destR = (byte)(resR + opacityByte - ((resR * opacityByte + 0xff) >> 8));
destG = (byte)(resG + premG - ((resG * premG + 0xff) >> 8));
destB = (byte)(resB + premB - ((resB * premB + 0xff) >> 8));
destA = (byte)(sourceA + destA - ((sourceA * destA + 0xff) >> 8));

versionCache[currentHandler + (4 * lineLayout)] = destR;
versionCache[currentHandler + (4 * lineLayout) + 1] = destG;
versionCache[currentHandler + (4 * lineLayout) + 2] = destB;
versionCache[currentHandler + (4 * lineLayout) + 3] = destA;
}
}
}
}

/// <summary>
/// Blends a 4-byte RGBA source into a 3-byte RGB destination whose pixel i starts at currentHandler
/// + 3*i. The destination has no alpha channel, so it is treated as opaque and only color is
/// written.
/// </summary>
internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceR, sourceG, sourceB;
byte destR, destG, destB;
byte resR, resG, resB, resA, opacityByte;
// A fixed destination alpha of 0xff makes the destination premultiply an identity. (d*255 + 255)
// >> 8 returns d for every byte, e.g. 100 → 25755 >> 8 = 100.
byte destA = 0xff;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (nodeCache[lastWrapper + lineLayout] != 0)
{
//! extract 4-channel source color
sourceR = optionsCount[sessionSet + (4 * lineLayout)]; //R value of the 4-channels image
sourceG = optionsCount[sessionSet + (4 * lineLayout) + 1]; //G value of the 4-channels image
sourceB = optionsCount[sessionSet + (4 * lineLayout) + 2]; //B value of the 4-channels image
resA = optionsCount[sessionSet + (4 * lineLayout) + 3]; //A value of the 4-channels image

if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceR = (byte)(((sourceR * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceG = (byte)(((sourceG * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
sourceB = (byte)(((sourceB * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
resA = (byte)(((resA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

if (resA != 0)
{
//! premultiply source color components
resR = (byte)(((sourceR * resA + 0xff) >> 8));
resG = (byte)(((sourceG * resA + 0xff) >> 8));
resB = (byte)(((sourceB * resA + 0xff) >> 8));

//! extract destination 3-channel color
destR = versionCache[currentHandler + (3 * lineLayout)];
destG = versionCache[currentHandler + (3 * lineLayout) + 1];
destB = versionCache[currentHandler + (3 * lineLayout) + 2];

//! premultiply destination color components
opacityByte = (byte)(((destR * destA + 0xff) >> 8));
// sourceG and sourceB are reused here to hold the destination's premultiplied green and blue.
// Their source values are no longer needed once resG and resB are computed.
sourceG = (byte)(((destG * destA + 0xff) >> 8));
sourceB = (byte)(((destB * destA + 0xff) >> 8));

destR = (byte)(resR + opacityByte - ((resR * opacityByte + 0xff) >> 8));
destG = (byte)(resG + sourceG - ((resG * sourceG + 0xff) >> 8));
destB = (byte)(resB + sourceB - ((resB * sourceB + 0xff) >> 8));

// Only the three color bytes are stored. The source alpha affects the result only through the
// premultiplied resR/G/B.
versionCache[currentHandler + (3 * lineLayout)] = destR;
versionCache[currentHandler + (3 * lineLayout) + 1] = destG;
versionCache[currentHandler + (3 * lineLayout) + 2] = destB;
}
}
}
}

/// <summary>
/// Single packed ARGB color blended into a 3-byte RGB destination, with the mask at
/// sessionSet[nodeCache + i]. The color is unpacked per pixel because the coverage step overwrites
/// it.
/// </summary>
internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
{
byte sourceR, sourceG, sourceB;
byte destR, destG, destB;
byte resR, resG, resB, resA, opacityByte;
byte destA = 0xff;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (sessionSet[nodeCache + lineLayout] != 0)
{
//! extract 4-channel source color
resA = (byte)((optionsCount >> 24) & 0xff);
sourceR = (byte)((optionsCount >> 16) & 0xff);
sourceG = (byte)((optionsCount >> 8) & 0xff);
sourceB = (byte)(optionsCount & 0xff);

if (sessionSet[nodeCache + lineLayout] < 255)
{
sourceR = (byte)(((sourceR * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceG = (byte)(((sourceG * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
sourceB = (byte)(((sourceB * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
resA = (byte)(((resA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
}

if (resA != 0)
{
//! premultiply source color components
resR = (byte)(((sourceR * resA + 0xff) >> 8));
resG = (byte)(((sourceG * resA + 0xff) >> 8));
resB = (byte)(((sourceB * resA + 0xff) >> 8));

//! extract destination 3-channel color
destR = versionCache[currentHandler + (3 * lineLayout)];
destG = versionCache[currentHandler + (3 * lineLayout) + 1];
destB = versionCache[currentHandler + (3 * lineLayout) + 2];

//! premultiply destination color components
opacityByte = (byte)(((destR * destA + 0xff) >> 8));
sourceG = (byte)(((destG * destA + 0xff) >> 8));
sourceB = (byte)(((destB * destA + 0xff) >> 8));

destR = (byte)(resR + opacityByte - ((resR * opacityByte + 0xff) >> 8));
destG = (byte)(resG + sourceG - ((resG * sourceG + 0xff) >> 8));
destB = (byte)(resB + sourceB - ((resB * sourceB + 0xff) >> 8));

versionCache[currentHandler + (3 * lineLayout)] = destR;
versionCache[currentHandler + (3 * lineLayout) + 1] = destG;
versionCache[currentHandler + (3 * lineLayout) + 2] = destB;
}
}
}
}

/// <summary>
/// One-byte destination (one value per pixel) with a two-byte source, where pixel i's value sits at
/// sessionSet + 2*i and its alpha at sessionSet + 2*i + 1. Here sourceA holds the source value and
/// destA holds the source alpha, and sourceA is later reused for the destination byte.
/// </summary>
internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceA;
byte destA;
byte opacityByte;
byte destAlpha = 0xff;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (nodeCache[lastWrapper + lineLayout] != 0)
{
//! extract 2-channel source color
sourceA = (byte)(optionsCount[sessionSet + (2 * lineLayout)]); // value of the 2-channels image
destA = optionsCount[sessionSet + (2 * lineLayout) + 1]; // Alpha value of the 2-channels image

if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceA = (byte)(((sourceA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
destA = (byte)(((destA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

// An alpha that rounds to 0 after coverage scaling leaves the destination byte unchanged.
if (destA != 0)
{
//! premultiply source color components
opacityByte = (byte)(((sourceA * destA + 0xff) >> 8));

//! extract destination 1-channel color
sourceA = (versionCache[currentHandler + lineLayout]);

//! premultiply destination color components
sourceA = (byte)(((sourceA * destAlpha + 0xff) >> 8));

// Screen of the premultiplied source value and the destination value (destAlpha 0xff leaves it
// unchanged). For example value 255 at alpha 128 premultiplies to 128, and over a destination of
// 100 gives 128 + 100 − 50 = 178.
versionCache[currentHandler + lineLayout] = (byte)(opacityByte + sourceA - ((opacityByte * sourceA + 0xff) >> 8));
}
}
}
}

/// <summary>
/// Single-color form for a one-byte destination. The low byte of optionsCount is the value, bits
/// 8-15 are the alpha, and higher bits are not read.
/// </summary>
internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
{
byte sourceA;
byte destA;
byte opacityByte;
byte destAlpha = 0xff;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (sessionSet[nodeCache + lineLayout] != 0)
{
//! extract 2-channel source color
destA = (byte)((optionsCount >> 8) & 0xff); // Alpha value of the 2-channels image
sourceA = (byte)(optionsCount & 0xff); // value of the 2-channels image

if (sessionSet[nodeCache + lineLayout] < 255)
{
sourceA = (byte)(((sourceA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
destA = (byte)(((destA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
}

if (destA != 0)
{
//! premultiply source color components
opacityByte = (byte)(((sourceA * destA + 0xff) >> 8));

//! extract destination 1-channel color
sourceA = (versionCache[currentHandler + lineLayout]);

//! premultiply destination color components
sourceA = (byte)(((sourceA * destAlpha + 0xff) >> 8));

versionCache[currentHandler + lineLayout] = (byte)(opacityByte + sourceA - ((opacityByte * sourceA + 0xff) >> 8));
}
}
}
}

#endregion //Methods
}
}

namespace MivaFen.Render.Xamarin.Android
{
/// <summary>
/// Soft-light compositor computed in double precision per channel, with the alpha channel still
/// combined by the integer union formula. It has four ConnectForm overloads (packed ARGB ints or
/// RGBA bytes, array or single-color source) and one ReduceOutline overload for an RGB byte
/// destination.
/// </summary>
internal class ConfigStack : OutlineList
{
#region constructors

public ConfigStack ()
{
}

#endregion //constructors

#region Methods

/// <summary>
/// Packed-int ARGB destination and source, with pixel i at currentHandler + i and sessionSet + i
/// and the mask at lastWrapper + i. Destination color and alpha are converted to 0..1 doubles,
/// blended, then rounded back to bytes and repacked.
/// </summary>
internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (nodeCache[lastWrapper + lineLayout] != 0)
{
sourceA = (byte)((optionsCount[sessionSet + lineLayout] >> 24) & 0xff);
sourceR = (byte)((optionsCount[sessionSet + lineLayout] >> 16) & 0xff);
sourceG = (byte)((optionsCount[sessionSet + lineLayout] >> 8) & 0xff);
sourceB = (byte)(optionsCount[sessionSet + lineLayout] & 0xff);

// Each source channel times coverage, divided by 255*255 = 65025, gives a 0..1 value. Full
// coverage turns 255 into 1.0 and 128 into about 0.502. The color channels are not multiplied by
// source alpha here; aa carries alpha × coverage separately.
double ss = (sourceR * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double mm = (sourceG * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double nn = (sourceB * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double aa = (sourceA * nodeCache[lastWrapper + lineLayout]) / 65025.0;

// aa is 0 only when the source alpha is 0, because a zero mask was already skipped. The
// destination then stays as it is.
if (aa > 0.0)
{
destA = (byte)((versionCache[currentHandler + lineLayout] >> 24) & 0xff);
destR = (byte)((versionCache[currentHandler + lineLayout] >> 16) & 0xff);
destG = (byte)((versionCache[currentHandler + lineLayout] >> 8) & 0xff);
destB = (byte)(versionCache[currentHandler + lineLayout] & 0xff);

double rr = destR / 255.0;
double gg = destG / 255.0;
double bb = destB / 255.0;
// Destination alpha as 0..1. A transparent destination (alpha 0) is replaced by 1/255, so the
// divisions rr / rrrr in the blend never divide by zero.
double rrrr = ((destA == 0) ? 1 : destA) / 255.0;

// This coverage scaling of sourceA comes after aa was computed, so it only feeds the alpha union
// further down. Moving it above the ss/mm/nn/aa lines would apply coverage to aa twice.
if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceA = (byte)(((sourceA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

if (2.0 * ss < aa)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa)) + ss * (1 - rrrr) + rr * (1 - aa);
else if (8.0 * rr <= rrrr)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa) * (3 - 8 * rr / rrrr)) + ss * (1 - rrrr) + rr * (1 - aa);
else
rr = rr * aa + (System.Math.Sqrt(rr / rrrr) * rrrr - rr) * (2 * ss - aa) + ss * (1 - rrrr) + rr * (1 - aa);

if (2.0 * mm < aa)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa)) + mm * (1 - rrrr) + gg * (1 - aa);
else if (8.0 * gg <= rrrr)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa) * (3 - 8 * gg / rrrr)) + mm * (1 - rrrr) + gg * (1 - aa);
else
gg = gg * aa + (System.Math.Sqrt(gg / rrrr) * rrrr - gg) * (2 * mm - aa) + mm * (1 - rrrr) + gg * (1 - aa);

if (2.0 * nn < aa)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa)) + nn * (1 - rrrr) + bb * (1 - aa);
else if (8.0 * bb <= rrrr)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa) * (3 - 8 * bb / rrrr)) + nn * (1 - rrrr) + bb * (1 - aa);
else
bb = bb * aa + (System.Math.Sqrt(bb / rrrr) * rrrr - bb) * (2 * nn - aa) + nn * (1 - rrrr) + bb * (1 - aa);

destR = (byte)(rr * 255.0 + 0.5);
destG = (byte)(gg * 255.0 + 0.5);
destB = (byte)(bb * 255.0 + 0.5);
// Integer alpha union using the coverage-scaled source alpha, the same as in the screen
// compositor.
destA = (byte)(sourceA + destA - ((sourceA * destA + 0xff) >> 8));

versionCache[currentHandler + lineLayout] = (destA << 24) + (destR << 16) + (destG << 8) + (destB);
}
}
}
}

/// <summary>
/// Single packed ARGB color over a packed-int destination. The color is unpacked once before the
/// loop, and each pixel's coverage is applied to copies, so the unpacked channels stay unscaled.
/// </summary>
internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;

sourceA = (byte)((optionsCount >> 24) & 0xff);
sourceR = (byte)((optionsCount >> 16) & 0xff);
sourceG = (byte)((optionsCount >> 8) & 0xff);
sourceB = (byte)(optionsCount & 0xff);

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (sessionSet[nodeCache + lineLayout] != 0)
{
// coverA is a per-pixel copy of the source alpha, and the coverage step below scales this copy.
// Scaling sourceA itself would carry one pixel's coverage into the next, because sourceA is
// unpacked only once.
byte coverA = sourceA;
double ss = (sourceR * sessionSet[nodeCache + lineLayout]) / 65025.0;
double mm = (sourceG * sessionSet[nodeCache + lineLayout]) / 65025.0;
double nn = (sourceB * sessionSet[nodeCache + lineLayout]) / 65025.0;
double aa = (sourceA * sessionSet[nodeCache + lineLayout]) / 65025.0;
if (aa > 0.0)
{
destA = (byte)((versionCache[currentHandler + lineLayout] >> 24) & 0xff);
destR = (byte)((versionCache[currentHandler + lineLayout] >> 16) & 0xff);
destG = (byte)((versionCache[currentHandler + lineLayout] >> 8) & 0xff);
destB = (byte)(versionCache[currentHandler + lineLayout] & 0xff);

double rr = destR / 255.0;
double gg = destG / 255.0;
double bb = destB / 255.0;
double rrrr = ((destA == 0) ? 1 : destA) / 255.0;

if (sessionSet[nodeCache + lineLayout] < 255)
{
coverA = (byte)(((sourceA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
}

if (2.0 * ss < aa)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa)) + ss * (1 - rrrr) + rr * (1 - aa);
else if (8.0 * rr <= rrrr)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa) * (3 - 8 * rr / rrrr)) + ss * (1 - rrrr) + rr * (1 - aa);
else
rr = rr * aa + (System.Math.Sqrt(rr / rrrr) * rrrr - rr) * (2 * ss - aa) + ss * (1 - rrrr) + rr * (1 - aa);

if (2.0 * mm < aa)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa)) + mm * (1 - rrrr) + gg * (1 - aa);
else if (8.0 * gg <= rrrr)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa) * (3 - 8 * gg / rrrr)) + mm * (1 - rrrr) + gg * (1 - aa);
else
gg = gg * aa + (System.Math.Sqrt(gg / rrrr) * rrrr - gg) * (2 * mm - aa) + mm * (1 - rrrr) + gg * (1 - aa);

if (2.0 * nn < aa)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa)) + nn * (1 - rrrr) + bb * (1 - aa);
else if (8.0 * bb <= rrrr)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa) * (3 - 8 * bb / rrrr)) + nn * (1 - rrrr) + bb * (1 - aa);
else
bb = bb * aa + (System.Math.Sqrt(bb / rrrr) * rrrr - bb) * (2 * nn - aa) + nn * (1 - rrrr) + bb * (1 - aa);

destR = (byte)(rr * 255.0 + 0.5);
destG = (byte)(gg * 255.0 + 0.5);
destB = (byte)(bb * 255.0 + 0.5);
destA = (byte)(coverA + destA - ((coverA * destA + 0xff) >> 8));

versionCache[currentHandler + lineLayout] = (destA << 24) + (destR << 16) + (destG << 8) + (destB);
}
}
}
}

/// <summary>
/// RGBA byte buffers, four bytes per pixel in R, G, B, A order, with the mask one byte per pixel at
/// lastWrapper + i. The blend is the same soft light as the packed-int form.
/// </summary>
internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (nodeCache[lastWrapper + lineLayout] != 0)
{
sourceR = optionsCount[sessionSet + (4 * lineLayout)];
sourceG = optionsCount[sessionSet + (4 * lineLayout) + 1];
sourceB = optionsCount[sessionSet + (4 * lineLayout) + 2];
sourceA = optionsCount[sessionSet + (4 * lineLayout) + 3];

double ss = (sourceR * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double mm = (sourceG * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double nn = (sourceB * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double aa = (sourceA * nodeCache[lastWrapper + lineLayout]) / 65025.0;

if (aa > 0.0)
{
destR = versionCache[currentHandler + (4 * lineLayout)];
destG = versionCache[currentHandler + (4 * lineLayout) + 1];
destB = versionCache[currentHandler + (4 * lineLayout) + 2];
destA = versionCache[currentHandler + (4 * lineLayout) + 3];

double rr = destR / 255.0;
double gg = destG / 255.0;
double bb = destB / 255.0;
double rrrr = ((destA == 0) ? 1 : destA) / 255.0;

if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceA = (byte)(((sourceA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

if (2.0 * ss < aa)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa)) + ss * (1 - rrrr) + rr * (1 - aa);
else if (8.0 * rr <= rrrr)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa) * (3 - 8 * rr / rrrr)) + ss * (1 - rrrr) + rr * (1 - aa);
else
rr = rr * aa + (System.Math.Sqrt(rr / rrrr) * rrrr - rr) * (2 * ss - aa) + ss * (1 - rrrr) + rr * (1 - aa);

if (2.0 * mm < aa)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa)) + mm * (1 - rrrr) + gg * (1 - aa);
else if (8.0 * gg <= rrrr)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa) * (3 - 8 * gg / rrrr)) + mm * (1 - rrrr) + gg * (1 - aa);
else
gg = gg * aa + (System.Math.Sqrt(gg / rrrr) * rrrr - gg) * (2 * mm - aa) + mm * (1 - rrrr) + gg * (1 - aa);

if (2.0 * nn < aa)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa)) + nn * (1 - rrrr) + bb * (1 - aa);
else if (8.0 * bb <= rrrr)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa) * (3 - 8 * bb / rrrr)) + nn * (1 - rrrr) + bb * (1 - aa);
else
bb = bb * aa + (System.Math.Sqrt(bb / rrrr) * rrrr - bb) * (2 * nn - aa) + nn * (1 - rrrr) + bb * (1 - aa);

destR = (byte)(rr * 255.0 + 0.5);
destG = (byte)(gg * 255.0 + 0.5);
destB = (byte)(bb * 255.0 + 0.5);
destA = (byte)(sourceA + destA - ((sourceA * destA + 0xff) >> 8));

versionCache[currentHandler + (4 * lineLayout)] = destR;
versionCache[currentHandler + (4 * lineLayout) + 1] = destG;
versionCache[currentHandler + (4 * lineLayout) + 2] = destB;
versionCache[currentHandler + (4 * lineLayout) + 3] = destA;
}
}
}
}

/// <summary>
/// Single packed ARGB color over an RGBA byte destination. The color is decoded from the int layout
/// once, before the loop, and coverA holds each pixel's coverage-scaled alpha.
/// </summary>
internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
{
byte sourceA, sourceR, sourceG, sourceB, destR, destG, destB, destA;

sourceA = (byte)((optionsCount >> 24) & 0xff);
sourceR = (byte)((optionsCount >> 16) & 0xff);
sourceG = (byte)((optionsCount >> 8) & 0xff);
sourceB = (byte)(optionsCount & 0xff);

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (sessionSet[nodeCache + lineLayout] != 0)
{
byte coverA = sourceA;
double ss = (sourceR * sessionSet[nodeCache + lineLayout]) / 65025.0;
double mm = (sourceG * sessionSet[nodeCache + lineLayout]) / 65025.0;
double nn = (sourceB * sessionSet[nodeCache + lineLayout]) / 65025.0;
double aa = (sourceA * sessionSet[nodeCache + lineLayout]) / 65025.0;

if (aa > 0.0)
{
destR = versionCache[currentHandler + (4 * lineLayout)];
destG = versionCache[currentHandler + (4 * lineLayout) + 1];
destB = versionCache[currentHandler + (4 * lineLayout) + 2];
destA = versionCache[currentHandler + (4 * lineLayout) + 3];

double rr = destR / 255.0;
double gg = destG / 255.0;
double bb = destB / 255.0;
double rrrr = ((destA == 0) ? 1 : destA) / 255.0;

if (sessionSet[nodeCache + lineLayout] < 255)
{
coverA = (byte)(((sourceA * sessionSet[nodeCache + lineLayout] + 0xff) >> 8));
}

if (2.0 * ss < aa)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa)) + ss * (1 - rrrr) + rr * (1 - aa);
else if (8.0 * rr <= rrrr)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa) * (3 - 8 * rr / rrrr)) + ss * (1 - rrrr) + rr * (1 - aa);
else
rr = rr * aa + (System.Math.Sqrt(rr / rrrr) * rrrr - rr) * (2 * ss - aa) + ss * (1 - rrrr) + rr * (1 - aa);

if (2.0 * mm < aa)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa)) + mm * (1 - rrrr) + gg * (1 - aa);
else if (8.0 * gg <= rrrr)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa) * (3 - 8 * gg / rrrr)) + mm * (1 - rrrr) + gg * (1 - aa);
else
gg = gg * aa + (System.Math.Sqrt(gg / rrrr) * rrrr - gg) * (2 * mm - aa) + mm * (1 - rrrr) + gg * (1 - aa);

if (2.0 * nn < aa)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa)) + nn * (1 - rrrr) + bb * (1 - aa);
else if (8.0 * bb <= rrrr)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa) * (3 - 8 * bb / rrrr)) + nn * (1 - rrrr) + bb * (1 - aa);
else
bb = bb * aa + (System.Math.Sqrt(bb / rrrr) * rrrr - bb) * (2 * nn - aa) + nn * (1 - rrrr) + bb * (1 - aa);

destR = (byte)(rr * 255.0 + 0.5);
destG = (byte)(gg * 255.0 + 0.5);
destB = (byte)(bb * 255.0 + 0.5);
destA = (byte)(coverA + destA - ((coverA * destA + 0xff) >> 8));

versionCache[currentHandler + (4 * lineLayout)] = destR;
versionCache[currentHandler + (4 * lineLayout) + 1] = destG;
versionCache[currentHandler + (4 * lineLayout) + 2] = destB;
versionCache[currentHandler + (4 * lineLayout) + 3] = destA;
}
}
}
}

/// <summary>
/// Soft light of a 4-byte RGBA source into a 3-byte RGB destination at currentHandler + 3*i. The
/// destination is treated as fully opaque and only color bytes are written.
/// </summary>
internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
{
byte sourceA, sourceR, sourceG, sourceB;
byte destR, destG, destB;

for (int lineLayout = 0; lineLayout < activeTimer; lineLayout++)
{
if (nodeCache[lastWrapper + lineLayout] != 0)
{
sourceR = optionsCount[sessionSet + (4 * lineLayout)];
sourceG = optionsCount[sessionSet + (4 * lineLayout) + 1];
sourceB = optionsCount[sessionSet + (4 * lineLayout) + 2];
sourceA = optionsCount[sessionSet + (4 * lineLayout) + 3];

double ss = (sourceR * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double mm = (sourceG * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double nn = (sourceB * nodeCache[lastWrapper + lineLayout]) / 65025.0;
double aa = (sourceA * nodeCache[lastWrapper + lineLayout]) / 65025.0;

if (aa > 0.0)
{
//! write to 3-channels destination, so the Alpha value itself is 1
destR = versionCache[currentHandler + (3 * lineLayout)];
destG = versionCache[currentHandler + (3 * lineLayout) + 1];
destB = versionCache[currentHandler + (3 * lineLayout) + 2];
sourceA = 0xff;

double rr = destR / 255.0;
double gg = destG / 255.0;
double bb = destB / 255.0;
// With sourceA forced to 0xff, rrrr is exactly 1. So d / rrrr equals d, the s·(1 − rrrr) terms
// drop out, and only d·(1 − aa) remains for the uncovered part.
double rrrr = ((sourceA == 0) ? 1 : sourceA) / 255.0;

if (nodeCache[lastWrapper + lineLayout] < 255)
{
sourceA = (byte)(((sourceA * nodeCache[lastWrapper + lineLayout] + 0xff) >> 8));
}

if (2.0 * ss < aa)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa)) + ss * (1 - rrrr) + rr * (1 - aa);
else if (8.0 * rr <= rrrr)
rr = rr * (aa + (1 - rr / rrrr) * (2 * ss - aa) * (3 - 8 * rr / rrrr)) + ss * (1 - rrrr) + rr * (1 - aa);
else
rr = rr * aa + (System.Math.Sqrt(rr / rrrr) * rrrr - rr) * (2 * ss - aa) + ss * (1 - rrrr) + rr * (1 - aa);

if (2.0 * mm < aa)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa)) + mm * (1 - rrrr) + gg * (1 - aa);
else if (8.0 * gg <= rrrr)
gg = gg * (aa + (1 - gg / rrrr) * (2 * mm - aa) * (3 - 8 * gg / rrrr)) + mm * (1 - rrrr) + gg * (1 - aa);
else
gg = gg * aa + (System.Math.Sqrt(gg / rrrr) * rrrr - gg) * (2 * mm - aa) + mm * (1 - rrrr) + gg * (1 - aa);

if (2.0 * nn < aa)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa)) + nn * (1 - rrrr) + bb * (1 - aa);
else if (8.0 * bb <= rrrr)
bb = bb * (aa + (1 - bb / rrrr) * (2 * nn - aa) * (3 - 8 * bb / rrrr)) + nn * (1 - rrrr) + bb * (1 - aa);
else
bb = bb * aa + (System.Math.Sqrt(bb / rrrr) * rrrr - bb) * (2 * nn - aa) + nn * (1 - rrrr) + bb * (1 - aa);

destR = (byte)(rr * 255.0 + 0.5);
destG = (byte)(gg * 255.0 + 0.5);
destB = (byte)(bb * 255.0 + 0.5);

// Three bytes per pixel are written and no alpha byte, matching the 3*i stride used when reading.
versionCache[currentHandler + (3 * lineLayout)] = destR;
versionCache[currentHandler + (3 * lineLayout) + 1] = destG;
versionCache[currentHandler + (3 * lineLayout) + 2] = destB;
}
}
}
}

#endregion //Methods
}
}

namespace MivaFen.Render.Xamarin.Android
{
/// <summary>
/// Callback that receives a rendering graphics state.
/// </summary>
internal delegate void ActionToken(MivaFen.Rendering.PdfRenderingGraphicsState gs);
/// <summary>
/// Callback taking a pattern dictionary, a graphics state, a flag that is true for stroke use, and
/// a set of dictionaries passed as ancestors.
/// </summary>
internal delegate void AssemblyLayout(Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke, HashSet<Core.Cos.PdfCosDictionary> ancestors);

/// <summary>
/// Enumeration with four members, numbered 0 to 3 in declaration order because no values are given.
/// </summary>
internal enum BookmarkLayout : int
{
versionCache,
currentHandler,
activeTimer,
optionsCount
}
}
