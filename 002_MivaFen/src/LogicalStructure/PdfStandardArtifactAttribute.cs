using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
	/// <summary>
	/// Represents standard artifact attribute.
	/// </summary>
	public class PdfStandardArtifactAttribute : PdfStructureElementAttribute
	{
		public PdfStandardArtifactAttribute()
		{
			// Marks the attribute owner as Artifact; without it the dictionary is not recognised
			// as artifact attributes.
			CosDictionary[PdfNames.O] = PdfNames.Artifact;
		}

		/// <summary>
		/// Gets or sets artifact type.
		/// </summary>
		public PdfStandardArtifactType Type
		{
			get
			{
				// A missing or unrecognised Type falls back to Layout.
				return PdfSyntaxHelper.ParseEnum(CosDictionary.GetKeyValueAsString(PdfNames.Type, ""), PdfStandardArtifactType.Layout);
			}
			set
			{
				CosDictionary[PdfNames.Type] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Gets or sets artifact subtype.
		/// </summary>
		public PdfStandardArtifactSubtype Subtype
		{
			get
			{
				// A missing or unrecognised Subtype falls back to Unknown.
				return PdfSyntaxHelper.ParseEnum(CosDictionary.GetKeyValueAsString(PdfNames.Subtype, ""), PdfStandardArtifactSubtype.Unknown);
			}
			set
			{
				CosDictionary[PdfNames.Subtype] = new PdfCosName("/" + value);
			}
		}

		/// <summary>
		/// Gets or sets standard artifact attribute bounding box.
		/// </summary>
		public PdfStandardRectangle BoundingBox
		{
			get
			{
				PdfStandardRectangle value = null;
				if (CosDictionary[PdfNames.BBox] is PdfCosArray)
				{
					PdfCosArray rectArray = (PdfCosArray)CosDictionary[PdfNames.BBox];
					// Only a four-entry array forms a rectangle; other lengths or a non-array BBox
					// yield null.
					if (rectArray.Length == 4)
					{
						value = new PdfStandardRectangle(rectArray.ToDoubleArray());
					}
				}
				return value;
			}
			set
			{
				// Assigning null stores null under BBox.
				CosDictionary[PdfNames.BBox] = value?.Array;
			}
		}
	}
}
