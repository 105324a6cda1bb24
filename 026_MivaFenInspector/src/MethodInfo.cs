/*
 * Builds a pair of lookup tables in which each power is the previous one times a constant, folded
 * with an XOR of childVariable when the range test selects it. A generator array is then formed
 * from those tables. Finally, every consumed input symbol is run through a feedback register to
 * yield a fixed-length block of check symbols. The byte and short overloads repeat identical steps
 * and differ only in element type. OrderPartition is the table-driven multiply they all share.
 */
namespace MivaFen.Inspector
{
    internal class MethodInfo
    {
        protected MethodInfo()
        {
        }

        /// <summary>
        /// Multiplies two values through the tables. When lineAvailable is zero, or
        /// managerInitialized equals a constant, it returns a constant. Otherwise it adds their two
        /// log entries, wraps the sum modulo childVariable minus a constant, and looks up the
        /// power. Callers pass logTable, expTable and the table size in that order, so the modulus
        /// is the table size minus a constant.
        /// </summary>
        private static int OrderPartition(int lineAvailable, int managerInitialized, int[] activeMessage, int[] lastPropStore, int childVariable)
        {
            if ((lineAvailable == 0 ? PaneManagerContextEditor.SaveLine(1263781) : (managerInitialized == PaneManagerContextEditor.SaveLine(1263777) ? 1 : 0)) != 0)
            {
                return PaneManagerContextEditor.SaveLine(1263785);
            }
            else
            {
                return lastPropStore[(activeMessage[lineAvailable] + activeMessage[managerInitialized]) % (childVariable - PaneManagerContextEditor.SaveLine(1263789))];
            }
        }

        /// <summary>
        /// Encodes the whole array by passing its length as the count; a null array throws here,
        /// because Length is read before forwarding.
        /// </summary>
        public static byte[] NavigateXmlFile(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            return NavigateXmlFile(lineAvailable, lineAvailable.Length, managerInitialized, activeMessage, lastPropStore);
        }

