using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Class represent WinANSI encoding.
    /// </summary>
    internal class MenuResolver : VectorStream 
    {
        /// <summary>
        /// Creates new instance of MenuResolver class.
        /// </summary>
        internal MenuResolver()
        {
            queryList = FileCollection.DetachQueue(621176);
            // set character value for each position
            for (int index = 0; index < uriToken.Length; index++)
            {
                uriToken[index] = (byte)index;
            }
            // The name is set after the table is filled, and subclasses may overwrite it in their
            // own constructors.
            this.name = FileCollection.DetachQueue(70421);
        }

        private static MenuResolver parentManager = new MenuResolver();

        /// <summary>
        /// Gets WinANSI encoding.
        /// </summary>
        internal static MenuResolver CheckDatabase
        {
            get { return parentManager; }
        }
    }
}
