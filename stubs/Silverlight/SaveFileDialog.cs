// Stand-in for Silverlight's SaveFileDialog (System.Windows.Controls). There is no dialog window: what the user
// answers comes from UserChoice, set by whoever drives the program (a test), and the file the user picks is the
// stream it gives.
using System;
using System.IO;

namespace System.Windows.Controls
{
    public sealed class SaveFileDialog
    {
        private Stream chosen;

        /// <summary>
        /// The user's answer to a shown dialog: the stream of the file picked, or null for Cancel (also when unset).
        /// </summary>
        public static Func<SaveFileDialog, Stream> UserChoice { get; set; }

        public string Filter { get; set; }

        public string DefaultExt { get; set; }

        public string DefaultFileName { get; set; }

        public bool? ShowDialog()
        {
            this.chosen = UserChoice != null ? UserChoice(this) : null;
            return this.chosen != null;
        }

        public Stream OpenFile()
        {
            if (this.chosen == null)
            {
                throw new InvalidOperationException("No file was chosen in the dialog.");
            }
            return this.chosen;
        }
    }
}
