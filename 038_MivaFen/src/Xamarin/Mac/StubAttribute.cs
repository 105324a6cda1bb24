/*
 * Wraps a SymbolLayout and post-processes values fetched through childData according to each
 * input's ExitDomain mode. Construction rejects any valuesInitialized other than 1 or 3, and
 * ReplaceXmlFile simply routes to ExtractAssembly.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class StubAttribute : TemplateFactory
    {
        protected internal StubAttribute(SymbolLayout fontHeader, ViewOptions
            reasonPosition)
            : base(fontHeader, reasonPosition)
        {
            CloneBitmap();
        }
        internal static SymbolLayout RebuildToolbar(SymbolLayout fontHeader, ViewOptions
            reasonPosition)
        {
            return new StubAttribute(fontHeader, reasonPosition);
        }
        internal override DeviceLoader ExtractAssembly(DeviceLoader fontHeader, int
            reasonPosition)
        {
            int mode = fontHeader.ExitDomain;
            // The scale is two to the power that childData gives for the index, for example 8 for
            // an exponent of 3.
            double unitsPerEm = System.Math.Pow(2d, (double)childData.BatchBuildMenuItem(reasonPosition));
            double offset = unitsPerEm * 0.375;
            if (mode == 3)
            {
                ControlAttribute multiplextGlyph = (ControlAttribute)(object
                    )childData.ReplaceXmlFile(fontHeader, reasonPosition);
                for (int i = 0; i < multiplextGlyph.activeFilter.Length; i++)
                {
                    int value = multiplextGlyph.activeFilter[i];
                    // Each step truncates separately, and the net effect is about 2v - scale/4.
                    // With scale 8 and v = 10 the steps give 14, 11, 22 and finally 18, which is
                    // written back into the fetched object's array.
                    value += (int)(unitsPerEm / 2d);
                    value -= (int)offset;
                    value *= 2;
                    value -= (int)(unitsPerEm / 2d);
                    multiplextGlyph.activeFilter[i] = value;
                }
                fontHeader = multiplextGlyph;
            }
            else
            {
                // Mode 4 returns the fetched object cast to MenuItemSite, unchanged; any other
                // mode returns the input without calling childData.
                if (mode == 4)
                {
                    MenuItemSite compoundGlyph = (MenuItemSite)(object)childData.ReplaceXmlFile(fontHeader
                        , reasonPosition);
                    fontHeader = compoundGlyph;
                }
            }
            return fontHeader;
        }
        internal override DeviceLoader ReplaceXmlFile(DeviceLoader fontHeader, int reasonPosition)
        {
            return ExtractAssembly(fontHeader, reasonPosition);
        }
        private void CloneBitmap()
        {
            if (valuesInitialized != 1)
            {
                if (valuesInitialized != 3)
                {
                    throw new System.Exception();
                }
            }
        }
    }
}
