/*
 * A growable list of EmulatorToken objects that starts empty; all behaviour comes from List.
 */
using System.Collections.Generic;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Contains array list of ASN.1 objects.
    /// </summary>
    internal class MemoryInvoker : List<EmulatorToken>
    {
        internal MemoryInvoker()
        {
        }
    }
}
