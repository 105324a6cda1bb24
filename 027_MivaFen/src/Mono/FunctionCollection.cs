// ReSharper disable once CheckNamespace
using SRH = MivaFen.Mono.ResourceQueue;
namespace MivaFen.Mono
{
    internal class FunctionCollection
    {
        #region scope names
        /// <summary>
        /// Only Definition is positive, current is zero, and the other four are distinct negatives
        /// from -1 to -4, so no two names share a value.
        /// </summary>
        internal const int Definition = 1;
        internal const int current = 0;
        internal const int end = -1;
        internal const int First = -2;
        internal const int parent = -3;
        internal const int Second = -4;
        #endregion
    }
}
