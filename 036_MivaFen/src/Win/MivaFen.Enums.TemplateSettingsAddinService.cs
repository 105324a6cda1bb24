/*
 * Declares named values that start at one, where explicit assignments break the running sequence.
 */
namespace MivaFen.Win
{
    #region Values

    enum TemplateSettingsAddinService
    {
        uriHeader = 1,
        keywordsCollection,
        versionToken,
        dataHeader,
        currentCaption,
        namesInstance,

        /// <summary>
        /// Set explicitly to 8, so 7 has no name, while namesInstance above takes 6.
        /// </summary>
        currentName = 8,

        /// <summary>
        /// These explicit values are not in ascending order, so variableEnabled is lower than
        /// parentOutput.
        /// </summary>
        parentOutput = 32946,
        variableEnabled = 32773,
    }

    #endregion
}
