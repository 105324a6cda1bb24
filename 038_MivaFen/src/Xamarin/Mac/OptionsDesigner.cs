/*
 * Copies out the part of a content stream that lies inside marked-content sections bound to one
 * layer ID, together with the resources it uses. As the base parser feeds operators to
 * HandleOperator, it tracks the graphics state and a nesting counter. When a matching
 * property-list section opens from outside, it first writes the saved graphics state levels
 * through WriteGraphicsState, then echoes each operator and its operands into outputStream until
 * the section closes. Referenced resource entries are gathered into a fresh resources dictionary.
 * Show must hold the layer ID before parsing, and ResolvePackage and PublishStore give the results
 * afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.JpegDecoder;
using MivaFen.Graphics.Operators;
using MivaFen.Content;


namespace MivaFen.Xamarin.Mac
{
	internal class OptionsDesigner : PdfContentParser
	{
		/// <summary>
		/// Layer ID to copy, set through Show; it is compared with the ID read from each tagged
		/// property list.
		/// </summary>
		private string targetLayerID;
		/// <summary>
		/// Nesting depth inside the target section. It is 0 outside and rises with the opening
		/// section and with every BeginMarkedContent or BeginMarkedContentPropertyList nested in
		/// it. Each EndMarkedContent lowers it, and every operator seen while it is above 0 is
		/// copied.
		/// </summary>
		private int markedContentDepth;
		/// <summary>
		/// True between BeginText and EndText; decides whether text state is written when the
		/// section opens and whether a closing string is written when it ends.
		/// </summary>
		private bool insideText;

		/// <summary>
		/// Serializer for COS objects such as operands and inline-image dictionaries; it writes
		/// into the outputStream created in the constructor.
		/// </summary>
		private QueueInvoker writer;

		private PdfBlockStream outputStream;

		/// <summary>
		/// Resources dictionary for the copied content; its sub-dictionaries are the fields below.
		/// </summary>
		private PdfCosDictionary resources;
		private PdfCosDictionary xObjects;
		private PdfCosDictionary fonts;
		private PdfCosDictionary colorSpaces;
		private PdfCosDictionary extGStates;
		private PdfCosDictionary shadings;
		private PdfCosDictionary patterns;
		private PdfCosDictionary properties;

		/// <summary>
		/// Starts from a fresh PdfGraphicsState.
		/// </summary>
		internal OptionsDesigner(PdfContentStreamContainer container, byte[] content) : this(container, new PdfGraphicsState(), content)
		{
		}

		internal OptionsDesigner(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content)
			: base(container, initialState, content)
		{
			outputStream = new PdfBlockStream();

			// The writer is bound to the stream created on the line above.
			writer = new QueueInvoker(0, outputStream, new BuilderLayout(), false);

			markedContentDepth = 0;
			insideText = false;

			xObjects = new PdfCosDictionary();
			fonts = new PdfCosDictionary();
			colorSpaces = new PdfCosDictionary();
			extGStates = new PdfCosDictionary();
			shadings = new PdfCosDictionary();
			patterns = new PdfCosDictionary();
			properties = new PdfCosDictionary();

			resources = new PdfCosDictionary();
			// Each sub-dictionary is attached by reference, so entries that HandleOperator adds
			// later appear under the matching key of resources.
			resources[PdfNames.XObject] = xObjects;
			resources[PdfNames.Font] = fonts;
			resources[PdfNames.ColorSpace] = colorSpaces;
			resources[PdfNames.ExtGState] = extGStates;
			resources[PdfNames.Shading] = shadings;
			resources[PdfNames.Pattern] = patterns;
			resources[PdfNames.Properties] = properties;
		}

		internal string Show
		{
			get { return targetLayerID; }
			set { targetLayerID = value; }
		}
		
		internal PdfBlockStream ResolvePackage
		{
			get { return outputStream; }
			set { outputStream = value; }
		}
		
		internal PdfCosDictionary PublishStore
		{
			get { return resources; }
			set { resources = value; }
		}

		// PdfContentParser
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The current state; the handlers below change it in place.
			var state = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Each saved level gets a copy of the current state with its CTM reset to
				// identity, so the level's CTM holds only what is concatenated after this save.
				// That lets WriteGraphicsState write each level's matrix separately and have
				// nested levels compose again.
				var state2 = new PdfGraphicsState();
				state2.UpdateFromGraphicsState(state);
				graphicsState.Push(state2);

				state2.CTM.M11 = 1;
				state2.CTM.M12 = 0;
				state2.CTM.M21 = 0;
				state2.CTM.M22 = 1;
				state2.CTM.TX = 0;
				state2.CTM.TY = 0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				var state2 = graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// XObjects and shadings are recorded only when used inside the target section.
				if (markedContentDepth > 0)
				{
					var id = objectOperands[0] as PdfCosName;
					// Looked up in the current resource context; a result that is not a stream is
					// ignored.
					var xObject = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.XObject, id) as PdfCosStream;

					if (xObject != null)
					{
						xObjects[id] = xObject;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				insideText = true;
				// The text matrix starts from identity here, not from the current CTM. The CTM is
				// written separately for each saved level.
				state.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				insideText = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(state);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				var fontName = objectOperands[0] as PdfCosName;
				// Fonts are recorded even outside the section, because the state written at
				// section entry names the font through FontDictionaryID.
				var font = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;

				if (font != null)
				{
					fonts[fontName] = font;
				}

				// doubleOperands[0] holds the count of numeric operands, which start at index 1.
				// For /F1 12 Tf the array begins 1, 12, so the size is at index 1.
				state.FontSize = doubleOperands[1];
				state.FontDictionaryID = fontName.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				var id = objectOperands[0] as PdfCosName;
				// ExtGState entries are recorded even outside the section.
				var extGState = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.ExtGState, id) as PdfCosDictionary;

				if (extGState != null)
				{
					extGStates[id] = extGState;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				var id = objectOperands[0] as PdfCosName;
				// The name is kept in the state so that WriteGraphicsState can write it later.
				state.StrokeColorSpaceID = id.Value;

				// Names equal to any of three fixed strings from FileCollection are not looked up.
				// Any other name is copied from the context's ColorSpace dictionary when found.
				if ((id.Value != FileCollection.DetachQueue(15597)) && (id.Value != FileCollection.DetachQueue(15618)) && (id.Value != FileCollection.DetachQueue(15574)))
				{
					var colorSpace = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.ColorSpace, id);

					if (colorSpace != null)
					{
						colorSpaces[id] = colorSpace;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				var id = objectOperands[0] as PdfCosName;
				state.FillColorSpaceID = id.Value;

				if ((id.Value != FileCollection.DetachQueue(15597)) && (id.Value != FileCollection.DetachQueue(15618)) && (id.Value != FileCollection.DetachQueue(15574)))
				{
					var colorSpace = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.ColorSpace, id);

					if (colorSpace != null)
					{
						colorSpaces[id] = colorSpace;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (markedContentDepth > 0)
				{
					var id = objectOperands[0] as PdfCosName;
					var shading = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.Shading, id) as PdfCosDictionary;

					if (shading != null)
					{
						shadings[id] = shading;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Parses the inline image dictionary from the buffered operands. Inside the
				// section it is written out between two fixed strings.
				PdfCosDictionary dictionary = lastManager.ConnectActivity(workBuffer, 0, 0);

				if (markedContentDepth > 0)
				{
					Resource.DetachQueue(outputStream, FileCollection.DetachQueue(623889));
					dictionary.RegisterConfig(writer, 0);
					Resource.DetachQueue(outputStream, FileCollection.DetachQueue(623898));
				}

				// eat image data

				int i = lastManager.JoinPlugin.ReadByte();

				if (markedContentDepth > 0)
				{
					outputStream.WriteByte((byte)i);
				}

				// The single byte after the dictionary is consumed. A CR followed by LF counts as
				// one separator, so both bytes are consumed and copied.
				if (i == '\r')
				{
					if (lastManager.JoinPlugin.Peek() == '\n')
					{
						i = lastManager.JoinPlugin.ReadByte();

						if (markedContentDepth > 0)
						{
							outputStream.WriteByte((byte)i);
						}
					}
				}

				// Expected raw data length. It stays 0 unless W and H are positive, bpc is
				// non-zero, and the combination matches one of the cases below.
				long n = 0;

				int w = dictionary.OrderStub(PdfNames.W, 0);
				int h = dictionary.OrderStub(PdfNames.H, 0);
				int bpc = dictionary.OrderStub(FileCollection.DetachQueue(622697), 0);

				// The color space defaults to the same string that the 1-bit case accepts, so a
				// dictionary without that entry still gets a length when bpc is 1.
				string colorSpace = dictionary.AddDomain(FileCollection.DetachQueue(452307), FileCollection.DetachQueue(454745));

				if (w > 0 && h > 0 && bpc != 0)
				{
					if (bpc == 8)
					{
						if (colorSpace == FileCollection.DetachQueue(78171))
						{
							// Example: w = 10 and h = 2 give 60 bytes.
							n = (long)w * h * 3;
						}
						else if (colorSpace == FileCollection.DetachQueue(78180))
						{
							n = (long)w * h * 4;
						}
						else if (colorSpace == FileCollection.DetachQueue(623905))
						{
							n = (long)w * h;
						}
					}

					if (bpc == 1)
					{
						if ((colorSpace == FileCollection.DetachQueue(623905)) || (colorSpace == FileCollection.DetachQueue(454745)))
						{
							// Rows are padded to whole bytes. Example: w = 10 and h = 3 give (17 /
							// 8) * 3 = 6 bytes.
							n = (((long)w + 7) / 8) * h;
						}
					}
				}

				if (n > 0)
				{
					// A known length is read exactly, in chunks of at most 4096 bytes. A short
					// read ends the loop early, and the scan below continues from the current
					// position.
					var imageData = new byte[(int)Math.Min(n, 4096L)];
					long remaining = n;

					while (remaining > 0)
					{
						int count = lastManager.JoinPlugin.Read(imageData, 0, (int)Math.Min(remaining, (long)imageData.Length));

						if (count <= 0)
						{
							break;
						}

						if (markedContentDepth > 0)
						{
							outputStream.Write(imageData, 0, count);
						}

						remaining -= count;
					}
				}
				else
				{
					// With an unknown length, one byte is read and the scan below finds the end.
					i = lastManager.JoinPlugin.ReadByte();

					if (markedContentDepth > 0)
					{
						outputStream.WriteByte((byte)i);
					}
				}

				// Scans for E followed by I. The pair is accepted only when the next byte passes
				// ReferenceSite.JoinPlugin and the byte before E passes it or is '>' or '~'; any
				// other EI is treated as image data. The scan also stops at end of input.
				int previous = 0;

				while (i != -1)
				{
					if (i == 'E')
					{
						i = lastManager.JoinPlugin.ReadByte();

						if (markedContentDepth > 0)
						{
							outputStream.WriteByte((byte)i);
						}

						if (i == 'I')
						{
							if (ReferenceSite.JoinPlugin(lastManager.JoinPlugin.Peek()))
							{
								if (ReferenceSite.JoinPlugin(previous) || (previous == '>') || (previous == '~'))
								{
									if (markedContentDepth > 0)
									{
										// A newline is written after the copied EI to separate it
										// from the next copied operator.
										outputStream.WriteByte((byte)'\n');
									}

									break;
								}
							}
						}
					}

					previous = i;

					i = lastManager.JoinPlugin.ReadByte();

					if (markedContentDepth > 0)
					{
						outputStream.WriteByte((byte)i);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(state, doubleOperands);

				// The pattern name follows any numeric components; the pattern is recorded and its
				// name kept for WriteGraphicsState.
				if (objectOperands.Count > 0)
				{
					var id = objectOperands[0] as PdfCosName;
					var pattern = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.Pattern, id) as PdfCosDictionary;

					if (pattern != null)
					{
						patterns[id] = pattern;
					}

					state.StrokePatternColorID = id.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(state, doubleOperands);

				if (objectOperands.Count > 0)
				{
					var id = objectOperands[0] as PdfCosName;
					var pattern = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.Pattern, id) as PdfCosDictionary;

					if (pattern != null)
					{
						patterns[id] = pattern;
					}

					state.FillPatternColorID = id.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(state, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Inside the target section, a nested property-list section counts as marked
				// whatever its layer, so its EndMarkedContent stays balanced.
				bool marked = markedContentDepth > 0;

				PdfCosName tag = objectOperands[0] as PdfCosName;
				PdfCosName propertyListIdName = objectOperands[1] as PdfCosName;

				PdfCosDictionary propertyList = null;

				if (propertyListIdName != null)
				{
					propertyList = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.Properties, propertyListIdName) as PdfCosDictionary;
				}

				// Copying starts only for sections whose tag equals this fixed string and whose
				// property list's ID entry equals targetLayerID.
				if (tag.Value == FileCollection.DetachQueue(455170))
				{
					if (propertyList != null)
					{
						var layerID = propertyList.AddDomain(FileCollection.DetachQueue(24452), "");

						if (layerID == targetLayerID)
						{
							marked = true;

							// Entering the target section from outside, so the whole state stack
							// is written before any copied operator.
							if (markedContentDepth == 0)
							{
								// gather a graphics state from the first saved to the last restored from the stack

								Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25235));

								// store states onto collection

								int statesCount = graphicsState.Count;

								// Inserting each popped state at index 0 reverses the pop order,
								// so states[0] is the bottom level.
								var states = new List<MivaFen.Graphics.PdfGraphicsState>();

								while (graphicsState.Count > 0)
								{
									states.Insert(0, graphicsState.Pop());
								}

								// detach the final changed state from the last saved state

								for (int i = 0; i < statesCount - 1; i++)
								{
									// Each level below the top is written and followed by a
									// separator string. Example: with three states on the stack,
									// two levels are written this way, then the current state.
									WriteGraphicsState(outputStream, states[i]);

									Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25192));
								}

								// store back states

								for (int i = 0; i < states.Count; i++)
								{
									// Pushing in bottom-first order leaves the stack exactly as it
									// was.
									graphicsState.Push(states[i]);
								}

								// state is the top of the stack, peeked at the start of the call.
								WriteGraphicsState(outputStream, state);

								// When the section opens inside a text object, a fixed string is
								// written, followed by the font, rendering mode and text matrix.
								if (insideText)
								{
									Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25342));

									if (!string.IsNullOrEmpty(state.FontDictionaryID))
									{
										Resource.DetachQueue(outputStream, state.FontDictionaryID + FileCollection.DetachQueue(18973));
										Resource.ExtractWindow(outputStream, new double[] { state.FontSize });
										Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25397));
									}

									Resource.JoinPlugin(outputStream, new long[] { (int)state.TextRenderingMode });

									Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25365));

									// TextMatrix

									Resource.ExtractWindow(outputStream, new double[] { state.Tm.M11,
									            state.Tm.M12, state.Tm.M21, state.Tm.M22,
									            state.Tm.TX, state.Tm.TY });

									Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25349));
								}
							}
						}
					}
				}

				// marked is true here either because the section was already open or because this
				// one matched the layer.
				if (marked)
				{
					markedContentDepth++;
				}

				// Property lists are recorded only while inside. The opening section's own list is
				// recorded because the depth was raised just above.
				if (markedContentDepth > 0)
				{
					if (propertyList != null)
					{
						properties[propertyListIdName] = propertyList;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Outside the section, BeginMarkedContent is ignored, so its EndMarkedContent
				// later finds depth 0 and does nothing.
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Closing the outermost target section: an open text object gets a closing string,
				// then a fixed string is written, then one more string for each stack level above
				// the first. These match the levels written at entry when the stack depth is
				// unchanged.
				if (markedContentDepth == 1)
				{
					if (insideText)
					{
						Resource.DetachQueue(outputStream, FileCollection.DetachQueue(25404));
					}

					Resource.DetachQueue(outputStream, FileCollection.DetachQueue(623916));

					for (int i = 0; i < graphicsState.Count - 1; i++)
					{
						Resource.DetachQueue(outputStream, FileCollection.DetachQueue(24974));
					}
				}

				// At depth 0 this EndMarkedContent belongs to an unrelated section and changes
				// nothing. After dropping to 0, the closing EndMarkedContent itself is not echoed
				// below.
				if (markedContentDepth > 0)
				{
					markedContentDepth--;
				} 
			}

			// Every operator is echoed while inside, except BeginImage, whose data was copied
			// verbatim above. The opening BeginMarkedContentPropertyList is echoed because the
			// depth was raised before this check.
			if ((markedContentDepth > 0) && (op != PdfContentStreamOperatorType.BeginImage))
			{
				// For SetStrokeColorN and SetFillColorN the numbers are written before the names,
				// as in 0.5 /P1 scn. For other operators the names come first, as in /F1 12 Tf.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					if (doubleOperands[0] > 0)
					{
						Resource.ExtractWindow(outputStream, doubleOperands, 1, (int)doubleOperands[0]);
					}

					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands[i].UpdateDisk(writer, 0);

						// write a space

						outputStream.WriteByte((byte)32);
					}
				}
				else
				{
					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands[i].UpdateDisk(writer, 0);

						// write a space

						outputStream.WriteByte((byte)32);
					}

					if (doubleOperands[0] > 0)
					{
						Resource.ExtractWindow(outputStream, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				// The operator keyword is followed by a fixed string from FileCollection.
				var operatorString = PdfContentStreamOperator.InsertDatabase(op);

				Resource.DetachQueue(outputStream, operatorString + FileCollection.DetachQueue(25235));
			}
		}

		/// <summary>
		/// Writes one graphics state level: CTM, line parameters, stroke and fill color spaces and
		/// colors, dash pattern, then the text state. A color is written with its pattern name when
		/// the space ID equals a fixed string or the resolved space has type Pattern.
		/// </summary>
		private void WriteGraphicsState(Stream stream, MivaFen.Graphics.PdfGraphicsState state)
		{
			DirectoryDictionary.NavigateConnection(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);

			DirectoryDictionary.AllocateReference(stream, (int)state.LineCap);
			DirectoryDictionary.EnableMemory(stream, (int)state.LineJoin);
			DirectoryDictionary.ToggleForm(stream, state.LineWidth);
			DirectoryDictionary.AllocateResource(stream, state.MiterLimit);

			DirectoryDictionary.LoadImage(stream, state.StrokeColorSpaceID);

			if ((state.StrokeColorSpaceID == FileCollection.DetachQueue(15641)) || ((state.StrokeColorSpace != null) && (state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)))
			{
				DirectoryDictionary.CheckAssistant(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
			}
			else
			{
				DirectoryDictionary.OpenStream(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
			}

			DirectoryDictionary.CheckDatabase(stream, state.FillColorSpaceID);

			if ((state.FillColorSpaceID == FileCollection.DetachQueue(15641)) || ((state.FillColorSpace != null) && (state.FillColorSpace.Type == PdfColorSpaceType.Pattern)))
			{
				DirectoryDictionary.ListSelection(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
			}
			else
			{
				DirectoryDictionary.QuoteImage(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
			}

			DirectoryDictionary.BatchBuildTemplate(stream, state.DashPattern, state.DashPhase);

			Resource.DetachQueue(stream, FileCollection.DetachQueue(25342));

			// The font is written only when this state has a font selected.
			if (!string.IsNullOrEmpty(state.FontDictionaryID))
			{
				Resource.DetachQueue(stream, state.FontDictionaryID + FileCollection.DetachQueue(18973));
				Resource.ExtractWindow(stream, new double[] { state.FontSize });
				Resource.DetachQueue(stream, FileCollection.DetachQueue(25397));
			}

			Resource.JoinPlugin(stream, new long[] { (int)state.TextRenderingMode });

			Resource.DetachQueue(stream, FileCollection.DetachQueue(25365));

			// TextMatrix

			Resource.ExtractWindow(stream, new double[] { state.Tm.M11,
			            state.Tm.M12, state.Tm.M21, state.Tm.M22,
			            state.Tm.TX, state.Tm.TY });

			Resource.DetachQueue(stream, FileCollection.DetachQueue(25349));

			Resource.DetachQueue(stream, FileCollection.DetachQueue(25404));
		}
	}
}
