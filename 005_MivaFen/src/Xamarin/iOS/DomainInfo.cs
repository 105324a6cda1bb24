/*
 * Extracts one marked-content sequence from a PDF content stream into a separate stream, together
 * with the resources it uses. HandleOperator tracks graphics and text state for every operator,
 * but copies output only while _lastProcessedMarkedContentLevel is above zero. That level becomes
 * nonzero at a property-list marked-content operator whose tag matches a fixed name and whose
 * properties entry equals Output. At that moment the saved graphics states and the current state
 * are written through BuildGraphicsStateRepresentation, so the copied operators run under the same
 * state, and the matching end operator writes closing output. Referenced named resources are
 * gathered into sub-dictionaries of ResourceDictionary.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;


namespace MivaFen.Xamarin.iOS
{
	internal class DomainInfo : PdfContentParser
	{
		private string _key;
		/// <summary>
		/// Nesting depth inside the captured sequence: zero means nothing is copied, 1 means the
		/// matching sequence itself is open, and each begin operator nested inside it adds one.
		/// </summary>
		private int _lastProcessedMarkedContentLevel;
		/// <summary>
		/// True between BeginText and EndText; decides whether starting and ending a capture also
		/// write text-object output.
		/// </summary>
		private bool _inText;
		/// <summary>
		/// Serializes COS objects (operands, inline image dictionaries) into _messageStream; it is
		/// rebuilt whenever that stream is replaced, so both write to the same stream.
		/// </summary>
		private DeploymentQueue _resourceStreamWriter;
		private PdfBlockStream _messageStream;
		/// <summary>
		/// Resource dictionary for the extracted content; its seven entries are the
		/// sub-dictionaries below, which HandleOperator fills by resource name.
		/// </summary>
		private PdfCosDictionary _resourceDictionary;
		private PdfCosDictionary _xObjectDictionary;
		private PdfCosDictionary _fontDictionary;
		private PdfCosDictionary _colorSpaceDictionary;
		private PdfCosDictionary _graphicsStateParameterDictionary;
		private PdfCosDictionary _shadingDictionary;
		private PdfCosDictionary _patternDictionary;
		private PdfCosDictionary _propertiesDictionary;

		internal DomainInfo(PdfContentStreamContainer sourceContainer, byte[] searchData)
			: this(sourceContainer, new PdfGraphicsState(), searchData)
		{

		}

		internal DomainInfo(PdfContentStreamContainer sourceContainer, PdfGraphicsState graphicsState, byte[] searchData)
			: base(sourceContainer, graphicsState, searchData)
		{
			_messageStream = new PdfBlockStream();
			_resourceStreamWriter = new DeploymentQueue(0, _messageStream, new RegistryQueue(), false);

			_lastProcessedMarkedContentLevel = 0;
			_inText = false;

			_xObjectDictionary = new PdfCosDictionary();
			_fontDictionary = new PdfCosDictionary();
			_colorSpaceDictionary = new PdfCosDictionary();
			_graphicsStateParameterDictionary = new PdfCosDictionary();
			_shadingDictionary = new PdfCosDictionary();
			_patternDictionary = new PdfCosDictionary();
			_propertiesDictionary = new PdfCosDictionary();

			// The sub-dictionaries are stored by reference, so entries added to them later show
			// through _resourceDictionary.
			_resourceDictionary = new PdfCosDictionary();
			_resourceDictionary[PdfNames.XObject] = _xObjectDictionary;
			_resourceDictionary[PdfNames.Font] = _fontDictionary;
			_resourceDictionary[PdfNames.ColorSpace] = _colorSpaceDictionary;
			_resourceDictionary[PdfNames.ExtGState] = _graphicsStateParameterDictionary;
			_resourceDictionary[PdfNames.Shading] = _shadingDictionary;
			_resourceDictionary[PdfNames.Pattern] = _patternDictionary;
			_resourceDictionary[PdfNames.Properties] = _propertiesDictionary;
		}

		/// <summary>
		/// The string compared with the properties entry of each matching marked-content sequence;
		/// capture starts only on an exact match.
		/// </summary>
		internal string Output
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}

		internal PdfBlockStream ResourceContentStreamWriter
		{
			get
			{
				return _messageStream;
			}
			set
			{
				// The COS writer is recreated around the new stream so serialized objects and raw
				// bytes keep landing in the same place.
				_messageStream = value;
				_resourceStreamWriter = new DeploymentQueue(0, _messageStream, new RegistryQueue(), false);
			}
		}

		internal PdfCosDictionary ResourceDictionary
		{
			get
			{
				return _resourceDictionary;
			}
			set
			{
				_resourceDictionary = value;
			}
		}

		/// <summary>
		/// Each operator first updates the tracked state or collects resources in its own branch;
		/// then, if capture is active after that branch, it is written again with its operands.
		/// doubleOperands[0] is used as the count of numeric operands, which follow from index 1,
		/// e.g. a font operator with size 12 arrives as {1, 12}.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			PdfGraphicsState gs = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The pushed copy keeps every other setting but starts with an identity CTM, so
				// each stack entry holds only the transform concatenated since its own save;
				// writing the entries in order later composes the full transform.
				PdfGraphicsState ngs = new PdfGraphicsState();
				ngs.UpdateFromGraphicsState(gs);
				graphicsState.Push(ngs);
				ngs.CTM.M11 = 1;
				ngs.CTM.M12 = 0;
				ngs.CTM.M21 = 0;
				ngs.CTM.M22 = 1;
				ngs.CTM.TX = 0;
				ngs.CTM.TY = 0;

			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				PdfGraphicsState removedState = graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// XObjects are only collected while capturing, since content outside the sequence
				// is not copied.
				if (_lastProcessedMarkedContentLevel > 0)
				{
					PdfCosName xObjectName = objectOperands[0] as PdfCosName;
					PdfCosStream xObject = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;

					if (xObject != null)
					{
						_xObjectDictionary[xObjectName] = xObject;
					}
				}

			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				_inText = true;

				// A new text object starts with the text matrix set to identity.
				gs.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				_inText = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(gs);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Fonts are collected even outside a capture, because the current font is written
				// out by name when a capture starts.
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				PdfCosDictionary font = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;

				if (font != null)
				{
					_fontDictionary[fontName] = font;
				}

				// Index 1 is the first numeric operand, the size.
				gs.FontSize = doubleOperands[1];
				gs.FontDictionaryID = fontName.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName gsName = objectOperands[0] as PdfCosName;
				PdfCosDictionary state = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.ExtGState, gsName) as PdfCosDictionary;

				if (state != null)
				{
					_graphicsStateParameterDictionary[gsName] = state;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpace = objectOperands[0] as PdfCosName;

				gs.StrokeColorSpaceID = colorSpace.Value;

				// Three fixed color space names are not looked up in the ColorSpace resources; any
				// other name is resolved and recorded regardless of capture, since the current
				// space ID is written when a capture starts.
				if (colorSpace.Value != DiskService.ShowVector(15597))
				{
					if (colorSpace.Value != DiskService.ShowVector(15618))
					{
						if (colorSpace.Value != DiskService.ShowVector(15574))
						{
							PdfCosObject space = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpace);
							
							if (space != null)
							{
								_colorSpaceDictionary[colorSpace] = space;
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpace = objectOperands[0] as PdfCosName;

				gs.FillColorSpaceID = colorSpace.Value;

				// Same rule as the stroke branch.
				if (colorSpace.Value != DiskService.ShowVector(15597))
				{
					if (colorSpace.Value != DiskService.ShowVector(15618))
					{
						if (colorSpace.Value != DiskService.ShowVector(15574))
						{
							PdfCosObject space = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpace);
							
							if (space != null)
							{
								_colorSpaceDictionary[colorSpace] = space;
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (_lastProcessedMarkedContentLevel > 0)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					PdfCosDictionary shading = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;

					if (shading != null)
					{
						_shadingDictionary[shadingName] = shading;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline image: the dictionary parsed from dataList, or an empty one if none, is
				// copied between two fixed strings while capturing.
				PdfCosDictionary imageDictionary = dataList.SortQueue(workBuffer, 0, 0) ?? new PdfCosDictionary();

				if (_lastProcessedMarkedContentLevel > 0)
				{
					FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(623889));
					imageDictionary.UpdateDomain(_resourceStreamWriter, 0);
					FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(623898));
				}

				// The single byte after the dictionary is copied; a CR followed by LF is consumed
				// as a pair, so the data starts after both.
				int cv = dataList.ShowVector.ReadByte();

				if (_lastProcessedMarkedContentLevel > 0)
				{
					_messageStream.WriteByte((byte)cv);
				}

				if (cv == '\r')
				{
					if (dataList.ShowVector.Peek() == '\n')
					{
						cv = dataList.ShowVector.ReadByte();

						if (_lastProcessedMarkedContentLevel > 0)
						{
							_messageStream.WriteByte((byte)cv);
						}
					}
				}

				// count is the raw byte size of unfiltered data; those bytes are read directly and
				// never pass through the end-marker scan below.
				long count = 0;

				int w = imageDictionary.DisposeFile(PdfNames.W, 0);
				int h = imageDictionary.DisposeFile(PdfNames.H, 0);
				int bpc = imageDictionary.DisposeFile(DiskService.ShowVector(622697), 0);
				string imageColorSpace = imageDictionary.ExtractLine(DiskService.ShowVector(452307), DiskService.ShowVector(454745));

				// Any missing W, H or BPC, or a filter, leaves count at zero, and the end marker is
				// then searched from the first data byte.
				if (w != 0 && h != 0 && bpc != 0 && imageDictionary[PdfNames.F] == null && imageDictionary[PdfNames.Filter] == null)
				{
					if (bpc == 8)
					{
						// At 8 bits per component the three recognized names give 3, 4 or 1 bytes
						// per pixel, e.g. w=100, h=50 with 3 components gives 15000; any other
						// name leaves count at zero.
						if (imageColorSpace == DiskService.ShowVector(78171))
						{
							count = (long)w * h * 3;
						}
						else if (imageColorSpace == DiskService.ShowVector(78180))
						{
							count = (long)w * h * 4;
						}
						else if (imageColorSpace == DiskService.ShowVector(623905))
						{
							count = (long)w * h;
						}
					}

					if (bpc == 1)
					{
						if (imageColorSpace == DiskService.ShowVector(623905) || imageColorSpace == DiskService.ShowVector(454745))
						{
							// One bit per pixel with rows padded to whole bytes: w=10, h=3 gives
							// ((10+7)/8)*3 = 2*3 = 6.
							count = (((long)w + 7) / 8) * h;
						}
					}
				}
				
				if (count > 0)
				{
					// The buffer is capped at 65536 bytes and the data is read in chunks; a read
					// returning zero or less ends early and leaves the rest to the marker scan.
					byte[] wl = new byte[(int)Math.Min(count, 65536L)];
					long remaining = count;

					while (remaining > 0)
					{
						int cc = dataList.ShowVector.Read(wl, 0, (int)Math.Min(remaining, (long)wl.Length));

						if (cc <= 0)
						{
							break;
						}

						if (_lastProcessedMarkedContentLevel > 0)
						{
							_messageStream.Write(wl, 0, cc);
						}

						remaining -= cc;
					}
				}
				else
				{
					// With unknown length, one more byte is read to start the scan.
					cv = dataList.ShowVector.ReadByte();

					if (_lastProcessedMarkedContentLevel > 0)
					{
						_messageStream.WriteByte((byte)cv);
					}
				}
                
				// cva holds the byte read before cv, so the marker check can look one byte back.
				int cva = 0;

				// The scan also ends when the stream runs out (-1).
				while (cv != -1)
				{
					if (cv == 'E')
					{
						cv = dataList.ShowVector.ReadByte();

						if (_lastProcessedMarkedContentLevel > 0)
						{
							_messageStream.WriteByte((byte)cv);
						}

						if (cv == 'I')
						{
							if (ActionEventArgs.ProcessAction(dataList.ShowVector.Peek()))
							{
								if (ActionEventArgs.ProcessAction(cva) || cva == '>' || cva == '~')
								{
									if (_lastProcessedMarkedContentLevel > 0)
									{
										_messageStream.WriteByte(10);
									}

									break;
								}
							}
						}
					}

					cva = cv;

					cv = dataList.ShowVector.ReadByte();

					if (_lastProcessedMarkedContentLevel > 0)
					{
						_messageStream.WriteByte((byte)cv);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(gs, doubleOperands);

				// A given pattern name is resolved, recorded regardless of capture, and kept as
				// the current stroke pattern ID, which is written out when a capture starts.
				if (objectOperands.Count > 0)
				{
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;

					if (pattern != null)
					{
						_patternDictionary[patternName] = pattern;
					}

					gs.StrokePatternColorID = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(gs, doubleOperands);

				if (objectOperands.Count > 0)
				{
					// Same handling as the stroke branch, for the fill pattern ID.
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;

					if (pattern != null)
					{
						_patternDictionary[patternName] = pattern;
					}

					gs.FillPatternColorID = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// pcm starts true inside a capture, so nested property-list sequences there only
				// deepen the level.
				bool pcm = _lastProcessedMarkedContentLevel > 0;

				PdfCosDictionary pcd = null;

				PdfCosName pcn1 = objectOperands[0] as PdfCosName;
				PdfCosName pcn2 = objectOperands[1] as PdfCosName;

				// pcn2 is null when the second operand isn't a name, leaving pcd null and the
				// sequence unmatched.
				if (pcn2 != null)
				{
					pcd = PdfContentStreamContainer.PublishProject(context as PdfCosDictionary, PdfNames.Properties, pcn2) as PdfCosDictionary;
				}

				if (pcn1.Value == DiskService.ShowVector(455170) && pcd != null)
				{
					string content = pcd.ExtractLine(DiskService.ShowVector(24452), "");

					if (content == _key)
					{
						pcm = true;

						// Only the outermost match writes the prelude; a match inside a capture
						// just increments the level.
						if (_lastProcessedMarkedContentLevel == 0)
						{
							FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25235));
							int level = graphicsState.Count;
							List<PdfGraphicsState> states = new List<PdfGraphicsState>();

							// The stack is emptied into states from bottom to top (Insert at 0
							// reverses the pop order); the levels below the top are written, each
							// followed by a fixed string, and then all are pushed back in the same
							// order. E.g. a depth of 3 writes states[0] and states[1], then the
							// current state.
							while (graphicsState.Count > 0)
							{
								states.Insert(0, graphicsState.Pop());
							}

							for (int i = 0; i < level - 1; i++)
							{
								this.BuildGraphicsStateRepresentation(_messageStream, states[i]);
								FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25192));
							}

							for (int i = 0; i < states.Count; i++)
							{
								graphicsState.Push(states[i]);
							}

							// gs is the top of the stack, written last.
							this.BuildGraphicsStateRepresentation(_messageStream, gs);

							// Inside a text object, a text header with the current font, rendering
							// mode and text matrix is written again after the state.
							if (_inText)
							{
								FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25342));

								if (!string.IsNullOrEmpty(gs.FontDictionaryID))
								{
									FunctionContext.ShowVector(_messageStream, gs.FontDictionaryID + DiskService.ShowVector(18973));
									FunctionContext.AttachNode((Stream)_messageStream, new double[] { gs.FontSize });
									FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25397));
								}

								FunctionContext.ProcessAction(_messageStream, new long[] { (int)gs.TextRenderingMode });
								FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25365));
								FunctionContext.AttachNode((Stream)_messageStream, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
								FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25349));
							}
						}
					}
				}

				if (pcm)
				{
					_lastProcessedMarkedContentLevel++;
				}

				// Properties are recorded only while capturing, which includes the sequence that
				// just started it.
				if (_lastProcessedMarkedContentLevel > 0 && pcd != null)
				{
					_propertiesDictionary[pcn2] = pcd;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Unnamed marked content counts only while capturing, keeping begin and end pairs
				// balanced so level 1 is reached again at the captured sequence's own end.
				if (_lastProcessedMarkedContentLevel > 0)
				{
					_lastProcessedMarkedContentLevel++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Closing the captured sequence: an open text object is closed, a fixed string is
				// written, then one more string for each saved level above the base of the stack.
				if (_lastProcessedMarkedContentLevel == 1)
				{
					if (_inText)
					{
						FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(25404));
					}

					FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(623916));
					
					for (int i = 0; i < graphicsState.Count - 1; i++)
					{
						FunctionContext.ShowVector(_messageStream, DiskService.ShowVector(24974));
					}
				}

				// The decrement comes after the closing output, so the closing end operator leaves
				// the level at zero and is not copied by the block below.
				if (_lastProcessedMarkedContentLevel > 0)
				{
					_lastProcessedMarkedContentLevel--;
				}
			}

			// Generic copy of the operator. It runs after the branch above, so the begin operator
			// that starts a capture is copied itself, and inline images are excluded because their
			// branch writes its own output.
			if (_lastProcessedMarkedContentLevel > 0 && op != PdfContentStreamOperatorType.BeginImage)
			{
				// For the N color operators the numbers come before the names, putting the pattern
				// name last; for all others the names come first. Each object is followed by a
				// space.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					if (doubleOperands[0] > 0)
					{
						FunctionContext.AttachNode((Stream)_messageStream, doubleOperands, 1, (int)doubleOperands[0]);
					}

					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands[i].InsertDockingPane(_resourceStreamWriter, 0);
						_messageStream.WriteByte((byte)' ');
					}
				}
				else
				{
					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands[i].InsertDockingPane(_resourceStreamWriter, 0);
						_messageStream.WriteByte((byte)' ');
					}

					if (doubleOperands[0] > 0)
					{
						FunctionContext.AttachNode((Stream)_messageStream, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				// The operator's text is written, followed by a fixed string.
				string operatorCode = PdfContentStreamOperator.UncheckConfig(op);
				FunctionContext.ShowVector(_messageStream, operatorCode + DiskService.ShowVector(25235));
			}

		}

		/// <summary>
		/// Writes a full graphics state: CTM, line cap, join, width, miter limit, stroke and fill
		/// color spaces and colors, and dash pattern, then a text-state block with font and size,
		/// rendering mode and text matrix, closed by the same string EndMarkedContent writes for an
		/// open text object.
		/// </summary>
		private void BuildGraphicsStateRepresentation(Stream sw, PdfGraphicsState gs)
		{
			ViewQueue.ExitOutline(sw, gs.CTM.M11, gs.CTM.M12, gs.CTM.M21, gs.CTM.M22, gs.CTM.TX, gs.CTM.TY);
			ViewQueue.FindMenuItem(sw, (int)gs.LineCap);
			ViewQueue.DisposePane(sw, (int)gs.LineJoin);
			ViewQueue.RebuildSymbol(sw, gs.LineWidth);
			ViewQueue.DisconnectDialog(sw, gs.MiterLimit);

			ViewQueue.RegisterWindow(sw, gs.StrokeColorSpaceID);

			// Colors go through the pattern writer, with the pattern ID, when the space ID equals
			// a fixed name or the resolved space is of Pattern type.
			if (gs.StrokeColorSpaceID == DiskService.ShowVector(15641) || (gs.StrokeColorSpace != null && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				ViewQueue.RegisterToolbox(sw, gs.StrokeColorSpace, gs.StrokePatternColorID, gs.StrokeColor, 0, gs.StrokeColor.Length);
			}
			else
			{
				ViewQueue.DetachDomain(sw, gs.StrokeColorSpace, gs.StrokeColor, 0, gs.StrokeColor.Length);
			}

			ViewQueue.RegisterToolbar(sw, gs.FillColorSpaceID);

			if (gs.FillColorSpaceID == DiskService.ShowVector(15641) || (gs.FillColorSpace != null && gs.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				ViewQueue.FreeDeployment(sw, gs.FillColorSpace, gs.FillPatternColorID, gs.FillColor, 0, gs.FillColor.Length);
			}
			else
			{
				ViewQueue.FreeResource(sw, gs.FillColorSpace, gs.FillColor, 0, gs.FillColor.Length);
			}

			ViewQueue.RebuildContext(sw, gs.DashPattern, gs.DashPhase);

			FunctionContext.ShowVector(sw, DiskService.ShowVector(25342));

			// The font and size are written only when a font has been set.
			if (!string.IsNullOrEmpty(gs.FontDictionaryID))
			{
				FunctionContext.ShowVector(sw, gs.FontDictionaryID + DiskService.ShowVector(18973));
				FunctionContext.AttachNode(sw, new double[] { gs.FontSize });
				FunctionContext.ShowVector(sw, DiskService.ShowVector(25397));
			}

			FunctionContext.ProcessAction(sw, new long[] { (int)gs.TextRenderingMode });
			FunctionContext.ShowVector(sw, DiskService.ShowVector(25365));
            FunctionContext.AttachNode(sw, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
			FunctionContext.ShowVector(sw, DiskService.ShowVector(25349));

			FunctionContext.ShowVector(sw, DiskService.ShowVector(25404));
		}
	}
}
