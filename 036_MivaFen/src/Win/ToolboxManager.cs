/*
 * Holds a font, an int array, two counts and a flag, all exposed unchanged through read-only
 * properties.
 */
namespace MivaFen.Win
{
    using MivaFen.Graphics.Fonts.Otf;

    class ToolboxManager
    {
        OtfFont parentFont;
        int[] disabledRangeStartIndexes;
        int disabledRangeCount;
        int enabledRangeCount;
        bool isNecessary;

        internal ToolboxManager(
            OtfFont parentFont,
            int[] disabledRangeStartIndexes,
            int disabledRangeCount,
            int enabledRangeCount,
            bool isNecessary)
        {
            this.parentFont = parentFont;
            // The array is stored by reference, so later changes the caller makes to it show
            // through FindFunction. The two counts are kept as given and are not compared with the
            // array's length.
            this.disabledRangeStartIndexes = disabledRangeStartIndexes;
            this.disabledRangeCount = disabledRangeCount;
            this.enabledRangeCount = enabledRangeCount;
            this.isNecessary = isNecessary;
        }

        internal OtfFont RemoveFunction => this.parentFont;

        internal int[] FindFunction => this.disabledRangeStartIndexes;

        internal int ExtractOutline => this.disabledRangeCount;

        internal int ConnectToolbox => this.enabledRangeCount;

        internal bool DisconnectControl => this.isNecessary;
    }
}
