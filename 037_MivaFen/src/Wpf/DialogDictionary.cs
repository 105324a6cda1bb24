/*
 * Reads a counted array of TeltanexSettings records, passing each one the array's start position
 * as the base for its offsets.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class DialogDictionary : OtfTable
    {
        internal static TeltanexSettings[] EnableFunction(Stream valuesEnabled)
        {
            TeltanexSettings[] returnValue = null;
            bool validNode = true;
            uint baseline = (uint)valuesEnabled.Position;

            // A count of zero gives an empty array, never null.
            ushort advance = ExtractLine(valuesEnabled, ref validNode);
            returnValue = new TeltanexSettings[advance];
            for (ushort i = 0; i < advance; i++)
            {
                returnValue[i] = TeltanexSettings.EnableFunction(valuesEnabled, baseline);
            }

            return returnValue;
        }
    }
}
