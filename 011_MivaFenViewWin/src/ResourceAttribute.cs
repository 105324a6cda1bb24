/*
 * Builds manifest resource names by joining a fixed namespace prefix with a file name.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class ResourceAttribute
    {
        internal const string activeManager = "MivaFen.View." +
              "MivaFen.Viewers2.WinForms.Resources.";

        internal const string dataPosition = activeManager +
              "loading.gif"; 
    }
}
