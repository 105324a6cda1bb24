/*
 * Plain data holder with an int, a ComponentTree reference and three byte fields, and no behavior.
 */
namespace MivaFen.Uwp
{
    internal class AspectProvider
    {
        internal int keywordsSet;
        internal ComponentTree handlerInstance;
        internal byte wrapperCollection;
        internal byte pathInitialized;
        internal byte sessionLength;

        public AspectProvider()
        {
        }
    }
}
