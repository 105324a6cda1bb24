/*
 * Holds a rendering intent name. Only when the name is set does FindSolution pass its Value to
 * ActionDictionary.OpenNode, write an ASCII space byte and call the base FindSolution.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
	{
		private PdfCosName intent;

		public PdfCosName RenderingIntent
		{
			get
			{
				return intent;
			}
			set
			{
				// Null is refused here, but the constructors store what they receive. A null
				// intent then makes FindSolution write nothing.
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(89164));
				}
				intent = value;
			}
		}

		public PdfSetRenderingIntentOperator()
			: base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
		}

		public PdfSetRenderingIntentOperator(PdfCosName renderingIntent)
			: base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
			intent = renderingIntent;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			if (intent != null)
			{
				ActionDictionary.OpenNode(stream, intent.Value);
				stream.WriteByte(32);
				base.FindSolution(stream);
			}
		}
	}
}
