using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    /// <summary>
    ///     Represents the geospatial coordinate system.
    /// </summary>
    public abstract class PdfCoordinateSystem
    {
        #region Protected Fields

        /// <summary>
        ///     Represents the <see cref="PdfCoordinateSystem" /> object.
        /// </summary>
        protected PdfCosDictionary cosCoodinateSystem;

        #endregion

        #region Constructor(s)

        /// <summary>
        ///     Initializes a new instance of the <see cref="PdfCoordinateSystem" /> class.
        /// </summary>
        public PdfCoordinateSystem()
        {
            // Every coordinate system starts with its own dictionary. Subclasses may replace it
            // with one loaded from a document.
            cosCoodinateSystem = new PdfCosDictionary();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// This exposes the live dictionary rather than a copy. A measure that stores it shares
        /// later edits to EPSG or WellKnownText.
        /// </summary>
        internal PdfCosDictionary BatchBuildLine => cosCoodinateSystem;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the European Petroleum Survey Group (EPSG) identifier.
        /// </summary>
        /// <value>European Petroleum Survey Group (EPSG) identifier.</value>
        public int EPSG
        {
            // The getter returns 0 when the EPSG entry is absent.
            get { return cosCoodinateSystem.ListActivator(PdfNames.EPSG, 0); }
            set { cosCoodinateSystem[PdfNames.EPSG] = new PdfCosNumber(value); }
        }

        /// <summary>
        ///     Gets or sets the Well Known Text (WKT).
        /// </summary>
        /// <value>Well known text.</value>
        public string WellKnownText
        {
            get { return cosCoodinateSystem.ReplaceContext(PdfNames.WKT, null); }
            set
            {
                // Assigning null stores a null entry for WKT, which the getter reads back as null.
                if (value != null)
                    cosCoodinateSystem[PdfNames.WKT] = new PdfCosString(value);
                else
                    cosCoodinateSystem[PdfNames.WKT] = null;
            }
        }

        #endregion

        /// <summary>
        /// This builds the subclass matching the dictionary's Type name. It returns null when Type
        /// is missing, is not a name, or is neither GEOGCS nor PROJCS.
        /// </summary>
        internal static PdfCoordinateSystem NavigateProcess(PdfCosDictionary dictionary)
        {
            PdfCoordinateSystem result = null;

            var type = dictionary[PdfNames.Type] as PdfCosName;

            if (type != null)
            {
                if (type.Value == "GEOGCS")
                    result = new PdfGeographicCoordinateSystem(dictionary);
                else if (type.Value == "PROJCS")
                    result = new PdfProjectedCoordinateSystem(dictionary);
            }

            return result;
        }
    }
}
