/*
 * A link node pairing one ConnectionDictionary (CloseConfig) with the next IconProvider
 * (OrderPane). Both start null and are plain read/write properties without checks.
 */
namespace MivaFen.Uwp
{
    internal class IconProvider
    {
        #region fields

        private IconProvider keywordsSet;

        private ConnectionDictionary handlerInstance;

        #endregion fields

        #region Constructors

        internal IconProvider()
        {
            keywordsSet = null;
            handlerInstance = null;
        }

        #endregion Constructors

        #region Properties

        internal IconProvider OrderPane { get { return keywordsSet; } set { keywordsSet = value; } }

        internal ConnectionDictionary CloseConfig { get { return handlerInstance; } set { handlerInstance = value; } }

        #endregion Properties
    }
}
