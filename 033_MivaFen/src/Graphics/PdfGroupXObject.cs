namespace MivaFen.Graphics
{
    using Core;
    using Core.Cos;

    /// <summary>
    /// Represents group XObject.
    /// </summary>
    public class PdfGroupXObject
    {
        /// <summary>
        /// The groups cos dictionary.
        /// </summary>
        protected PdfCosDictionary cosGroup;

        /// <summary>
        /// Initializes a new instance of the PdfGroupXObject class.
        /// </summary>
        internal PdfGroupXObject()
        {
            // A new group starts with only /Type set. Subclasses add /S and the remaining entries.
            this.cosGroup = new PdfCosDictionaryContainer();
            this.cosGroup[PdfNames.Type] = PdfNames.Group;
        }

        /// <summary>
        /// Initializes a new instance of the PdfGroupXObject class with the Cos dictionary parameter.
        /// </summary>
        /// <param name="cosGroup">The group's Cos dictionary.</param>
        internal PdfGroupXObject(PdfCosDictionary cosGroup)
        {
            // The dictionary is wrapped, not copied, so changes reach the document object.
            this.cosGroup = cosGroup;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosGroup;
            }
        }

        internal static PdfGroupXObject FromCos(PdfCosDictionary cosGroup)
        {
            PdfGroupXObject group = null;

            // A missing /S counts as an empty string and falls through to the generic group.
            if (cosGroup.GetKeyValueAsString(PdfNames.S, "") == "/Transparency")
            {
                // Only /Transparency groups get the specialised type. Every other subtype keeps
                // the base class.
                group = new PdfTransparencyGroup(cosGroup);
            }
            else
            {
                group = new PdfGroupXObject(cosGroup);
            }

            return group;
        }
    }
}
