/*
 * Declares part of the internal partial SelectionToken class, with an empty public constructor.
 */
namespace MivaFen.Win
{
    #region SelectionToken

    internal partial class SelectionToken
    {
        #region Constructors and Destructor

        public SelectionToken()
        {
        }

        #endregion
    }

    #endregion
}
