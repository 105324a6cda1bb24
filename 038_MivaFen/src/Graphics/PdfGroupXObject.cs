/*
 * Wraps a PDF group dictionary, either a new one with Type set to Group or one passed in as is,
 * and ExtractWindow returns a PdfTransparencyGroup when the dictionary's S entry matches the
 * string from DetachQueue(16551).
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Base class that represents PdfGroup.
    /// </summary>
    public class PdfGroupXObject
    {
        protected PdfCosDictionary cosGroup;

        internal PdfGroupXObject()
        {
            cosGroup = new PdfCosDictionaryContainer();
            cosGroup[PdfNames.Type] = PdfNames.Group;
        }

        internal PdfGroupXObject(PdfCosDictionary groupDictionary)
        {
            cosGroup = groupDictionary;
        }

        /// <summary>
        /// Returns the wrapped dictionary itself, not a copy, so changes made through it change
        /// this group.
        /// </summary>
        internal PdfCosDictionary DetachQueue
        {
            get
            {
                return cosGroup;
            }
        }

        internal static PdfGroupXObject ExtractWindow(PdfCosDictionary groupDictionary)
        {
            PdfGroupXObject group = null;
            
            // Any other S value gives a plain PdfGroupXObject, and so does the "" fallback passed
            // here.
            if (groupDictionary.GetKeyValueAsString(PdfNames.S, "") == FileCollection.DetachQueue(16551))
            {
                group = new PdfTransparencyGroup(groupDictionary);
            }
            else
            {
                group = new PdfGroupXObject(groupDictionary);
            }

            return group;
        }
    }
}
