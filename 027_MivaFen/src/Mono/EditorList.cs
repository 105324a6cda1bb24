/*
 * Base whose virtual PublishDisk returns null for any input unless a subclass overrides it.
 */
using MivaFen.Core;
namespace MivaFen.Mono {
    internal class EditorList {
        #region Constructors

        public EditorList() {
        }

        #endregion

        #region Methods

        internal virtual byte[] PublishDisk(byte[] data) {
            return null;
        }

        #endregion
    }
}
