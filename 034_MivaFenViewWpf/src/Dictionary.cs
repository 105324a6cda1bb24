/*
 * Declares two internal enums of sequential integer constants: ActivatorSet's four members share
 * names and values 0 to 3 with the first four members of ReferenceTable, which continues up to
 * fontCount = 13.
 */
namespace MivaFen.View.Wpf
{
    internal enum ActivatorSet
    {
        firstFont = 0,
        categoryMap = 1,
        fontInstance = 2,
        childNode = 3,
    }

    internal enum ReferenceTable
    {
        firstFont = 0,
        categoryMap = 1,
        fontInstance = 2,
        childNode = 3,
        rootFilter = 4,
        activeFont = 5,
        namesDisposed = 6,
        outputDisposed = 7,
        cancelToken = 8,
        pathInstance = 9,
        nextId = 10,
        childValues = 11,
        variableID = 12,
		fontCount = 13,
    }
}
