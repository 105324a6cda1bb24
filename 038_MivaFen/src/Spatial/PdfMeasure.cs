/*
 * Holds the measure dictionary that subclasses read and write, and chooses which subclass should
 * wrap an existing dictionary according to its Subtype name.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Base class for rectilinear measurement.
	/// </summary>
	public abstract class PdfMeasure
	{
		#region Protected Fields
		/// <summary>
		/// Underlying measure dictionary.
		/// </summary>
		protected PdfCosDictionary cosMeasure;
		#endregion

		#region .ctor
		/// <summary>
		/// Creates new instance of PdfMeasure class.
		/// </summary>
		public PdfMeasure()
		{
			cosMeasure = new PdfCosDictionaryContainer();
			cosMeasure[PdfNames.Type] = PdfNames.Measure;
		}
		#endregion

		#region Internal Properties
        
		internal PdfCosDictionary CosDictionary
		{
			get { return cosMeasure; }
			// Replacing the dictionary here does not refresh coordinate systems cached by a
			// subclass.
			set { cosMeasure = value; }
		}
		#endregion
		
		#region Internal Methods
        /// <summary>
        /// Recognises a single subtype string. A missing or non-name Subtype, or any other value,
        /// returns null, so callers must handle null.
        /// </summary>
        internal static PdfMeasure FromCosDictionary(PdfCosDictionary item)
		{
            PdfMeasure result = null;

            PdfCosName subtypeName = item[PdfNames.Subtype] as PdfCosName;
            if (subtypeName != null)
            {
                if (subtypeName.Value == FileCollection.DetachQueue(24186))
                {
                    result = new PdfGeospatialMeasure(item);
                }
            }
            return result;
		}
		#endregion
	}
}
