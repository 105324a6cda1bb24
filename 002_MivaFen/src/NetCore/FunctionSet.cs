/*
 * Two plain containers: FunctionSet pairs a type number with a list of DomainFactory entries. Each
 * entry holds counts, flags, bits per sample and a sample map.
 */
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    internal class FunctionSet
    {
        internal ushort FunctionType;
        /// <summary>
        /// Both collections are created with their owner.
        /// </summary>
        internal List<DomainFactory> Functions = new List<DomainFactory>();
    }

    internal class DomainFactory
    {
        internal ushort SampleCount;
        internal ushort OutputCount;
        internal bool UseAES;
        internal bool OwnerAuthenticated;
        internal bool UserAuthenticated;
        internal bool PermitAll;
        internal byte BitsPerSample;
        internal Dictionary<uint, short> SampleValues = new Dictionary<uint, short>();
    }
}
