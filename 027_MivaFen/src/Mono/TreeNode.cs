/*
 * Declares an internal enum of five members valued zero through four by declaration order.
 */
namespace MivaFen.Mono
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.FileStructure;
    using MivaFen.Core.Security;
    internal enum TreeNode
    {
        categoryList,
        parentValues,
        nodeCache,
        variableID,
        syncObjectEnabled
    }
}
