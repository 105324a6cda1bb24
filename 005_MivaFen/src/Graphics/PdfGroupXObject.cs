/*
 * Wraps a group dictionary and, when reading one, picks the wrapper class from its S entry. The
 * parameterless constructor builds a fresh dictionary typed as Group, while the other adopts an
 * existing one. FromCosGroup returns PdfTransparencyGroup when S is Transparency and the plain
 * wrapper otherwise.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfGroupXObject
    {
        #region fields

        protected PdfCosDictionary cosGroup;

        #endregion fields

        #region initialization
        internal PdfGroupXObject()
        {
            cosGroup = new PdfCosDictionaryContainer();
            cosGroup[PdfNames.Type] = PdfNames.Group;
        }

        internal PdfGroupXObject(PdfCosDictionary cosGroup) 
        {
            this.cosGroup = cosGroup;
        }
        #endregion

        #region properties

        internal PdfCosDictionary CosGroup
        {
            get { return cosGroup; }
        }

        #endregion properties

        #region methods

        internal static PdfGroupXObject FromCosGroup(PdfCosDictionary PdfCosGroup)
        {
            PdfGroupXObject groupLayer = null;

            // A missing S entry falls back to the given default, which is not Transparency, so it
            // gets the plain wrapper.
            string sType = PdfCosGroup.GetKeyValueAsString(PdfNames.S, "");

            if (sType == "Transparency")
            {
                groupLayer = new PdfTransparencyGroup(PdfCosGroup);
            }
            else
            {
                groupLayer = new PdfGroupXObject(PdfCosGroup);
            }

            return groupLayer;
        }

        #endregion methods
    }
}
