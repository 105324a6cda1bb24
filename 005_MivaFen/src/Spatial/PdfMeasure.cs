using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    ///     Base class for measure dictionary.
    /// </summary>
    public abstract class PdfMeasure
    {
        #region Protected Fields

        /// <summary>
        ///     Represents the <see cref="PdfMeasure" /> object.
        /// </summary>
        protected PdfCosDictionary cosMeasure;

        #endregion

        #region Constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfMeasure" /> class.
        /// </summary>
        public PdfMeasure()
        {
            // The measure starts with a PdfCosDictionaryContainer, and Type is set to Measure.
            // Loading constructors replace this dictionary entirely.
            cosMeasure = new PdfCosDictionaryContainer();
            cosMeasure[PdfNames.Type] = PdfNames.Measure;
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// The setter swaps the underlying dictionary. The cached coordinate system fields of a
        /// PdfGeospatialMeasure are not refreshed by it.
        /// </summary>
        internal PdfCosDictionary BatchBuildTreeNode
        {
            get { return cosMeasure; }
            set { cosMeasure = value; }
        }

        #endregion

        /// <summary>
        /// Only the GEO subtype is recognised. Any other or missing Subtype gives null.
        /// </summary>
        internal static PdfMeasure UpdateOptions(PdfCosDictionary dictionary)
        {
            PdfMeasure result = null;

            var subtype = dictionary[PdfNames.Subtype] as PdfCosName;

            if (subtype != null)
                if (subtype.Value == "GEO")
                    result = new PdfGeospatialMeasure(dictionary);

            return result;
        }
    }
}
