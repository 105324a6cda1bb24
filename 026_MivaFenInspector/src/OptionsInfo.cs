/*
 * An ImageAttribute built on a QueueOptions list. The public constructor keeps an AddinSerializer,
 * sets the inherited timer, currentNode and addressSet fields, and appends two SolutionEventArgs
 * entries to a new QueueOptions. The internal constructor wraps an existing QueueOptions and sets
 * the same fields, but appends nothing. SearchConnection ignores its array and returns an
 * OptionsResolver over this instance.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class OptionsInfo : ImageAttribute
    {
        private AddinSerializer outputLength;

        #region Constructors

        public OptionsInfo(AddinSerializer firstContainer)
            : base(new QueueOptions())
        {
            this.outputLength = firstContainer;
            this.timer = (ImageService)PaneScopeAspectDesigner.HideSolution(1343345);
            this.currentNode = ImageOptionsAspectDesigner.BuildDomain(56493);
            this.addressSet = ImageOptionsAspectDesigner.BuildDomain(56500);
            this.RemoveToolbar.DisposeOutline(SolutionEventArgs.cancelInstance);
            this.RemoveToolbar.DisposeOutline(SolutionEventArgs.lastLine);
        }
        #endregion

        /// <summary>
        /// No AddinSerializer is stored on this path, so DisposeOutline returns null for instances
        /// built here.
        /// </summary>
        internal OptionsInfo(QueueOptions firstContainer)
            : base(firstContainer)
        {
            this.timer = (ImageService)PaneScopeAspectDesigner.HideSolution(1343349);
            this.currentNode = ImageOptionsAspectDesigner.BuildDomain(56493);
            this.addressSet = ImageOptionsAspectDesigner.BuildDomain(56500);
        }

        internal QueueOptions RemoveToolbar
        {
            get
            {
                // Returns null if the base's QuoteView holds something other than a QueueOptions.
                return this.QuoteView as QueueOptions;
            }
        }

        public AddinSerializer DisposeOutline
        {
            get { return this.outputLength; }
        }

        internal override PluginResolver SearchConnection(double[] firstContainer)
        {
            return new OptionsResolver(this);
        }
    }
}
