/*
 * Extends ControlInfo with a dictionary from PdfVisualAnnotation to int. The dictionary is stored
 * as the very instance passed in, and DisconnectGroup returns that same instance, so the caller
 * and this node both see any change to it.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class DockingPaneLayout : ControlInfo
    {
        #region Fields

        protected Dictionary<PdfVisualAnnotation, int> previousFont;

        #endregion Fields

        #region Constructors

        internal DockingPaneLayout(TreeNodeOptions options, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int index) : base(options, page, index) => this.previousFont = annotations;

        #endregion Constructors

        #region Properties

        internal Dictionary<PdfVisualAnnotation, int> DisconnectGroup => previousFont;

        #endregion Properties
    }
}
