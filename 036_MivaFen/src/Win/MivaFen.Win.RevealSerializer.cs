/*
 * Fills the last ecCount entries of an integer array from the data entries before them, using
 * RegistryType values built from coefficient arrays over a BitmapDesigner. Generators are cached
 * by degree in a list that grows on demand and is reused by later calls.
 */
using System;
using System.Collections.Generic;
using MivaFen;
namespace MivaFen.Win
{
    internal sealed class ClientSerializer
    {
        private BitmapDesigner field;
        private List<RegistryType> cachedGenerators;

        internal ClientSerializer( BitmapDesigner field )
        {
            this.field = field;

            // The degree 0 generator is the single coefficient 1. Each higher degree is derived
            // from the one below it.
            cachedGenerators = new List<RegistryType>();
            cachedGenerators.Add( new RegistryType( field, new int[] { 1 } ) );
        }

        /// <summary>
        /// Extends the cache one degree at a time up to the requested degree. Degree d is the
        /// degree d-1 entry combined with {1, field.UncheckConfig(d - 1)}. Example: asking for
        /// degree 3 with only degree 0 cached builds degrees 1, 2 and 3.
        /// </summary>
        private RegistryType ReplaceReference( int degree )
        {
            if ( degree >= cachedGenerators.Count )
            {
                RegistryType lastGenerator = cachedGenerators[ cachedGenerators.Count - 1 ];

                for ( int d = cachedGenerators.Count; d <= degree; d++ )
                {
                    RegistryType nextGenerator = lastGenerator.BuildSelection( new RegistryType( this.field, new int[] { 1, this.field.UncheckConfig( d - 1 ) } ) );
                    cachedGenerators.Add( nextGenerator );
                    lastGenerator = nextGenerator;
                }
            }

            return cachedGenerators[ degree ];
        }

        /// <summary>
        /// Overwrites toEncode in place, leaving the first Length - ecCount entries unchanged. Does
        /// nothing when ecCount is 0 or when no data entries remain.
        /// </summary>
        internal void CopyEmulator( int[] toEncode, int ecCount )
        {
            if ( ecCount == 0 )
            {
                return;
            }

            int dataCount = toEncode.Length - ecCount;
            if ( dataCount <= 0 )
            {
                return;
            }

            RegistryType generator = ReplaceReference( ecCount );

            int[] infoCoefficients = new int[ dataCount ];
            Array.Copy( toEncode, 0, infoCoefficients, 0, dataCount );
            RegistryType info = new RegistryType( this.field, infoCoefficients );

            // Element [1] of the result supplies the coefficients. If fewer than ecCount come
            // back, the gap is zero-filled first so the coefficients end right-aligned at the end
            // of the array. Example: ecCount 4 with 3 coefficients leaves one leading 0.
            int[] coefficients = info.QuoteRegistry( ecCount, 1 ).UncheckConfig( generator )[ 1 ].ReplaceReference();

            int zeroCount = ecCount - coefficients.Length;
            for ( int i = 0; i < zeroCount; i++ )
            {
                toEncode[ dataCount + i ] = 0;
            }

            Array.Copy( coefficients, 0, toEncode, dataCount + zeroCount, coefficients.Length );
        }
    }
}
