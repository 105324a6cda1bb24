/*
 * Gives WindowOptions a public parameterless constructor that does no setup of its own.
 */
using System.Drawing.Text;

namespace MivaFen.Win
{
    internal partial class WindowOptions
    {
        /// <summary>
        /// Empty body, so only field initializers from the class's partial declarations run.
        /// </summary>
        public WindowOptions()
        {
        }
    }
}