        /// <summary>
        /// Here lineAvailable is the input, managerInitialized the count of leading entries
        /// consumed, activeMessage the number of output symbols, lastPropStore the table size, and
        /// childVariable the folding value. The input must hold at least managerInitialized
        /// entries, and each feedback value must stay below the table size.
        /// </summary>
        public static byte[] NavigateXmlFile(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            int[] logTable = new int[lastPropStore];
            int[] expTable = new int[lastPropStore];
            logTable[PaneManagerContextEditor.SaveLine(1263793)] = PaneManagerContextEditor.SaveLine(1263797) - lastPropStore;
            expTable[PaneManagerContextEditor.SaveLine(1263801)] = PaneManagerContextEditor.SaveLine(1263805);
            int index = PaneManagerContextEditor.SaveLine(1263809);
            // logTable records the inverse of each power. If the fold does not bring a product
            // back below lastPropStore, then logTable[expTable[index]] throws
            // IndexOutOfRangeException.
            for (; index < lastPropStore; index += PaneManagerContextEditor.SaveLine(1263825))
            {
                expTable[index] = expTable[index - PaneManagerContextEditor.SaveLine(1263813)] * PaneManagerContextEditor.SaveLine(1263817);
                if ((expTable[index] < lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263821))
                {
                    expTable[index] = expTable[index] ^ childVariable;
                }

                logTable[expTable[index]] = index;
            }

            int[] generator = new int[activeMessage + PaneManagerContextEditor.SaveLine(1263829)];
            generator[PaneManagerContextEditor.SaveLine(1263833)] = PaneManagerContextEditor.SaveLine(1263837);
            index = PaneManagerContextEditor.SaveLine(1263841);
            for (; (index > activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263853); index += PaneManagerContextEditor.SaveLine(1263849))
            {
                generator[index] = PaneManagerContextEditor.SaveLine(1263845);
            }

            index = PaneManagerContextEditor.SaveLine(1263857);
            int inner;
            // Each pass multiplies the generator by the factor expTable[index]. The inner loop
            // walks downward so that each entry reads its lower neighbour before that neighbour is
            // overwritten, and the lowest entry is only scaled.
            for (; (index > activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263897); index += PaneManagerContextEditor.SaveLine(1263893))
            {
                generator[index] = generator[index - PaneManagerContextEditor.SaveLine(1263861)];
                inner = index - PaneManagerContextEditor.SaveLine(1263865);
                for (; (inner < PaneManagerContextEditor.SaveLine(1263877) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263881); inner -= PaneManagerContextEditor.SaveLine(1263873))
                {
                    generator[inner] = generator[inner - PaneManagerContextEditor.SaveLine(1263869)] ^ OrderPartition(generator[inner], expTable[index], logTable, expTable, lastPropStore);
                }

                generator[PaneManagerContextEditor.SaveLine(1263885)] = OrderPartition(generator[PaneManagerContextEditor.SaveLine(1263889)], expTable[index], logTable, expTable, lastPropStore);
            }

            // result doubles as the shift register. Feedback mixes the register's lead entry with
            // the next input, and each entry becomes its neighbour XORed with feedback times a
            // generator coefficient read in reverse order. With a count of zero the loop never
            // runs, and the block stays all zeros.
            byte[] result = new byte[activeMessage + PaneManagerContextEditor.SaveLine(1263901)];
            index = PaneManagerContextEditor.SaveLine(1263905);
            for (; index < managerInitialized; index += PaneManagerContextEditor.SaveLine(1263929))
            {
                int feedback = result[PaneManagerContextEditor.SaveLine(1263909)] ^ lineAvailable[index];
                inner = PaneManagerContextEditor.SaveLine(1263913);
                for (; inner < activeMessage; inner += PaneManagerContextEditor.SaveLine(1263925))
                {
                    // This cast keeps only the low 8 bits of each product, while the short
                    // overload keeps 16.
                    result[inner] = (byte)(result[inner + PaneManagerContextEditor.SaveLine(1263917)] ^ OrderPartition(feedback, generator[activeMessage - inner - PaneManagerContextEditor.SaveLine(1263921)], logTable, expTable, lastPropStore));
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors the byte overload step for step, with short input and output; unlike the byte
        /// version, it has no whole-array overload.
        /// </summary>
        public static short[] NavigateXmlFile(short[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            int[] logTable = new int[lastPropStore];
            int[] expTable = new int[lastPropStore];
            logTable[PaneManagerContextEditor.SaveLine(1263933)] = PaneManagerContextEditor.SaveLine(1263937) - lastPropStore;
            expTable[PaneManagerContextEditor.SaveLine(1263941)] = PaneManagerContextEditor.SaveLine(1263945);
            int index = PaneManagerContextEditor.SaveLine(1263949);
            for (; index < lastPropStore; index += PaneManagerContextEditor.SaveLine(1263965))
            {
                expTable[index] = expTable[index - PaneManagerContextEditor.SaveLine(1263953)] * PaneManagerContextEditor.SaveLine(1263957);
                if ((expTable[index] < lastPropStore ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263961))
                {
                    expTable[index] = expTable[index] ^ childVariable;
                }

                logTable[expTable[index]] = index;
            }

            int[] generator = new int[activeMessage + PaneManagerContextEditor.SaveLine(1263969)];
            generator[PaneManagerContextEditor.SaveLine(1263973)] = PaneManagerContextEditor.SaveLine(1263977);
            index = PaneManagerContextEditor.SaveLine(1263981);
            for (; (index > activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1263993); index += PaneManagerContextEditor.SaveLine(1263989))
            {
                generator[index] = PaneManagerContextEditor.SaveLine(1263985);
            }

            index = PaneManagerContextEditor.SaveLine(1263997);
            int inner;
            for (; (index > activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1264037); index += PaneManagerContextEditor.SaveLine(1264033))
            {
                generator[index] = generator[index - PaneManagerContextEditor.SaveLine(1264001)];
                inner = index - PaneManagerContextEditor.SaveLine(1264005);
                for (; (inner < PaneManagerContextEditor.SaveLine(1264017) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1264021); inner -= PaneManagerContextEditor.SaveLine(1264013))
                {
                    generator[inner] = generator[inner - PaneManagerContextEditor.SaveLine(1264009)] ^ OrderPartition(generator[inner], expTable[index], logTable, expTable, lastPropStore);
                }

                generator[PaneManagerContextEditor.SaveLine(1264025)] = OrderPartition(generator[PaneManagerContextEditor.SaveLine(1264029)], expTable[index], logTable, expTable, lastPropStore);
            }

            short[] result = new short[activeMessage + PaneManagerContextEditor.SaveLine(1264041)];
            index = PaneManagerContextEditor.SaveLine(1264045);
            for (; index < managerInitialized; index += PaneManagerContextEditor.SaveLine(1264069))
            {
                int feedback = result[PaneManagerContextEditor.SaveLine(1264049)] ^ lineAvailable[index];
                inner = PaneManagerContextEditor.SaveLine(1264053);
                for (; inner < activeMessage; inner += PaneManagerContextEditor.SaveLine(1264065))
                {
                    result[inner] = (short)(result[inner + PaneManagerContextEditor.SaveLine(1264057)] ^ OrderPartition(feedback, generator[activeMessage - inner - PaneManagerContextEditor.SaveLine(1264061)], logTable, expTable, lastPropStore));
                }
            }

            return result;
        }
    }
}
