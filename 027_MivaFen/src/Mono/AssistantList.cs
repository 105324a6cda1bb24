/*
 * Acts as a PdfContentParser over the given content bytes and copies out one marked-content group,
 * the one whose property dictionary id equals SelectTreeNode, together with the named resources it
 * uses. For each operator it is given, HandleOperator first updates the graphics-state stack, the
 * text-object flag and the colors. When the matching group opens, it writes the accumulated
 * graphics and text state to LoadVector. While groupDepth stays above zero it writes each operator
 * back out with its operands. Resources are gathered into the category dictionaries held by
 * UnregisterGroup. Inline image data is read straight from the source and echoed byte by byte.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using System.Security.Cryptography;

namespace MivaFen.Mono
{
	internal class AssistantList : PdfContentParser
	{

		string groupId;
		/// <summary>
		/// Zero outside the target group and set to 1 when the matching
		/// BeginMarkedContentPropertyList opens it. Each nested marked-content begin raises it and
		/// each EndMarkedContent lowers it. Output is produced only while it is above zero.
		/// </summary>
		int groupDepth;
		/// <summary>
		/// True between BeginText and EndText. At group start it decides whether a text object is
		/// reopened, and at group end whether one is closed.
		/// </summary>
		bool inTextObject;
		PdfBlockStream outputStream;
		PdfCosDictionary propertiesResources;
		PdfCosDictionary xObjectResources;
		PdfCosDictionary fontResources;
		PdfCosDictionary extGStateResources;
		PdfCosDictionary colorSpaceResources;
		PdfCosDictionary shadingResources;
		PdfCosDictionary patternResources;
		/// <summary>
		/// Top-level resource dictionary, whose entries are the seven category dictionaries above,
		/// held by reference.
		/// </summary>
		PdfCosDictionary resources;

		/// <summary>
		/// Serializes COS objects, such as inline image dictionaries and object operands, into the
		/// stream created in the constructor.
		/// </summary>
		ActivityDesigner writer;
		internal AssistantList(PdfContentStreamContainer container, byte[] content) : this(container, new PdfGraphicsState(), content) {
			
		}
		internal AssistantList(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content) : base(container, initialState, content) {
			outputStream = new PdfBlockStream();
			writer = new ActivityDesigner (0, outputStream, new OutlineService(), false);

			groupDepth = 0;
			inTextObject = false;
			xObjectResources = new PdfCosDictionary ();
			fontResources = new PdfCosDictionary ();
			colorSpaceResources = new PdfCosDictionary ();
			extGStateResources = new PdfCosDictionary ();
			shadingResources = new PdfCosDictionary ();
			patternResources = new PdfCosDictionary ();
			propertiesResources = new PdfCosDictionary ();
			resources = new PdfCosDictionary ();

			// Because the categories are registered up front and shared by reference, entries
			// added to a category during parsing appear in UnregisterGroup, and every category is
			// present even when empty.
			resources [PdfNames.XObject] = xObjectResources;
			resources [PdfNames.Font] = fontResources;
			resources [PdfNames.ColorSpace] = colorSpaceResources;
			resources [PdfNames.ExtGState] = extGStateResources;
			resources [PdfNames.Shading] = shadingResources;
			resources [PdfNames.Pattern] = patternResources;
			resources [PdfNames.Properties] = propertiesResources;
		}
		/// <summary>
		/// Id of the group to extract. It is compared with a value read from the property
		/// dictionary of each BeginMarkedContentPropertyList that carries the expected tag.
		/// </summary>
		internal string SelectTreeNode {
			get {
				return groupId;
			}
			set {
				groupId = value;
			}
		}
		internal PdfBlockStream LoadVector {
			get {
				return outputStream;
			}
			set {
				outputStream = value;
			}
		}

		/// <summary>
		/// Resource dictionary collecting every resource name resolved while parsing, grouped by
		/// category.
		/// </summary>
		internal PdfCosDictionary UnregisterGroup {
			get {
				return resources;
			}
			set {
				resources = value;
			}
		}

		/// <summary>
		/// Runs in two steps. First an operator-specific branch updates state and records any
		/// resource the operator names. Then, if groupDepth is above zero after that branch, the
		/// operator is written back out with its operands (BeginImage excepted, since it copies
		/// itself).
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<PdfCosObject> objectOperands, System.Collections.Generic.HashSet<PdfCosDictionary> ancestors) {
			PdfGraphicsState gs = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
                // The copy is pushed as a new object, so later changes to it leave the saved level
                // untouched.
                PdfGraphicsState graphicsStateCopy = new PdfGraphicsState();
                graphicsStateCopy.UpdateFromGraphicsState(gs);
                graphicsState.Push(graphicsStateCopy);

                // The new level's CTM starts from identity instead of inheriting the parent's
                // matrix, so each stack level holds only the matrices concatenated after its own
                // save. WriteGraphicsState then writes the levels one by one at group start.
                graphicsStateCopy.CTM.M11 = 1;
                graphicsStateCopy.CTM.M12 = 0;
                graphicsStateCopy.CTM.M21 = 0;
                graphicsStateCopy.CTM.M22 = 1;
                graphicsStateCopy.CTM.TX = 0;
                graphicsStateCopy.CTM.TY = 0;

			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
                PdfGraphicsState restored_gs = graphicsState.Pop();

			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				HandleSetLineWidth(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap) {
				HandleSetLineCap(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				HandleSetLineJoin(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject) {
				// XObjects are recorded only inside the group, the only place where the operator
				// naming them is written out.
				if (groupDepth > 0) {
					PdfCosName xObjectResourceDictionaryID = objectOperands[0] as PdfCosName;
					// A result that is not a stream is dropped by the as-cast, and nothing is
					// recorded.
					PdfCosStream xObject = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.XObject, xObjectResourceDictionaryID) as PdfCosStream;
					if (xObject != null) {
						xObjectResources[xObjectResourceDictionaryID] = xObject;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText) {
				inTextObject = true;
				// The text matrix starts as identity when a text object opens.
				gs.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText) {
				inTextObject = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				HandleSetTextRendering(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				HandleSetTextMatrix(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				HandleMoveStartNextTextLine(gs);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				HandleMoveTextPosition(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				HandleMoveTextPositionSetLeading(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
				// Fonts are recorded at any depth, because a font chosen before the group is
				// written again at group start through FontDictionaryID.
				PdfCosName fontResourceDictionaryID = objectOperands[0] as PdfCosName;
				PdfCosDictionary font = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.Font, fontResourceDictionaryID) as PdfCosDictionary;
				if (font != null) {
					fontResources[fontResourceDictionaryID] = font;
				}
				// doubleOperands[0] holds the count of numeric operands, which start at index 1,
				// so index 1 is the first number, the size.
				gs.FontSize = doubleOperands[1];
				gs.FontDictionaryID = fontResourceDictionaryID.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
				PdfCosName colorSpaceResourceDictionaryID = objectOperands[0] as PdfCosName;
				// Records an ExtGState dictionary at any depth, despite the variable name.
				PdfCosDictionary colorSpace = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.ExtGState, colorSpaceResourceDictionaryID) as PdfCosDictionary;
				if (colorSpace != null) {
					extGStateResources[colorSpaceResourceDictionaryID] = colorSpace;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				HandleSetStrokeColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName colorSpaceResourceDictionaryID = objectOperands[0] as PdfCosName;
				gs.StrokeColorSpaceID = colorSpaceResourceDictionaryID.Value;
				// Three SolutionList names are stored as ids only and are not resolved as
				// ColorSpace resources. Any other name is resolved and recorded at any depth,
				// since WriteGraphicsState writes the stroke color space id at group start.
				if (colorSpaceResourceDictionaryID.Value != SolutionList.UncheckAction(15455) && colorSpaceResourceDictionaryID.Value != SolutionList.UncheckAction(15476) && colorSpaceResourceDictionaryID.Value != SolutionList.UncheckAction(15432)) {
					PdfCosObject colorSpace = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceResourceDictionaryID);
					if (colorSpace != null) {
						colorSpaceResources[colorSpaceResourceDictionaryID] = colorSpace;
					}
				}

			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				HandleSetFillColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpaceResourceDictionaryID = objectOperands[0] as PdfCosName;
				gs.FillColorSpaceID = colorSpaceResourceDictionaryID.Value;
				// Same rule as the stroke case; the id feeds the fill part of WriteGraphicsState.
				if (colorSpaceResourceDictionaryID.Value != SolutionList.UncheckAction(15455) && colorSpaceResourceDictionaryID.Value != SolutionList.UncheckAction(15476) && colorSpaceResourceDictionaryID.Value != SolutionList.UncheckAction(15432)) {
					PdfCosObject colorSpace = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceResourceDictionaryID);
					if (colorSpace != null) {
						colorSpaceResources[colorSpaceResourceDictionaryID] = colorSpace;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading) {
				// Shadings, like XObjects, are recorded only inside the group.
				if (groupDepth > 0) {
					PdfCosName shadingResourceDictionaryID = objectOperands[0] as PdfCosName;
					PdfCosDictionary shading = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.Shading, shadingResourceDictionaryID) as PdfCosDictionary;
					if (shading != null) {
						shadingResources[shadingResourceDictionaryID] = shading;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage) {
				// Reads the inline image dictionary. The image data that follows is then consumed
				// directly from parentUrl.UncheckDevice.
				PdfCosDictionary imageDictionary = parentUrl.GenerateGroup(workBuffer, 0, 0);


				// Inside the group, the dictionary is written out between two SolutionList
				// strings.
				if (groupDepth > 0) {
					WindowAttribute.UncheckAction(outputStream, SolutionList.UncheckAction(623539));

					imageDictionary.CleanConnection(writer, 0);
					WindowAttribute.UncheckAction(outputStream, SolutionList.UncheckAction(623548));
				}
				// One separator byte after the dictionary is consumed and echoed. A 13 followed by
				// 10 is taken together as a two-byte separator.
				int ch = parentUrl.UncheckDevice.ReadByte();
				if (groupDepth > 0)
					outputStream.WriteByte((byte)ch);

				if (ch == 13 && parentUrl.UncheckDevice.Peek() == 10) {
					ch = parentUrl.UncheckDevice.ReadByte();
					if (groupDepth > 0)
						outputStream.WriteByte((byte)ch);
				}


                // Despite its name, width holds the length of the image data in bytes. It stays 0
                // when no length can be derived, and that choice sends the code to the byte scan
                // below.
                long width = 0;
                int imageWidth = imageDictionary.CleanPlugin(PdfNames.W, 0);
                int height = imageDictionary.CleanPlugin(PdfNames.H, 0);
                int bitsPerColor = imageDictionary.CleanPlugin(SolutionList.UncheckAction(622438), 0);
                // The second argument is the default returned when the dictionary has no color
                // space entry, and that default is one of the ids accepted in the 1-bit case.
                string colorSpaceId = imageDictionary.DisposeReference(SolutionList.UncheckAction(452000), SolutionList.UncheckAction(454438));

                if (imageWidth > 0 && height > 0 && bitsPerColor != 0)
                {
                    // Multiplying as long keeps W times H from overflowing int; for example, 100
                    // by 50 gives 5000 pixels.
                    long pixels = (long)imageWidth * height;
                    // At 8 bits, the three recognized ids give 3, 4 and 1 bytes per pixel, so 5000
                    // pixels become 15000, 20000 or 5000 bytes. The MaxValue checks leave width at
                    // 0 rather than letting it overflow.
                    if (bitsPerColor == 8)
                    {
                        if (colorSpaceId == SolutionList.UncheckAction(78057))
                            width = pixels <= long.MaxValue / 3 ? pixels * 3 : 0;
                        else if (colorSpaceId == SolutionList.UncheckAction(78066))
                            width = pixels <= long.MaxValue / 4 ? pixels * 4 : 0;
                        else if (colorSpaceId == SolutionList.UncheckAction(623555))
                            width = pixels;
                    }
                    // At 1 bit, each row is padded to whole bytes: W=10 and H=4 give (10+7)/8 = 2
                    // bytes per row, 8 bytes in all.
                    if (bitsPerColor == 1)
                    {
                        if (colorSpaceId == SolutionList.UncheckAction(623555) || colorSpaceId == SolutionList.UncheckAction(454438))
                            width = ((long)imageWidth + 7) / 8 * height;
                    }
                }

                if (width > 0)
                {
                    // Copies in chunks of at most 65536 bytes. If Read returns 0 or less the loop
                    // stops early, leaving the rest of the computed length unread.
                    byte[] dataBuffer = new byte[(int)Math.Min(width, 65536L)];
                    long remaining = width;
                    while (remaining > 0)
                    {
                        int ir = parentUrl.UncheckDevice.Read(dataBuffer, 0, (int)Math.Min(remaining, (long)dataBuffer.Length));
                        if (ir <= 0)
                            break;
                        if (groupDepth > 0)
                        {
                            outputStream.Write(dataBuffer, 0, ir);
                        }
                        remaining -= ir;
                    }
                }
                else
                {
                    // With no known length, one more byte is read to start the scan.
                    ch = parentUrl.UncheckDevice.ReadByte();
                    if (groupDepth > 0)
                        outputStream.WriteByte((byte)ch);
                }
                

				// Scans byte by byte, echoing each byte inside the group, until it finds byte 69
				// followed by 73, where the next byte passes NodeToken.UncheckDevice and the
				// previous byte passes it or equals 62 or 126. When the length was known, the data
				// has already been skipped, so matching bytes inside binary data cannot end the
				// image early. End of stream (-1) also stops the loop.
				int prevCh = 0;
				while (ch != -1) {

					if (ch == 69) {
						ch = parentUrl.UncheckDevice.ReadByte();
						if (groupDepth > 0)
							outputStream.WriteByte((byte)ch);
						if (ch == 73 && NodeToken.UncheckDevice(parentUrl.UncheckDevice.Peek()) && (NodeToken.UncheckDevice(prevCh) || prevCh == 62 || prevCh == 126)) {
							// A byte 10 is appended after the marker in the output.
							if (groupDepth > 0)
								outputStream.WriteByte((byte)10);
							break;
						}
					}
					prevCh = ch;
					ch = parentUrl.UncheckDevice.ReadByte();
					if (groupDepth > 0) {
						outputStream.WriteByte((byte)ch);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
				HandleSetStrokeColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
				// A name operand, when present, is looked up among Pattern resources and recorded,
				// and its id is kept for the pattern branch of WriteGraphicsState.
				HandleSetStrokeColor(gs, doubleOperands);
				if (objectOperands.Count > 0) {
					PdfCosName colorResourceDictionaryID = objectOperands[0] as PdfCosName;
					PdfCosDictionary patternColorSpace = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.Pattern, colorResourceDictionaryID) as PdfCosDictionary;
					if (patternColorSpace != null) {
						patternResources[colorResourceDictionaryID] = patternColorSpace;
					}
					gs.StrokePatternColorID = colorResourceDictionaryID.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor) {
				HandleSetFillColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN) {
				HandleSetFillColor(gs, doubleOperands);
				if (objectOperands.Count > 0) {
					PdfCosName colorResourceDictionaryID = objectOperands[0] as PdfCosName;
					PdfCosDictionary patternColorSpace = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.Pattern, colorResourceDictionaryID) as PdfCosDictionary;
					if (patternColorSpace != null) {
						patternResources[colorResourceDictionaryID] = patternColorSpace;
					}
					gs.FillPatternColorID = colorResourceDictionaryID.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				HandleSetRgbStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				HandleSetRgbFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				HandleSetCmykStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				HandleSetCmykFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				HandleSetGrayStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				HandleSetGrayFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
				// A sequence opened inside the group always deepens it. At depth zero, only a
				// sequence with the SolutionList tag whose property dictionary id equals
				// SelectTreeNode starts the group.
				bool nestedGroup = groupDepth > 0;
				var propertyDictionary = null as PdfCosDictionary;


				PdfCosName groupNameOrTag = objectOperands[0] as PdfCosName;
				// This is null unless the operand is a name, so an inline property dictionary is
				// never looked up and can never start the group.
				PdfCosName propertiesResourceDictionaryID = objectOperands[1] as PdfCosName;

				if (propertiesResourceDictionaryID != null) {
					propertyDictionary = PdfContentStreamContainer.SelectAssembly(context as PdfCosDictionary, PdfNames.Properties, propertiesResourceDictionaryID) as PdfCosDictionary;
				}

				if (groupNameOrTag.Value == SolutionList.UncheckAction(454863) && propertyDictionary !=null) {
					var groupID = propertyDictionary.DisposeReference(SolutionList.UncheckAction(24310), "");
					if (groupID == SelectTreeNode) {
						nestedGroup = true;
						// Starting the group: the accumulated state is written before this
						// operator is emitted, so the extracted content opens with the same
						// graphics and text state.
						if (groupDepth == 0) {
							//push graphics state
							WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25093));

							// Example: with three states on the stack, gss becomes bottom-to-top
							// [s0, s1, s2]. The loop writes s0 and s1, each followed by the 25050
							// string, and then gs, which is s2, is written without one.
							var skip = graphicsState.Count;
							List<PdfGraphicsState> gss = new List<PdfGraphicsState>();
							while (graphicsState.Count > 0) {
								gss.Insert(0, graphicsState.Pop());
							}
							int i;
							for (i = 0; i < skip - 1; i++) {
								WriteGraphicsState(LoadVector, gss[i]);
								WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25050));
							}
							// Pushing gss back bottom first restores the stack to exactly how it
							// was.
							for (int j=0; j < gss.Count; j++) 
                                graphicsState.Push(gss[j]);

							WriteGraphicsState(LoadVector, gs);

							// A group starting inside a text object reopens one, with the current
							// font, rendering mode and text matrix.
							if (inTextObject) {
                                //begin text
                                WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25200));

                                if (!string.IsNullOrEmpty(gs.FontDictionaryID))
                                {
                                    WindowAttribute.UncheckAction(LoadVector, gs.FontDictionaryID + SolutionList.UncheckAction(18831));
                                    WindowAttribute.HidePackage((Stream)LoadVector, new double[] { gs.FontSize });
                                    WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25255));
                                }

                                WindowAttribute.UncheckDevice(LoadVector, new long[] { (int)gs.TextRenderingMode });
                                WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25223));
                                WindowAttribute.HidePackage((Stream)LoadVector, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
                                WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25207));

                            }
                        }
					}

				}
				if (nestedGroup) {
					// Raising the depth here lets the emit step below write this operator, so the
					// group's opening operator is part of the output.
					groupDepth++;
				}
				// Property dictionaries are recorded only once the group is open, including the
				// one that starts it.
				if (groupDepth > 0 && propertyDictionary != null) {
					propertiesResources[propertiesResourceDictionaryID] = propertyDictionary;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
				// Outside the group this does nothing, so only sequences inside the group are
				// counted and matched by EndMarkedContent.
				if (groupDepth > 0) {
					groupDepth++;
				}

			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
				// Depth 1 means this EndMarkedContent closes the group itself.
				if (groupDepth == 1) {
					if (inTextObject) {
						//end text
						WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(25262));

					}
					// Then the 623566 string is written, followed by one 24832 string for each
					// stack level above the bottom. With a stack of three, this writes two,
					// matching the two separators written at group start.
					WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(623566));
					//restore graphics state
					for (int i = 0; i < graphicsState.Count - 1; i++) {
						WindowAttribute.UncheckAction(LoadVector, SolutionList.UncheckAction(24832));
					}
				}
				// Decrementing before the emit step means the group's own closing operator is not
				// emitted there. Closers at depth 2 or more still are.
				if (groupDepth > 0) {
					groupDepth--;
				}


			}
			// Writes the operator in content-stream form, operands first and then the operator
			// name from PdfContentStreamOperator.HideSolution plus a SolutionList string.
			if (groupDepth > 0 && op != PdfContentStreamOperatorType.BeginImage) {

				// For SetStrokeColorN and SetFillColorN, the numeric components come before the
				// name operand, as a pattern name follows its components.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN) {
					if (doubleOperands[0] > 0) {
						WindowAttribute.HidePackage((Stream)LoadVector, doubleOperands, 1, (int)doubleOperands[0]);
					}
					for (int i = 0; i < objectOperands.Count; i++) {
						objectOperands[i].OrderClient(writer, 0);
						outputStream.WriteByte((byte)32);
					}
				}
				else {
					// Other operators write name operands before numbers, for example a font name
					// before its size. Each object is followed by a separator byte 32.
					for (int i = 0; i < objectOperands.Count; i++) {
						objectOperands[i].OrderClient(writer, 0);
						outputStream.WriteByte((byte)32);
					}

					if (doubleOperands[0] > 0) {
						WindowAttribute.HidePackage((Stream)LoadVector, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}
				var command = PdfContentStreamOperator.HideSolution(op);
				WindowAttribute.UncheckAction(LoadVector, command + SolutionList.UncheckAction(25093));
			}
		}
		/// <summary>
		/// Writes one graphics state as a run of operators: CTM, line cap, join, width and miter
		/// limit, the stroke and fill color space and color, the dash, and then a text object
		/// carrying font, rendering mode and text matrix.
		/// </summary>
		void WriteGraphicsState(System.IO.Stream s, PdfGraphicsState gs) {
			DeviceSet.PrintIcon(s, gs.CTM.M11, gs.CTM.M12, gs.CTM.M21, gs.CTM.M22, gs.CTM.TX, gs.CTM.TY);
			DeviceSet.BatchBuildStub(s, (int)gs.LineCap);
			DeviceSet.PublishAction(s, (int)gs.LineJoin);
			DeviceSet.ReplaceSelection(s, gs.LineWidth);
			DeviceSet.ListSolution(s, gs.MiterLimit);

			DeviceSet.ConnectAspect(s, gs.StrokeColorSpaceID);
			// The pattern form, which also passes the pattern id, is used when the id equals a
			// SolutionList name or the resolved color space is of Pattern type; otherwise the
			// plain color form is used.
			if (gs.StrokeColorSpaceID == SolutionList.UncheckAction(15499) || (gs.StrokeColorSpace != null && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)) {
				DeviceSet.DisposeDirectory(s, gs.StrokeColorSpace, gs.StrokePatternColorID, gs.StrokeColor, 0, gs.StrokeColor.Length);
			} else {
				DeviceSet.DisableTemplate(s, gs.StrokeColorSpace, gs.StrokeColor, 0, gs.StrokeColor.Length);
			}

			DeviceSet.BuildPackage(s, gs.FillColorSpaceID);
			if (gs.FillColorSpaceID == SolutionList.UncheckAction(15499) || (gs.FillColorSpace != null && gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)) {
				DeviceSet.ReplacePlugin(s, gs.FillColorSpace, gs.FillPatternColorID, gs.FillColor, 0, gs.FillColor.Length);
			}
			else {
				DeviceSet.CleanSymbol(s, gs.FillColorSpace, gs.FillColor, 0, gs.FillColor.Length);
			}



			DeviceSet.NavigateActivity(s, gs.DashPattern, gs.DashPhase);

            //begin text
            WindowAttribute.UncheckAction(s, SolutionList.UncheckAction(25200));

            // The font line is written only when a font has been set.
            if (!string.IsNullOrEmpty(gs.FontDictionaryID))
            {
                WindowAttribute.UncheckAction(s, gs.FontDictionaryID + SolutionList.UncheckAction(18831));
                WindowAttribute.HidePackage(s, new double[] { gs.FontSize });
                WindowAttribute.UncheckAction(s, SolutionList.UncheckAction(25255));
            }

            WindowAttribute.UncheckDevice(s, new long[] { (int)gs.TextRenderingMode });
            WindowAttribute.UncheckAction(s, SolutionList.UncheckAction(25223));
            WindowAttribute.HidePackage(s, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
            WindowAttribute.UncheckAction(s, SolutionList.UncheckAction(25207));

            // Closing the text object here leaves none open after the state is written. The group
            // start reopens one separately when inTextObject is set.
            WindowAttribute.UncheckAction(s, SolutionList.UncheckAction(25262));
		}
	}

}
