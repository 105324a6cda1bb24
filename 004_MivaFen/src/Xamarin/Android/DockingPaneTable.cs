/*
 * Parses each stream in a page's Contents array and records every content operator it receives
 * into one collection, read through EditFunction. TransformOperator also forwards form XObject
 * display operators to the output list. Nothing in this class clears the collection, so repeated
 * NavigateRegistry calls add to it.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Xamarin.Android
{
	internal class DockingPaneTable : PdfPageTransform
	{
		#region Fields

		private PdfContentStreamOperatorCollection collectedOperators;
		#endregion

		#region Constructors

		internal DockingPaneTable()
		{
			collectedOperators = new PdfContentStreamOperatorCollection();
		}
		#endregion

		#region Properties and methods

		internal PdfContentStreamOperatorCollection EditFunction { get { return collectedOperators; } }

		internal override void NavigateRegistry(HashSet<PdfCosDictionary> versionCache)
		{
			transformedStreams.Push(new PdfBlockStream());
			outputOperators = new List<PdfContentStreamOperator>();
			Setup();

			// If Contents is not an array, for example a single stream, the cast yields null and
			// nothing is parsed, but Setup and CleanUp still run.
			PdfCosArray array = context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

			if (array != null)
			{
				EditorConverter editorParser = new EditorConverter(null, this, workBuffer);
				editorParser.Context = context;
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosStream stream = array[i] as PdfCosStream;
					// Array entries that are not streams are skipped.
					if (stream != null)
					{
						editorParser.ParseContent(stream.DecodedStream, false, false, versionCache);
					}
				}

				// Called once, after the last stream has been parsed.
				editorParser.HandleEndParsing();
			}

			CleanUp();
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// Every operator is recorded, but only form XObject display operators reach output.
			collectedOperators.Add(input);

			PdfDisplayFormXObjectOperator formOperator = input as PdfDisplayFormXObjectOperator;
			if (formOperator != null)
			{
				output.Add(formOperator);
			}
		}

		#endregion
	}
}
