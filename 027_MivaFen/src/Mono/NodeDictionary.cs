/*
 * Holds two ConnectionManager references fixed at construction, with no setters. HidePackage
 * returns the first and UncheckDevice the second, and both are the same objects that were passed
 * in.
 */
namespace MivaFen.Mono
{
    #region (class)NodeDictionary

    internal sealed class NodeDictionary
    {
        private ConnectionManager first;
        private ConnectionManager second;

        #region (.ctor)NodeDictionary(first, second)

        internal NodeDictionary(ConnectionManager first, ConnectionManager second)
        {
            this.first = first;
            this.second = second;
        }

        #endregion

        #region (func)HidePackage()

        internal ConnectionManager HidePackage()
        {
            return this.first;
        }

        #endregion

        #region (func)UncheckDevice()

        internal ConnectionManager UncheckDevice()
        {
            return this.second;
        }

        #endregion
    }

    #endregion
}
