/*
 * Computes a 32-bit hash of a string. Each character is XORed into the running value, which is
 * then multiplied. The seed, start index, step and multiplier all come from
 * PaneScopeAspectDesigner.HideSolution.
 */
using System;
using System.Security.Cryptography;

namespace MivaFen.Inspector
{
    internal sealed class FunctionHelper
    {
        internal static UInt32 ChangeFileAndBuildDomain(String value)
        {
            UInt32 hash = default(UInt32);

            // A null string returns 0, and an empty string returns the seed unchanged.
            if (value != null)
            {
                hash = (UInt32)PaneScopeAspectDesigner.HideSolution(2675483);

                for (Int32 index = PaneScopeAspectDesigner.HideSolution(2675487);
                    index < value.Length;
                    index += PaneScopeAspectDesigner.HideSolution(2675495))
                {
                    hash = (UInt32)(((UInt32)value[index] ^ hash) * (UInt32)PaneScopeAspectDesigner.HideSolution(2675491));
                }
            }
            return hash;
        }
    }
}
