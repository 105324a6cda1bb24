/*
 * Declares three named values that take the default numbers zero, one and two.
 */
namespace MivaFen.Win
{
    #region Values

    enum OptionsTokenAddinService
    {
        uriHeader,
        keywordsCollection,
        versionToken,
    }

    #endregion
}
