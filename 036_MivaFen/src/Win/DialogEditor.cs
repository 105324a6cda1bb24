/*
 * Names the ushort values 1 to 9 and has no behavior; these are the same numbers that
 * DeviceContext and ConditionDictionary switch on, although those switches use plain literals.
 */
using System;

namespace MivaFen.Win
{
    internal class DialogEditor
    {
        internal const ushort Single = 1;
        internal const ushort Double = 2;
        internal const ushort Triple = 3;
        internal const ushort Quadruple = 4;
        internal const ushort Quintuple = 5;
        internal const ushort Sextuple = 6;
        internal const ushort Septuple = 7;
        internal const ushort Octuple = 8;
        internal const ushort Nonuple = 9;

        public DialogEditor()
        {
        }
    }
}
