using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an object that specifies the attributes of the group used in transparency model.
    /// </summary>
    public class PdfGroupXObject
    {
        /// <summary>
        /// The dictionary that represents the group.
        /// </summary>
        protected Core.Cos.PdfCosDictionary cosGroup;

        internal PdfGroupXObject()
        {
            // A new group starts with only Type set to Group; the S entry is left for subclasses
            // to add.
            this.cosGroup = new Core.Cos.PdfCosDictionaryContainer();
            this.cosGroup[Core.PdfNames.Type] = Core.PdfNames.Group;
        }

        internal PdfGroupXObject(Core.Cos.PdfCosDictionary cosGroup)
        {
            this.cosGroup = cosGroup;
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy; the form stores this same instance.
        /// </summary>
        internal Core.Cos.PdfCosDictionary BatchBuildMethod
        {
            get { return this.cosGroup; }
        }

        internal static PdfGroupXObject GenerateIcon(Core.Cos.PdfCosDictionary cosGroup)
        {
            PdfGroupXObject result = null;

            // Only groups with S equal to Transparency become PdfTransparencyGroup; any other or
            // missing S gives the base type.
            if (cosGroup.GetKeyValueAsString(Core.PdfNames.S, "") == "Transparency")
            {
                result = new PdfTransparencyGroup(cosGroup);
            }
            else
            {
                result = new PdfGroupXObject(cosGroup);
            }

            return result;
        }
    }
}
