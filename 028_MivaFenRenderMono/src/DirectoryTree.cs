/*
 * Plain enumeration of 24 names with no explicit values, so they take 0 through 23 in declaration
 * order; inserting or reordering a member renumbers every member after it.
 */
namespace MivaFen.Render.Mono
{
    internal enum DirectoryTree
    {
        strideMax,
        widthHint,
        cInx,
        NcpP1,
        overChar,
        andChar,
        xNodeShift,
        strokeColor,
        fillColor,
        heightHint,
        stackData,
        sumReset,
        isComparable,
        builder,
        visionDevice,
        previewOffsetX,
        propertyShow,
        isStoreGeneratable,
        activeCategory,
        selectedContracts,
        activeNameIndex,
        propertyMaxLength,
        previueMinLength,
        propertyMinLength,
    }
}
