/*
 * Holds integer constants whose values are single bits or a mask of bits 0–4, for combining and
 * testing as flags.
 */
using System;
using System.Security;
using System.Security.Cryptography;


namespace MivaFen.Xamarin.iOS
{
    // Flags
    internal class DatabaseTable
    {
        #region Constructors

        // Constructors
        public DatabaseTable()
        {
        }

        #endregion //Constructors

        #region Members
        // Fields
        internal const int nodeInitialized = 31;
        /// <summary>
        /// 32 is bit 5, just above the bits that 31 covers.
        /// </summary>
        internal const int nextData = 32;
        internal const int childId = 64;
        internal const int sessionLength = 128;
        internal const int containerSet = 256;
        /// <summary>
        /// Has the same value as nextData, so a bitwise test for one also matches the other.
        /// </summary>
        internal const int syncObjectSet = 32;
        #endregion //Members
    }
}
