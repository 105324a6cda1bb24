/*
 * Writes a content-stream operator whose operand comes from an attached ResourceEventArgs, with
 * the operator type for the base constructor taken from a lookup. SearchControl emits the operand
 * bytes first and then lets the base class write its part.
 */
using System;
using System.Windows.Forms;
using System.IO;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class BuilderInvoker : ClientToken
    {
        #region Private Fields

        private ResourceEventArgs lastReason;

        #endregion Private Fields

        #region Public Constructors

        public BuilderInvoker() : base((PdfContentStreamOperatorType)AssemblyTypePageScope.ToggleSolution(1390282))
        {
        }

        public BuilderInvoker(ResourceEventArgs reasonMap) : base((PdfContentStreamOperatorType)AssemblyTypePageScope.ToggleSolution(1390286))
        {
            this.lastReason = reasonMap;
        }

        #endregion Public Constructors

        #region Internal Methods

        internal override void SearchControl(Stream reasonMap)
        {
            // With no ResourceEventArgs attached nothing is written at all, not even the base
            // class output.
            if (lastReason != null)
            {
                // Bytes already held in NavigateAction take precedence; only when it is null are
                // they produced from ViewClient by StubFactory.FormatPackage.
                Byte[] byteArrayValue = (lastReason.NavigateAction != null)
                    ? lastReason.NavigateAction
                    : StubFactory.FormatPackage(lastReason.ViewClient);

                lastReason.IncreaseNode(reasonMap, byteArrayValue);
                // Runs after the operand is written, so those bytes precede the base output in the
                // stream.
                base.SearchControl(reasonMap);
            }
        }

        #endregion Internal Methods

        #region Public Properties

        /// <summary>
        /// Replacing the value changes what the next SearchControl call writes; setting null stops
        /// it from writing anything.
        /// </summary>
        public ResourceEventArgs ViewAction
        {
            get => lastReason;
            set
            {
                lastReason = value;
            }
        }

        #endregion Public Properties
    }
}
