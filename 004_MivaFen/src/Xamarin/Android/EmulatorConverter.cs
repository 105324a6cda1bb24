/*
 * Provides one shared encoding instance, named with a stored string, whose previousTimer table
 * maps each byte to its own index.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents Japanese JIS Kanji Bytecode CMap encoding
    /// </summary>
    internal class EmulatorConverter : ActivityType
    {
        internal EmulatorConverter()
        {
            currentCategory = TextFileStack.ShowDomain(620641);

            for (int i = 0; i < previousTimer.Length; i++)
            {
                previousTimer[i] = (byte)i;
            }
        }

        /// <summary>
        /// Created once when the type is initialised, and PublishActivity always returns this same
        /// instance.
        /// </summary>
        private static EmulatorConverter nodeCache = new EmulatorConverter();

        internal static EmulatorConverter PublishActivity { get { return nodeCache; } }
    }
}
