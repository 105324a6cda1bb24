/*
 * Two internal enums with the same two members, valued zero and one.
 */
namespace MivaFen.Mono
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    internal enum ActivatorSite
    {
        categoryList,
        parentValues
    }
    internal enum BuilderList
    {
        categoryList,
        parentValues
    }
}
