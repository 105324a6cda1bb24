/*
 * Walks a PDF content stream one operator at a time, tracking graphics and text state, and writes
 * the operators of one marked-content region into a separate byte stream. A region starts at a
 * property-list marked-content operator whose tag and property entry match SplitNetwork. From
 * there parentQuery counts nesting depth, and each operator seen while it is positive is written
 * to ExitProcess. On entry a preamble rebuilds the saved graphics states and the current one, and
 * the matching end closes the text object and saved levels again. Named resources referenced along
 * the way are gathered into the subdictionaries of Register, so the extracted stream can be paired
 * with a resource dictionary.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;
using MivaFen.Content;
using System.IO;

namespace MivaFen.Mono
{
	/// <summary>
	/// Overrides HandleOperator and works with the base class members graphicsState, context,
	/// lastFont and workBuffer, while keeping its own output stream, nesting depth and resource
	/// collection.
	/// </summary>
	internal class ConnectionStack: PdfContentParser
	{
		/// <summary>
		/// Value the property dictionary entry must equal for a region to be extracted; set through
		/// SplitNetwork before parsing.
		/// </summary>
		string categorySet;
		/// <summary>
		/// Marked-content nesting depth: 0 is outside the region, 1 is inside the matched region
		/// itself, and each nested BDC or BMC adds one until its EMC.
		/// </summary>
		int parentQuery;
		/// <summary>
		/// True between BT and ET, so the preamble can reopen a text object and the closing code
		/// can force ET.
		/// </summary>
		bool nextFilter;
		/// <summary>
		/// Serializer handed to CloseStore and SplitAssembly to write COS objects; the constructor
		/// builds it over userDataInitialized.
		/// </summary>
		AssistantScope managerInstance;
		/// <summary>
		/// Receives the extracted content bytes.
		/// </summary>
		PdfBlockStream userDataInitialized;
		/// <summary>
		/// Resource dictionary exposed by Register; its seven entries are the dictionaries below,
		/// so filling them fills it.
		/// </summary>
		PdfCosDictionary handlerAvailable;
		PdfCosDictionary wrapperEnabled;
		PdfCosDictionary managerDisposed;
		PdfCosDictionary messageAvailable;
		PdfCosDictionary childPath;
		PdfCosDictionary dataInstance;
		PdfCosDictionary currentSession;
		PdfCosDictionary optionsList;

		/// <summary>
		/// Starts from a fresh PdfGraphicsState.
		/// </summary>
		internal ConnectionStack(PdfContentStreamContainer activeUserData, byte[] generatorHandle):
			this(activeUserData, new PdfGraphicsState(), generatorHandle)
		{
		}

		internal ConnectionStack(PdfContentStreamContainer activeUserData, PdfGraphicsState generatorHandle, byte[] filterList):
			base(activeUserData, generatorHandle, filterList)
		{
			userDataInitialized = new PdfBlockStream();
			// The serializer wraps the same stream that raw bytes go to, so object output and byte
			// output interleave in one stream.
			managerInstance = new AssistantScope(0, userDataInitialized, new ActivatorScope(), false);
			parentQuery = 0;
			nextFilter = false;

			// Empty per-category resource dictionaries, filled by resource name as operators
			// reference them.
			wrapperEnabled = new PdfCosDictionary();
			managerDisposed = new PdfCosDictionary();
			messageAvailable = new PdfCosDictionary();
			childPath = new PdfCosDictionary();
			dataInstance = new PdfCosDictionary();
			currentSession = new PdfCosDictionary();
			optionsList = new PdfCosDictionary();

			// Each category sits under its standard key, so callers can use Register directly as
			// the resource dictionary for the extracted stream.
			handlerAvailable = new PdfCosDictionary();
			handlerAvailable[PdfNames.XObject] = wrapperEnabled;
			handlerAvailable[PdfNames.Font] = managerDisposed;
			handlerAvailable[PdfNames.ColorSpace] = messageAvailable;
			handlerAvailable[PdfNames.ExtGState] = childPath;
			handlerAvailable[PdfNames.Shading] = dataInstance;
			handlerAvailable[PdfNames.Pattern] = currentSession;
			handlerAvailable[PdfNames.Properties] = optionsList;
		}

		internal string SplitNetwork {
			get { return categorySet; }
			set { categorySet = value; }
		}

		internal PdfBlockStream ExitProcess {
			get { return userDataInitialized; }
			set { userDataInitialized = value; }
		}

		internal PdfCosDictionary Register {
			get { return handlerAvailable; }
			set { handlerAvailable = value; }
		}

		/// <summary>
		/// Updates tracked state for each operator, records referenced resources, and, while
		/// parentQuery is positive, appends the operator with its operands to userDataInitialized.
		/// Order matters: the marked-content branches change the depth before the final copy step
		/// runs, so a matching BDC is itself copied, while the EMC closing the region at depth 1 is
		/// not and is written explicitly instead.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Top of the stack; the branches below change this state in place.
			PdfGraphicsState proxyInteractive = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Pushes a copy of the current top, so a later Q gets back the previous state
				// unchanged.
				PdfGraphicsState argumentsDefault = new PdfGraphicsState();
				argumentsDefault.UpdateFromGraphicsState(proxyInteractive);
				graphicsState.Push(argumentsDefault);

				// this changes to user space after saving graphics state
				argumentsDefault.CTM.M11 = 1.0;
				argumentsDefault.CTM.M12 = 0.0;
				argumentsDefault.CTM.M21 = 0.0;
				argumentsDefault.CTM.M22 = 1.0;
				argumentsDefault.CTM.TX = 0.0;
				argumentsDefault.CTM.TY = 0.0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// XObjects are recorded only when the Do falls inside the extracted region.
				if (parentQuery > 0)
				{
					PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
					// Resolves the name against the Resources of the current context; a result
					// that is not a stream is not recorded.
					PdfCosStream parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.XObject, sessionInstance) as PdfCosStream;

					if (parameterInitialized != null)
					{
						wrapperEnabled[sessionInstance] = parameterInitialized;
					}
				}

			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Marks an open text object for the preamble and for the forced ET at region end.
				nextFilter = true;
				// The text matrix starts as identity when the text object begins.
				proxyInteractive.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				nextFilter = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(proxyInteractive);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
				// Fonts are recorded at any depth, so a font selected before the region and
				// replayed by the preamble still has an entry.
				PdfCosDictionary parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.Font, sessionInstance) as PdfCosDictionary;

				if (parameterInitialized != null)
				{
					managerDisposed[sessionInstance] = parameterInitialized;
				}

				// Index 0 holds the count of numbers, so for "/F1 12 Tf" doubleOperands is [1, 12]
				// and index 1 is the size.
				proxyInteractive.FontSize = doubleOperands[1];
				proxyInteractive.FontDictionaryID = sessionInstance.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
				// ExtGState resources are recorded at any depth; their parameters are not applied
				// to proxyInteractive here.
				PdfCosDictionary parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.ExtGState, sessionInstance) as PdfCosDictionary;

				if (parameterInitialized != null)
				{
					childPath[sessionInstance] = parameterInitialized;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The base handler resolves the color space before the name is stored as the
				// stroke color space ID.
				HandleSetStrokeColorSpace(proxyInteractive, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
				proxyInteractive.StrokeColorSpaceID = sessionInstance.Value;

				// Three fixed names skip the resource lookup; any other name is looked up under
				// ColorSpace and recorded at any depth.
				if ((sessionInstance.Value != EmulatorEventArgs.EditComponent(15455)) && (sessionInstance.Value != EmulatorEventArgs.EditComponent(15476)) && (sessionInstance.Value != EmulatorEventArgs.EditComponent(15432)))
				{
					PdfCosObject parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.ColorSpace, sessionInstance);

					if (parameterInitialized != null)
					{
						messageAvailable[sessionInstance] = parameterInitialized;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				// Mirrors the stroke branch for the fill color space.
				HandleSetFillColorSpace(proxyInteractive, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
				proxyInteractive.FillColorSpaceID = sessionInstance.Value;

				if ((sessionInstance.Value != EmulatorEventArgs.EditComponent(15455)) && (sessionInstance.Value != EmulatorEventArgs.EditComponent(15476)) && (sessionInstance.Value != EmulatorEventArgs.EditComponent(15432)))
				{
					PdfCosObject parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.ColorSpace, sessionInstance);

					if (parameterInitialized != null)
					{
						messageAvailable[sessionInstance] = parameterInitialized;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// Shadings, like XObjects, are recorded only inside the region.
				if (parentQuery > 0)
				{
					PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
					PdfCosDictionary parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.Shading, sessionInstance) as PdfCosDictionary;

					if (parameterInitialized != null)
					{
						dataInstance[sessionInstance] = parameterInitialized;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline image dictionary taken from workBuffer; its W, H, BitsPerComponent,
				// ColorSpace, F and Filter entries decide how many data bytes follow.
				PdfCosDictionary paramInitialized = lastFont.FindContext(workBuffer);

				// Inside the region the dictionary is written between two fixed tokens. The
				// generic copy at the end skips BeginImage because this branch writes its own
				// output.
				if (parentQuery > 0)
				{
					TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(623539));
					paramInitialized.CloseStore(managerInstance);
					TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(623548));
				}

				// Reads the byte following the dictionary in the source and echoes it inside the
				// region; a CR followed by LF consumes both, so the data read starts at the right
				// byte.
				int preventLinux = lastFont.OpenPackage.ReadByte();

				if (parentQuery > 0)
				{
					userDataInitialized.WriteByte((byte)preventLinux);
				}

				if (preventLinux == 13)
				{
					if (lastFont.OpenPackage.Peek() == 10)
					{ // LF
						preventLinux = lastFont.OpenPackage.ReadByte();

						if (parentQuery > 0)
						{
							userDataInitialized.WriteByte((byte)preventLinux);
						}
					}
				}

				// An exact data length is computed only for unfiltered images with no F entry and
				// nonzero W, H and BitsPerComponent. Every other case leaves it 0 and falls back
				// to scanning for the end marker.
				long manipulationStart = 0;
				int sourceBase = paramInitialized.FreeDisk(PdfNames.W);
				int loaderCategory = paramInitialized.FreeDisk(PdfNames.H);
				int appExit = paramInitialized.FreeDisk(EmulatorEventArgs.EditComponent(622438)); // BitsPerComponent
				string appMode = paramInitialized.ReplaceSolution(EmulatorEventArgs.EditComponent(452000), EmulatorEventArgs.EditComponent(454438)); // DeviceGray

				if (paramInitialized[PdfNames.F] == null && paramInitialized[PdfNames.Filter] == null && sourceBase != 0 && loaderCategory != 0 && appExit != 0)
				{
					if (appExit == 8)
					{
						if (appMode == EmulatorEventArgs.EditComponent(78057)) // DeviceRgb
						{
							// Example: W=100, H=50 at 8 bits with three components gives 100*50*3
							// = 15000 bytes; the long cast keeps large images from overflowing
							// int.
							manipulationStart = (long)sourceBase * loaderCategory * 3;
						}
						else if (appMode == EmulatorEventArgs.EditComponent(78066)) // DeviceCmyk
						{
							manipulationStart = (long)sourceBase * loaderCategory * 4;
						}
						else if (appMode == EmulatorEventArgs.EditComponent(623555)) // DeviceN
						{
							manipulationStart = (long)sourceBase * loaderCategory;
						}
					}

					if (appExit == 1)
					{
						if (appMode == EmulatorEventArgs.EditComponent(623555) || appMode == EmulatorEventArgs.EditComponent(454438))
						{ //DeviceN or DeviceGray
							// Rows are padded to whole bytes: W=10, H=4 gives ((10+7)/8)*4 = 2*4 =
							// 8 bytes.
							manipulationStart = (((long)sourceBase + 7) / 8) * loaderCategory;
						}
					}
				}

				if (manipulationStart > 0)
				{
					// The copy buffer holds at most 65536 bytes, so a large image is moved in
					// chunks.
					byte[] initialFilter = new byte[(int)Math.Min(manipulationStart, 65536L)];
					long remainingBytes = manipulationStart;

					while (remainingBytes > 0)
					{
						int resetCategory = lastFont.OpenPackage.Read(initialFilter, 0, (int)Math.Min(remainingBytes, (long)initialFilter.Length));

						// A source that ends early stops the copy instead of looping.
						if (resetCategory <= 0)
						{
							break;
						}

						if (parentQuery > 0)
						{
							userDataInitialized.Write(initialFilter, 0, resetCategory);
						}

						remainingBytes -= resetCategory;
					}
				}
				else
				{
					// Without a known length, reads the first data byte so the scan below can
					// start.
					preventLinux = lastFont.OpenPackage.ReadByte();

					if (parentQuery > 0)
					{
						userDataInitialized.WriteByte((byte)preventLinux);
					}
				}

				int prevCharCode = 0;
				while (preventLinux != -1)
				{
					if (preventLinux == 69)
					{ //find "\r" or "\n" in front of "EI"
						preventLinux = lastFont.OpenPackage.ReadByte();

						if (parentQuery > 0)
						{
							userDataInitialized.WriteByte((byte)preventLinux);
						}

						if (preventLinux == 73)
						{
							if (ImageToken.OpenPackage(lastFont.OpenPackage.Peek()))
							{
								if (ImageToken.OpenPackage(prevCharCode) || prevCharCode == 62 || prevCharCode == 126)
								{
									if (parentQuery > 0)
									{
										userDataInitialized.WriteByte((byte)10);
									}

									break;
								}
							}
						}
					}

					// Keeps the byte before the current one for the check on what precedes E.
					prevCharCode = preventLinux;
					preventLinux = lastFont.OpenPackage.ReadByte();

					if (parentQuery > 0)
					{
						userDataInitialized.WriteByte((byte)preventLinux);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Numeric components go through the base handler; an optional name operand selects
				// a pattern, which is recorded at any depth and stored as the stroke pattern color
				// ID.
				HandleSetStrokeColor(proxyInteractive, doubleOperands);

				if (objectOperands.Count > 0)
				{
					PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
					PdfCosDictionary parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.Pattern, sessionInstance) as PdfCosDictionary;

					if (parameterInitialized != null)
					{
						currentSession[sessionInstance] = parameterInitialized;
					}

					proxyInteractive.StrokePatternColorID = sessionInstance.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Mirrors the stroke branch for the fill pattern color.
				HandleSetFillColor(proxyInteractive, doubleOperands);

				if (objectOperands.Count > 0)
				{
					PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
					PdfCosDictionary parameterInitialized = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.Pattern, sessionInstance) as PdfCosDictionary;

					if (parameterInitialized != null)
					{
						currentSession[sessionInstance] = parameterInitialized;
					}

					proxyInteractive.FillPatternColorID = sessionInstance.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(proxyInteractive, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// A BDC counts toward depth when already inside the region, or when it is the
				// matching one.
				bool filterReferences = parentQuery > 0;

				PdfCosDictionary propDic = null;
				PdfCosName sessionInstance = objectOperands[0] as PdfCosName;
				// The second operand names a Properties resource; an inline dictionary operand
				// leaves propDic null, so it can never match.
				PdfCosName operand2 = objectOperands[1] as PdfCosName;

				if (operand2 != null)
				{
					propDic = PdfContentStreamContainer.OpenAspect(context as PdfCosDictionary, PdfNames.Properties, operand2) as PdfCosDictionary;
				}

				// Matches only when the tag equals the fixed name and the property entry,
				// defaulting to an empty string, equals categorySet.
				if (sessionInstance.Value == EmulatorEventArgs.EditComponent(454863) && propDic != null)
				{ // MC_ID
					if (propDic.ReplaceSolution(EmulatorEventArgs.EditComponent(24310), "") == categorySet)
					{
						filterReferences = true;

						// At depth 0 extraction starts here, so the output first gets a preamble
						// that rebuilds the graphics state stack. A match found while already
						// inside only counts as nesting.
						if (parentQuery == 0)
						{
							TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25093)); // \n

							// Pops every state into a list ordered bottom to top, since Insert(0,
							// ...) reverses the pop order: a stack of three gives [bottom, middle,
							// top].
							int originalGraphicsState = graphicsState.Count;
							List<PdfGraphicsState> saveGraphicsStates = new List<PdfGraphicsState>();

							while (graphicsState.Count > 0)
							{
								saveGraphicsStates.Insert(0, graphicsState.Pop());
							}

							// Writes each state except the top, each followed by a fixed token;
							// with three states that is bottom and middle, so two tokens.
							for (int flushCloseModel = 0; flushCloseModel < originalGraphicsState - 1; flushCloseModel++)
							{
								UnregisterDisk(userDataInitialized, saveGraphicsStates[flushCloseModel]);
								TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25050));
							}

							// Pushes the states back in the same order, leaving the stack as it
							// was.
							for (int flushCloseModel = 0; flushCloseModel < saveGraphicsStates.Count; flushCloseModel++)
							{
								graphicsState.Push(saveGraphicsStates[flushCloseModel]);
							}

							// The top state, the same object as proxyInteractive, is written last
							// with no following token.
							UnregisterDisk(userDataInitialized, proxyInteractive);

							// UnregisterDisk closes its own BT block, so a text object open at
							// this point is reopened with the current font, size, rendering mode
							// and text matrix.
							if (nextFilter)
							{
								// reopen the text object with the current text state
								TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25200)); // BT

								if (!string.IsNullOrEmpty(proxyInteractive.FontDictionaryID))
								{
									TemplateToken.EditComponent(userDataInitialized, proxyInteractive.FontDictionaryID + EmulatorEventArgs.EditComponent(18831));// ' '
									TemplateToken.ClearPlugin(userDataInitialized, new double[] { proxyInteractive.FontSize });
									TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25255)); // Tf
								}

								TemplateToken.OpenPackage(userDataInitialized, new long[] { (int)proxyInteractive.TextRenderingMode });
								TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25223)); // Tr
								TemplateToken.ClearPlugin(userDataInitialized, new double[] { proxyInteractive.Tm.M11, proxyInteractive.Tm.M12, proxyInteractive.Tm.M21, proxyInteractive.Tm.M22, proxyInteractive.Tm.TX, proxyInteractive.Tm.TY });
								TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25207)); // Tm
							}
						}
					}
				}

				if (filterReferences)
				{
					// Incremented before the copy step at the end, so the matching BDC itself is
					// written to the output.
					++parentQuery;
				}

				// Properties dictionaries are recorded only once inside the region.
				if (parentQuery > 0 && propDic != null)
				{
					optionsList[operand2] = propDic;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC counts as nesting only inside the region; outside it has no effect here.
				if (parentQuery > 0)
				{
					++parentQuery;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Depth 1 is the EMC closing the matched region. An open text object is closed,
				// the EMC is written explicitly, and one token is written per stack level above
				// the bottom. That matches the preamble's count when q and Q have stayed balanced.
				if (parentQuery == 1)
				{
					if (nextFilter)
					{
						TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(25262)); // ET by force
					}

					TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(623566)); // EMC

					for (int connectionFormat = 0; connectionFormat < graphicsState.Count - 1; connectionFormat++)
					{
						TemplateToken.EditComponent(userDataInitialized, EmulatorEventArgs.EditComponent(24832));
					}
				}

				if (parentQuery > 0)
				{
					// The decrement comes before the copy step, so this EMC drops depth from 1 to
					// 0 and is not copied a second time.
					--parentQuery;
				}
			}

			// Copies the operator and its operands to the output; doubleOperands[0] is the count
			// of numbers stored from index 1.
			if (parentQuery > 0 && op != PdfContentStreamOperatorType.BeginImage)
			{
				// For scn and SCN the numbers come before the pattern name, as in their source
				// order; every other operator writes its object operands first.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					if (doubleOperands[0] > 0)
					{
						TemplateToken.ClearPlugin(userDataInitialized, doubleOperands, 1, (int)doubleOperands[0]);
					}

					for (int systemFile = 0; systemFile < objectOperands.Count; systemFile++)
					{
						objectOperands[systemFile].SplitAssembly(managerInstance);
						userDataInitialized.WriteByte((byte)32);// ' '
					}
				}
				else
				{
					for (int systemFile = 0; systemFile < objectOperands.Count; systemFile++)
					{
						objectOperands[systemFile].SplitAssembly(managerInstance);
						userDataInitialized.WriteByte((byte)32);// ' '
					}

					if (doubleOperands[0] > 0)
					{
						TemplateToken.ClearPlugin(userDataInitialized, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				// Writes the operator keyword followed by a line break.
				String escapeSecret = PdfContentStreamOperator.FormatView(op);
				TemplateToken.EditComponent(userDataInitialized, escapeSecret + EmulatorEventArgs.EditComponent(25093)); // \n;
			}
		}

		/// <summary>
		/// Writes one PdfGraphicsState to the stream through the SelectionQueue helpers, in this
		/// order: CTM, line cap, join, width, miter limit, stroke and fill color spaces with their
		/// colors, and dash. Font, rendering mode and text matrix follow inside a BT/ET pair. The
		/// preamble calls it for each saved state and then for the current one.
		/// </summary>
		private void UnregisterDisk(Stream activeUserData, PdfGraphicsState generatorHandle)
		{
			SelectionQueue.OpenIcon(activeUserData, generatorHandle.CTM.M11, generatorHandle.CTM.M12, generatorHandle.CTM.M21, generatorHandle.CTM.M22, generatorHandle.CTM.TX, generatorHandle.CTM.TY);

			SelectionQueue.DisconnectDomain(activeUserData, (int)generatorHandle.LineCap);
			SelectionQueue.OpenXmlFile(activeUserData, (int)generatorHandle.LineJoin);
			SelectionQueue.ToggleAspect(activeUserData, generatorHandle.LineWidth);
			SelectionQueue.ReduceAssistant(activeUserData, generatorHandle.MiterLimit);

			SelectionQueue.ConnectAddin(activeUserData, generatorHandle.StrokeColorSpaceID);
			// A pattern color space, matched by a fixed ID or by resolved type, also passes the
			// pattern name so it is written with the components.
			if (generatorHandle.StrokeColorSpaceID == EmulatorEventArgs.EditComponent(15499) || (generatorHandle.StrokeColorSpace != null && generatorHandle.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				SelectionQueue.FormatAssembly(activeUserData, generatorHandle.StrokeColorSpace, generatorHandle.StrokePatternColorID, generatorHandle.StrokeColor, 0, generatorHandle.StrokeColor.Length);
			}
			else
			{
				SelectionQueue.DisableStream(activeUserData, generatorHandle.StrokeColorSpace, generatorHandle.StrokeColor, 0, generatorHandle.StrokeColor.Length);
			}

			SelectionQueue.LoadConnection(activeUserData, generatorHandle.FillColorSpaceID);
			// Same pattern test as for stroke, applied to the fill side.
			if (generatorHandle.FillColorSpaceID == EmulatorEventArgs.EditComponent(15499) || (generatorHandle.FillColorSpace != null && generatorHandle.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				SelectionQueue.ReplaceTextFile(activeUserData, generatorHandle.FillColorSpace, generatorHandle.FillPatternColorID, generatorHandle.FillColor, 0, generatorHandle.FillColor.Length);
			}
			else
			{
				SelectionQueue.ClearAssistant(activeUserData, generatorHandle.FillColorSpace, generatorHandle.FillColor, 0, generatorHandle.FillColor.Length);
			}

			SelectionQueue.ReduceEditor(activeUserData, generatorHandle.DashPattern, generatorHandle.DashPhase);

			// The text matrix can only be set inside a text object, so the text state is wrapped
			// in BT and ET; an empty font ID skips the Tf part.
			TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25200)); // BT

			if (!string.IsNullOrEmpty(generatorHandle.FontDictionaryID))
			{
				TemplateToken.EditComponent(activeUserData, generatorHandle.FontDictionaryID + EmulatorEventArgs.EditComponent(18831));// ' '
				TemplateToken.ClearPlugin(activeUserData, new double[] { generatorHandle.FontSize });
				TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25255)); // Tf
			}

			TemplateToken.OpenPackage(activeUserData, new long[] { (int)generatorHandle.TextRenderingMode });
			TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25223)); // Tr
			TemplateToken.ClearPlugin(activeUserData, new double[] { generatorHandle.Tm.M11, generatorHandle.Tm.M12, generatorHandle.Tm.M21, generatorHandle.Tm.M22, generatorHandle.Tm.TX, generatorHandle.Tm.TY });
			TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25207)); // Tm

			TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25262)); // ET
		}
	}
}
