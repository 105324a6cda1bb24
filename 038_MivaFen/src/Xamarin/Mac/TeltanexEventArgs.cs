/*
 * Extends the base encoding by keeping multi-character replacements in its own map while
 * single-character entries go to the base class; replacement lookups check that map first and fall
 * back to the base result.
 */
using System.Collections.Generic;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Class represents custom encoding.
    /// </summary>
    internal class TeltanexEventArgs : MenuResolver
    {
        private Dictionary<int, char[]> pathPosition;

        /// <summary>
        /// Creates new instance of TeltanexEventArgs class.
        /// </summary>
        internal TeltanexEventArgs()
        {
            // initialize
            pathPosition = new Dictionary<int, char[]>();
            // set encoding key
            name = FileCollection.DetachQueue(621690);
        }
        internal override void NavigateConnection(int charNumber, string charValue)
        {
            if (charValue.Length == 1)
            {
                base.NavigateConnection(charNumber, charValue);
                return;
            }
            // Empty and multi-character values, such as "fi", are stored here as char arrays, and
            // a repeated code overwrites the earlier entry.
            pathPosition[charNumber] = charValue.ToCharArray();
        }

        internal override char[] AllocateResource(int charCode)
        {
            if (pathPosition.ContainsKey(charCode)) return pathPosition[charCode]; 
            return base.AllocateResource(charCode);
        }
    }
}
