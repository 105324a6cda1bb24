using Microsoft.Win32;
using System.CodeDom.Compiler;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Holds the version strings of the assembly.
    /// </summary>
    internal class ProjectDesigner
    {
        private const string ProductVersion = "15.0.0";

        /// <summary>
        /// Four-part form, as assembly version attributes take; the other two constants use three
        /// parts.
        /// </summary>
        internal const string dataPosition = "15.0.0.0";

        internal const string nextFilter = "15.0.0";
    }
}
