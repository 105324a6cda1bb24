/*
 * Wraps a PDF group dictionary. The parameterless constructor creates a new one with /Type /Group,
 * and the other wraps an existing dictionary as it is. FromCosGroup returns a PdfTransparencyGroup
 * when /S is /Transparency, and a plain wrapper when /S has any other value or is missing.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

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

        internal PdfGroupXObject(PdfCosDictionary dictionary)
        {
            cosGroup = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return cosGroup;
            }
        }

        internal static PdfGroupXObject FromCosGroup(PdfCosDictionary dictionary)
        {
            PdfGroupXObject result = null;

            if(dictionary.GetKeyValueAsString(PdfNames.S, "") == "/Transparency")
            {
                result = new PdfTransparencyGroup(dictionary);
            }
            else
            {
                result = new PdfGroupXObject(dictionary);
            }

            return result;
        }
    }
}
