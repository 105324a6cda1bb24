/*
 * Groups named constants numbered 1 to 8; this class reads nothing from a stream and holds no
 * state.
 */
namespace MivaFen.Win
{
    internal class ServerConverter
    {
        internal const ushort Version = 1;
        internal const ushort ScriptListOffset = 2;
        internal const ushort FeatureListOffset = 3;
        internal const ushort LookupListOffset = 4;
        internal const ushort FeatureVariationsOffset = 5;
        internal const ushort FormatSelector = 6;
        internal const ushort ExtensionOffset = 7;
        internal const ushort LookupOffset = 8;
    }
}
