/*
 * Names the lookup type numbers 1 to 8 that PartitionTable switches on and names in ToString; 7
 * marks the extension wrapper that PartitionTable unwraps.
 */
using System;
namespace MivaFen.Uwp
{
    internal class StoreList
    {
        internal const ushort Single = 0x1,
                              Multiple = 0x2,
                              Alternate = 0x3,
                              Ligature = 0x4,
                              Context = 0x5,
                              ChainingContext = 0x6,
                              ExtensionSubstitution = 0x7,
                              ReverseChainingContextSingle = 0x8;
    }
}
