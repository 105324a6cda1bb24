/*
 * Groups three constant version strings in one class and declares an attribute whose constructor
 * accepts a string but keeps nothing from it.
 */
using System;

namespace MivaFen.Render.Win
{
    class DiskLoader
    {
        internal const string lastPath = "15.4.1.0";
        private const string shortVersion = "15.4.1";
        internal const string wrapperCount = "15.4.1";
    }

    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }

    }
}
