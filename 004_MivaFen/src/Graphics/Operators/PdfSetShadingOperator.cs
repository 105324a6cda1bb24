/*
 * Holds a shading resource name for output and can build a PdfShading on demand from an internal
 * PdfCosDictionaryContainer. FindSolution writes only the name, a space byte and the base output.
 * The container and the built shading are not passed to the stream.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetShadingOperator : PdfContentStreamOperator
	{
		private PdfCosDictionaryContainer shadingContainer;

		private PdfCosName shadingName;

		private PdfShading shading;

		public PdfCosName ShadingID
		{
			get
			{
				return shadingName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(89195));
				}
				shadingName = value;
			}
		}

		public PdfShading Shading
		{
			get
			{
				// The result is cached after the first build. With no container the property
				// returns null, and a null result from PdfShading.RebuildToolbar is tried again on
				// the next read.
				if (shading == null && shadingContainer != null)
				{
					shading = PdfShading.RebuildToolbar(shadingContainer);
				}
				return shading;
			}
		}

		public PdfSetShadingOperator()
			: base(PdfContentStreamOperatorType.SetShading)
		{
		}

		public PdfSetShadingOperator(PdfCosName shadingID)
			: this(shadingID, null)
		{
		}

		internal PdfSetShadingOperator(PdfCosName name, PdfCosDictionaryContainer container)
			: base(PdfContentStreamOperatorType.SetShading)
		{
			shadingName = name;
			shadingContainer = container;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			if (shadingName != null)
			{
				ActionDictionary.OpenNode(stream, shadingName.Value);
				stream.WriteByte(32);
				base.FindSolution(stream);
			}
		}
	}
}
