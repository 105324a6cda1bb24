/*
 * Declares a custom attribute whose constructor accepts one string and stores nothing.
 */
using System;

namespace Mivoza.Graphics.Wpf.Gdi
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
