/*
 * Handles messages from its base class in two ways: SplitBookmark ends the operation by throwing
 * J2kException with the text from ReplaceConnection, while Join passes that text to queryHeader
 * and returns.
 */
using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    class QueueInvokerAspectDesigner : SolutionSerializerAspectDesigner
    {
        #region Public Constructors

        public QueueInvokerAspectDesigner()
        {
        }

        #endregion Public Constructors

        #region Private Static Fields

        /// <summary>
        /// One queryHeader, built once from a fixed string, is shared by every instance.
        /// </summary>
        private static readonly AddinAspectDesigner queryHeader = new AddinAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(793753));

        #endregion Private Static Fields

        #region Public Methods

        public override void SplitBookmark()
        {
            string frameStackTrace = ReplaceConnection();
            throw new J2kException(string.Format(System.Globalization.CultureInfo.CurrentCulture, ImageOptionsAspectDesigner.BuildDomain(793688), frameStackTrace));
        }

        public override void Join()
        {
            string frameStackTrace = ReplaceConnection();
            // The message goes to queryHeader together with a new object array of fixed length,
            // and control returns to the caller instead of throwing.
            queryHeader.activeAddress(frameStackTrace, new object[PaneScopeAspectDesigner.HideSolution(2972809)]);
        }

        #endregion Public Methods
    }
}
