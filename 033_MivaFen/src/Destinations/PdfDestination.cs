using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{

    /// <summary>
    /// Represents a destination to which viewer application can navigate.
    /// </summary>
    public abstract class PdfDestination
    {

        /// <summary>
        /// PdfDestination constructor
        /// </summary>
        public PdfDestination()
        {
            // Default destination array: null page, XYZ mode, left 0, top 792, zoom factor 1.
            destinationArray = new PdfCosArray();
            // Slot 0 holds the page reference; subclasses replace or overwrite it.
            destinationArray.Add(PdfCosNull.PrintDockingPane);
            destinationArray.Add(PdfNames.XYZ);
            destinationArray.Add(new PdfCosNumber(0));
            destinationArray.Add(new PdfCosNumber(792));
            destinationArray.Add(new PdfCosNumber(1));
        }

        /// <summary>
        /// The raw destination array; page destinations read and write their coordinates in it by
        /// position.
        /// </summary>
        internal PdfCosArray RebuildActivity
        {
            get { return destinationArray; }
            set { destinationArray = value; }
        }

        /// <summary>
        /// Gets a value that specifies a type of PdfDestination.
        /// </summary>
        public PdfDestinationType Type { get => type; }

        #region Protected and private members

        PdfCosArray destinationArray;

        /// <summary>
        /// Defines destination type.
        /// </summary>
        protected PdfDestinationType type;

        #endregion

    }

}
