/*
 * Declares six named values that are numbered zero through five in the order they are written.
 */
namespace MivaFen.Win
{
    #region Values
    enum NodeTypeAddinService
    {
        uriHeader,
        keywordsCollection,
        versionToken,
        dataHeader,
        currentCaption,
        namesInstance,
    }
    #endregion
}
