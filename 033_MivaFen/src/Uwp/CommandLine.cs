/*
 * Declares a two-method contract, with each method returning a bool, and a numbered enum.
 */
namespace MivaFen.Uwp
{
    internal interface SolutionLoader
    {
        bool GenerateServer(DiskTree keywordsToken);
        bool ExitAssembly(DialogSite keywordsToken);
    }

    internal enum TemplateSerializer
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
        wrapperAvailable = 5,
        childGenerator = 6,
        /// <summary>
        /// Numbering jumps here: 7 through 15 have no named member, so casting those integers gives
        /// unnamed values.
        /// </summary>
        filterCollection = 16,
        optionsList = 17,
        rootCategory = 18,
        messageEnabled = 19,
        dataLength = 20,
        firstLine = 21,
    }
}
