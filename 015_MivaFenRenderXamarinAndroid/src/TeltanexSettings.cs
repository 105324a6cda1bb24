/*
 * Holds a start offset, an end offset and an array of 64-bit offsets as plain settable properties,
 * with no validation or derived values; all three start at zero or null.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class TeltanexSettings
    {
        #region Private Fields

        private long m_startOffset = 0;
        private long m_endOffset = 0;
        private long[] m_locaEntriesArray = null;
        #endregion

        #region Constructors

        public TeltanexSettings() { }
        #endregion

        #region internal propertiasu
        internal long StartOffset { get => m_startOffset; set => m_startOffset = value; }
        internal long EndOffset { get => m_endOffset; set => m_endOffset = value; }

        internal long[] LocaEntriesArray { get => m_locaEntriesArray; set => m_locaEntriesArray = value; }
        #endregion
    }
}
