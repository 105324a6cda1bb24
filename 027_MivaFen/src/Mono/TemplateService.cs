/*
 * Declares an internal enum of five members with implicit values zero through four, in declaration
 * order.
 */
namespace MivaFen.Mono
{
    using System.IO.Compression;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.FileStructure;
    internal enum TemplateService
    {
        categoryList,
        parentValues,
        nodeCache,
        variableID,
        syncObjectEnabled
    }
}
