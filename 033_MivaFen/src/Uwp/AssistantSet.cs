/*
 * A plain mutable holder of three values: an int (CloseConfig), a FileService (DisconnectBitmap)
 * and a bool (CleanAspect). Each is exposed by a property that reads and writes its own private
 * field without checks.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class AssistantSet
    {
        #region fields

        private int keywordsSet;

        private FileService handlerInstance;

        private bool wrapperCollection;
        #endregion fields

        #region Constructors

        /// <summary>
        /// Leaves every field at its default of zero, null and false.
        /// </summary>
        public AssistantSet()
        {
        }

        #endregion Constructors

        #region Properties

        internal int CloseConfig { get { return keywordsSet; } set { keywordsSet = value; } }

        internal FileService DisconnectBitmap { get { return handlerInstance; } set { handlerInstance = value; } }

        internal bool CleanAspect { get { return wrapperCollection; } set { wrapperCollection = value; } }

        #endregion Properties
    }
}
