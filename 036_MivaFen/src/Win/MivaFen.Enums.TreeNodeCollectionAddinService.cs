/*
 * Declares five named values that are numbered zero through four in the order they are written.
 */
namespace MivaFen.Win
{
    #region Values

    enum TreeNodeCollectionAddinService
    {
        uriHeader,
        keywordsCollection,
        versionToken,
        dataHeader,
        currentCaption,
    }

    #endregion
}
