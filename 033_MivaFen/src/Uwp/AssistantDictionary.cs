using System;
using System.Collections.Generic;
using System.Collections;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents a table of three-value entries read from the stream.
    /// </summary>
    internal sealed class AssistantDictionary : RegistryScope
    {
        /// <summary>
        /// Kept in step with the number of entries actually stored only if entry keys are unique;
        /// duplicate first values overwrite earlier entries in the map.
        /// </summary>
        private int childLock; // Number of entries.

        static AssistantDictionary()
        {
            // Assigned once per type by the static constructor; the value is used as given and not
            // interpreted here.
            optionsInstance = 1667523942;
        }

        private readonly Dictionary<object, object> parentLine = new Dictionary<object, object>(); // Entries keyed by their first value.

        /// <summary>
        /// Initializes instance of the AssistantDictionary class with the specified source and length.
        /// </summary>
        /// <param name="parentLine">Source connection.</param>
        /// <param name="childLock">Length.</param>
        internal AssistantDictionary(Connection parentLine, int childLock) : base(parentLine, childLock)
        {
            FreeTemplate(); // Read entry data.
        }

        #region Properties

        /// <summary>
        /// Gets the number of entries.
        /// </summary>
        internal int DisableActivator
        {
            get { return childLock; }

            private set { childLock = value; }
        }

        #endregion

        /// <summary>
        /// Returns the first value of the entry whose third value matches the specified value.
        /// </summary>
        /// <param name="parentLine">Value to look for.</param>
        /// <returns>First value of the matching entry, or the specified value when none matches.</returns>
        internal int InsertBitmap(int parentLine)
        {
            // Linear scan over all entries, so a reverse lookup costs time proportional to the
            // entry count.
            IEnumerator keys = this.parentLine.Keys.GetEnumerator(); // Get enumerator.
            while (keys.MoveNext()) // Loop through the entries collection.
            {
                int[] temp = (int[])this.parentLine[keys.Current]; // Get entry.
                // When several entries share the same third value, the one returned depends on
                // dictionary enumeration order.
                if (parentLine == JoinImage(temp)) // Compare third value.
                {
                    return InsertBitmap(temp); // Return first value of the entry.
                }
            }

            // No match falls back to the input itself rather than signalling failure, so callers
            // cannot tell a miss from an identity mapping.
            return parentLine;
        }

        /// <summary>
        /// Returns the second value of the entry with the specified key.
        /// </summary>
        /// <param name="parentLine">Entry key.</param>
        /// <returns>Second value.</returns>
        internal int AddEmulator(int parentLine)
        {
            // A key with no entry makes the dictionary indexer throw KeyNotFoundException instead
            // of returning a default.
            return AddEmulator((int[])this.parentLine[parentLine]); // Return second value.
        }

        /// <summary>
        /// Returns the third value of the entry with the specified key.
        /// </summary>
        /// <param name="parentLine">Entry key.</param>
        /// <returns>Third value.</returns>
        internal int JoinImage(int parentLine)
        {
            return JoinImage((int[])this.parentLine[parentLine]); // Return third value.
        }

        /// <summary>
        /// Reads the entries.
        /// </summary>
        private void FreeTemplate()
        {
            byte[] seed = new byte[8]; // Buffer for entry data.

            // Reading always starts from this record's own start position, independent of where
            // the stream was left.
            valuesMap.RemoveBuilder(generatorCollection); // Go to First bytes position.

            valuesMap.DeleteWindow(seed, 0, 2); // Read entries count.

            // Masking to 16 bits keeps the count in 0..65535 even if the helper returns a
            // sign-extended value; a count of zero leaves the map empty.
            DisableActivator = IconCollection.BuildStore(seed, 0) & 0xFFFF; // Get entries count.

            // Entries begin right after the 2-byte count, e.g. a record at position 100 has its
            // first entry at 102.
            int no = generatorCollection + 2;

            valuesMap.RemoveBuilder(no); // Move to the entries array.

            for (int i = 0; i < DisableActivator; i++) // Loop through the entries array.
            {
                // Each entry is 6 bytes: three 2-byte values at offsets 0, 2 and 4, so the buffer
                // of 8 always has room.
                valuesMap.DeleteWindow(seed, 0, 6); // Read entry.

                // A fresh array per entry is required because the map stores the array reference;
                // reusing one would make every entry alias the last.
                int[] value = new int[3]; // Create entry.

                value[0] = InsertBitmap(seed); // Get first value.
                value[1] = AddEmulator(seed); // Get second value.
                value[2] = JoinImage(seed); // Get third value.

                // Later entries with the same first value replace earlier ones.
                parentLine[value[0]] = value; // Add entry to the entries collection.
            }
        }

        #region Static methods

        /// <summary>
        /// Returns the first value of the specified raw entry.
        /// </summary>
        /// <param name="parentLine">Entry.</param>
        /// <returns>First value.</returns>
        private static int InsertBitmap(byte[] parentLine)
        {
            return IconCollection.BuildStore(parentLine, 0);
        }

        /// <summary>
        /// Returns the second value of the specified raw entry.
        /// </summary>
        /// <param name="parentLine">Entry.</param>
        /// <returns>Second value.</returns>
        private static int AddEmulator(byte[] parentLine)
        {
            return IconCollection.BuildStore(parentLine, 2);
        }

        /// <summary>
        /// Returns the third value of the specified raw entry.
        /// </summary>
        /// <param name="parentLine">Entry.</param>
        /// <returns>Third value.</returns>
        private static int JoinImage(byte[] parentLine)
        {
            return IconCollection.BuildStore(parentLine, 4);
        }

        /// <summary>
        /// Gets the first value.
        /// </summary>
        /// <param name="parentLine">Entry.</param>
        /// <returns>First value.</returns>
        private static int InsertBitmap(int[] parentLine)
        {
            return parentLine[0];
        }

        /// <summary>
        /// Gets the second value.
        /// </summary>
        /// <param name="parentLine">Entry.</param>
        /// <returns>Second value.</returns>
        private static int AddEmulator(int[] parentLine)
        {
            return parentLine[1];
        }

        /// <summary>
        /// Gets the third value.
        /// </summary>
        /// <param name="parentLine">Entry.</param>
        /// <returns>Third value.</returns>
        private static int JoinImage(int[] parentLine)
        {
            return parentLine[2];
        }

        #endregion
    }
}
