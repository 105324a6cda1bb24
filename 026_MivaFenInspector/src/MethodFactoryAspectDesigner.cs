/*
 * Flags where MaxFindDistance, 0 << 0, is 0 and bits 1 << 0 to 1 << 8 follow. FirstPlace is 1 <<
 * 15, or 32768, even though it is declared before LastOffset's 256.
 */
using System;
using System.Xml.Serialization;


namespace MivaFen.Inspector
{
    [Flags]
    internal enum MethodFactoryAspectDesigner
    {
        MaxFindDistance = 0 << 0,
        DoubleInflationBaseline = 1 << 0,
        FirstLevel = 1 << 1,
        Position = 1 << 2,
        QueryHeader = 1 << 3,
        BaselineOffsetFactor = 1 << 4,
        MaxSearchLength = 1 << 5,
        PartnerLanguage = 1 << 6,
        Scaling = 1 << 7,
		FirstPlace = 1 << 15,
        LastOffset = 1 << 8,
    }
}
