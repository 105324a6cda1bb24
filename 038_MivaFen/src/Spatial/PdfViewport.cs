/*
 * Wraps a PDF viewport dictionary and keeps typed wrappers for its BBox, Measure and PtData
 * entries in fields next to it. The internal constructor builds those wrappers from what the
 * dictionary already holds, and each setter updates both the field and the dictionary entry so the
 * two stay in step. PrintDockingPane exposes the dictionary so a viewport collection can put it in
 * its array.
 */
namespace MivaFen.Spatial
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using System;

	/// <summary>
	/// Represents viewport object.
	/// </summary>
	public class PdfViewport
	{
		private PdfCosDictionary addressInstance;

		/// <summary>
		/// Getters return these cached wrappers and do not read the dictionary again, so entries
		/// changed by other means after construction are not picked up.
		/// </summary>
		private PdfStandardRectangle region;
		private PdfMeasure measure;
		private PdfPointData pointData;

		/// <summary>
		/// Constructs neww instance of PdfVewiport.
		/// </summary>
		public PdfViewport()
		{
			this.addressInstance = new PdfCosDictionaryContainer();
			this.addressInstance[PdfNames.Type] = PdfNames.Viewport;
			// Going through Bounds writes BBox too, so a new viewport starts with a zero-sized
			// rectangle and is never without a BBox entry.
			this.Bounds = new PdfStandardRectangle(0, 0, 0, 0);
		}

		internal PdfViewport(PdfCosDictionary addressInstance)
		{
			this.addressInstance = addressInstance;

			// A missing entry, or one of the wrong kind, leaves the matching field null.
			PdfCosArray bBox = this.addressInstance[PdfNames.BBox] as PdfCosArray;

			if(bBox != null)
			{
				this.region = new PdfStandardRectangle();
				// The rectangle is handed the existing BBox array instead of a copied one.
				this.region.DetachQueue = bBox;
			}

			PdfCosDictionary measure = this.addressInstance[PdfNames.Measure] as PdfCosDictionary;

			if(measure != null)
			{
				this.measure = PdfMeasure.BuildActivity(measure);
			}

			PdfCosDictionary pointData = this.addressInstance[PdfNames.PtData] as PdfCosDictionary;

			if(pointData != null)
			{
				this.pointData = new PdfPointData(pointData);
			}
		}

		internal PdfCosDictionary PrintDockingPane
		{
			get
			{
				return this.addressInstance;
			}
		}
        
        /// <summary>
        /// Gets or sets bunds.
        /// </summary>
        public PdfStandardRectangle Bounds
		{
			get
			{
				return this.region;
			}
			set
			{
				// Bounds only accepts non-null rectangles, whereas Name, Measure and PointData
				// store null for their entry when set to null.
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}
				this.region = value;
				this.addressInstance[PdfNames.BBox] = value.DetachQueue;
			}
		}

		/// <summary>
		/// Gets or sets viewport name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.addressInstance.AddDomain("Name", null);
			}
			set
			{
				if(value != null)
				{
					this.addressInstance[PdfNames.Name] = new PdfCosString(value);
				}
				else
				{
					this.addressInstance[PdfNames.Name] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets measure.
		/// </summary>
		public PdfMeasure Measure
		{
			get
			{
				return this.measure;
			}
			set
			{
				this.measure = value;
				if(this.measure != null)
				{
					this.addressInstance[PdfNames.Measure] = this.measure.ProcessLine;
				}
				else
				{
					this.addressInstance[PdfNames.Measure] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets point data.
		/// </summary>
		public PdfPointData PointData
		{
			get
			{
				return this.pointData;
			}
			set
			{
				this.pointData = value;
				if(this.pointData != null)
				{
					this.addressInstance[PdfNames.PtData] = this.pointData.DetachQueue;
				}
				else
				{
					this.addressInstance[PdfNames.PtData] = null;
				}
			}
		}
	}
}
