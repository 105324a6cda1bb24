/*
 * Adds four lists and a flag to an OutlineType built from a PDF dictionary. The constructor
 * creates every list empty. The getters return the same list instances each time, so callers add
 * to and read them directly, since no setter exists for them.
 */
namespace MivaFen.Xamarin.Mac
{
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Redaction;

    class PathConverter : OutlineType
    {
        List<PdfStandardRectangle> rectangles;
        List<PdfContentRedactType> redactTypes;
        List<PdfColor> colors;
        List<bool> flags;
        bool active;

        /// <summary>
        /// Also gives the inherited BatchBuildDatabase a new PdfEncodingCollection, so none of the
        /// lists starts out null.
        /// </summary>
        internal PathConverter(PdfCosDictionary dictionary) : base(dictionary)
        {
            this.rectangles = new List<PdfStandardRectangle>();
            BatchBuildDatabase = new PdfEncodingCollection();
            redactTypes = new List<PdfContentRedactType>();
            flags = new List<bool>();
            colors = new List<PdfColor>();
        }

        internal List<PdfStandardRectangle> LoadDevice
        {
            get
            {
                return rectangles;
            }
        }

        internal List<PdfContentRedactType> OrderView
        {
            get
            {
                return redactTypes;
            }
        }

        internal List<PdfColor> DeleteFile
        {
            get
            {
                return colors;
            }
        }

        internal List<bool> SortToolbar
        {
            get
            {
                return flags;
            }
        }

        internal bool ListTemplate
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }
    }
}
