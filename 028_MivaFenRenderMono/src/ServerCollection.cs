/*
 * Blends a source into a run of destination pixels with a lighten-style rule on premultiplied
 * values. Each result channel keeps the larger of source·destAlpha and destination·sourceAlpha,
 * plus the parts of each layer that the other doesn't cover. Every overload unpacks straight
 * channels, premultiplies them with 8-bit rounding and blends. Where the destination stores alpha,
 * it then updates that alpha as s + d − s·d and converts the result back to straight form with
 * ToStraight. The overloads cover the same layouts and source forms as ImageStack, but use the
 * source alpha at full strength. Destinations without stored alpha are treated as opaque, and
 * pixels with zero coverage or zero scaled alpha are left unchanged.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// ServerCollection declares no fields, so all state lives in the arguments.
    /// </summary>
    internal class ServerCollection : IconAttribute
    {
        public ServerCollection()
        {
        }

        /// <summary>
        /// Undoes premultiplication as value·255 / alpha, rounded to nearest by adding alpha/2
        /// first and clamped at 255 for values larger than alpha. Value 100 at alpha 200 gives
        /// (25500 + 100) / 200 = 128. Alpha must be nonzero, and every caller passes a new alpha
        /// that is never below the nonzero source alpha.
        /// </summary>
        private static byte ToStraight(byte value, byte alpha)
        {
            return (byte)Math.Min(0xff, ((value*0xff) + (alpha >> 1))/alpha);
        }

        /// <summary>
        /// Blends packed ARGB ints (alpha in bits 24–31, then red, green, blue). Source pixel i is
        /// at childSyncObject + i, its coverage at propStoreSet + i, and its destination at
        /// urlEnabled + i.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                byte srcAlpha;
                if (pathMap[propStoreSet + index] != 0)
                {
                    srcAlpha = (byte)((propStoreHeader[childSyncObject + index] >> 24)&0xff);
                    var srcRed = (byte)((propStoreHeader[childSyncObject + index] >> 0x10)&0xff);
                    var srcGreen = (byte)((propStoreHeader[childSyncObject + index] >> 8)&0xff);
                    var srcBlue = (byte)(propStoreHeader[childSyncObject + index]&0xff);
                    // Full coverage (255) leaves the source alpha unchanged, and lower coverage
                    // scales it with rounding. Alpha 200 at coverage 128 gives (25600 + 255) >> 8
                    // = 100.
                    if (pathMap[propStoreSet + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*pathMap[propStoreSet + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        // Premultiplying with (c·a + 255) >> 8 approximates c·a/255. Red 200 at
                        // alpha 100 gives 20255 >> 8 = 79.
                        var srcPremultRed = (byte)(((srcRed*srcAlpha) + 0xff) >> 8);
                        var srcPremultGreen = (byte)(((srcGreen*srcAlpha) + 0xff) >> 8);
                        var srcPremultBlue = (byte)(((srcBlue*srcAlpha) + 0xff) >> 8);
                        var dstAlpha = (byte)((parentUserData[urlEnabled + index] >> 24)&0xff);
                        var dstRed = (byte)((parentUserData[urlEnabled + index] >> 0x10)&0xff);
                        var dstGreen = (byte)((parentUserData[urlEnabled + index] >> 8)&0xff);
                        var dstBlue = (byte)(parentUserData[urlEnabled + index]&0xff);
                        var dstPremultRed = (byte)(((dstRed*dstAlpha) + 0xff) >> 8);
                        var dstPremultGreen = (byte)(((dstGreen*dstAlpha) + 0xff) >> 8);
                        var dstPremultBlue = (byte)(((dstBlue*dstAlpha) + 0xff) >> 8);
                        // The inverse alphas give each layer's uncovered share in the sums below.
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        // Each channel is max(S·Da, D·Sa) + S·(255 − Da) + D·(255 − Sa), rounded
                        // by + 255 and >> 8. With both layers opaque, premultiplied S = 200 and D
                        // = 100 give max(51000, 25500) + 0 + 0 → 51255 >> 8 = 200, so the brighter
                        // channel wins.
                        resultRed = (byte)((Math.Max(srcPremultRed*dstAlpha, dstPremultRed*srcAlpha) + (srcPremultRed*invDstAlpha) + (dstPremultRed*invSrcAlpha) + 0xff) >> 8);
                        resultGreen = (byte)((Math.Max(srcPremultGreen*dstAlpha, dstPremultGreen*srcAlpha) + (srcPremultGreen*invDstAlpha) + (dstPremultGreen*invSrcAlpha) + 0xff) >> 8);
                        resultBlue = (byte)((Math.Max(srcPremultBlue*dstAlpha, dstPremultBlue*srcAlpha) + (srcPremultBlue*invDstAlpha) + (dstPremultBlue*invSrcAlpha) + 0xff) >> 8);
                        // The new alpha is s + d − s·d. With s = 100 and d = 0 it stays 100 − 0 =
                        // 100, and with s = d = 255 it is 510 − 255 = 255, so the result fits a
                        // byte and never falls below s.
                        dstAlpha = (byte)((srcAlpha + dstAlpha) - (((srcAlpha*dstAlpha) + 0xff) >> 8));
                        // The stored colour channels are the blended values divided back by the
                        // new alpha, packed alongside the new alpha.
                        parentUserData[urlEnabled + index] = (dstAlpha << 24) + (ToStraight(resultRed, dstAlpha) << 0x10) + (ToStraight(resultGreen, dstAlpha) << 8) + ToStraight(resultBlue, dstAlpha);
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour form: the packed colour's red, green and blue are unpacked once. Its alpha
        /// is re-read for each pixel because coverage scaling overwrites srcAlpha in place.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcRed = (byte)((propStoreHeader >> 0x10)&0xff);
            var srcGreen = (byte)((propStoreHeader >> 8)&0xff);
            var srcBlue = (byte)(propStoreHeader&0xff);
            byte srcAlpha;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    srcAlpha = (byte)((propStoreHeader >> 24)&0xff);
                    if (childSyncObject[pathMap + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        var srcPremultRed = (byte)(((srcRed*srcAlpha) + 0xff) >> 8);
                        var srcPremultGreen = (byte)(((srcGreen*srcAlpha) + 0xff) >> 8);
                        var srcPremultBlue = (byte)(((srcBlue*srcAlpha) + 0xff) >> 8);
                        var dstAlpha = (byte)((parentUserData[urlEnabled + index] >> 24)&0xff);
                        var dstRed = (byte)((parentUserData[urlEnabled + index] >> 0x10)&0xff);
                        var dstGreen = (byte)((parentUserData[urlEnabled + index] >> 8)&0xff);
                        var dstBlue = (byte)(parentUserData[urlEnabled + index]&0xff);
                        var dstPremultRed = (byte)(((dstRed*dstAlpha) + 0xff) >> 8);
                        var dstPremultGreen = (byte)(((dstGreen*dstAlpha) + 0xff) >> 8);
                        var dstPremultBlue = (byte)(((dstBlue*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        resultRed = (byte)((Math.Max(srcPremultRed*dstAlpha, dstPremultRed*srcAlpha) + (srcPremultRed*invDstAlpha) + (dstPremultRed*invSrcAlpha) + 0xff) >> 8);
                        resultGreen = (byte)((Math.Max(srcPremultGreen*dstAlpha, dstPremultGreen*srcAlpha) + (srcPremultGreen*invDstAlpha) + (dstPremultGreen*invSrcAlpha) + 0xff) >> 8);
                        resultBlue = (byte)((Math.Max(srcPremultBlue*dstAlpha, dstPremultBlue*srcAlpha) + (srcPremultBlue*invDstAlpha) + (dstPremultBlue*invSrcAlpha) + 0xff) >> 8);
                        dstAlpha = (byte)((srcAlpha + dstAlpha) - (((srcAlpha*dstAlpha) + 0xff) >> 8));
                        parentUserData[urlEnabled + index] = (dstAlpha << 24) + (ToStraight(resultRed, dstAlpha) << 0x10) + (ToStraight(resultGreen, dstAlpha) << 8) + ToStraight(resultBlue, dstAlpha);
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Both source and destination hold 4 bytes per pixel in R, G, B, A order at offset + 4·i,
        /// and each result is stored straight with the new alpha in the fourth byte.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                byte srcRed;
                if (pathMap[propStoreSet + index] != 0)
                {
                    srcRed = propStoreHeader[childSyncObject + (4*index)];
                    var srcGreen = propStoreHeader[childSyncObject + (4*index) + 1];
                    var srcBlue = propStoreHeader[childSyncObject + (4*index) + 2];
                    var srcAlpha = propStoreHeader[childSyncObject + (4*index) + 3];
                    if (pathMap[propStoreSet + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*pathMap[propStoreSet + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        var srcPremultRed = (byte)(((srcRed*srcAlpha) + 0xff) >> 8);
                        var srcPremultGreen = (byte)(((srcGreen*srcAlpha) + 0xff) >> 8);
                        var srcPremultBlue = (byte)(((srcBlue*srcAlpha) + 0xff) >> 8);
                        var dstRed = parentUserData[urlEnabled + (4*index)];
                        var dstGreen = parentUserData[urlEnabled + (4*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (4*index) + 2];
                        // The destination alpha comes from the fourth byte and weights both the
                        // destination premultiply and the source terms.
                        var dstAlpha = parentUserData[urlEnabled + (4*index) + 3];
                        var dstPremultRed = (byte)(((dstRed*dstAlpha) + 0xff) >> 8);
                        var dstPremultGreen = (byte)(((dstGreen*dstAlpha) + 0xff) >> 8);
                        var dstPremultBlue = (byte)(((dstBlue*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        resultRed = (byte)((Math.Max(srcPremultRed*dstAlpha, dstPremultRed*srcAlpha) + (srcPremultRed*invDstAlpha) + (dstPremultRed*invSrcAlpha) + 0xff) >> 8);
                        resultGreen = (byte)((Math.Max(srcPremultGreen*dstAlpha, dstPremultGreen*srcAlpha) + (srcPremultGreen*invDstAlpha) + (dstPremultGreen*invSrcAlpha) + 0xff) >> 8);
                        resultBlue = (byte)((Math.Max(srcPremultBlue*dstAlpha, dstPremultBlue*srcAlpha) + (srcPremultBlue*invDstAlpha) + (dstPremultBlue*invSrcAlpha) + 0xff) >> 8);
                        dstAlpha = (byte)((srcAlpha + dstAlpha) - (((srcAlpha*dstAlpha) + 0xff) >> 8));
                        // ToStraight divides by the new alpha: a result of 79 at new alpha 100
                        // gives (79·255 + 50) / 100 = 201.
                        parentUserData[urlEnabled + (4*index)] = ToStraight(resultRed, dstAlpha);
                        parentUserData[urlEnabled + (4*index) + 1] = ToStraight(resultGreen, dstAlpha);
                        parentUserData[urlEnabled + (4*index) + 2] = ToStraight(resultBlue, dstAlpha);
                        parentUserData[urlEnabled + (4*index) + 3] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour form of the 4-byte blend: the colour uses the packed ARGB bit layout even
        /// though the destination is stored in R, G, B, A byte order.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcRed = (byte)((propStoreHeader >> 0x10)&0xff);
            var srcGreen = (byte)((propStoreHeader >> 8)&0xff);
            var srcBlue = (byte)(propStoreHeader&0xff);
            byte srcAlpha;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    srcAlpha = (byte)((propStoreHeader >> 24)&0xff);
                    if (childSyncObject[pathMap + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        var srcPremultRed = (byte)(((srcRed*srcAlpha) + 0xff) >> 8);
                        var srcPremultGreen = (byte)(((srcGreen*srcAlpha) + 0xff) >> 8);
                        var srcPremultBlue = (byte)(((srcBlue*srcAlpha) + 0xff) >> 8);
                        var dstRed = parentUserData[urlEnabled + (4*index)];
                        var dstGreen = parentUserData[urlEnabled + (4*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (4*index) + 2];
                        var dstAlpha = parentUserData[urlEnabled + (4*index) + 3];
                        var dstPremultRed = (byte)(((dstRed*dstAlpha) + 0xff) >> 8);
                        var dstPremultGreen = (byte)(((dstGreen*dstAlpha) + 0xff) >> 8);
                        var dstPremultBlue = (byte)(((dstBlue*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        resultRed = (byte)((Math.Max(srcPremultRed*dstAlpha, dstPremultRed*srcAlpha) + (srcPremultRed*invDstAlpha) + (dstPremultRed*invSrcAlpha) + 0xff) >> 8);
                        resultGreen = (byte)((Math.Max(srcPremultGreen*dstAlpha, dstPremultGreen*srcAlpha) + (srcPremultGreen*invDstAlpha) + (dstPremultGreen*invSrcAlpha) + 0xff) >> 8);
                        resultBlue = (byte)((Math.Max(srcPremultBlue*dstAlpha, dstPremultBlue*srcAlpha) + (srcPremultBlue*invDstAlpha) + (dstPremultBlue*invSrcAlpha) + 0xff) >> 8);
                        dstAlpha = (byte)((srcAlpha + dstAlpha) - (((srcAlpha*dstAlpha) + 0xff) >> 8));
                        parentUserData[urlEnabled + (4*index)] = ToStraight(resultRed, dstAlpha);
                        parentUserData[urlEnabled + (4*index) + 1] = ToStraight(resultGreen, dstAlpha);
                        parentUserData[urlEnabled + (4*index) + 2] = ToStraight(resultBlue, dstAlpha);
                        parentUserData[urlEnabled + (4*index) + 3] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Blends a 4-byte R, G, B, A source into a 3-byte R, G, B destination, at 4·i and 3·i. The
        /// destination has no alpha, so dstAlpha is fixed at 0xff and invDstAlpha is 0, which drops
        /// the source-only term. The result is stored directly, with no alpha update and no
        /// ToStraight.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var dstAlpha = 0xff;
            var index = 0;
            while (index < categoryHeader)
            {
                byte srcRed;
                if (pathMap[propStoreSet + index] != 0)
                {
                    srcRed = propStoreHeader[childSyncObject + (4*index)];
                    var srcGreen = propStoreHeader[childSyncObject + (4*index) + 1];
                    var srcBlue = propStoreHeader[childSyncObject + (4*index) + 2];
                    var srcAlpha = propStoreHeader[childSyncObject + (4*index) + 3];
                    if (pathMap[propStoreSet + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*pathMap[propStoreSet + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        var srcPremultRed = (byte)(((srcRed*srcAlpha) + 0xff) >> 8);
                        var srcPremultGreen = (byte)(((srcGreen*srcAlpha) + 0xff) >> 8);
                        var srcPremultBlue = (byte)(((srcBlue*srcAlpha) + 0xff) >> 8);
                        var dstRed = parentUserData[urlEnabled + (3*index)];
                        var dstGreen = parentUserData[urlEnabled + (3*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (3*index) + 2];
                        // At alpha 255, (d·255 + 255) >> 8 returns d for every byte d, so
                        // premultiplying leaves the destination unchanged.
                        var dstPremultRed = (byte)(((dstRed*dstAlpha) + 0xff) >> 8);
                        var dstPremultGreen = (byte)(((dstGreen*dstAlpha) + 0xff) >> 8);
                        var dstPremultBlue = (byte)(((dstBlue*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        // Source 200 at alpha 128 premultiplies to 100. Over destination 100 this
                        // gives max(25500, 12800) + 0 + 100·127 = 38200, and (38200 + 255) >> 8 =
                        // 150.
                        resultRed = (byte)((Math.Max(srcPremultRed*dstAlpha, dstPremultRed*srcAlpha) + (srcPremultRed*invDstAlpha) + (dstPremultRed*invSrcAlpha) + 0xff) >> 8);
                        resultGreen = (byte)((Math.Max(srcPremultGreen*dstAlpha, dstPremultGreen*srcAlpha) + (srcPremultGreen*invDstAlpha) + (dstPremultGreen*invSrcAlpha) + 0xff) >> 8);
                        resultBlue = (byte)((Math.Max(srcPremultBlue*dstAlpha, dstPremultBlue*srcAlpha) + (srcPremultBlue*invDstAlpha) + (dstPremultBlue*invSrcAlpha) + 0xff) >> 8);
                        parentUserData[urlEnabled + (3*index)] = resultRed;
                        parentUserData[urlEnabled + (3*index) + 1] = resultGreen;
                        parentUserData[urlEnabled + (3*index) + 2] = resultBlue;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour form of the 3-byte blend, with the same destination treated as opaque.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var dstAlpha = 0xff;
            byte srcAlpha;
            var srcRed = (byte)((propStoreHeader >> 0x10)&0xff);
            var srcGreen = (byte)((propStoreHeader >> 8)&0xff);
            var srcBlue = (byte)(propStoreHeader&0xff);
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    srcAlpha = (byte)((propStoreHeader >> 24)&0xff);
                    if (childSyncObject[pathMap + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        byte resultRed;
                        byte resultGreen;
                        byte resultBlue;
                        var srcPremultRed = (byte)(((srcRed*srcAlpha) + 0xff) >> 8);
                        var srcPremultGreen = (byte)(((srcGreen*srcAlpha) + 0xff) >> 8);
                        var srcPremultBlue = (byte)(((srcBlue*srcAlpha) + 0xff) >> 8);
                        var dstRed = parentUserData[urlEnabled + (3*index)];
                        var dstGreen = parentUserData[urlEnabled + (3*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (3*index) + 2];
                        var dstPremultRed = (byte)(((dstRed*dstAlpha) + 0xff) >> 8);
                        var dstPremultGreen = (byte)(((dstGreen*dstAlpha) + 0xff) >> 8);
                        var dstPremultBlue = (byte)(((dstBlue*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        resultRed = (byte)((Math.Max(srcPremultRed*dstAlpha, dstPremultRed*srcAlpha) + (srcPremultRed*invDstAlpha) + (dstPremultRed*invSrcAlpha) + 0xff) >> 8);
                        resultGreen = (byte)((Math.Max(srcPremultGreen*dstAlpha, dstPremultGreen*srcAlpha) + (srcPremultGreen*invDstAlpha) + (dstPremultGreen*invSrcAlpha) + 0xff) >> 8);
                        resultBlue = (byte)((Math.Max(srcPremultBlue*dstAlpha, dstPremultBlue*srcAlpha) + (srcPremultBlue*invDstAlpha) + (dstPremultBlue*invSrcAlpha) + 0xff) >> 8);
                        parentUserData[urlEnabled + (3*index)] = resultRed;
                        parentUserData[urlEnabled + (3*index) + 1] = resultGreen;
                        parentUserData[urlEnabled + (3*index) + 2] = resultBlue;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Blends a 2-byte gray+alpha source into a 1-byte gray destination. The destination is
        /// treated as opaque like the 3-byte form, so the blended gray is stored as is.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var dstAlpha = 0xff;
            var index = 0;
            while (index < categoryHeader)
            {
                if (pathMap[propStoreSet + index] != 0)
                {
                    byte dstGray;
                    var srcGray = propStoreHeader[childSyncObject + (2*index)];
                    var srcAlpha = propStoreHeader[childSyncObject + (2*index) + 1];
                    if (pathMap[propStoreSet + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*pathMap[propStoreSet + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        var srcPremultGray = (byte)(((srcGray*srcAlpha) + 0xff) >> 8);
                        dstGray = parentUserData[urlEnabled + index];
                        byte dstPremultGray = (byte)(((dstGray*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        dstGray = (byte)((Math.Max(srcPremultGray*dstAlpha, dstPremultGray*srcAlpha) + (srcPremultGray*invDstAlpha) + (dstPremultGray*invSrcAlpha) + 0xff) >> 8);
                        parentUserData[urlEnabled + index] = dstGray;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour gray form: gray is in bits 0–7 and alpha in bits 8–15. The alpha is re-read
        /// for each pixel because coverage scaling overwrites it.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var dstAlpha = 0xff;
            byte resultGray;
            byte srcAlpha;
            byte srcGray = (byte)(propStoreHeader&0xff);
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    srcAlpha = (byte)((propStoreHeader >> 8)&0xff);
                    if (childSyncObject[pathMap + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        var srcPremultGray = (byte)(((srcGray*srcAlpha) + 0xff) >> 8);
                        var dstGray = parentUserData[urlEnabled + index];
                        byte dstPremultGray = (byte)(((dstGray*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        resultGray = (byte)((Math.Max(srcPremultGray*dstAlpha, dstPremultGray*srcAlpha) + (srcPremultGray*invDstAlpha) + (dstPremultGray*invSrcAlpha) + 0xff) >> 8);
                        parentUserData[urlEnabled + index] = resultGray;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Gray+alpha source and destination, 2 bytes per pixel. Unlike PrintGroup, the destination
        /// alpha is read, updated by s + d − s·d, and used to turn the gray back to straight form.
        /// </summary>
        internal override void SplitEmulator(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                if (pathMap[propStoreSet + index] != 0)
                {
                    byte dstGray;
                    byte dstAlpha;
                    var srcGray = propStoreHeader[childSyncObject + (2*index)];
                    var srcAlpha = propStoreHeader[childSyncObject + (2*index) + 1];
                    if (pathMap[propStoreSet + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*pathMap[propStoreSet + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        var srcPremultGray = (byte)(((srcGray*srcAlpha) + 0xff) >> 8);
                        dstGray = parentUserData[urlEnabled + (2*index)];
                        dstAlpha = parentUserData[urlEnabled + (2*index) + 1];
                        var dstPremultGray = (byte)(((dstGray*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        dstGray = (byte)((Math.Max(srcPremultGray*dstAlpha, dstPremultGray*srcAlpha) + (srcPremultGray*invDstAlpha) + (dstPremultGray*invSrcAlpha) + 0xff) >> 8);
                        // The new alpha is computed only after the gray blend, because that blend
                        // still needs the old dstAlpha.
                        dstAlpha = (byte)((srcAlpha + dstAlpha) - (((srcAlpha*dstAlpha) + 0xff) >> 8));
                        parentUserData[urlEnabled + (2*index)] = ToStraight(dstGray, dstAlpha);
                        parentUserData[urlEnabled + (2*index) + 1] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour gray+alpha form: gray and alpha are unpacked from propStoreHeader for each
        /// covered pixel, and separate result variables hold the blended gray and new alpha.
        /// </summary>
        internal override void SplitEmulator(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            byte dstGray;
            byte dstAlpha;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    byte resultAlpha;
                    byte resultGray;
                    byte srcGray = (byte)(propStoreHeader&0xff);
                    var srcAlpha = (byte)((propStoreHeader >> 8)&0xff);
                    if (childSyncObject[pathMap + index] < 0xff)
                    {
                        srcAlpha = (byte)(((srcAlpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        var srcPremultGray = (byte)(((srcGray*srcAlpha) + 0xff) >> 8);
                        dstGray = parentUserData[urlEnabled + (2*index)];
                        dstAlpha = parentUserData[urlEnabled + (2*index) + 1];
                        var dstPremultGray = (byte)(((dstGray*dstAlpha) + 0xff) >> 8);
                        var invDstAlpha = (byte)(0xff - dstAlpha);
                        var invSrcAlpha = (byte)(0xff - srcAlpha);
                        resultGray = (byte)((Math.Max(srcPremultGray*dstAlpha, dstPremultGray*srcAlpha) + (srcPremultGray*invDstAlpha) + (dstPremultGray*invSrcAlpha) + 0xff) >> 8);
                        resultAlpha = (byte)((srcAlpha + dstAlpha) - (((srcAlpha*dstAlpha) + 0xff) >> 8));
                        parentUserData[urlEnabled + (2*index)] = ToStraight(resultGray, resultAlpha);
                        parentUserData[urlEnabled + (2*index) + 1] = resultAlpha;
                    }
                }
                index++;
            }
        }
    }
}
