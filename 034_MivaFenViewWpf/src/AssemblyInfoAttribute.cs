/*
 * An attribute taking one string argument that it neither stores nor uses.
 */
using System;

namespace MivaFen.View.Wpf
{
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {            
        }
    }
}
