/*
 * Holds the name of a graphics state resource. When the name is set, FindSolution passes its Value
 * to ActionDictionary.OpenNode, writes an ASCII space byte and then calls the base FindSolution.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
	{
		private PdfCosName graphicsStateName;

		public PdfCosName GraphicsStateID
		{
			get
			{
				return graphicsStateName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(89133));
				}
				graphicsStateName = value;
			}
		}

		public PdfSetGraphicsStateOperator()
			: base(PdfContentStreamOperatorType.SetGraphicsState)
		{
		}

		public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID)
			: base(PdfContentStreamOperatorType.SetGraphicsState)
		{
			graphicsStateName = graphicsStateID;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// A null name can come from either public constructor, and it skips all output,
			// including the base call.
			if (graphicsStateName != null)
			{
				ActionDictionary.OpenNode(stream, graphicsStateName.Value);
				stream.WriteByte(32);
				base.FindSolution(stream);
			}
		}
	}
}
