/*
 * Numbering continues after SolutionLayout.currentData (4), giving values 5, 7, 9, 10 and 12, with
 * 6, 8 and 11 left unused.
 */
namespace MivaFen.Uwp
{
    internal enum SolutionTree
    {
        versionID = (int)SolutionLayout.currentData + 1,
        lastData = SolutionTree.versionID + 2,
        colorInitialized = SolutionTree.lastData + 2,
        reasonHeader = SolutionTree.colorInitialized + 1,
        currentData = SolutionTree.reasonHeader + 2
    }
}
