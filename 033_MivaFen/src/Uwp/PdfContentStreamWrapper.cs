/*
 * Collects the operators parsed from a page's content into one collection, exposed as Operators.
 * Execute runs the page's Contents, either a single stream or an array of streams, through one
 * PdfTransformPass1 parser that hands each built operator to this transform. TransformOperator
 * records every operator it gets and passes only form XObject display operators to the output
 * list.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Transforms;

namespace MivaFen.Uwp
{
	internal class PdfContentStreamWrapper : PdfPageTransform
	{
		#region Constructor

		internal PdfContentStreamWrapper()
		{
			_outOperators = new PdfContentStreamOperatorCollection();
		}

		#endregion

		#region Internal Members

		internal PdfContentStreamOperatorCollection Operators { get { return _outOperators; } }

		/// <summary>
		/// A new block stream and operator list are set up before parsing; a page whose Contents
		/// entry is neither an array nor a stream yields no operators.
		/// </summary>
		internal override void Execute(HashSet<PdfCosDictionary> ancestors)
		{
			// A new block stream and operator list are set up at the start of each Execute call.
			transformedStreams.Push(new PdfBlockStream());
			outputOperators = new List<PdfContentStreamOperator>();

			Setup();

			var contentsEntry = context.ContentStreamContainer[PdfNames.Contents];
			var contents = contentsEntry as PdfCosArray;
			var singleStream = contentsEntry as PdfCosStream;
			if (contents != null || singleStream != null)
			{
				// One parser is reused for every stream in the array, and HandleEndParsing runs
				// once after the last stream, so the streams are parsed as one continuous
				// sequence.
				var parser = new PdfTransformPass1(null, this, workBuffer);
				parser.Context = context;
				if (singleStream != null)
					parser.ParseContent(singleStream.DecodedStream, false, false, ancestors);
				// Array entries that are not streams are skipped. When Contents was a single
				// stream, contents is null and this loop does nothing.
				for (var i = 0; contents != null && i < contents.Length; i++)
				{
					var contentStream = contents[i] as PdfCosStream;
					if (contentStream != null)
					{
						parser.ParseContent(contentStream.DecodedStream, false, false, ancestors);
					}
				}
				parser.HandleEndParsing();
			}

			CleanUp();
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			_outOperators.Add(input);

			// add form XObject operators to the output collection.
			var opX = input as PdfDisplayFormXObjectOperator;
			if (opX != null) output.Add(opX);
		}
		#endregion
		#region Private Members
		/// <summary>
		/// Created once in the constructor and never cleared here, so it keeps growing across
		/// repeated Execute calls.
		/// </summary>
		private PdfContentStreamOperatorCollection _outOperators;
		#endregion
	}
}
