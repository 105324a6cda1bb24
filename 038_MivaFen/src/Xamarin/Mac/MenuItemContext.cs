/*
 * Parses a page's content streams through the page-transform machinery, recording every operator
 * while passing on only form XObject display operators. NavigateGroup prepares a fresh output
 * stream and operator list, parses each Contents stream in order, then ends parsing and cleans up;
 * each parsed operator reaches TransformOperator.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;
#region MivaFen.Xamarin

namespace MivaFen.Xamarin.Mac
{
	class MenuItemContext : PdfPageTransform
	{
		#region Private fields

		/// <summary>
		/// Created once in the constructor and never cleared here, so repeated NavigateGroup calls
		/// append to the same collection read through ExtractFile.
		/// </summary>
		private PdfContentStreamOperatorCollection pathSet;

		#endregion

		#region Internal constructors

		internal MenuItemContext()
		{
			pathSet = new PdfContentStreamOperatorCollection();
		}

		#endregion

		#region Internal properties

		internal PdfContentStreamOperatorCollection ExtractFile
		{
			get
			{
				return pathSet;
			}
		}

		#endregion

		#region Internal methods

		internal override void NavigateGroup(HashSet<PdfCosDictionary> activeOptions)
		{
			transformedStreams.Push(new PdfBlockStream());
			outputOperators = new List<PdfContentStreamOperator>();
			Setup();
			PdfCosObject contentsEntry = context.ContentStreamContainer[PdfNames.Contents];
			PdfCosArray array = contentsEntry as PdfCosArray;
			// A page whose Contents entry is a single stream parses that stream.
			PdfCosStream singleStream = contentsEntry as PdfCosStream;
			if (array == null && singleStream != null)
			{
				array = new PdfCosArray();
				array.Add(singleStream);
			}
			// When Contents is neither an array nor a stream, nothing is parsed, but Setup and
			// CleanUp still run.
			if (array != null)
			{
				StreamService streamService = new StreamService(null, this, workBuffer);
				streamService.Context = context;
				for (int index = 0; index < array.Length; ++index)
				{
					// Array entries that are not streams are skipped.
					PdfCosStream cosObject = array[index] as PdfCosStream;
					if (cosObject != null)
						streamService.ParseContent(cosObject.DecodedStream, false, false, activeOptions);
				}
				streamService.HandleEndParsing();
			}
			CleanUp();
		}

		#endregion

		#region Protected methods

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			pathSet.Add(input);
			PdfDisplayFormXObjectOperator formXobjectOperator = input as PdfDisplayFormXObjectOperator;
			if (formXobjectOperator != null)
				output.Add(formXobjectOperator);
		}

		#endregion
	}
}
#endregion
