/*
 * Maps a string to its counterpart by position: the index of its exact match in the first static
 * array selects the entry in the second.
 */
using System;
using MivaFen.Core;
using MivaFen.DigitalSignatures.Asn1;
namespace MivaFen.Win
{
    internal partial class EmulatorSettings
    {
        private static string[] previousMessage;

        private static string[] wrapperInitialized;

        /// <summary>
        /// Replaces reference.
        /// </summary>
        internal static string ReplaceReference(string previousMessage)
        {
            // A string not found, or an index past the second array's end, gives an empty string.
            var foundIndex = Array.IndexOf(EmulatorSettings.previousMessage, previousMessage);
            if (foundIndex >= 0)
            {
                if (foundIndex < wrapperInitialized.Length)
                {
                    return wrapperInitialized[foundIndex];
                }
            }
            return "";
        }
    }
}
