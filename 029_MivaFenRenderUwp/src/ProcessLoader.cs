/*
 * Does integer arithmetic on 8-bit colour channels for compositing. It covers fixed-point scaling
 * and mixing of single channels and packed ARGB values, and the separable blend functions
 * (multiply, screen, hard light, dodge, burn, soft light). It also has the luminance and
 * saturation adjustments used for non-separable blending. Every member is static and keeps no
 * state.
 */
using System;
using System.Runtime.CompilerServices;
namespace MivaFen.Render.Uwp { 
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

using System.Runtime.InteropServices; internal class ProcessLoader {
/// <summary>
/// Stretches 0..255 to 0..256: 255 becomes 256 and 128 becomes 129. As a result, LoadDrive(v,
/// JoinTemplate(255)) returns v unchanged.
/// </summary>
internal static int JoinTemplate(int value) {
return (value + (value >> 7)); }
/// <summary>
/// Scales value by factor/256, truncating. Example: 200 with factor 128 gives 100.
/// </summary>
internal static int LoadDrive(int value, int factor) {
return ((value * factor) >> 8); }
internal static int IncreaseFunction(int value1, int factor1, int value2, int factor2) {
var first = LoadDrive(value1, factor1); var second = LoadDrive(value2, factor2);
return (first + second); }
/// <summary>
/// Weights each ARGB byte of two colours and adds them. The byte cast, in the default unchecked
/// context, keeps only the low eight bits of a channel sum, so 256 becomes 0. SaveIcon computes the
/// same result.
/// </summary>
internal static int DisconnectProject(int color1, int factor1, int color2, int factor2) {
byte red; byte green; byte alpha; byte blue; alpha = (byte)(LoadDrive((color1 >> 24) & 0xFF, factor1) + LoadDrive((color2 >> 24) & 0xFF, factor2)); red = (byte)(LoadDrive((color1 >> 16) & 0xFF, factor1) + LoadDrive((color2 >> 16) & 0xFF, factor2)); green = (byte)(LoadDrive((color1 >> 8) & 0xFF, factor1) + LoadDrive((color2 >> 8) & 0xFF, factor2)); blue = (byte)(LoadDrive((color1 & 0xFF), factor1) + LoadDrive((color2 & 0xFF), factor2));
return (alpha << 24) + (red << 16) + (green << 8) + blue;
}
internal static int SaveIcon(int color1, int factor1, int color2, int factor2) {
byte red; byte green; byte alpha; byte blue; alpha = (byte)(LoadDrive((color1 >> 24) & 0xFF, factor1) + LoadDrive((color2 >> 24) & 0xFF, factor2)); red = (byte)(LoadDrive((color1 >> 16) & 0xFF, factor1) + LoadDrive((color2 >> 16) & 0xFF, factor2)); green = (byte)(LoadDrive((color1 >> 8) & 0xFF, factor1) + LoadDrive((color2 >> 8) & 0xFF, factor2)); blue = (byte)(LoadDrive((color1 & 0xFF), factor1) + LoadDrive((color2 & 0xFF), factor2));
return (alpha << 24) + (red << 16) + (green << 8) + blue;
}
/// <summary>
/// Moves destination toward source by weight/256, giving destination + (source −
/// destination)·weight/256. Example: 200, 100 and weight 128 give (12800 + 25600) &gt;&gt; 8 = 150.
/// </summary>
internal static int DeleteNetwork(int source, int destination, int weight) {
return ((((source - destination) * weight) + (destination << 8)) >> 8); }
/// <summary>
/// Computes a rounded a·b/255 without dividing: adding 128 and then p &gt;&gt; 8 corrects the shift
/// by 256. Example: 255·255 + 128 = 65153, plus 254, shifted right by 8 gives 255.
/// </summary>
internal static int NavigateEditor(int first, int second) {
var product = (first * second) + 128; return ((product + (product >> 8)) >> 8); }
/// <summary>
/// Screen computes a + b − a·b/255, so 0 returns the other value. Example: 255 with 100 gives 255.
/// </summary>
internal static int FreeQueue(int first, int second) {
return (((first + second) - NavigateEditor(first, second))); }
/// <summary>
/// Hard light: sources up to 127 multiply the backdrop by twice the source, higher ones screen with
/// it less 255, so 127 and 128 meet near the midpoint.
/// </summary>
internal static int JoinToolbox(int backdrop, int source) {
// Example: backdrop 100 with source 200 gives doubled 400, and the screen of 100 and 145 gives 245
// − 57 = 188.
int doubled; doubled = source << 1; if (source <= 127) { return (NavigateEditor(backdrop, doubled)); }
return FreeQueue(backdrop, doubled - 255); }
/// <summary>
/// Dodge divides the backdrop by the inverted source, rounded as (2b·255 + s)/(2s). Backdrop 0
/// returns first and the ≥ test catches an inverted source of 0, so the divisor is never zero.
/// Example: backdrop 50 with source 100 gives 25655/310 = 82.
/// </summary>
internal static int CopyImage(int backdrop, int source) {
source = ClientType.userDataLength - source; if (backdrop == 0) { return 0; }
if (backdrop >= source) { return ClientType.userDataLength; }
return (((backdrop << 1) * ClientType.userDataLength + source) / (source << 1)); }
/// <summary>
/// Burn mirrors dodge on the inverted backdrop. Backdrop 255 gives 255, and an inverted backdrop at
/// or above the source gives 0 before any division; that includes source 0.
/// </summary>
internal static int CheckEmulator(int backdrop, int source) {
backdrop = ClientType.userDataLength - backdrop; if (backdrop == 0) { return ClientType.userDataLength; }
if (backdrop >= source) { return 0; }
return (ClientType.userDataLength - ((((backdrop << 1) * ClientType.userDataLength + source) / (source << 1)))); }
/// <summary>
/// Soft light: below source 128 the backdrop darkens by (255 − 2s)·b·(255 − b)/255². Otherwise it
/// moves toward root by (2s − 255)/255. Below backdrop 64, root is the cubic ((16b − 12·255)·b/255
/// + 4·255)·b/255; from 64 up it is √(255·b).
/// </summary>
internal static int ExtractSelection(int backdrop, int source) {
int root; if (source < 128) { return (backdrop - NavigateEditor(NavigateEditor(ClientType.userDataLength - (source << 1), backdrop), ClientType.userDataLength - backdrop)); }
if (backdrop < 64) {
root = NavigateEditor(NavigateEditor((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
} else {
root = (int)System.Math.Sqrt(ClientType.userDataLength * (double)backdrop);
} return backdrop + NavigateEditor((source << 1) - ClientType.userDataLength, root - backdrop);
}
/// <summary>
/// Gives the source colour the backdrop's luminance while keeping the source's channel differences.
/// </summary>
internal static void DeployAddin(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue) {
UncheckNetwork(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue); }
/// <summary>
/// First moves the source to the backdrop's luminance, then rescales that result's channel spread
/// to the backdrop's max − min.
/// </summary>
internal static void SplitTemplate(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue) {
int tempRed, tempGreen, tempBlue; UncheckNetwork(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out tempRed, out tempGreen, out tempBlue); QuoteResource(tempRed, tempGreen, tempBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue); }
/// <summary>
/// The luminance weights 77, 151 and 28 sum to 256, so &gt;&gt; 8 divides back. delta is the
/// rounded luminance gap, added to every channel.
/// </summary>
internal static void UncheckNetwork(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue) {
var delta = (lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128 >> 8; int scale; var r0 = red + delta; var g0 = green + delta; var b0 = blue + delta;
// Bit 256 is set for values 256..511 and, in two's complement, for −256..−1, so one test finds an
// out-of-range channel. Channels are then pulled toward y by a 16.16 factor that brings the
// largest to 255 or the smallest to 0. Example: (250,250,0) toward white gives 282,282,32, then
// scale 0 gives 255,255,255.
if (((r0 | g0 | b0) & ClientType.managerHandle) != 0) {
var y = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8; if (delta > 0) {
var max = System.Math.Max(r0, System.Math.Max(g0, b0)); scale = ((ClientType.userDataLength - y) << 16) / (max - y);
} else {
var min = System.Math.Min(r0, System.Math.Min(g0, b0)); scale = (y << 16) / (y - min);
}
r0 = y + (((r0 - y) * scale + (1 << 15)) >> 16); g0 = y + (((g0 - y) * scale + (1 << 15)) >> 16);
b0 = y + (((b0 - y) * scale + (1 << 15)) >> 16);
}
resultRed = r0; resultGreen = g0; resultBlue = b0;
}
/// <summary>
/// Gray input (min == max) returns its shared value in every channel. Otherwise scale is the target
/// spread over the input spread in 16.16 fixed point. It is applied around the input's luminance y,
/// rounding to nearest.
/// </summary>
internal static void QuoteResource(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue) {
var min = System.Math.Min(red, System.Math.Min(green, blue)); var max = System.Math.Max(red, System.Math.Max(green, blue));
if (min == max) { resultRed = green;
resultGreen = green; resultBlue = green; return; }
var satMin = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue)); var scale = (System.Math.Max(satRed, System.Math.Max(satGreen, satBlue)) - satMin << 16) / (max - min);
var y = red * 77 + green * 151 + blue * 28 + 128 >> 8;
var r = y + (((red - y) * scale + (1 << 15)) >> 16); var g = y + (((green - y) * scale + (1 << 15)) >> 16);
var b = y + (((blue - y) * scale + (1 << 15)) >> 16);
// If stretching pushed a channel past either end, two factors are computed: one brings the minimum
// to 0 and one brings the maximum to 255. The smaller is applied so both ends fit, and a side
// already in range contributes 1 << 16.
if (((r | g | b) & ClientType.managerHandle) != 0) {
int lowScale, highScale; var min2 = System.Math.Min(r, System.Math.Min(g, b)); var max2 = System.Math.Max(r, System.Math.Max(g, b)); if (min2 < 0) {
lowScale = (y << 16) / (y - min2);
} else {
lowScale = (1 << 16);
} if (max2 > ClientType.userDataLength) {
highScale = ((ClientType.userDataLength - y) << 16) / (max2 - y);
} else {
highScale = (1 << 16);
} scale = System.Math.Min(lowScale, highScale);
r = y + (((r - y) * scale + (1 << 15)) >> 16); g = y + (((g - y) * scale + (1 << 15)) >> 16);
b = y + (((b - y) * scale + (1 << 15)) >> 16);
}
resultRed = r; resultGreen = g; resultBlue = b; }
}
}
