/*
 * Stores a color as four doubles, each meant to lie in 0..1, and packs them into one 32-bit
 * integer.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora {
    internal class BitmapTable {
        internal ConnectionService valuesEnabled;

        internal BitmapTable(double first, double second, double third, double fourth) {
            this.valuesEnabled = new ConnectionService();
            this.valuesEnabled.valuesEnabled = first;
            this.valuesEnabled.optionsCollection = second;
            this.valuesEnabled.currentMessage = third;
            this.valuesEnabled.currentLog = fourth;
        }

        /// <summary>
        /// Each channel is scaled by 255 and 0.5 is added so the uint cast rounds to nearest. The
        /// first value goes in the top byte and the fourth in the lowest. Example: 1.0, 0.5, 0, 1.0
        /// gives 0xFF8000FF, since 0.5 * 255 + 0.5 = 128. Inputs must stay in 0..1, because nothing
        /// clamps them.
        /// </summary>
        internal uint ViewDomain() {
            return ((uint) (valuesEnabled.valuesEnabled * 255 + 0.5) << 24) + ((uint) (valuesEnabled.optionsCollection * 255 + 0.5) << 16) + ((uint) (valuesEnabled.currentMessage * 255 + 0.5) << 8) + (uint) (valuesEnabled.currentLog * 255 + 0.5);
        }

        /// <summary>
        /// Sequential layout with Pack 1 keeps the four doubles contiguous in their declared order.
        /// The struct is handed by value to PageQueue.SortPane in TeltanexTable.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ConnectionService {
            internal double valuesEnabled;
            internal double optionsCollection;
            internal double currentMessage;
            internal double currentLog;
        }
    }
}
