namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.RenderingSurfaces;
    using System;

    /// <summary>
    /// Integer colour math on 0..255 channels. Shifts by 8 stand in for division by 255, with small
    /// rounding errors.
    /// </summary>
    internal class DatabaseConverter
    {
        public DatabaseConverter()
        {
        }

        internal static Int32 DisableNode(Int32 timer)
        {
            // Maps 0..255 to 0..256. For example, 255 becomes 256, so a later >> 8 keeps full
            // intensity.
            return timer + (timer >> 7);
        }

        internal static Int32 ResolveControl(Int32 timer, Int32 nextContainer)
        {
            return (timer * nextContainer) >> 8;
        }

        internal static Int32 CheckToolbox(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled)
        {
            return ((timer * nextContainer) >> 8) + ((valuesMap * captionEnabled) >> 8);
        }

        internal static Int32 HideBookmark(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled)
        {
            // The weights are expected to add up to at most 256. Otherwise a channel passes 255,
            // and the cast to Byte wraps it.
            Byte a = (Byte)(((((timer >> 24) & 0xFF) * nextContainer) >> 8) + ((((valuesMap >> 24) & 0xFF) * captionEnabled) >> 8));
            Byte r = (Byte)(((((timer >> 16) & 0xFF) * nextContainer) >> 8) + ((((valuesMap >> 16) & 0xFF) * captionEnabled) >> 8));
            Byte g = (Byte)(((((timer >> 8) & 0xFF) * nextContainer) >> 8) + ((((valuesMap >> 8) & 0xFF) * captionEnabled) >> 8));
            Byte b = (Byte)((((timer & 0xFF) * nextContainer) >> 8) + (((valuesMap & 0xFF) * captionEnabled) >> 8));

            return ((a << 24) + (r << 16) + (g << 8) + b);
        }

        internal static Int32 AllocateSymbol(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled)
        {
            Byte a = (Byte)(((((timer >> 24) & 0xFF) * nextContainer) >> 8) + ((((valuesMap >> 24) & 0xFF) * captionEnabled) >> 8));
            Byte r = (Byte)(((((timer >> 16) & 0xFF) * nextContainer) >> 8) + ((((valuesMap >> 16) & 0xFF) * captionEnabled) >> 8));
            Byte g = (Byte)(((((timer >> 8) & 0xFF) * nextContainer) >> 8) + ((((valuesMap >> 8) & 0xFF) * captionEnabled) >> 8));
            Byte b = (Byte)((((timer & 0xFF) * nextContainer) >> 8) + (((valuesMap & 0xFF) * captionEnabled) >> 8));

            return ((a << 24) + (r << 16) + (g << 8) + b);
        }

        internal static Int32 ExtractAssembly(Int32 timer, Int32 nextContainer, Int32 valuesMap)
        {
            // Linear interpolation with a weight from 0 to 256. For example, values 200 and 100
            // with weight 128 give 150.
            return (((timer - nextContainer) * valuesMap) + (nextContainer << 8)) >> 8;
        }

        internal static Int32 AllocateTreeNode(Int32 timer, Int32 nextContainer)
        {
            // Rounded multiply, then divide by 255. For example, 255*255 gives exactly 255, and
            // 128*128 gives 64.
            Int32 temp = timer * nextContainer + 0x80;
            return (temp + (temp >> 8)) >> 8;
        }

        internal static Int32 InsertAssembly(Int32 timer, Int32 nextContainer)
        {
            // Screen blend: a + b - a*b/255.
            return timer + nextContainer - AllocateTreeNode(timer, nextContainer);
        }

        internal static Int32 FreePane(Int32 timer, Int32 nextContainer)
        {
            // Doubles the second value, then uses multiply for 127 and below and screen with the
            // doubled value less 255 above that. This is the hard-light split.
            Int32 temp = nextContainer << 1;

            if (nextContainer <= 0x7F)
            {
                return AllocateTreeNode(timer, temp);
            }
            else
            {
                return InsertAssembly(timer, temp - 255);
            }
        }

        internal static Int32 ReduceCommand(Int32 timer, Int32 nextContainer)
        {
            nextContainer = 255 - nextContainer;

            if (timer == 0)
            {
                return 0;
            }

            if (timer >= nextContainer)
            {
                return 0xFF;
            }

            // Dodge. The result is 0 when the value is 0, and 255 once the value reaches the
            // inverse. For example, 100 and 155 give (51000+100)/200 = 255.
            return (510 * timer + nextContainer) / ((nextContainer << 1));
        }

        internal static Int32 SearchMenuItem(Int32 timer, Int32 nextContainer)
        {
            // Burn mirrors the dodge above, working on the inverted value.
            timer = 255 - timer;

            if (timer == 0)
            {
                return 0xFF;
            }

            if (timer >= nextContainer)
            {
                return 0;
            }

            return 255 - (510 * timer + nextContainer) / ((nextContainer << 1));
        }

        internal static Int32 QuoteIcon(Int32 timer, Int32 nextContainer)
        {
            if (nextContainer < 0x80)
            {
                return timer - AllocateTreeNode((AllocateTreeNode((255 - (nextContainer << 1)), timer)), (255 - timer));
            }
            else
            {
                Int32 temp;

                // For values under 64 this is a polynomial approximation. For larger values it
                // uses a real square root. Soft light needs this curve.
                if (timer < 64)
                {
                    temp = AllocateTreeNode((AllocateTreeNode(((timer << 4) - 3060), timer) + 1020), timer);
                }
                else
                {
                    temp = (Int32)Math.Sqrt(255.0 * timer);
                }

                return timer + AllocateTreeNode((nextContainer << 1) - 255, (temp - timer));
            }
        }

        internal static void ShowDockingPane(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled, Int32 containerID, Int32 cancelMap, out Int32 windowLength, out Int32 keywordsList, out Int32 childUserData)
        {
            DatabaseConverter.ProcessSelection(captionEnabled, containerID, cancelMap, timer, nextContainer, valuesMap, out windowLength, out keywordsList, out childUserData);
        }

        internal static void SaveConnection(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled, Int32 containerID, Int32 cancelMap, out Int32 windowLength, out Int32 keywordsList, out Int32 childUserData)
        {
            Int32 a, r, c;
            DatabaseConverter.ProcessSelection(captionEnabled, containerID, cancelMap, timer, nextContainer, valuesMap, out a, out r, out c);
            DatabaseConverter.SelectSymbol(a, r, c, timer, nextContainer, valuesMap, out windowLength, out keywordsList, out childUserData);
        }

        internal static void ProcessSelection(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled, Int32 containerID, Int32 cancelMap, out Int32 windowLength, out Int32 keywordsList, out Int32 childUserData)
        {
            // d is the difference in luminance, using weights 77, 151 and 28 that sum to 256. The
            // +128 rounds the result.
            Int32 d = (((captionEnabled - timer) * 77) + ((containerID - nextContainer) * 151) + ((cancelMap - valuesMap) * 28) + 128) >> 8;

            Int32 r = timer + d;
            Int32 c = nextContainer + d;
            Int32 b = valuesMap + d;

            // Bit 8 is set when a channel goes above 255, and negative values also have that bit
            // set. In either case the colour is scaled toward the luminance to bring it back in
            // range.
            if (((r | c | b) & 0x100) != 0)
            {
                Int32 l = ((captionEnabled * 77) + (containerID * 151) + (cancelMap * 28) + 128) >> 8;
                Int32 t;

                if (d > 0)
                {
                    Int32 max = Math.Max(r, Math.Max(c, b));
                    // The 16.16 fixed-point scale t makes the largest channel land exactly on 255.
                    t = (255 - l << 16) / (max - l);
                }
                else
                {
                    Int32 min = Math.Min(r, Math.Min(c, b));
                    t = (l << 16) / (l - min);
                }

                r = l + ((r - l) * t + 0x8000 >> 16);
                c = l + ((c - l) * t + 0x8000 >> 16);
                b = l + ((b - l) * t + 0x8000 >> 16);
            }

            windowLength = r;
            keywordsList = c;
            childUserData = b;
        }

        internal static void SelectSymbol(Int32 timer, Int32 nextContainer, Int32 valuesMap, Int32 captionEnabled, Int32 containerID, Int32 cancelMap, out Int32 windowLength, out Int32 keywordsList, out Int32 childUserData)
        {
            Int32 p = Math.Min(timer, Math.Min(nextContainer, valuesMap));
            Int32 n = Math.Max(timer, Math.Max(nextContainer, valuesMap));

            // A grey colour has no saturation to scale, so every channel takes the middle value.
            if (p == n)
            {
                windowLength = nextContainer;
                keywordsList = nextContainer;
                childUserData = nextContainer;
                return;
            }

            Int32 smin = Math.Min(captionEnabled, Math.Min(containerID, cancelMap));
            Int32 smax = Math.Max(captionEnabled, Math.Max(containerID, cancelMap));

            // The source colour's min-to-max range is stretched to match the saturation of the
            // other colour.
            Int32 s = ((smax - smin) * (1 << 16)) / (n - p);
            Int32 l = (((timer * 77) + (nextContainer * 151) + (valuesMap * 28) + 128) >> 8);

            Int32 r = l + ((timer - l) * s + 0x8000 >> 16);
            Int32 g = l + ((nextContainer - l) * s + 0x8000 >> 16);
            Int32 b = l + ((valuesMap - l) * s + 0x8000 >> 16);

            if (((r | g | b) & 0x100) != 0)
            {
                Int32 smink;
                Int32 smaxk;

                Int32 k = Math.Min(r, Math.Min(g, b));
                Int32 l2 = Math.Max(r, Math.Max(g, b));

                if (k < 0)
                {
                    smink = (l << 16) / (l - k);
                }
                else
                {
                    smink = 1 << 16;
                }

                if (l2 > 0xFF)
                {
                    smaxk = (0xFF - l << 16) / (l2 - l);
                }
                else
                {
                    smaxk = 1 << 16;
                }

                // The smaller of the two scales is used, so both the low and the high limits are
                // respected at the same time.
                s = Math.Min(smink, smaxk);
                r = l + ((r - l) * s + 0x8000 >> 16);
                g = l + ((g - l) * s + 0x8000 >> 16);
                b = l + ((b - l) * s + 0x8000 >> 16);
            }

            windowLength = r;
            keywordsList = g;
            childUserData = b;
        }
    }
}
