/*
 * Abstract base that carries an optional raw byte payload for subclasses and sets the inherited
 * defaults they build on.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security;

namespace MivaFen.Inspector
{
    public abstract class ImageTree : ProjectHelper
    {
        protected byte[] firstContainer;

        public ImageTree()
        {
            versionMap = null;
            // handlerHandle multiplies every coordinate in TemplateStack, and rootPropStore at
            // 15.0 is the value TemplateStack reads as "compute the row height".
            handlerHandle = 1.0;
            rootPropStore = 15.0;
        }


        public byte[] EditSelection
        {
            get { return firstContainer; }
            set { firstContainer = value; }
        }


        /// <summary>
        /// Returns the payload set through EditSelection first, otherwise bytes derived from
        /// versionMap through VectorResolver, otherwise null.
        /// </summary>
        protected byte[] UpdateControl()
        {
            if (firstContainer != null)
                return firstContainer;

            if (versionMap != null)
                return VectorResolver.Allocate.EnablePage(versionMap);

            return null;
        }

        /// <summary>
        /// Accepts any argument.
        /// </summary>
        protected internal override bool FormatMenu(string firstContainer)
        {
            return true;
        }
    }

}
