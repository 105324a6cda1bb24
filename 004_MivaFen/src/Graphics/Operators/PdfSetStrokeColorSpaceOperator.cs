/*
 * Writes a named stroke color space operand. When a PdfColorSpace has been attached through the
 * ColorSpace property, it also registers that space in the container's Resources dictionary under
 * the same name. The name and a space byte come first, then the base FindSolution runs, and only
 * afterwards is the resource entry added. With no name, nothing is written or registered.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetStrokeColorSpaceOperator : PdfContentStreamOperator
	{
		private PdfCosName colorSpaceName;

		/// <summary>
		/// Only the ColorSpace setter sets this flag, and assigning the space already held clears
		/// it. The internal two-argument constructor stores a space without setting it, so that
		/// space is not registered until it is changed through ColorSpace.
		/// </summary>
		private bool colorSpaceChanged;

		private PdfColorSpace currentColorSpace;

		public PdfCosName ColorSpaceID
		{
			get
			{
				return colorSpaceName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(89108));
				}
				colorSpaceName = value;
			}
		}

		public PdfColorSpace ColorSpace
		{
			get
			{
				return currentColorSpace;
			}
			set
			{
				colorSpaceChanged = value != currentColorSpace;
				currentColorSpace = value;
			}
		}

		public PdfSetStrokeColorSpaceOperator()
			: base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
		}

		public PdfSetStrokeColorSpaceOperator(PdfCosName colorSpaceID)
			: base(PdfContentStreamOperatorType.SetStrokeColorSpace)
		{
			colorSpaceName = colorSpaceID;
		}

		internal PdfSetStrokeColorSpaceOperator(PdfCosName name, PdfColorSpace space)
			: this(name)
		{
			currentColorSpace = space;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			if (colorSpaceName != null)
			{
				ActionDictionary.OpenNode(stream, colorSpaceName.Value);
				stream.WriteByte(32);
				base.FindSolution(stream);
				if (colorSpaceChanged && currentColorSpace != null && Context != null)
				{
					// A missing Resources entry, or one that is not a PdfCosDictionary, is
					// replaced by a new empty dictionary. The ColorSpace sub-dictionary is handled
					// the same way.
					PdfCosDictionary pdfCosDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (pdfCosDictionary == null)
					{
						pdfCosDictionary = new PdfCosDictionary();
						Context.ContentStreamContainer[PdfNames.Resources] = pdfCosDictionary;
					}
					PdfCosDictionary colorSpaces = pdfCosDictionary[PdfNames.ColorSpace] as PdfCosDictionary;
					if (colorSpaces == null)
					{
						colorSpaces = new PdfCosDictionary();
						pdfCosDictionary[PdfNames.ColorSpace] = colorSpaces;
					}
					colorSpaces[colorSpaceName] = currentColorSpace.BatchBuildTreeNode;
				}
			}
		}
	}
}
