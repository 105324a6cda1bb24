/*
 * Plain integer constants rather than an enum, so duplicates and negatives need no cast; Empty and
 * MaxFindDistance are both 15.
 */
namespace MivaFen.Inspector
{
    internal static class DeploymentAttribute
    {
        internal const int Empty = 15;
        internal const int MaxFindDistance = 15;
        internal const int DoubleInflationBaseline = 0;
        internal const int FirstLevel = 1;
        internal const int Position = 2;
        internal const int QueryHeader = -2;
        internal const int BaselineOffsetFactor = -3;
        internal const int MaxSearchLength = -5;
        /// <summary>
        /// 0x4000 is 16384, and Scaling's 0x0400 is 1024.
        /// </summary>
        internal const int PartnerLanguage = 0x4000;
        internal const int Scaling = 0x0400;
    }
}
