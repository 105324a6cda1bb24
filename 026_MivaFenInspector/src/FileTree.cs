/*
 * Six named values numbered one to six; default(FileTree), which is zero, has no name.
 */
namespace MivaFen.Inspector
{
    enum FileTree
    {
        reasonMap = 1,
        childGenerator = 2,
        propStoreAvailable = 3,
        previousId = 4,
        outputMap = 5,
        optionsMap = 6
    }
}
