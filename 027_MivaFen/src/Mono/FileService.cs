/*
 * Declares two internal enums, each with three members valued zero to two in declaration order.
 */
namespace MivaFen.Mono
{
    using System.Drawing.Imaging;
    using MivaFen.Core.Encodings;
    using MivaFen.Core;
    using MivaFen.Core.FileStructure;
    internal enum DomainSite
    {
        categoryList,
        parentValues,
        nodeCache
    }
    internal enum FileService
    {
        categoryList,
        parentValues,
        nodeCache
    }
}
