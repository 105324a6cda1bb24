/*
 * AddinLoader holds only integer constants and has no methods or state. Read two at a time, each
 * first value is below the second, for example 0x4E00 with 0x9FFF.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class AddinLoader
    {
        internal const int nodeInitialized = 0x4E00;
        internal const int nextData = 0x9FFF;
        internal const int childId = 0x3400;
        internal const int sessionLength = 0x4DBF;

        /// <summary>
        /// From here on, each value is above the one before it, from 0x20000 up to 0x323AF. The
        /// first four constants do not follow that order across their two pairs.
        /// </summary>
        internal const int containerSet = 0x20000;
        internal const int syncObjectSet = 0x2A6DF;
        internal const int userDataHeader = 0x2A700;
        internal const int valuesEnabled = 0x2B739;
        internal const int parentCancel = 0x2B740;
        internal const int parentAddress = 0x2B81D;
        internal const int filterAvailable = 0x2B820;
        internal const int parentSession = 0x2CEA1;
        internal const int valuesList = 0x2CEB0;
        internal const int childNames = 0x2EBE0;
        internal const int logID = 0x2EBF0;
        internal const int rootNames = 0x2EE5D;
        internal const int lineHandle = 0x30000;
        internal const int userDataInstance = 0x3134A;
        internal const int currentCancel = 0x31350;
        internal const int generatorID = 0x323AF;
    }
}
