/*
 * Subtable variant that reads one uint step value followed by a PaneStack, and maps an element to
 * a value by linear scaling from lookup.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class ConditionSerializer : AssemblyContext
    {

        private uint windowMap;
        private PaneStack versionCache;

        internal ConditionSerializer()
        {
        }

        internal static ConditionSerializer CheckDialog(Stream value)
        {
            ConditionSerializer value1 = new ConditionSerializer();
            value1.windowMap = OtfTable.EnableFile(value, ref value1.isValid);
            value1.versionCache = PaneStack.CheckDialog(value, 0);
            return value1;
        }

        internal override uint TestMethod(ushort element, ushort lookup)
        {
            // Example: element 10, lookup 7 and windowMap 20 give 60. The one caller shown passes
            // a lookup that is never above element.
            return (uint)((element - lookup) * windowMap);
        }
    }
}
