/*
 * Immutable pairing of a uint tag with a MethodConverter value; both are set by the constructor
 * and read back through OrderPane and CloseConfig.
 */
namespace MivaFen.Uwp
{
    internal class EditorFactory
    {
        private uint tag;
        private MethodConverter value;

        internal EditorFactory(uint tag, MethodConverter value)
        {
            this.tag = tag;
            this.value = value;
        }

        #region Properties

        internal uint OrderPane { get => tag; }

        internal MethodConverter CloseConfig { get => value; }

        #endregion
    } // class EditorFactory
} // namespace MivaFen.Uwp
