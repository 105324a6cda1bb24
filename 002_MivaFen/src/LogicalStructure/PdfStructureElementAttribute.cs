/*
 * Wraps a PDF dictionary that holds an attribute's entries; derived attribute types read and write
 * their keys through CosDictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents a hierarchy element attribute.
    /// </summary>
    public class PdfStructureElementAttribute
    {
        private PdfCosDictionary cosDictionary;
        public PdfStructureElementAttribute()
        {
            cosDictionary = new PdfCosDictionaryContainer();
        }
        /// <summary>
        /// Wraps an existing dictionary as is, so changes go to that dictionary.
        /// </summary>
        internal PdfStructureElementAttribute(PdfCosDictionary other)
        {
            cosDictionary = other;
        }
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }
    }
}
