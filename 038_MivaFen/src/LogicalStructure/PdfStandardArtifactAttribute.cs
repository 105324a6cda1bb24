/*
 * Sets the owner entry O to Artifact and exposes the artifact's Type, Subtype and bounding box
 * from the attribute dictionary. Type and Subtype are written as names made from the prefix and
 * the enum member name. They are read back through ReferenceSite.DisconnectCommand with Layout and
 * Unknown as the fallbacks.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.LogicalStructure
{
	public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
	{
        public PdfStandardArtifactAttribute()
		{
            this.CosDictionary[PdfNames.O] = PdfNames.Artifact;
		}

		#region Public Properties

		public PdfStandardArtifactType Type
		{
			get
			{
                // A missing Type key hands DisconnectCommand an empty string together with the
                // Layout fallback.
                return ReferenceSite.DisconnectCommand<PdfStandardArtifactType>(this.CosDictionary.GetKeyValueAsString(PdfNames.Type, ""), PdfStandardArtifactType.Layout);
			}
			set
			{
                this.CosDictionary[PdfNames.Type] = new PdfCosName(FileCollection.DetachQueue(131) + value.ToString());
			}
		}

		public PdfStandardArtifactSubtype Subtype
		{
			get
			{
                return ReferenceSite.DisconnectCommand<PdfStandardArtifactSubtype>(this.CosDictionary.GetKeyValueAsString(PdfNames.Subtype, ""), PdfStandardArtifactSubtype.Unknown);
			}
			set
			{
                this.CosDictionary[PdfNames.Subtype] = new PdfCosName(FileCollection.DetachQueue(131) + value.ToString());
			}
		}

		public PdfStandardRectangle BoundingBox
		{
			get
			{
				PdfStandardRectangle boundingBox = null;

                // Yields null unless BBox is an array of exactly four entries, so a shorter or
                // longer array reads as no box instead of throwing.
                PdfCosArray cosArray = this.CosDictionary[PdfNames.BBox] as PdfCosArray;

				if (cosArray != null)
				{
					if (cosArray.Length == 4)
					{
                        double[] values = cosArray.SelectDialog();
                        boundingBox = new PdfStandardRectangle(cosArray.SelectDialog());
					}
				}

				return boundingBox;
			}
			set
			{
                // Assigning null stores a null BBox entry.
                this.CosDictionary[PdfNames.BBox] = value == null ? (PdfCosObject)null : value.DetachQueue;
			}
		}
		#endregion
	}
}
