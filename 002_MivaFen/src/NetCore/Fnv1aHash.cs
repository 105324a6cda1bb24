/*
 * Computes a 32-bit FNV-1a hash of a string's UTF-16 characters. Each character is XORed into the
 * hash and then multiplied by the prime, with overflow wrapping modulo 2^32.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using System.IO.Compression;

namespace MivaFen.NetCore;

internal sealed class Fnv1aHash
    {
    #region Static Methods
    internal static uint Compute(string? value)
        {
        const uint offset = 2166136261;
        const uint prime = 16777619;

        unchecked
            {
            if (value != null)
                {
                var hash = offset;
                for (var i = 0; i < value.Length; i++)
                    {
                    hash = (value[i] ^ hash) * prime;
                    }
                return hash;
                }
            }
        // Null returns 0, while an empty string returns the offset 2166136261.
        return default(uint);
        }
    #endregion
    }
