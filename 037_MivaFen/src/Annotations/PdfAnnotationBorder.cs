/*
 * Wraps a border style dictionary and exposes its style, dash pattern and width, while the colour
 * lives on the annotation the border is attached to. A colour set before attachment is kept in a
 * field and pushed to the annotation when LoadDisk is assigned. After attachment, Color reads and
 * writes go straight through the annotation.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
	public class PdfAnnotationBorder
	{
		PdfCosDictionary dictionary;
		PdfAnnotation annotation;
		/// <summary>
		/// Holds the colour only while no annotation is attached.
		/// </summary>
		PdfColor color;

		public PdfAnnotationBorder()
		{
			this.dictionary = new PdfCosDictionary();
			this.dictionary[PdfNames.Type] = PdfNames.Border;
		}

		internal PdfAnnotationBorder(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary AttachEmulator
		{
			get
			{
				return this.dictionary;
			}
			set
			{
				this.dictionary = value;
			}
		}

		internal PdfAnnotation LoadDisk
		{
			get
			{
				return this.annotation;
			}
			set
			{
				this.annotation = value;
				// Setting a null annotation keeps any pending colour; a non-null one receives it,
				// but the field is not cleared.
				if (this.annotation != null)
				{
					if (this.color != null)
					{
						this.annotation.ViewProcess(this.color);
					}
				}
			}
		}

		public PdfAnnotationBorderStyle Style
		{
			get
			{
				var type = PdfAnnotationBorderStyle.Solid;

				// A missing or unrecognised S value reads as Solid.
				string style = this.dictionary.GetKeyValueAsString(PdfNames.S, "");

				switch (style)
				{
					case "S":
						type = PdfAnnotationBorderStyle.Solid;
						break;
					case "D":
						type = PdfAnnotationBorderStyle.Dashed;
						break;
					case "B":
						type = PdfAnnotationBorderStyle.Beveled;
						break;
					case "I":
						type = PdfAnnotationBorderStyle.Inset;
						break;
					case "U":
						type = PdfAnnotationBorderStyle.Underline;
						break;
				}

				return type;
			}
			set
			{
				string style = "S";
				switch (value)
				{
					case PdfAnnotationBorderStyle.Solid:
						style = "S";
						break;
					case PdfAnnotationBorderStyle.Dashed:
						style = "D";
						break;
					case PdfAnnotationBorderStyle.Beveled:
						style = "B";
						break;
					case PdfAnnotationBorderStyle.Inset:
						style = "I";
						break;
					case PdfAnnotationBorderStyle.Underline:
						style = "U";
						break;
				}

				this.dictionary[PdfNames.S] = new PdfCosName(style);
			}
		}

		public double[] DashPattern
		{
			get
			{
				double[] dashArray = null;
				var style = this.dictionary[PdfNames.D] as PdfCosArray;
				if (style != null)
				{
					dashArray = style.CloneView();
				}
				return dashArray;
			}
			set
			{
				if (value != null)
				{
					this.dictionary[PdfNames.D] = new PdfCosArray(value);
				}
				else
				{
					// A null pattern removes the D key rather than storing an empty array.
					this.dictionary.BuildActivator("D");
				}
			}
		}

		public double Width
		{
			get
			{
				return this.dictionary.OrderView(PdfNames.W, 1.0);
			}
			set
			{
				// Zero is allowed; the circle appearance then draws no border stroke.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("width is less than 0.");
				}

				this.dictionary[PdfNames.W] = new PdfCosNumber(value);
			}
		}

		public PdfColor Color
		{
			get
			{
				// Without an annotation the pending field is returned, which is null until Color
				// is set.
				if (this.annotation == null)
				{
					return color;
				}
				else
				{
					return this.annotation.JoinActivator();
				}
			}
			set
			{
				if (this.annotation != null)
				{
					this.annotation.ViewProcess(value);
				}
				else
				{
					this.color = value;
				}
			}
		}
	}
}
