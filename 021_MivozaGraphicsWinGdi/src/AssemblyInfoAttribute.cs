using System;
#if NETFX_CORE
#else
#endif
using System.Reflection.Emit;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Represents the assembly info attribute class.
    /// </summary>
    internal class AssemblyInfoAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the AssemblyInfoAttribute class.
        /// </summary>
        public AssemblyInfoAttribute(string version)
        {
        }
    }
}
