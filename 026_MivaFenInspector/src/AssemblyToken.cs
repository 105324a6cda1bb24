/*
 * Collects text tokens in display order and joins their HidePartition strings into one result.
 * RemoveProcess places each token according to its direction, and AttachDrive reads the list back
 * in that order.
 */
namespace MivaFen.Inspector
{
    internal class AssemblyToken : NodeSet
    {
        internal AssemblyToken()
        {
        }

        /// <summary>
        /// The tokens are joined in list order, so the string follows the order RemoveProcess
        /// built. An empty list gives an empty string.
        /// </summary>
        public override string AttachDrive
        {
            get
            {
                var value = new System.Text.StringBuilder();

                for (var i = 0; i < lineAvailable.Count; i++)
                {
                    value.Append(lineAvailable[i].HidePartition);
                }

                return value.ToString();
            }
        }

        /// <summary>
        /// This holds only when the last token is a line break; an empty list gives false.
        /// </summary>
        internal override bool ToggleDatabase =>
            lineAvailable.Count > 0 && lineAvailable[lineAvailable.Count - 1].JoinEmulator ==
            PackageTree.managerInitialized;

        internal override NodeSet EditConfig()
        {
            return new AssemblyToken();
        }

        /// <summary>
        /// A token that is not left-to-right and starts a run (there is no previous token, or the
        /// previous one is left-to-right) is appended, and activeMessage records its index. Each
        /// later token in the same run is inserted at that index, which reverses the run. Example:
        /// A (left-to-right), then B and C (not left-to-right) give [A], then [A,B] with start 1,
        /// then [A,C,B].
        /// </summary>
        internal override void RemoveProcess(BuilderList lineAvailable)
        {
            // Left-to-right tokens are always appended at the end.
            if (lineAvailable.ReplaceTextFile == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
            {
                this.lineAvailable.Add(lineAvailable);
            }
            else if (managerInitialized == null || managerInitialized.ReplaceTextFile == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
            {
                this.lineAvailable.Add(lineAvailable);

                activeMessage = this.lineAvailable.Count - 1;
            }
            else
            {
                this.lineAvailable.Insert(activeMessage, lineAvailable);
            }

            managerInitialized = lineAvailable;
        }
    }
}
