namespace MivaFen.Transforms
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Xamarin.Android;

	/// <summary>
	/// Page content transformation base class.
	/// </summary>
	public class PdfPageTransform
	{
		/// <summary>
		/// Current context.
		/// </summary>
		protected PdfContentStreamContainer context;
		/// <summary>
		/// Work buffer.
		/// </summary>
		protected byte[] workBuffer;
		
		/// <summary>
		/// Operator output.
		/// </summary>
		protected List<PdfContentStreamOperator> outputOperators;

		/// <summary>
		/// Content streams.
		/// </summary>
		protected Stack<PdfBlockStream> transformedStreams;

		/// <summary>
		/// Extended operator information flag.
		/// </summary>
		protected bool enableExtendedOperatorInformation;

		/// <summary>
		/// Page content transform ctor.
		/// </summary>
		public PdfPageTransform()
		{
			// One output stream is pushed per container being rewritten; nested forms and patterns
			// push their own, so the stack depth follows the nesting.
			transformedStreams = new Stack<PdfBlockStream>();
			workBuffer = new byte[8 * 1024];
			enableExtendedOperatorInformation = false;
		}

		/// <summary>
		/// Gets current content container.
		/// </summary>
		public PdfContentStreamContainer Context
		{
			get 
			{ 
				return context;
			}

			internal set 
			{
				context = value;
			}
		}

		/// <summary>
		/// Gets or sets whether extended operator information is enabled.
		/// </summary>
		public bool EnableExtendedOperatorInformation
		{
			get
			{
				return this.enableExtendedOperatorInformation;
			}
			
			set
			{
				this.enableExtendedOperatorInformation = value;
			}
		}

		internal virtual void NavigateRegistry(HashSet<PdfCosDictionary> visitedDictionaries)
		{
			// transformed content stream
			this.transformedStreams.Push(new PdfBlockStream());

			// output operator
			this.outputOperators = new List<PdfContentStreamOperator>();

			// context setup
			this.Setup();

			// extract content and parse it
			PdfCosArray contents = this.context.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			// A page whose Contents is a single stream rather than an array, or a form or pattern
			// whose own stream is the content, is wrapped as a one-element array so both cases
			// share one loop.
			if (contents == null)
			{
				contents = new PdfCosArray();
				PdfCosStream singleContent = this.context.ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
				if (singleContent != null)
				{
					contents.Add(singleContent);
				}
				else
				{
					contents.Add(this.Context.ContentStreamContainer);
				}
			}

			if (contents != null)
			{
				// content transform
				EditorConverter contentParser = new EditorConverter(this.context, this, this.workBuffer);
				
				// set context
				contentParser.Context = this.context;

				// Concatenate content
				PdfBlockStream contentStream = new PdfBlockStream();
				// Entries that are not streams are skipped, so an empty array yields an empty
				// content stream and an empty rewritten result.
				for (int index = 0; index < contents.Length; index++)
				{
					PdfCosStream contentPart = contents[index] as PdfCosStream;
					if (contentPart != null)
					{
						// content part followed by a space
						contentStream.IncreaseDeployment(contentPart.DecodedStream);
						// A space is written after each part because operators or operands may be
						// split across parts; without it the last token of one part would run into
						// the first token of the next.
						contentStream.WriteByte(Convert.ToByte(' '));
					}
				}

				// prepare
				contentStream.Position = 0;
				
				// parse
				contentParser.ParseContent(contentStream, false, false, visitedDictionaries);
				
				// finish
				contentParser.HandleEndParsing();
			}

			// Get content stream
			PdfBlockStream finalStream = this.transformedStreams.Pop();
			// Stays null for output of 16 bytes or less, so such content is written unencoded and
			// any existing Filter entry is set to null.
			PdfCosName useFilter = null;

			// Calculate filters
			if (finalStream.Length > 16)
			{
				// Encode stream.
				finalStream = MivaFen.Core.Filters.Filter.RemoveStream(finalStream);

				// Set flate
				useFilter = PdfNames.FlateDecode;
			}

			// Update page contents
			PdfPage page = this.context as PdfPage;
			if (page != null)
			{
				PdfCosStream contentItem = new PdfCosStream();
				contentItem[PdfNames.Filter] = useFilter;
				contentItem.InternalStream = finalStream;

				// The whole Contents entry is replaced by one new stream, so a multi-part page
				// always ends up with a single content stream.
				this.context.ContentStreamContainer[PdfNames.Contents] = contentItem;

				// Rebuild document database
				page.RebuildDatabase(3);
			}
			else
			{
				(this.context.ContentStreamContainer as PdfCosStream).InternalStream = finalStream;
				// A form or pattern keeps its own stream object; only its data and Filter are
				// replaced, so they stay consistent with each other.
				this.context.ContentStreamContainer[PdfNames.Filter] = useFilter;
			}

			// Call cleanup
			this.CleanUp();
		}

		internal virtual void RemoveStream(PdfContentStreamOperator input, HashSet<PdfCosDictionary> visitedDictionaries)
		{
			// Set before the subclass sees the operator, so it reports the container being
			// rewritten, which changes while forms and patterns are visited.
			input.Context = this.context;

			// Modify operator
			this.TransformOperator(input, this.outputOperators);

			// Write transformed operator
			PdfBlockStream blockStream = this.transformedStreams.Peek();
			// Every operator the subclass returns is written, each on its own line; an empty list
			// drops the input operator.
			for (int index = 0; index < outputOperators.Count; index++)
			{
				// Output operator
				this.outputOperators[index].FindSolution(blockStream);

				// Line break
				blockStream.WriteByte(Convert.ToByte('\n'));
			}

			// Navigate form xobject
			PdfDisplayFormXObjectOperator formXObjectOperator = input as PdfDisplayFormXObjectOperator;
			if (formXObjectOperator != null)
			{
				// The form is visited only if the subclass kept at least one operator; dropping
				// the Do operator also skips rewriting the form's content.
				if (this.outputOperators.Count > 0)
				{
					// delete output operator
					this.outputOperators.Clear();

					// save old context
					PdfContentStreamContainer tempContext = this.context;

					// modify context
					this.context = formXObjectOperator.FormXObject;

					// start processing the form xobject
					this.NavigateRegistry(visitedDictionaries);

					// restore old context
					this.context = tempContext;
				}
			}

			// Navigate tiling pattern
			PdfSetStrokeColorNOperator setStrokeColorOperator = input as PdfSetStrokeColorNOperator;
			if (setStrokeColorOperator != null)
			{
				// The pattern is visited only if the subclass passed this same operator object
				// through; replacing or dropping it leaves the pattern's content untouched.
				if (this.outputOperators.IndexOf(setStrokeColorOperator) != -1)
				{
					if (setStrokeColorOperator.PatternID != null)
					{
						PdfCosDictionary patternResource = this.context.GetPatternResource(setStrokeColorOperator.PatternID);
						PdfTilingPattern tilingPattern = PdfPattern.OrderMenuItem(patternResource) as PdfTilingPattern;

						if (tilingPattern != null)
						{
							// delete output operator
							this.outputOperators.Clear();

							// save old context
							PdfContentStreamContainer tempContext = this.context;

							// modify context
							this.context = tilingPattern.PatternContainer;

							// start processing the pattern resource
							this.NavigateRegistry(visitedDictionaries);

							// restore old context
							this.context = tempContext;
						}
					}
				}
			}

			// Navigate tiling pattern
			PdfSetFillColorNOperator setFillColorOperator = input as PdfSetFillColorNOperator;
			if (setFillColorOperator != null)
			{
				if (this.outputOperators.IndexOf(setFillColorOperator) != -1)
				{
					if (setFillColorOperator.PatternID != null)
					{
						PdfCosDictionary patternResource = this.context.GetPatternResource(setFillColorOperator.PatternID);
						PdfPattern pattern = PdfPattern.OrderMenuItem(patternResource);
						PdfTilingPattern tilingPattern = pattern as PdfTilingPattern;

						if (tilingPattern != null)
						{
							// delete output operator
							this.outputOperators.Clear();

							// save old context
							PdfContentStreamContainer tempContext = this.context;

							// modify context
							this.context = tilingPattern.PatternContainer;

							// start processing the pattern resource
							this.NavigateRegistry(visitedDictionaries);

							// restore old context
							this.context = tempContext;
						}
						else
						{
							// Shading patterns have no content stream, so only their shading is
							// offered to the subclass.
							PdfShadingPattern shadingPattern = pattern as PdfShadingPattern;
							if (shadingPattern != null)
							{
								this.TransformShading(shadingPattern.Shading);
							}
						}
					}
				}
			}

			// remove output operator
			this.outputOperators.Clear();
		}
		
		/// <summary>
		/// Process input operator.
		/// </summary>
		/// <param name="input">Operator input.</param>
		/// <param name="output">Operator output.</param>
		protected virtual void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// pass-through
			output.Add(input);
		}

		/// <summary>
		/// Transform shading.
		/// </summary>
		/// <param name="shading">Input shading.</param>
		protected virtual void TransformShading(PdfShading shading)
		{
			// no need to transform
		}

		/// <summary>
		/// Override to run additional code during object initialization.
		/// </summary>
		protected virtual void Setup()
		{
			// empty implementation
		}

		/// <summary>
		/// Override to run additional code during cleanup.
		/// </summary>
		protected virtual void CleanUp()
		{
			// empty implementation
		}
	}
}
