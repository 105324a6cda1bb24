/*
 * Holds a fill color component array and passes it to ActionDictionary.NavigateMenuItem before
 * calling the base FindSolution.
 */
using System;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetFillColorOperator : PdfContentStreamOperator
	{
		private double[] components;

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				// Only the property rejects null. The array-taking constructor stores its argument
				// as given, so components can still be null when FindSolution runs.
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(32375));
				}
				components = value;
			}
		}

		public PdfSetFillColorOperator()
			: base(PdfContentStreamOperatorType.SetFillColor)
		{
		}

		public PdfSetFillColorOperator(double[] colorComponents)
			: base(PdfContentStreamOperatorType.SetFillColor)
		{
			components = colorComponents;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, components);
			base.FindSolution(stream);
		}
	}
}
