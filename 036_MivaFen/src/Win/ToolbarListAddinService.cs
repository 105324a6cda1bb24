using System;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Object that writes its text out verbatim.
    /// </summary>
    class ToolbarListAddinService : PdfCosObject
    {
        private string text;

        /// <summary>
        /// Leaves text null, so ToString and writing must not be used until ExitEmulator is set.
        /// </summary>
        internal ToolbarListAddinService()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="text">The value of the string object.</param>
        internal ToolbarListAddinService(string text)
        {
            this.ExitEmulator = text;
        }

        internal string ExitEmulator
        {
            get
            {
                return this.text;
            }
            // Empty text is rejected along with null, and both throw ArgumentNullException.
            set
            {
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(VectorSiteAddinService.EditPlugin(112349));
                }
                this.text = value;
            }
        }

        /// <summary>
        /// Gets the string representation of the pdf string object.
        /// </summary>
        /// <returns>The string that represents the object.</returns>
        public override string ToString()
        {
            return this.text;
        }

        internal override void AllocateVector(TreeNodeManagerAddinService context, long objectNumber)
        {
            SolutionListAddinService.DisconnectForm(context.EditNetwork, this.ToString());
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            ToolbarListAddinService s = objectToMatch as ToolbarListAddinService;
            if (s == null)
            {
                return false;
            }

            return s.ExitEmulator == this.ExitEmulator;
        }
    }
}
