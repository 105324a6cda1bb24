/*
 * Scans a PDF content stream while tracking the graphics state, and copies out just the
 * marked-content region whose ActualText property equals PublishDrive, together with the resources
 * it uses. HandleOperator is called once per operator. It updates the base parser's state stack,
 * and while the kept-region depth parentQuery is above zero it also re-emits the operator and its
 * operands into the RebuildPackage buffer. When the first matching region opens, the whole
 * graphics state stack is replayed through DisconnectNode so the copied operators draw with the
 * same state, and when it closes those levels are closed again. Referenced resources are gathered
 * into seven per-category dictionaries that DisconnectActivity groups by category name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Overrides HandleOperator and relies on the base class's graphicsState stack, its context
	/// resource dictionary, the parentFilter reader and workBuffer.
	/// </summary>
	internal class TeltanexStream : PdfContentParser
	{
		/// <summary>
		/// Text compared against each Span's ActualText property to choose the region to copy;
		/// exposed as PublishDrive.
		/// </summary>
		private string parentContainer;
		/// <summary>
		/// Nesting depth of marked content inside the kept region. At zero, operators are only
		/// tracked; above zero, they are also written out. BDC and BMC raise it only when it is
		/// already non-zero or a match is found, and EMC lowers it.
		/// </summary>
		private int parentQuery;
		/// <summary>
		/// True between BeginText and EndText, so the region start can reopen a text object and the
		/// region end can close it.
		/// </summary>
		private bool rootQuery;
		/// <summary>
		/// Writer handed to NavigateReference and RebuildTextFile to emit COS objects; the
		/// constructor builds it around the initial parentWrapper.
		/// </summary>
		private SymbolInfo url;
		private PdfBlockStream parentWrapper;
		/// <summary>
		/// Resource dictionary mapping each category name to one of the seven dictionaries below,
		/// linked in the constructor.
		/// </summary>
		private PdfCosDictionary dataCount;
		/// <summary>
		/// Collected resources keyed by the name used in the content stream: XObjects here, then
		/// fonts, color spaces, ExtGStates, shadings, patterns and marked-content properties in the
		/// fields that follow.
		/// </summary>
		private PdfCosDictionary keywordsID;
		private PdfCosDictionary userDataSet;
		private PdfCosDictionary timerAvailable;
		private PdfCosDictionary timerCount;
		private PdfCosDictionary keywordsCollection;
		private PdfCosDictionary lineAvailable;
		private PdfCosDictionary nodeLength;

		/// <summary>
		/// Starts from a fresh PdfGraphicsState and passes the byte array to the base parser
		/// unchanged.
		/// </summary>
		internal TeltanexStream(PdfContentStreamContainer logPosition, byte[] managerInitialized)
			: this(logPosition, new PdfGraphicsState(), managerInitialized)
		{ }

		internal TeltanexStream(PdfContentStreamContainer logPosition, PdfGraphicsState managerInitialized, byte[] pathHeader)
			: base(logPosition, managerInitialized, pathHeader)
		{
			// The buffer has to exist before url is built, because url is created around it.
			parentWrapper = new PdfBlockStream();
			url = new SymbolInfo(0, parentWrapper, new DatabaseCollection(), false);

			parentQuery = 0;
			rootQuery = false;

			keywordsID = new PdfCosDictionary();
			userDataSet = new PdfCosDictionary();
			timerAvailable = new PdfCosDictionary();
			timerCount = new PdfCosDictionary();
			keywordsCollection = new PdfCosDictionary();
			lineAvailable = new PdfCosDictionary();
			nodeLength = new PdfCosDictionary();

			// Links each collected-resource dictionary into dataCount under its category name, so
			// entries added while parsing show up in DisconnectActivity without further copying.
			dataCount = new PdfCosDictionary();
			dataCount[PdfNames.XObject] = keywordsID;
			dataCount[PdfNames.Font] = userDataSet;
			dataCount[PdfNames.ColorSpace] = timerAvailable;
			dataCount[PdfNames.ExtGState] = timerCount;
			dataCount[PdfNames.Shading] = keywordsCollection;
			dataCount[PdfNames.Pattern] = lineAvailable;
			dataCount[PdfNames.Properties] = nodeLength;
		}

		internal string PublishDrive
		{
			get
			{
				return parentContainer;
			}
			set
			{
				parentContainer = value;
			}
		}

		/// <summary>
		/// Replacing the buffer does not rebuild url, which stays built around the buffer that
		/// existed at construction.
		/// </summary>
		internal PdfBlockStream RebuildPackage
		{
			get
			{
				return parentWrapper;
			}
			set
			{
				parentWrapper = value;
			}
		}

		/// <summary>
		/// Assigning a new dictionary does not redirect collection: HandleOperator keeps adding to
		/// the seven field dictionaries, which stay linked only to the dictionary built in the
		/// constructor.
		/// </summary>
		internal PdfCosDictionary DisconnectActivity
		{
			get
			{
				return dataCount;
			}
			set
			{
				dataCount = value;
			}
		}

		/// <summary>
		/// Handles one operator in two steps: the branch for its type updates the tracked state and
		/// collects resources, then, if inside the kept region, the operator is written out.
		/// doubleOperands[0] holds the count of numeric operands, which follow from index 1.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Peeked before any push or pop, so each branch acts on the state that was on top when
			// the operator arrived.
			PdfGraphicsState currentState = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The pushed copy inherits every setting of the current state except the CTM,
				// which is reset below.
				PdfGraphicsState newState = new PdfGraphicsState();
				newState.UpdateFromGraphicsState(currentState);

				graphicsState.Push(newState);

				// The new level's CTM starts at identity instead of the parent's, so each level
				// holds only the matrix applied at that level. The region-start replay writes one
				// state per level in order, so these matrices are read back one after another.
				newState.CTM.M11 = 1.0;
				newState.CTM.M12 = 0;
				newState.CTM.M21 = 0;
				newState.CTM.M22 = 1;
				newState.CTM.TX = 0;
				newState.CTM.TY = 0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// XObjects and shadings are recorded only inside the kept region, because only
				// then is their operator copied.
				if (parentQuery > 0)
				{
					PdfCosName XObjectName = objectOperands[0] as PdfCosName;

					// Resolves the name under the XObject category of context; a result that is
					// not a stream becomes null and is not recorded.
					PdfCosStream XObject = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.XObject, XObjectName) as PdfCosStream;
					if (XObject != null)
					{
						keywordsID[XObjectName] = XObject;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				rootQuery = true;

				// Per the PDF model, BT resets the text matrix to identity. The CTM is written
				// separately as cm, so it is not folded into Tm.
				currentState.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				rootQuery = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(currentState);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Fonts are recorded at any depth, because the region-start replay writes the
				// current FontDictionaryID and the copy then needs that font.
				PdfCosName fontName = objectOperands[0] as PdfCosName;

				PdfCosDictionary fontDictionary = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
				if (fontDictionary != null)
				{
					userDataSet[fontName] = fontDictionary;
				}

				// Index 1 is the first numeric operand, the size; the font name arrives in
				// objectOperands.
				currentState.FontSize = doubleOperands[1];
				currentState.FontDictionaryID = fontName.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName gsName = objectOperands[0] as PdfCosName;

				// ExtGState dictionaries are likewise recorded at any depth.
				PdfCosDictionary gsDictionary = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.ExtGState, gsName) as PdfCosDictionary;
				if (gsDictionary != null)
				{
					timerCount[gsName] = gsDictionary;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(currentState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				// The ID is stored so DisconnectNode can replay it later.
				currentState.StrokeColorSpaceID = colorSpaceName.Value;
				// device color spaces are not in resources, so do not get them
				if (colorSpaceName.Value != FunctionContext.SearchEditor(14929) && colorSpaceName.Value != FunctionContext.SearchEditor(14950) && colorSpaceName.Value != FunctionContext.SearchEditor(14906))
				{
					// Named color spaces are recorded at any depth, since DisconnectNode replays
					// StrokeColorSpaceID and FillColorSpaceID.
					PdfCosObject colorSpace = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceName);
					if (colorSpace != null)
					{
						timerAvailable[colorSpaceName] = colorSpace;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(currentState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				currentState.FillColorSpaceID = colorSpaceName.Value;
				// device color spaces are not in resources, so do not get them
				if (colorSpaceName.Value != FunctionContext.SearchEditor(14929) && colorSpaceName.Value != FunctionContext.SearchEditor(14950) && colorSpaceName.Value != FunctionContext.SearchEditor(14906))
				{
					PdfCosObject colorSpace = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceName);
					if (colorSpace != null)
					{
						timerAvailable[colorSpaceName] = colorSpace;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (parentQuery > 0)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;

					PdfCosDictionary shadingDictionary = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;
					if (shadingDictionary != null)
					{
						keywordsCollection[shadingName] = shadingDictionary;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Reads the inline image dictionary. The reads that follow continue on
				// parentFilter.CopyAddin, consuming the image data directly so the parser never
				// tokenizes it.
				PdfCosDictionary cosDictionary = parentFilter.PublishComponent(workBuffer, 0, 0);

				if (parentQuery > 0)
				{
					// XObject with subtype = Image
					SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(610995) /* "<<" */);
					cosDictionary.RebuildTextFile(url, 0);
					SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(611004) /* ">>" */);
				}

				//  After the closing angle bracket (of the image dictionary), exactly one white space..is required
				int b = parentFilter.CopyAddin.ReadByte();
				if (parentQuery > 0)
				{
					parentWrapper.WriteByte((byte)b);
				}
				// A CR LF pair counts as the single separator, so the LF is consumed as well and
				// not taken as data.
				if (b == (byte)'\r')
				{
					if (parentFilter.CopyAddin.Peek() == (byte)'\n')
					{
						b = parentFilter.CopyAddin.ReadByte();
						if (parentQuery > 0)
						{
							parentWrapper.WriteByte((byte)b);
						}
					}
				}

				// compute the number of bytes to skip for binary data
				long toskip = 0;
				// all these gets are required
				int w = cosDictionary.GenerateIcon(PdfNames.W, 0);
				int h = cosDictionary.GenerateIcon(PdfNames.H, 0);
				int bpc = cosDictionary.GenerateIcon(FunctionContext.SearchEditor(610986) /* BitsPerComponent */, 0);
				string cs = cosDictionary.ReduceStore(FunctionContext.SearchEditor(453827) /* ColorSpace */, FunctionContext.SearchEditor(456152) /* None */);
				// A missing or zero width, height or bit depth leaves toskip at 0, which falls
				// back to scanning for the end marker.
				if (w > 0 && h > 0 && bpc > 0)
				{
					// compute data length
					if (bpc == 8)
					{
						if (cs == FunctionContext.SearchEditor(35137) || cs == FunctionContext.SearchEditor(35146) || cs == FunctionContext.SearchEditor(611011) /* DeviceRGB, DeviceCMYK, DeviceGray */)
						{
							// Uses whole bytes per sample: for example, 4 by 2 pixels in the RGB
							// case gives 4*2*3 = 24 bytes. Casting w to long keeps the product
							// from overflowing int.
							toskip = (long)w * h * (cs == FunctionContext.SearchEditor(35137) ? 3/* DeviceRGB */ : (cs == FunctionContext.SearchEditor(35146) ? 4 /* DeviceCMYK */ : (cs == FunctionContext.SearchEditor(611011) ? 1 /* DeviceGray */ : 0)));
						}
					}
					// compute data length
					if (bpc == 1)
					{
						// for some reason '1bit (not indexed?)' image don't take multiples of bytes
						if (cs == FunctionContext.SearchEditor(611011)/*DeviceGray*/ || cs == FunctionContext.SearchEditor(456152)/*None*/)
						{
							// Each row is padded to a whole byte: width 10 and height 3 give
							// (10+7)/8 = 2 bytes per row, 6 bytes in all.
							toskip = ((w + 7L) / 8) * h;
						}
					}
				}

				// Other depths or color spaces give 0. In that case a single byte is read to seed
				// the scan instead of skipping a known length.
				if (toskip > 0)
				{
					// copy with no transform
					byte[] bData = new byte[(int)Math.Min(toskip, 4096L)];
					// Copies the computed length in chunks of at most 4096 bytes, stopping early
					// if the reader returns nothing.
					long remaining = toskip;
					while (remaining > 0)
					{
						int read = parentFilter.CopyAddin.Read(bData, 0, (int)Math.Min(remaining, (long)bData.Length));
						if (read <= 0)
						{
							break;
						}
						if (parentQuery > 0)
						{
							parentWrapper.Write(bData, 0, read);
						}
						remaining -= read;
					}
				}
				else
				{
					// look for end
					b = parentFilter.CopyAddin.ReadByte();
					if (parentQuery > 0)
					{
						parentWrapper.WriteByte((byte)b);
					}
				}

				// copy till EI to be safe, or -1
				int prevb = 0;
				while (b != -1)
				{
					if (b == (byte)'E')
					{
						b = parentFilter.CopyAddin.ReadByte();
						if (parentQuery > 0)
						{
							parentWrapper.WriteByte((byte)b);
						}

						if (b == (byte)'I')
						{
							// after EI there must either be EOF or whitespace
							// also there must be whitespace before EI
							if (SelectionLayout.CopyAddin(parentFilter.CopyAddin.Peek()))
							{
								if (SelectionLayout.CopyAddin(prevb) || prevb == (byte)'>' || prevb == (byte)'~')
								{
									if (parentQuery > 0)
									{
										// A newline follows the copied marker. The generic write
										// at the end skips BeginImage, since its dictionary and
										// data are already copied here.
										parentWrapper.WriteByte((byte)'\n');
									}
									break;
								}
							}
						}
					}
					prevb = b;
					b = parentFilter.CopyAddin.ReadByte();
					if (parentQuery > 0)
					{
						parentWrapper.WriteByte((byte)b);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(currentState, doubleOperands);

				// this operator sets the color of pattern
				if (objectOperands.Count > 0)
				{
					// When a pattern name is present, it is recorded at any depth and kept as the
					// pattern color ID for replay; SetFillColorN below does the same for fill.
					PdfCosName pattern = objectOperands[0] as PdfCosName;

					PdfCosDictionary patternDictionary = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.Pattern, pattern) as PdfCosDictionary;
					if (patternDictionary != null)
					{
						lineAvailable[pattern] = patternDictionary;
					}

					currentState.StrokePatternColorID = pattern.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(currentState, doubleOperands);

				// this operator sets the color of pattern
				if (objectOperands.Count > 0)
				{
					PdfCosName pattern = objectOperands[0] as PdfCosName;

					PdfCosDictionary patternDictionary = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.Pattern, pattern) as PdfCosDictionary;
					if (patternDictionary != null)
					{
						lineAvailable[pattern] = patternDictionary;
					}

					currentState.FillPatternColorID = pattern.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Starts as true when already inside the kept region, so nested marked content is
				// kept whatever its tag.
				bool keepContent = (parentQuery > 0);

				PdfCosDictionary properties = null;

				// objectOperands[0] is the tag and [1] the property list name; anything that is
				// not a name gives null, which leaves properties null.
				PdfCosName tag = objectOperands[0] as PdfCosName;
				PdfCosName properties_object = objectOperands[1] as PdfCosName;
				if (properties_object != null)
				{
					properties = PdfContentStreamContainer.OpenEmulator(context as PdfCosDictionary, PdfNames.Properties, properties_object) as PdfCosDictionary;
				}

				// keep marked content with definitions
				if (tag.Value == FunctionContext.SearchEditor(456564) /* Span */ && properties != null)
				{
					// is it the one we are looking for?
					if (properties.ReduceStore(FunctionContext.SearchEditor(23799) /* ActualText */, "") == parentContainer)
					{
						keepContent = true;
						// if it is the first instance, save graphics state stack
						if (parentQuery == 0)
						{
							// First match only: writes the token from id 24582, then replays the
							// full state stack so the copied operators start from the same state.
							SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24582));

							// unload graphics state, preserve non-content operators
							int c = graphicsState.Count;
							// Empties the stack into a list with the bottom level first, because
							// Insert(0) reverses the pop order; this exposes every level while
							// keeping the order for pushing back.
							List<PdfGraphicsState> states = new List<PdfGraphicsState>();
							while (graphicsState.Count > 0)
							{
								states.Insert(0, graphicsState.Pop());
							}

							// keep non-content operators
							for (int i = 0; i < c - 1; ++i)
							{
								// Writes each level below the top, each followed by the token from
								// id 24539. With three levels, two are written here with tokens
								// and the third by the call after the reload.
								DisconnectNode(parentWrapper, states[i]);

								SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24539));
							}

							// reload state
							for (int i = 0; i < states.Count; ++i)
							{
								// Pushing in list order rebuilds the stack exactly as it was.
								graphicsState.Push(states[i]);
							}

							// currentState is the top level, so it is written last, without a
							// following token.
							DisconnectNode(parentWrapper, currentState);

							// DisconnectNode ends with its own closed text block, so if the match
							// falls inside a text object, a new one is opened with the current
							// font, rendering mode and text matrix; EndMarkedContent closes it.
							if (rootQuery)
							{
								SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24689) /* BT */);

								if (!string.IsNullOrEmpty(currentState.FontDictionaryID))
								{
									SolutionOptions.SearchEditor(parentWrapper, currentState.FontDictionaryID + FunctionContext.SearchEditor(18305));
									SolutionOptions.SortAddin(parentWrapper, new double[] { currentState.FontSize });
									SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24744) /* Tf */);
								}

								SolutionOptions.CopyAddin(parentWrapper, new long[] { (int)currentState.TextRenderingMode });
								SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24712) /* Tr */);

								SolutionOptions.SortAddin(parentWrapper, new double[] { currentState.Tm.M11, currentState.Tm.M12, currentState.Tm.M21, currentState.Tm.M22, currentState.Tm.TX, currentState.Tm.TY });
								SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24696) /* Tm */);
							}
						}
					}
				}

				// The depth rises before the generic write below, so the BDC itself is copied.
				if (keepContent)
				{
					++parentQuery;
				}

				if (parentQuery > 0)
				{
					// The property list is recorded as a resource only while inside the kept
					// region.
					if (properties != null)
					{
						// add resource to resources
						nodeLength[properties_object] = properties;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC counts only inside the kept region, which keeps the depth balanced with its
				// EMC; outside the region, both are ignored.
				if (parentQuery > 0)
				{
					++parentQuery;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Closing the outermost kept level drops the depth to 0 before the generic write,
				// so EMC is written here explicitly. It is followed by ET if a text object was
				// reopened, and by one closing token per level below the top.
				if (parentQuery == 1)
				{
					SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(611022) /* EMC */);

					if (rootQuery)
					{
						SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24751) /* ET */);
					}

					// restore state
					for (int i = 0; i < graphicsState.Count - 1; ++i)
					{
						// Count - 1 matches the tokens written at the region start only if the
						// copied operators left the stack at the same depth.
						SolutionOptions.SearchEditor(parentWrapper, FunctionContext.SearchEditor(24321));
					}
				}

				if (parentQuery > 0)
				{
					--parentQuery;
				}
			}

			//////////////////
			// write operator
			if (parentQuery > 0 && op != PdfContentStreamOperatorType.BeginImage)
			{
				// SCN and scn place the pattern name after the numeric components, so their
				// numbers are written first, unlike other operators.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					// pattern is not last operand
					if (doubleOperands[0] > 0)
					{
						// Writes doubleOperands[0] numbers starting at index 1; for example, a
						// count of 3 writes indexes 1 to 3.
						SolutionOptions.SortAddin(parentWrapper, doubleOperands, 1, (int)doubleOperands[0]);
					}
					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands[i].NavigateReference(url, 0);
						parentWrapper.WriteByte((byte)' ');
					}
				}
				else
				{
					// regular order
					for (int i = 0; i < objectOperands.Count; ++i)
					{
						objectOperands[i].NavigateReference(url, 0);
						parentWrapper.WriteByte((byte)' ');
					}
					if (doubleOperands[0] > 0)
					{
						SolutionOptions.SortAddin(parentWrapper, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				// The operator name is written followed by the token from id 24582.
				string name = PdfContentStreamOperator.CopyXmlFile(op);
				SolutionOptions.SearchEditor(parentWrapper, name + FunctionContext.SearchEditor(24582));
			}
		}

		/// <summary>
		/// Writes one graphics state as operators. It passes the CTM, line cap, join, width, miter
		/// limit, stroke and fill color spaces and colors, and the dash pattern to
		/// AssistantDictionary in that order, then a text block with font, rendering mode and text
		/// matrix.
		/// </summary>
		private void DisconnectNode(Stream logPosition, PdfGraphicsState managerInitialized)
		{
			AssistantDictionary.CleanBuilder(logPosition, managerInitialized.CTM.M11, managerInitialized.CTM.M12, managerInitialized.CTM.M21, managerInitialized.CTM.M22, managerInitialized.CTM.TX, managerInitialized.CTM.TY);
			AssistantDictionary.UncheckGroup(logPosition, (int)managerInitialized.LineCap);
			AssistantDictionary.CleanContext(logPosition, (int)managerInitialized.LineJoin);
			AssistantDictionary.ClearDisk(logPosition, managerInitialized.LineWidth);
			AssistantDictionary.UpdateWindow(logPosition, managerInitialized.MiterLimit);

			AssistantDictionary.PrintDrive(logPosition, managerInitialized.StrokeColorSpaceID);
			// Uses the pattern form, which adds StrokePatternColorID, when the ID is the one
			// labelled Pattern or the resolved space has Pattern type; otherwise the plain writer
			// gets the components. Fill follows the same rule below.
			if (managerInitialized.StrokeColorSpaceID == FunctionContext.SearchEditor(14973) /* "Pattern" */ || (managerInitialized.StrokeColorSpace != null && managerInitialized.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				AssistantDictionary.FindSymbol(logPosition, managerInitialized.StrokeColorSpace, managerInitialized.StrokePatternColorID, managerInitialized.StrokeColor, 0, managerInitialized.StrokeColor.Length);
			}
			else
			{
				AssistantDictionary.ViewAspect(logPosition, managerInitialized.StrokeColorSpace, managerInitialized.StrokeColor, 0, managerInitialized.StrokeColor.Length);
			}
			AssistantDictionary.ViewXmlFile(logPosition, managerInitialized.FillColorSpaceID);
			if (managerInitialized.FillColorSpaceID == FunctionContext.SearchEditor(14973) /* "Pattern" */ || (managerInitialized.FillColorSpace != null && managerInitialized.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				AssistantDictionary.DisablePackage(logPosition, managerInitialized.FillColorSpace, managerInitialized.FillPatternColorID, managerInitialized.FillColor, 0, managerInitialized.FillColor.Length);
			}
			else
			{
				AssistantDictionary.DetachOutline(logPosition, managerInitialized.FillColorSpace, managerInitialized.FillColor, 0, managerInitialized.FillColor.Length);
			}
			AssistantDictionary.OrderContext(logPosition, managerInitialized.DashPattern, managerInitialized.DashPhase);

			// The font is written only when FontDictionaryID is set; rendering mode and text
			// matrix are always written.
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24689) /* BT */);
			if (!string.IsNullOrEmpty(managerInitialized.FontDictionaryID))
			{
				SolutionOptions.SearchEditor(logPosition, managerInitialized.FontDictionaryID + FunctionContext.SearchEditor(18305));
				SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized.FontSize });
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24744) /* Tf */);
			}
			SolutionOptions.CopyAddin(logPosition, new long[] { (int)managerInitialized.TextRenderingMode });
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24712) /* Tr */);
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized.Tm.M11, managerInitialized.Tm.M12, managerInitialized.Tm.M21, managerInitialized.Tm.M22, managerInitialized.Tm.TX, managerInitialized.Tm.TY });
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24696) /* Tm */);
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24751) /* ET */);
		}
	}
}
