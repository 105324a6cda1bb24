/*
 * Holds version strings as constants; queryList uses the four-part form and the other two use the
 * three-part form.
 */
using MivaFen;
using MivaFen.Graphics;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class AssistantLoader
    {
        private const string shortVersion = "14.0.2";
        internal const string queryList = "14.0.2.0";
        internal const string lastReason = "14.0.2";
    }
}
