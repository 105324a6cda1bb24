/*
 * Builds one preset ConditionAttribute: OpenMenu sets TestAssembly from EditorTable.CloneMenu,
 * turns RegisterQueue on, adds one all-zero ConditionSet, turns each row of a fixed table into an
 * EmulatorCollection, and appends four fixed values to OpenAddin.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    class ConditionAttribute
    {
        internal string TestAssembly { get; set; }
        internal bool RegisterQueue { get; set; }
        internal List<ConditionSet> ProcessBuilder { get; }
        internal List<EmulatorCollection> JoinReference { get; }
        internal List<ushort> OpenAddin { get; }
        static ConditionAttribute OpenMenu()
        {
            ConditionAttribute option = new ConditionAttribute();
            option.TestAssembly = EditorTable.CloneMenu(0x5BA);
            option.RegisterQueue = true;
            option.ProcessBuilder.Add(new ConditionSet(0, 0, 0));
            // Each row holds three values, and the middle one is packed, so it is split apart
            // below rather than passed on as is.
            ushort[,] replace = new ushort[22, 3]
            {
                { 0x2014, 0, 0x256 },
                { 0x2026, 0, 0x257 },
                { 0x2225, 0, 0x1E1C },
                { 0x3001, 0x06, 0x00 },
                { 0x3008, 0x1D, 0x248 },
                { 0x3010, 0x05, 0x252 },
                { 0x3013, 0x00, 0x1E1A },
                { 0x3014, 0x05, 0x246 },
                { 0x3016, 0x05, 0x250 },
                { 0xFF01, 0x00, 0x242 },
                { 0xFF08, 0x05, 0x244 },
                { 0xFF0C, 0x00, 0x23D },
                { 0xFF0E, 0x00, 0x1E1B },
                { 0xFF1A, 0x05, 0x240 },
                { 0xFF1D, 0x00, 0x1E1C },
                { 0xFF1F, 0x00, 0x243 },
                { 0xFF3B, 0x00, 0x1E1D },
                { 0xFF3D, 0x00, 0x1E1E },
                { 0xFF3F, 0x00, 0x258 },
                { 0xFF5B, 0x00, 0x254 },
                { 0xFF5D, 0x06, 0x02 },
                { 0xFFE3, 0x00, 0x1E1F }
            };
            int length = replace.GetLength(0);
            for (int j = 0; j < length; j++)
            {
                // The middle column's bits from 2 upward become the second argument and its low
                // two bits become the Toolbox value, so 0x1D (29) gives 7 and 1, and 0x06 gives 1
                // and 2.
                option.JoinReference.Add(new EmulatorCollection(replace[j, 0], (ushort)((replace[j, 1] >> 0x02) & 0xFFFF), (Toolbox)(replace[j, 1] & 0x03), replace[j, 2]));
            }
            ushort[] coreConfig = new ushort[4]
            {
                0x23F, 0x23E, 0x255, 0x1E18
            };
            option.OpenAddin.AddRange(coreConfig);
            return option;
        }
    }
}
