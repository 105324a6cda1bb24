/*
 * Walks a PDF content stream one operator at a time, keeps a stack of graphics states, and copies
 * one marked-content section into an output stream. A section starts at a BDC whose tag equals a
 * fixed name and whose properties dictionary holds a value equal to ViewTreeNode. From then on
 * activeSession tracks how deeply marked content is nested. On entry the saved graphics states,
 * plus the text state if inside BT, are written to ReplaceDevice, and each later operator is
 * written there again until the matching EMC. XObjects, shadings and properties are recorded only
 * while copying; fonts, ExtGState, color spaces and patterns are recorded whenever they resolve,
 * so set ViewTreeNode before parsing.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf

{
	internal class TextFileService : PdfContentParser
	{
		/// <summary>
		/// Value that a matching properties dictionary must hold for copying to start; it is
		/// compared by string equality at each BDC.
		/// </summary>
		private string lockInstance;
		/// <summary>
		/// Marked-content depth of the copied section. It is 0 outside the section and 1 right
		/// after the matching BDC, each nested BMC or BDC raises it, and each EMC lowers it.
		/// </summary>
		private int activeSession;
		/// <summary>
		/// True between BT and ET. It decides whether the text state is written again at the start
		/// of a section and whether an extra closing token is written at its end.
		/// </summary>
		private bool categoryDisposed;
		/// <summary>
		/// Writes dictionaries and operand objects into idPosition, so it must be rebuilt whenever
		/// idPosition changes.
		/// </summary>
		private TextFileInvoker optionsHandle;
		private PdfBlockStream idPosition;
		/// <summary>
		/// Resources dictionary that maps each category name to one of the seven collector
		/// dictionaries that follow.
		/// </summary>
		private PdfCosDictionary handlerLength;
		private PdfCosDictionary cancelCollection;
		private PdfCosDictionary variableList;
		private PdfCosDictionary filterCount;
		private PdfCosDictionary lastOutput;
		private PdfCosDictionary addressCache;
		private PdfCosDictionary childLock;
		private PdfCosDictionary currentFilter;

		/// <summary>
		/// The stack starts from a new default PdfGraphicsState.
		/// </summary>
		internal TextFileService(PdfContentStreamContainer firstFont, byte[] categoryMap)
			: this(firstFont, new PdfGraphicsState(), categoryMap)
		{
		}

		internal TextFileService(PdfContentStreamContainer firstFont, PdfGraphicsState categoryMap, byte[] fontInstance)
			: base(firstFont, categoryMap, fontInstance)
		{
			idPosition = new PdfBlockStream();
			// This serializer writes into idPosition. If ReplaceDevice is later replaced, it is
			// recreated for the new stream.
			optionsHandle = new TextFileInvoker(0, idPosition, new ActivitySerializer(), false);
			activeSession = 0;
			categoryDisposed = false;
			cancelCollection = new PdfCosDictionary();
			variableList = new PdfCosDictionary();
			filterCount = new PdfCosDictionary();
			lastOutput = new PdfCosDictionary();
			addressCache = new PdfCosDictionary();
			childLock = new PdfCosDictionary();
			currentFilter = new PdfCosDictionary();
			// The collectors are linked under their category keys so that EnableWindow reads as
			// one resources dictionary. HandleOperator writes to the fields directly, not through
			// these keys.
			handlerLength = new PdfCosDictionary();
			handlerLength[PdfNames.XObject] = cancelCollection;
			handlerLength[PdfNames.Font] = variableList;
			handlerLength[PdfNames.ColorSpace] = filterCount;
			handlerLength[PdfNames.ExtGState] = lastOutput;
			handlerLength[PdfNames.Shading] = addressCache;
			handlerLength[PdfNames.Pattern] = childLock;
			handlerLength[PdfNames.Properties] = currentFilter;
		}

		/// <summary>
		/// This value is read at every BDC, so changing it mid-parse affects only sections that
		/// start later.
		/// </summary>
		internal string ViewTreeNode
		{
			get
			{
				return lockInstance;
			}
			set
			{
				lockInstance = value;
			}
		}

		internal PdfBlockStream ReplaceDevice
		{
			get
			{
				return idPosition;
			}
			set
			{
				// Anything written before this point stays in the previous stream; nothing is
				// carried over.
				idPosition = value;
				optionsHandle = new TextFileInvoker(0, idPosition, new ActivitySerializer(), false);
			}
		}

		/// <summary>
		/// Setting a new dictionary does not change where resources are collected. HandleOperator
		/// keeps filling the seven dictionaries made in the constructor.
		/// </summary>
		internal PdfCosDictionary EnableWindow
		{
			get
			{
				return handlerLength;
			}
			set
			{
				handlerLength = value;
			}
		}

		/// <summary>
		/// doubleOperands[0] is used as the count of numeric operands, which start at index 1. For
		/// example, "1 0 0 1 50 100 cm" gives [6, 1, 0, 0, 1, 50, 100]. The branch chain applies
		/// the operator to the state and the resources, and the block at the end writes it out
		/// again while a section is open.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// This is read before any push or pop, so for q it is the parent state being copied
			// and for Q it is the state being dropped.
			PdfGraphicsState currentGraphicsState = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				PdfGraphicsState newGraphicsState = new PdfGraphicsState();
				newGraphicsState.UpdateFromGraphicsState(currentGraphicsState);
				graphicsState.Push(newGraphicsState);
				// The pushed copy keeps every other field, but its CTM starts at identity instead
				// of inheriting the parent's. The section preamble writes each level's CTM
				// separately.
				newGraphicsState.CTM.M11 = 1.0;
				newGraphicsState.CTM.M12 = 0.0;
				newGraphicsState.CTM.M21 = 0.0;
				newGraphicsState.CTM.M22 = 1.0;
				newGraphicsState.CTM.TX = 0.0;
				newGraphicsState.CTM.TY = 0.0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// The name is resolved in the context resources. A name that resolves to nothing,
				// or to the wrong type, is skipped.
				if (activeSession > 0)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosStream value = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
					if (value != null)
					{
						cancelCollection[name] = value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				categoryDisposed = true;
				// The text matrix starts from identity.
				currentGraphicsState.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				categoryDisposed = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(currentGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Fonts are recorded even outside a section, so the collected set can include
				// fonts the copied content never uses. The size is operand index 1, the first
				// number after the count.
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosDictionary value = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.Font, name) as PdfCosDictionary;
				if (value != null)
				{
					variableList[name] = value;
				}
				currentGraphicsState.FontSize = doubleOperands[1];
				currentGraphicsState.FontDictionaryID = name.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosDictionary value = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.ExtGState, name) as PdfCosDictionary;
				if (value != null)
				{
					lastOutput[name] = value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(currentGraphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName name = objectOperands[0] as PdfCosName;
				currentGraphicsState.StrokeColorSpaceID = name.Value;
				// Three fixed names are never looked up as ColorSpace resources. Any other name is
				// resolved and recorded, whether or not a section is open.
				if (name.Value != DirectoryStream.DisconnectOutline(14613))
					if (name.Value != DirectoryStream.DisconnectOutline(14634))
						if (name.Value != DirectoryStream.DisconnectOutline(14590))
						{
							PdfCosObject value = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.ColorSpace, name);
							if (value != null)
							{
								filterCount[name] = value;
							}
						}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(currentGraphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName name = objectOperands[0] as PdfCosName;
				currentGraphicsState.FillColorSpaceID = name.Value;
				if (name.Value != DirectoryStream.DisconnectOutline(14613))
					if (name.Value != DirectoryStream.DisconnectOutline(14634))
						if (name.Value != DirectoryStream.DisconnectOutline(14590))
						{
							PdfCosObject value = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.ColorSpace, name);
							if (value != null)
							{
								filterCount[name] = value;
							}
						}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (activeSession > 0)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosDictionary value = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;
					if (value != null)
					{
						addressCache[name] = value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline image: the dictionary is parsed, and then the raw data is consumed here,
				// with every byte read also copied out while a section is open.
				PdfCosDictionary imageDict = currentKeywords.ChangeDialog(workBuffer, 0L, 0);
				long length = 0;
				if (activeSession > 0)
				{
					// The parsed dictionary is written between two fixed tokens.
					TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(610371));
					imageDict.CleanDomain(optionsHandle, 0L);
					TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(610380));
				}
				// The one separator byte after the dictionary is consumed. A CR followed by LF
				// counts as one separator, so both bytes are read.
				int b = currentKeywords.PublishStub.ReadByte();
				if (activeSession > 0)
				{
					idPosition.WriteByte((byte)b);
				}
				if (b == 13 && currentKeywords.PublishStub.Peek() == 10)
				{
					b = currentKeywords.PublishStub.ReadByte();
					if (activeSession > 0)
					{
						idPosition.WriteByte((byte)b);
					}
				}
				// A missing W, H or bits-per-component value defaults to 0. That leaves length at
				// 0, and the code falls back to scanning for the end marker.
				int width = imageDict.SortRegistry(PdfNames.W, 0);
				int height = imageDict.SortRegistry(PdfNames.H, 0);
				int bitsPerComponent = imageDict.SortRegistry(DirectoryStream.DisconnectOutline(610362), 0);
				string decodeName = imageDict.ClearDialog(DirectoryStream.DisconnectOutline(453190), DirectoryStream.DisconnectOutline(455528));
				// The product is computed as a long so that it cannot overflow int. The
				// long.MaxValue / 4 cap keeps the later multiplication by up to 4 in range.
				long pixelCount = (width > 0 && height > 0) ? (long)width * height : 0L;
				if (pixelCount > 0 && pixelCount <= long.MaxValue / 4 && bitsPerComponent > 0)
				{
					if (bitsPerComponent == 8)
					{
						// At 8 bits per component, the three recognised names give 3, 4 and 1
						// bytes per pixel. For example, 100 × 50 with the first name gives 15000
						// bytes.
						if (decodeName == DirectoryStream.DisconnectOutline(34821))
						{
							length = pixelCount * 3;
						}
						else if (decodeName == DirectoryStream.DisconnectOutline(34830))
						{
							length = pixelCount * 4;
						}
						else if (decodeName == DirectoryStream.DisconnectOutline(610387))
						{
							length = pixelCount;
						}
					}
					// At 1 bit, each row is padded to whole bytes: width 10 and height 4 give ((10
					// + 7) / 8) × 4 = 8 bytes. Any other combination leaves length at 0.
					if (bitsPerComponent == 1)
					{
						if (decodeName == DirectoryStream.DisconnectOutline(610387) || decodeName == DirectoryStream.DisconnectOutline(455528))
							length = (((long)width + 7) / 8) * height;
					}
				}
				if (length > 0)
				{
					// Data is copied in chunks of at most 4096 bytes, so 15000 bytes arrive as
					// 4096, 4096, 4096 and 2712. If the stream ends early, the loop stops without
					// an error.
					byte[] buffer = new byte[(int)Math.Min(length, 4096L)];
					long remaining = length;
					while (remaining > 0)
					{
						int readedBytesCount = currentKeywords.PublishStub.Read(buffer, 0, (int)Math.Min(remaining, (long)buffer.Length));
						if (readedBytesCount <= 0)
						{
							break;
						}
						if (activeSession > 0)
						{
							idPosition.Write(buffer, 0, readedBytesCount);
						}
						remaining -= readedBytesCount;
					}
				}
				else
				{
					// When no length is known, one byte is read so that the end-marker scan has a
					// starting byte.
					b = currentKeywords.PublishStub.ReadByte();
					if (activeSession > 0)
					{
						idPosition.WriteByte((byte)b);
					}
				}
				int lastReadedByte = 0;
				while (b != -1)
				{
					if (b == 69)
					{
						b = currentKeywords.PublishStub.ReadByte();
						if (activeSession > 0)
						{
							idPosition.WriteByte((byte)b);
						}
						if (b == 73)
						{
							if (PaneLoader.PublishStub(currentKeywords.PublishStub.Peek()))
							{
								if (PaneLoader.PublishStub(lastReadedByte) || lastReadedByte == 62 || lastReadedByte == 126)
								{
									if (activeSession > 0)
									{
										// A newline is added after the end marker in the copy.
										// This operator is not written again by the block at the
										// end, because its bytes were already copied here.
										idPosition.WriteByte((byte)10);
									}
									break;
								}
							}
						}
					}
					lastReadedByte = b;
					b = currentKeywords.PublishStub.ReadByte();
					if (activeSession > 0)
					{
						idPosition.WriteByte((byte)b);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(currentGraphicsState, doubleOperands);
				if (objectOperands.Count > 0)
				{
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
					if (pattern != null)
					{
						childLock[patternName] = pattern;
					}
					currentGraphicsState.StrokePatternColorID = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				HandleSetFillColor(currentGraphicsState, doubleOperands);
				if (objectOperands.Count > 0)
				{
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
					if (pattern != null)
					{
						childLock[patternName] = pattern;
					}
					currentGraphicsState.FillPatternColorID = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(currentGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// While a section is open, every BDC adds depth, whether or not it matches.
				bool flag = activeSession > 0;
				PdfCosDictionary markedContentPropertiesDictionary = null;
				PdfCosName markedContentType = objectOperands[0] as PdfCosName;
				PdfCosName markedContentPropertiesName = objectOperands[1] as PdfCosName;
				if (markedContentPropertiesName != null)
				{
					markedContentPropertiesDictionary = PdfContentStreamContainer.AttachStub(context as PdfCosDictionary, PdfNames.Properties, markedContentPropertiesName) as PdfCosDictionary;
				}
				// A section starts only when the tag equals a fixed name, the properties name
				// resolves, and the value under a fixed key (empty if the key is absent) equals
				// ViewTreeNode.
				if (markedContentType.Value == DirectoryStream.DisconnectOutline(455940) && markedContentPropertiesDictionary != null)
				{
					if (markedContentPropertiesDictionary.ClearDialog(DirectoryStream.DisconnectOutline(23483), "") == lockInstance)
					{
						flag = true;
						// The preamble is written only for the outermost match. A matching BDC
						// inside an open section only adds depth.
						if (activeSession == 0)
						{
							TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24266));
							// The whole stack is popped into newStates with Insert at 0, so
							// newStates[0] is the base state. Pushing them back in list order
							// restores the stack unchanged.
							int state_pos = graphicsState.Count;
							List<PdfGraphicsState> newStates = new List<PdfGraphicsState>();
							while (graphicsState.Count > 0)
							{
								newStates.Insert(0, graphicsState.Pop());
							}
							// Every level below the top is written, each followed by a token. With
							// a base plus two q levels, levels 0 and 1 get two tokens, and the top
							// level is written after the loop.
							for (int s = 0; s < state_pos - 1; s++)
							{
								SearchFunction(idPosition, newStates[s]);
								TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24223));
							}
							for (int o = 0; o < newStates.Count; o++)
							{
								graphicsState.Push(newStates[o]);
							}
							SearchFunction(idPosition, currentGraphicsState);
							// Inside a text object, the font, rendering mode and text matrix are
							// written again after SearchFunction's output, in the same layout
							// SearchFunction uses.
							if (categoryDisposed)
							{
								TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24373));
								if (!string.IsNullOrEmpty(currentGraphicsState.FontDictionaryID))
								{
									TemplateAttribute.DisconnectOutline(idPosition, currentGraphicsState.FontDictionaryID + DirectoryStream.DisconnectOutline(17989));
									TemplateAttribute.HideAddin((System.IO.Stream)idPosition, new double[] { currentGraphicsState.FontSize });
									TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24428));
								}
								TemplateAttribute.PublishStub(idPosition, new long[] { (int)currentGraphicsState.TextRenderingMode });
								TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24396));
								TemplateAttribute.HideAddin((System.IO.Stream)idPosition, new double[] { currentGraphicsState.Tm.M11, currentGraphicsState.Tm.M12, currentGraphicsState.Tm.M21, currentGraphicsState.Tm.M22, currentGraphicsState.Tm.TX, currentGraphicsState.Tm.TY });
								TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24380));
							}
						}
					}
				}
				// Depth is raised after the preamble is written, so the block at the end also
				// writes this BDC into the copy.
				if (flag)
				{
					activeSession++;
				}
				if (activeSession > 0 && markedContentPropertiesDictionary != null)
				{
					currentFilter[markedContentPropertiesName] = markedContentPropertiesDictionary;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// A BMC only counts depth, and only while a section is open.
				if (activeSession > 0)
				{
					activeSession++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Closing the outermost level writes a text-closing token if inside BT, then a
				// fixed token, then one token per stack level above the base. This matches the
				// tokens written at the BDC only if the stack depth is the same as it was then.
				if (activeSession == 1)
				{
					if (categoryDisposed)
					{
						TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24435));
					}
					TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(610398));
					for (int n = 0; n < graphicsState.Count - 1; n++)
					{
						TemplateAttribute.DisconnectOutline(idPosition, DirectoryStream.DisconnectOutline(24005));
					}
				}
				// Depth reaches 0 before the block at the end runs, so the closing EMC itself is
				// not written out again.
				if (activeSession > 0)
				{
					activeSession--;
				}
			}

			// Writes the operator into the copy: first the operands, then the string
			// ExtractReference gives for op, followed by a fixed token.
			if (activeSession > 0 && op != PdfContentStreamOperatorType.BeginImage)
			{
				// For SCN and scn the numbers come first and the name last, because a pattern name
				// follows its color components. For all other operators, object operands are
				// written before numbers.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					// A count of 0 writes no numbers.
					if (doubleOperands[0] > 0)
					{
						TemplateAttribute.HideAddin((System.IO.Stream)idPosition, doubleOperands, 1, (int)doubleOperands[0]);
					}
					for (int j = 0; j < objectOperands.Count; j++)
					{
						objectOperands[j].AllocateTeltanex(optionsHandle, 0L);
						idPosition.WriteByte((byte)' ');
					}
				}
				else
				{
					for (int k = 0; k < objectOperands.Count; k++)
					{
						objectOperands[k].AllocateTeltanex(optionsHandle, 0L);
						idPosition.WriteByte((byte)' ');
					}
					if (doubleOperands[0] > 0)
					{
						TemplateAttribute.HideAddin((System.IO.Stream)idPosition, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}
				string line = PdfContentStreamOperator.ExtractReference(op);
				TemplateAttribute.DisconnectOutline(idPosition, line + DirectoryStream.DisconnectOutline(24266));
			}
		}

		/// <summary>
		/// Writes one graphics state through ResourceSettings: CTM, line cap and join, line width,
		/// miter limit, stroke and fill color spaces and colors, and dash. It then writes a block
		/// with font, rendering mode and text matrix, ending with the same token EMC writes inside
		/// BT.
		/// </summary>
		private void SearchFunction(System.IO.Stream firstFont, PdfGraphicsState categoryMap)
		{
			ResourceSettings.RebuildCondition(firstFont, categoryMap.CTM.M11, categoryMap.CTM.M12, categoryMap.CTM.M21, categoryMap.CTM.M22, categoryMap.CTM.TX, categoryMap.CTM.TY);
			ResourceSettings.EditPath(firstFont, (int)categoryMap.LineCap);
			ResourceSettings.IncreaseNode(firstFont, (int)categoryMap.LineJoin);
			ResourceSettings.FormatBuilder(firstFont, categoryMap.LineWidth);
			ResourceSettings.RemoveTemplate(firstFont, categoryMap.MiterLimit);
			ResourceSettings.UncheckFile(firstFont, categoryMap.StrokeColorSpaceID);
			// The color goes through the pattern writer, with the name set by SCN, when the space
			// ID equals a fixed name or the resolved space is a Pattern. Otherwise it goes through
			// the plain component writer.
			if (categoryMap.StrokeColorSpaceID == DirectoryStream.DisconnectOutline(14657) || (categoryMap.StrokeColorSpace != null && categoryMap.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				ResourceSettings.TestRegistry(firstFont, categoryMap.StrokeColorSpace, categoryMap.StrokePatternColorID, categoryMap.StrokeColor, 0, categoryMap.StrokeColor.Length);
			}
			else
			{
				ResourceSettings.SearchDisk(firstFont, categoryMap.StrokeColorSpace, categoryMap.StrokeColor, 0, categoryMap.StrokeColor.Length);
			}
			ResourceSettings.ToggleGroup(firstFont, categoryMap.FillColorSpaceID);
			if (categoryMap.FillColorSpaceID == DirectoryStream.DisconnectOutline(14657) || (categoryMap.FillColorSpace != null && categoryMap.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				ResourceSettings.BatchBuildSymbol(firstFont, categoryMap.FillColorSpace, categoryMap.FillPatternColorID, categoryMap.FillColor, 0, categoryMap.FillColor.Length);
			}
			else
			{
				ResourceSettings.AttachSymbol(firstFont, categoryMap.FillColorSpace, categoryMap.FillColor, 0, categoryMap.FillColor.Length);
			}
			ResourceSettings.SplitResource(firstFont, categoryMap.DashPattern, categoryMap.DashPhase);
			TemplateAttribute.DisconnectOutline(firstFont, DirectoryStream.DisconnectOutline(24373));
			// The font is written only if one has been set. The rendering mode and text matrix are
			// written in every case.
			if (!string.IsNullOrEmpty(categoryMap.FontDictionaryID))
			{
				TemplateAttribute.DisconnectOutline(firstFont, categoryMap.FontDictionaryID + DirectoryStream.DisconnectOutline(17989));
				TemplateAttribute.HideAddin(firstFont, new double[] { categoryMap.FontSize });
				TemplateAttribute.DisconnectOutline(firstFont, DirectoryStream.DisconnectOutline(24428));
			}
			TemplateAttribute.PublishStub(firstFont, new long[] { (int)categoryMap.TextRenderingMode });
			TemplateAttribute.DisconnectOutline(firstFont, DirectoryStream.DisconnectOutline(24396));
			TemplateAttribute.HideAddin(firstFont, new double[] { categoryMap.Tm.M11, categoryMap.Tm.M12, categoryMap.Tm.M21, categoryMap.Tm.M22, categoryMap.Tm.TX, categoryMap.Tm.TY });
			TemplateAttribute.DisconnectOutline(firstFont, DirectoryStream.DisconnectOutline(24380));
			TemplateAttribute.DisconnectOutline(firstFont, DirectoryStream.DisconnectOutline(24435));
		}
	}
}
