/*
 * Defines an attribute with a single string constructor argument that it does not keep.
 */
using System;

namespace MivaFen.Inspector;

internal class AssemblyInfoAttribute : Attribute
{
    public AssemblyInfoAttribute(string str)
    { }
}
