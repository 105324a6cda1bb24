using System.Linq;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Blend state.
    /// </summary>
    class TextFileDictionary
    {

        /// <summary>
        /// Not set by either constructor, so it stays null unless assigned elsewhere.
        /// </summary>
        internal string userDataCount;

        internal SelectionSerializer previousUserData;

        /// <summary>
        /// The blend mode.
        /// </summary>
        internal MivaFen.Graphics.PdfBlendMode propStoreID;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal TextFileDictionary()
        {
            // A new state starts in Normal mode; the copy constructor takes the mode from its
            // source.
            propStoreID = Graphics.PdfBlendMode.Normal;
        }

        /// <summary>
        /// Initializes a new instance from another.
        /// </summary>
        /// <param name="userDataCount">The instance to copy.</param>
        internal TextFileDictionary(TextFileDictionary userDataCount)
        {
            // This is built with the SelectionSerializer constructor from the source's value, not
            // by assigning the source's reference.
            previousUserData = new SelectionSerializer(userDataCount.previousUserData);
            // The blend mode is an enum, so the new state holds its own value and later changes to
            // the source do not reach it.
            propStoreID = userDataCount.propStoreID;
        }

    }

}
