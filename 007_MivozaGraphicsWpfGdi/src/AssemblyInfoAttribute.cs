/*
 * Declares an internal attribute whose constructor takes a single string and does nothing with it.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    using System;

    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
