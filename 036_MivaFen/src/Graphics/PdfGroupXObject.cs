/*
 * Wraps the PDF dictionary of a group. The parameterless constructor creates a new dictionary with
 * Type set to Group, while RegisterClient wraps an existing dictionary, choosing
 * PdfTransparencyGroup when its S entry equals one fixed string.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfGroupXObject
    {
        protected PdfCosDictionary cosGroup;

        internal PdfGroupXObject()
        {
            cosGroup = new PdfCosDictionaryContainer();
            cosGroup[PdfNames.Type] = PdfNames.Group;
        }

        internal PdfGroupXObject(PdfCosDictionary cosGroup)
        {
            this.cosGroup = cosGroup;
        }

        /// <summary>
        /// Returns the wrapped dictionary itself, so changes made through it alter this group.
        /// </summary>
        internal PdfCosDictionary ConnectActivity
        {
            get
            {
                return cosGroup;
            }
        }

        internal static PdfGroupXObject RegisterClient(PdfCosDictionary cosDictionary)
        {
            PdfGroupXObject retVal = null;

            // A missing S entry reads as "" and so produces the plain PdfGroupXObject.
            if (cosDictionary.GetKeyValueAsString(PdfNames.S, "") == ActivatorEditor.ConnectActivity(15883))
            {
                retVal = new PdfTransparencyGroup(cosDictionary);
            }
            else
            {
                retVal = new PdfGroupXObject(cosDictionary);
            }

            return retVal;
        }
    }
}
