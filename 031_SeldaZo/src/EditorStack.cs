/*
 * Composites a source onto a run of destination pixels with a premultiplied hard-light blend,
 * scaled per pixel by a coverage byte array. Each method walks count pixels from given start
 * offsets. Pixels with zero coverage are skipped, and partial coverage scales the source colour
 * and alpha together. A source whose alpha ends up zero leaves the destination untouched. The
 * overloads differ only in pixel storage: packed ARGB ints, four bytes per pixel, three bytes with
 * an opaque destination, or one byte; each layout has a per-pixel source variant and a
 * single-colour variant, all writing in place and keeping no state.
 */
using System.Windows;
using System.Windows.Controls;
using SeldaZo;

namespace SeldaZo
{
    /// <summary>
    /// Holds no fields, so every override depends only on its arguments and one instance can serve
    /// any number of calls.
    /// </summary>
    internal class EditorStack : NetworkList
    {
        public EditorStack()
        {
        }

        /// <summary>
        /// Packed-ARGB destination and source, one int per pixel: firstFont from categoryMap,
        /// childNode from rootFilter, coverage activeFont from namesDisposed, all advanced together
        /// for fontInstance pixels. Every range must fit its array, or indexing throws partway
        /// through with earlier pixels already written.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            {
    var currentMenu = 0;
    for (; currentMenu < fontInstance; currentMenu++)
    {
        // Zero coverage leaves the destination pixel as it was, without reading the source pixel
        // at all.
        if (activeFont[namesDisposed + currentMenu] == 0)
        {
            continue;
        }
        // Alpha sits in bits 24-31 with red, green and blue below it; colours are treated as
        // already multiplied by alpha, which is why coverage scales all four channels together.
        var effectiveOpacity = (byte)((childNode[rootFilter + currentMenu] >> 24) & 0xff);
        var colorR = (byte)((childNode[rootFilter + currentMenu] >> 16) & 0xff);
        var colorG = (byte)((childNode[rootFilter + currentMenu] >> 8) & 0xff);
        var colorB = (byte)(childNode[rootFilter + currentMenu] & 0xff);
        // Full coverage 255 skips the scaling so the source passes through exactly. The rounded
        // product (v*c+255)>>8 would otherwise shift it; for example, alpha 200 at coverage 128
        // gives (25600+255)>>8 = 100.
        if (activeFont[namesDisposed + currentMenu] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorR = (byte)((colorR * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorG = (byte)((colorG * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorB = (byte)((colorB * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
        }
        // Coverage can round a small alpha down to zero, and such a pixel would add nothing, so it
        // is skipped before the destination is read.
        if (effectiveOpacity == 0)
        {
            continue;
        }
        var currentAlpha = (byte)((firstFont[categoryMap + currentMenu] >> 24) & 0xff);
        var sourceR = (byte)((firstFont[categoryMap + currentMenu] >> 16) & 0xff);
        var sourceG = (byte)((firstFont[categoryMap + currentMenu] >> 8) & 0xff);
        var sourceB = (byte)(firstFont[categoryMap + currentMenu] & 0xff);
        // inverseAlpha and inverseEffective are 255 minus the destination and source alpha, the
        // weights each side gets where the other is transparent; temp is the product of both
        // alphas, used only by the upper branch.
        var inverseAlpha = (byte)(0xff - currentAlpha);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * currentAlpha;
        // Per channel: when twice the source colour is below the source alpha, the result is 2·S·D
        // plus both uncovered terms; otherwise it is Sa·Da − 2(Da−D)(Sa−S) plus the same terms.
        // Then >>8 returns from the 255² scale to a byte. Example with S=50, Sa=200, D=100,
        // Da=255: 100<200, so 10000+0+5500 = 15500, and >>8 = 60.
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (currentAlpha - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        sourceG = (byte)(((2 * colorG < effectiveOpacity) ? (2 * colorG * sourceG + colorG * inverseAlpha + sourceG * inverseEffective) : (temp - 2 * (currentAlpha - sourceG) * (effectiveOpacity - colorG) + colorG * inverseAlpha + sourceG * inverseEffective + 0xff)) >> 8);
        sourceB = (byte)(((2 * colorB < effectiveOpacity) ? (2 * colorB * sourceB + colorB * inverseAlpha + sourceB * inverseEffective) : (temp - 2 * (currentAlpha - sourceB) * (effectiveOpacity - colorB) + colorB * inverseAlpha + sourceB * inverseEffective + 0xff)) >> 8);
        // Output alpha is Sa + Da − Sa·Da/255 with the product rounded up, so it never drops below
        // either input; Sa=128, Da=255 gives 383 − 128 = 255.
        currentAlpha = (byte)(effectiveOpacity + currentAlpha - ((effectiveOpacity * currentAlpha + 0xff) >> 8));
        // Repacks into the same bit layout it was read from; an alpha of 128 or more sets the
        // int's sign bit, which is only part of the bit pattern here.
        firstFont[categoryMap + currentMenu] = (currentAlpha << 24) + (sourceR << 16) + (sourceG << 8) + sourceB;
    }
}
        }

        /// <summary>
        /// Same blend, but one packed ARGB colour childNode serves every pixel, with coverage read
        /// from rootFilter starting at activeFont.
        /// </summary>
        internal override void ReduceResource(int[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            {
    var jsConstant = 0;
    for (; jsConstant < fontInstance; jsConstant++)
    {
        if (rootFilter[activeFont + jsConstant] == 0)
        {
            continue;
        }
        // The colour is unpacked anew inside the loop because each pixel's coverage rescales it,
        // and the scaled values must not carry over to the next pixel.
        var effectiveOpacity = (byte)((childNode >> 24) & 0xff);
        var colorR = (byte)((childNode >> 16) & 0xff);
        var colorG = (byte)((childNode >> 8) & 0xff);
        var colorB = (byte)(childNode & 0xff);
        if (rootFilter[activeFont + jsConstant] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorR = (byte)((colorR * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorG = (byte)((colorG * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorB = (byte)((colorB * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        var currentAlpha = (byte)((firstFont[categoryMap + jsConstant] >> 24) & 0xff);
        var sourceR = (byte)((firstFont[categoryMap + jsConstant] >> 16) & 0xff);
        var sourceG = (byte)((firstFont[categoryMap + jsConstant] >> 8) & 0xff);
        var sourceB = (byte)(firstFont[categoryMap + jsConstant] & 0xff);
        var inverseAlpha = (byte)(0xff - currentAlpha);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * currentAlpha;
        // Upper-branch example with S=150, Sa=200, D=100, Da=255: temp 51000 minus 2·155·50 =
        // 15500 gives 35500; adding 0, 100·55 = 5500 and the 255 rounding gives 41255, and >>8 =
        // 161.
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (currentAlpha - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        sourceG = (byte)(((2 * colorG < effectiveOpacity) ? (2 * colorG * sourceG + colorG * inverseAlpha + sourceG * inverseEffective) : (temp - 2 * (currentAlpha - sourceG) * (effectiveOpacity - colorG) + colorG * inverseAlpha + sourceG * inverseEffective + 0xff)) >> 8);
        sourceB = (byte)(((2 * colorB < effectiveOpacity) ? (2 * colorB * sourceB + colorB * inverseAlpha + sourceB * inverseEffective) : (temp - 2 * (currentAlpha - sourceB) * (effectiveOpacity - colorB) + colorB * inverseAlpha + sourceB * inverseEffective + 0xff)) >> 8);
        currentAlpha = (byte)(effectiveOpacity + currentAlpha - ((effectiveOpacity * currentAlpha + 0xff) >> 8));
        firstFont[categoryMap + jsConstant] = (currentAlpha << 24) + (sourceR << 16) + (sourceG << 8) + sourceB;
    }
}
        }

        /// <summary>
        /// Byte layout with four bytes per pixel in order red, green, blue, alpha for both
        /// destination and source, so pixel i starts at offset + i·4 (i&lt;&lt;2); coverage stays
        /// one byte per pixel.
        /// </summary>
        internal override void ReduceResource(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            {
    var currentMenu = 0;
    for (; currentMenu < fontInstance; currentMenu++)
    {
        if (activeFont[namesDisposed + currentMenu] == 0)
        {
            continue;
        }
        var colorR = childNode[rootFilter + (currentMenu << 2)];
        var colorG = childNode[rootFilter + (currentMenu << 2) + 1];
        var colorB = childNode[rootFilter + (currentMenu << 2) + 2];
        // Here alpha is the fourth byte, not the top byte as in the packed-int overloads, while
        // the blend arithmetic is identical.
        var effectiveOpacity = childNode[rootFilter + (currentMenu << 2) + 3];
        if (activeFont[namesDisposed + currentMenu] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorR = (byte)((colorR * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorG = (byte)((colorG * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorB = (byte)((colorB * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        // Destination pixel 3 with categoryMap 0 spans bytes 12 to 15.
        var sourceR = firstFont[categoryMap + (currentMenu << 2)];
        var sourceG = firstFont[categoryMap + (currentMenu << 2) + 1];
        var sourceB = firstFont[categoryMap + (currentMenu << 2) + 2];
        var currentAlpha = firstFont[categoryMap + (currentMenu << 2) + 3];
        var inverseAlpha = (byte)(0xff - currentAlpha);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * currentAlpha;
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (currentAlpha - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        sourceG = (byte)(((2 * colorG < effectiveOpacity) ? (2 * colorG * sourceG + colorG * inverseAlpha + sourceG * inverseEffective) : (temp - 2 * (currentAlpha - sourceG) * (effectiveOpacity - colorG) + colorG * inverseAlpha + sourceG * inverseEffective + 0xff)) >> 8);
        sourceB = (byte)(((2 * colorB < effectiveOpacity) ? (2 * colorB * sourceB + colorB * inverseAlpha + sourceB * inverseEffective) : (temp - 2 * (currentAlpha - sourceB) * (effectiveOpacity - colorB) + colorB * inverseAlpha + sourceB * inverseEffective + 0xff)) >> 8);
        currentAlpha = (byte)(effectiveOpacity + currentAlpha - ((effectiveOpacity * currentAlpha + 0xff) >> 8));
        // All four bytes go back in the order they were read; the new alpha is computed from the
        // old alpha only, so the order of these writes does not matter.
        firstFont[categoryMap + (currentMenu << 2)] = sourceR;
        firstFont[categoryMap + (currentMenu << 2) + 1] = sourceG;
        firstFont[categoryMap + (currentMenu << 2) + 2] = sourceB;
        firstFont[categoryMap + (currentMenu << 2) + 3] = currentAlpha;
    }
}
        }

        /// <summary>
        /// Four-byte destination with one packed ARGB colour. The colour is unpacked by int bit
        /// positions, while the destination uses byte order R, G, B, A.
        /// </summary>
        internal override void ReduceResource(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            {
    var jsConstant = 0;
    for (; jsConstant < fontInstance; jsConstant++)
    {
        if (rootFilter[activeFont + jsConstant] == 0)
        {
            continue;
        }
        var effectiveOpacity = (byte)((childNode >> 24) & 0xff);
        var colorR = (byte)((childNode >> 16) & 0xff);
        var colorG = (byte)((childNode >> 8) & 0xff);
        var colorB = (byte)(childNode & 0xff);
        if (rootFilter[activeFont + jsConstant] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorR = (byte)((colorR * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorG = (byte)((colorG * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorB = (byte)((colorB * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        var sourceR = firstFont[categoryMap + (jsConstant << 2)];
        var sourceG = firstFont[categoryMap + (jsConstant << 2) + 1];
        var sourceB = firstFont[categoryMap + (jsConstant << 2) + 2];
        var currentAlpha = firstFont[categoryMap + (jsConstant << 2) + 3];
        var inverseAlpha = (byte)(0xff - currentAlpha);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * currentAlpha;
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (currentAlpha - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        sourceG = (byte)(((2 * colorG < effectiveOpacity) ? (2 * colorG * sourceG + colorG * inverseAlpha + sourceG * inverseEffective) : (temp - 2 * (currentAlpha - sourceG) * (effectiveOpacity - colorG) + colorG * inverseAlpha + sourceG * inverseEffective + 0xff)) >> 8);
        sourceB = (byte)(((2 * colorB < effectiveOpacity) ? (2 * colorB * sourceB + colorB * inverseAlpha + sourceB * inverseEffective) : (temp - 2 * (currentAlpha - sourceB) * (effectiveOpacity - colorB) + colorB * inverseAlpha + sourceB * inverseEffective + 0xff)) >> 8);
        currentAlpha = (byte)(effectiveOpacity + currentAlpha - ((effectiveOpacity * currentAlpha + 0xff) >> 8));
        firstFont[categoryMap + (jsConstant << 2)] = sourceR;
        firstFont[categoryMap + (jsConstant << 2) + 1] = sourceG;
        firstFont[categoryMap + (jsConstant << 2) + 2] = sourceB;
        firstFont[categoryMap + (jsConstant << 2) + 3] = currentAlpha;
    }
}
        }

        /// <summary>
        /// Destination has three bytes per pixel and no alpha byte, while the source has four bytes
        /// per pixel with alpha last; coverage is one byte per pixel.
        /// </summary>
        internal override void PublishStub(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            // Destination alpha is fixed at 255, so inverseAlpha is 0 and the source-only term
            // drops out of every channel; no output alpha is computed or stored.
            byte virtualNetwork = 0xff;
            {
    var currentMenu = 0;
    for (; currentMenu < fontInstance; currentMenu++)
    {
        if (activeFont[namesDisposed + currentMenu] == 0)
        {
            continue;
        }
        var colorR = childNode[rootFilter + (currentMenu << 2)];
        var colorG = childNode[rootFilter + (currentMenu << 2) + 1];
        var colorB = childNode[rootFilter + (currentMenu << 2) + 2];
        var effectiveOpacity = childNode[rootFilter + (currentMenu << 2) + 3];
        if (activeFont[namesDisposed + currentMenu] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorR = (byte)((colorR * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorG = (byte)((colorG * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorB = (byte)((colorB * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        // (i<<1)+i equals i·3, the start of pixel i in the three-byte layout; for example, pixel 2
        // starts at categoryMap+6.
        var sourceR = firstFont[categoryMap + (currentMenu << 1) + currentMenu];
        var sourceG = firstFont[categoryMap + (currentMenu << 1) + currentMenu + 1];
        var sourceB = firstFont[categoryMap + (currentMenu << 1) + currentMenu + 2];
        var inverseAlpha = (byte)(0xff - virtualNetwork);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * virtualNetwork;
        // With Da fixed at 255, the upper branch reduces to 255·Sa − 2(255−D)(Sa−S) + D·(255−Sa),
        // then rounds and shifts as before.
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (virtualNetwork - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        sourceG = (byte)(((2 * colorG < effectiveOpacity) ? (2 * colorG * sourceG + colorG * inverseAlpha + sourceG * inverseEffective) : (temp - 2 * (virtualNetwork - sourceG) * (effectiveOpacity - colorG) + colorG * inverseAlpha + sourceG * inverseEffective + 0xff)) >> 8);
        sourceB = (byte)(((2 * colorB < effectiveOpacity) ? (2 * colorB * sourceB + colorB * inverseAlpha + sourceB * inverseEffective) : (temp - 2 * (virtualNetwork - sourceB) * (effectiveOpacity - colorB) + colorB * inverseAlpha + sourceB * inverseEffective + 0xff)) >> 8);
        // Only colour is stored, so the three-byte stride and the assumed opaque destination hold
        // for the next call.
        firstFont[categoryMap + (currentMenu << 1) + currentMenu] = (byte)sourceR;
        firstFont[categoryMap + (currentMenu << 1) + currentMenu + 1] = (byte)sourceG;
        firstFont[categoryMap + (currentMenu << 1) + currentMenu + 2] = (byte)sourceB;
    }
}
        }

        /// <summary>
        /// Single packed ARGB colour blended onto the three-byte layout with the destination
        /// treated as opaque, following the same per-pixel steps as the array-source version above.
        /// </summary>
        internal override void PublishStub(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte virtualNetwork = 0xff;
            {
    var jsConstant = 0;
    for (; jsConstant < fontInstance; jsConstant++)
    {
        if (rootFilter[activeFont + jsConstant] == 0)
        {
            continue;
        }
        var effectiveOpacity = (byte)((childNode >> 24) & 0xff);
        var colorR = (byte)((childNode >> 16) & 0xff);
        var colorG = (byte)((childNode >> 8) & 0xff);
        var colorB = (byte)(childNode & 0xff);
        if (rootFilter[activeFont + jsConstant] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorR = (byte)((colorR * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorG = (byte)((colorG * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorB = (byte)((colorB * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        // Same i·3 stride as the other three-byte overload; the source needs no offset since it is
        // one value.
        var sourceR = firstFont[categoryMap + (jsConstant << 1) + jsConstant];
        var sourceG = firstFont[categoryMap + (jsConstant << 1) + jsConstant + 1];
        var sourceB = firstFont[categoryMap + (jsConstant << 1) + jsConstant + 2];
        var inverseAlpha = (byte)(0xff - virtualNetwork);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * virtualNetwork;
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (virtualNetwork - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        sourceG = (byte)(((2 * colorG < effectiveOpacity) ? (2 * colorG * sourceG + colorG * inverseAlpha + sourceG * inverseEffective) : (temp - 2 * (virtualNetwork - sourceG) * (effectiveOpacity - colorG) + colorG * inverseAlpha + sourceG * inverseEffective + 0xff)) >> 8);
        sourceB = (byte)(((2 * colorB < effectiveOpacity) ? (2 * colorB * sourceB + colorB * inverseAlpha + sourceB * inverseEffective) : (temp - 2 * (virtualNetwork - sourceB) * (effectiveOpacity - colorB) + colorB * inverseAlpha + sourceB * inverseEffective + 0xff)) >> 8);
        firstFont[categoryMap + (jsConstant << 1) + jsConstant] = (byte)sourceR;
        firstFont[categoryMap + (jsConstant << 1) + jsConstant + 1] = (byte)sourceG;
        firstFont[categoryMap + (jsConstant << 1) + jsConstant + 2] = (byte)sourceB;
    }
}
        }

        /// <summary>
        /// One byte per destination pixel. The source is two bytes per pixel, value then alpha, so
        /// source pixel i starts at rootFilter + i·2 (i&lt;&lt;1). Only the single channel is
        /// blended, using the red-channel formula.
        /// </summary>
        internal override void DisconnectOutline(byte[] firstFont, int categoryMap, int fontInstance, byte[] childNode, int rootFilter, byte[] activeFont, int namesDisposed)
        {
            byte virtualNetwork = 0xff;
            {
    var currentMenu = 0;
    for (; currentMenu < fontInstance; currentMenu++)
    {
        if (activeFont[namesDisposed + currentMenu] == 0)
        {
            continue;
        }
        var colorR = childNode[rootFilter + (currentMenu << 1)];
        // Alpha is the second byte of each source pair, so coverage and the zero-alpha skip work
        // on it exactly as in the colour overloads.
        var effectiveOpacity = childNode[rootFilter + (currentMenu << 1) + 1];
        if (activeFont[namesDisposed + currentMenu] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
            colorR = (byte)((colorR * activeFont[namesDisposed + currentMenu] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        // The destination index advances by one per pixel while the source index advances by two,
        // so the two offsets move at different rates.
        var sourceR = firstFont[categoryMap + currentMenu];
        var inverseAlpha = (byte)(0xff - virtualNetwork);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * virtualNetwork;
        // Example with S=50, Sa=200 and D=100, with the destination alpha taken as 255:
        // inverseAlpha is 0, so 2·50·100 + 100·55 = 15500, and >>8 = 60.
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (virtualNetwork - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        firstFont[categoryMap + currentMenu] = sourceR;
    }
}
        }

        /// <summary>
        /// Single-value variant of the one-channel blend: childNode carries alpha in bits 8-15 and
        /// the value in bits 0-7, and higher bits are ignored.
        /// </summary>
        internal override void DisconnectOutline(byte[] firstFont, int categoryMap, int fontInstance, int childNode, byte[] rootFilter, int activeFont)
        {
            byte virtualNetwork = 0xff;
            {
    var jsConstant = 0;
    for (; jsConstant < fontInstance; jsConstant++)
    {
        if (rootFilter[activeFont + jsConstant] == 0)
        {
            continue;
        }
        // Unlike the ARGB overloads, alpha here comes from the second byte of the int rather than
        // the top byte.
        var effectiveOpacity = (byte)((childNode >> 8) & 0xff);
        var colorR = (byte)((childNode >> 0) & 0xff);
        if (rootFilter[activeFont + jsConstant] < 255)
        {
            effectiveOpacity = (byte)((effectiveOpacity * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
            colorR = (byte)((colorR * rootFilter[activeFont + jsConstant] + 0xff) >> 8);
        }
        if (effectiveOpacity == 0)
        {
            continue;
        }
        // The destination is one byte per pixel, so jsConstant indexes it directly with no stride.
        var sourceR = firstFont[categoryMap + jsConstant];
        var inverseAlpha = (byte)(0xff - virtualNetwork);
        var inverseEffective = (byte)(0xff - effectiveOpacity);
        var temp = effectiveOpacity * virtualNetwork;
        sourceR = (byte)(((2 * colorR < effectiveOpacity) ? (2 * colorR * sourceR + colorR * inverseAlpha + sourceR * inverseEffective) : (temp - 2 * (virtualNetwork - sourceR) * (effectiveOpacity - colorR) + colorR * inverseAlpha + sourceR * inverseEffective + 0xff)) >> 8);
        firstFont[categoryMap + jsConstant] = sourceR;
    }
}
        }
    }
}
