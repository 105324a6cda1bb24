/*
 * Re-parses a content stream and copies out only the operators inside one chosen marked-content
 * section, plus the resources those operators use. HandleOperator is called once per operator and
 * works on the graphics-state stack kept by the base parser. It always tracks colour spaces,
 * colours, fonts and the text matrix. While the section depth counter is positive, it also writes
 * each operator into ContentBuilder through LineCollection and the ServerToken writer. When the
 * section opens, the saved stack is replayed first so the copied operators run under the same
 * state, and looked-up resources are gathered in per-category dictionaries hung off busyResources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// MarkedContentGetValue must be set before the matching begin operator is handled; afterwards
	/// ContentStream holds the copied operators and Resources the dictionary they refer to.
	/// </summary>
	class AspectStream : PdfContentParser
	{
		/// <summary>
		/// Name compared with the property entry of a property-list begin operator; a match opens
		/// the section to copy.
		/// </summary>
		private string MarkedContentName;
		/// <summary>
		/// Nesting depth inside the chosen section: 0 outside, 1 right after it opens, one more for
		/// each nested begin; copying happens only while positive.
		/// </summary>
		private int MarkedContentCount;
		/// <summary>
		/// True between text begin and end operators, so a section opening or closing mid-text can
		/// restart or end the text block.
		/// </summary>
		private Boolean InsideText;
		/// <summary>
		/// Serializes COS objects such as operands and inline image dictionaries into
		/// ContentBuilder.
		/// </summary>
		private ServerToken writer;
		private PdfBlockStream ContentBuilder;
		
		/// <summary>
		/// Top resource dictionary for the copied content; each category key maps to one of the
		/// dictionaries below, so filling those fills this one too.
		/// </summary>
		private PdfCosDictionary busyResources;
		private PdfCosDictionary resourcesXObjects;
		private PdfCosDictionary resourcesFonts;
		private PdfCosDictionary resourcesColorSpaces;
		private PdfCosDictionary resourcesExtGState;
		private PdfCosDictionary resourcesShadings;
		private PdfCosDictionary resourcesPatterns;
		private PdfCosDictionary resourcesProperties;

		/// <summary>
		/// Starts from a fresh default graphics state.
		/// </summary>
		internal AspectStream(PdfContentStreamContainer container, byte[] content)
			: this(container, new PdfGraphicsState(), content)
		{
		}

		internal AspectStream(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content)
			: base(container, initialState, content)
		{
			this.ContentBuilder = new PdfBlockStream();
			// The writer is created over this builder, so objects it serializes land in the same
			// stream as the operator tokens.
			this.writer = new ServerToken(0, this.ContentBuilder, new TeltanexType(), false);
			this.MarkedContentCount = 0;
			this.InsideText = false;

			// Each category starts empty and gains entries only for names the parsed operators
			// use.
			this.resourcesXObjects = new PdfCosDictionary();
			this.resourcesFonts = new PdfCosDictionary();
			this.resourcesColorSpaces = new PdfCosDictionary();
			this.resourcesExtGState = new PdfCosDictionary();
			this.resourcesShadings = new PdfCosDictionary();
			this.resourcesPatterns = new PdfCosDictionary();
			this.resourcesProperties = new PdfCosDictionary();

			this.busyResources = new PdfCosDictionary();
			this.busyResources[PdfNames.XObject] = this.resourcesXObjects;
			this.busyResources[PdfNames.Font] = this.resourcesFonts;
			this.busyResources[PdfNames.ColorSpace] = this.resourcesColorSpaces;
			this.busyResources[PdfNames.ExtGState] = this.resourcesExtGState;
			this.busyResources[PdfNames.Shading] = this.resourcesShadings;
			this.busyResources[PdfNames.Pattern] = this.resourcesPatterns;
			this.busyResources[PdfNames.Properties] = this.resourcesProperties;
		}

		internal string MarkedContentGetValue
		{
			get { return MarkedContentName; }
			set { MarkedContentName = value; }
		}

		internal PdfBlockStream ContentStream
		{
			get { return ContentBuilder; }
			set { ContentBuilder = value; }
		}

		internal PdfCosDictionary Resources
		{
			get { return busyResources; }
			set { busyResources = value; }
		}

		/// <summary>
		/// Handle parser operator.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Top of the base parser's stack; the handlers below update it in place.
			PdfGraphicsState graphicsState = this.graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The copy keeps the inherited settings, but its CTM is reset to identity, so each
				// level starts from its own matrix; when the stack is replayed, each level's
				// matrix is written after the previous level's.
				PdfGraphicsState newGraphicsState = new PdfGraphicsState();
				newGraphicsState.UpdateFromGraphicsState(graphicsState);
				this.graphicsState.Push(newGraphicsState);

				newGraphicsState.CTM.M11 = 1;
				newGraphicsState.CTM.M12 = 0;
				newGraphicsState.CTM.M21 = 0;
				newGraphicsState.CTM.M22 = 1;
				newGraphicsState.CTM.TX = 0;
				newGraphicsState.CTM.TY = 0;
			}	

			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so an extra restore leaves the stack at one
				// level.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState oldGraphicsState = this.graphicsState.Pop();
				}
			}
			
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) HandleConcatenateMatrix(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineWidth) HandleSetLineWidth(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineCap) HandleSetLineCap(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetLineJoin) HandleSetLineJoin(graphicsState, doubleOperands);

			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// XObjects are gathered only while copying; outside the section this operator
				// changes nothing.
				if (MarkedContentCount > 0)
				{
					PdfCosName xobjectName = objectOperands[0] as PdfCosName;
					PdfCosStream xobject = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;
					// The stream found for the name, if any, is stored under that same name.
					if (xobject != null) resourcesXObjects[xobjectName] = xobject;
				}
			}
			
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Recorded so a section opening mid-text can restart the text block and one
				// closing mid-text can end it.
				InsideText = true;
				// A text object starts its text matrix from identity.
				graphicsState.Tm = new PdfMatrix();
			}
			
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				InsideText = false;
			}
			
			else if (op == PdfContentStreamOperatorType.SetTextRendering) HandleSetTextRendering(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetTextMatrix) HandleSetTextMatrix(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) HandleMoveStartNextTextLine(graphicsState);
			else if (op == PdfContentStreamOperatorType.MoveTextPosition) HandleMoveTextPosition(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
			
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Fonts are gathered even outside the section, so a font name later replayed from
				// the saved state still has its entry.
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				PdfCosDictionary font = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
				if (font != null) resourcesFonts[fontName] = font;

				// doubleOperands[0] holds the count of numbers that follow, so index 1 is the
				// size.
				graphicsState.FontSize = doubleOperands[1];
				graphicsState.FontDictionaryID = fontName.Value;
			}

			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName extGStateName = objectOperands[0] as PdfCosName;
				PdfCosDictionary extGState = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.ExtGState, extGStateName) as PdfCosDictionary;
				if (extGState != null) resourcesExtGState[extGStateName] = extGState;
			}
			
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// Colour spaces are gathered even outside the section because replaying a state
				// writes the colour-space ID; the three fixed names below are not looked up as
				// resources.
				HandleSetStrokeColorSpace(graphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				graphicsState.StrokeColorSpaceID = colorSpaceName.Value;

				if (colorSpaceName.Value != TreeNodeService.ClearVector(15597) &&
					colorSpaceName.Value != TreeNodeService.ClearVector(15618) &&
					colorSpaceName.Value != TreeNodeService.ClearVector(15574))
				{
					PdfCosObject colorSpace = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceName);
					if (colorSpace != null) resourcesColorSpaces[colorSpaceName] = colorSpace;
				}
			}
			
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				// Same as the stroke case, for the fill colour space.
				HandleSetFillColorSpace(graphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
				graphicsState.FillColorSpaceID = colorSpaceName.Value;

				if (colorSpaceName.Value != TreeNodeService.ClearVector(15597) &&
					colorSpaceName.Value != TreeNodeService.ClearVector(15618) &&
					colorSpaceName.Value != TreeNodeService.ClearVector(15574))
				{
					PdfCosObject colorSpace = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceName);
					if (colorSpace != null) resourcesColorSpaces[colorSpaceName] = colorSpace;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// Shadings are gathered only while copying.
				if (MarkedContentCount > 0)
				{
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					PdfCosDictionary shading = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;
					if (shading != null) resourcesShadings[shadingName] = shading;
				}
			}

			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Reads the inline image dictionary from the byte stream; the image data after it
				// is consumed here directly, so the parser resumes past the image.
				PdfCosDictionary image = rootKeywords.CheckVector(workBuffer, 0L, 0);

				if (MarkedContentCount > 0)
				{
					// While copying, the dictionary is written between two fixed tokens, and every
					// byte consumed below is echoed byte for byte.
					LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(623889));
					image.DisconnectAssistant(writer, 0L);
					LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(623898));
				}

				// One separator byte follows the dictionary; 0x0D followed by 0x0A counts as one
				// separator and both bytes are consumed.
				int b = rootKeywords.IncreaseDevice.ReadByte();
				if (MarkedContentCount > 0)
					ContentBuilder.WriteByte((byte)b);
				if (b == 0x0D)
				{
					if (rootKeywords.IncreaseDevice.Peek() == 0x0A)
					{
						b = rootKeywords.IncreaseDevice.ReadByte();
						if (MarkedContentCount > 0)
							ContentBuilder.WriteByte((byte)b);
					}
				}

				// Expected data size for the few uncompressed layouts handled here; zero means
				// unknown, and the end marker is then searched from the next byte.
				long dataLength = 0;
				int width = image.CloneActivity(PdfNames.W, 0);
				int height = image.CloneActivity(PdfNames.H, 0);
				int bitsPerComponent = image.CloneActivity(TreeNodeService.ClearVector(622697), 0);
				string colorSpace = image.SaveTeltanex(TreeNodeService.ClearVector(452307), TreeNodeService.ClearVector(454745));

				if (width > 0 && height > 0 && bitsPerComponent != 0)
				{
					// Example: width 10 and height 4 at 8 bits give 10*4*3 = 120 bytes for the
					// first listed colour space, 160 for the second and 40 for the third.
					if (bitsPerComponent == 8)
					{
						if (colorSpace == TreeNodeService.ClearVector(78171)) dataLength = (long)width * height * 3;
						else if (colorSpace == TreeNodeService.ClearVector(78180)) dataLength = (long)width * height * 4;
						else if (colorSpace == TreeNodeService.ClearVector(623905)) dataLength = (long)width * height;
					}
					// One bit per pixel rounds each row up to whole bytes: width 10, height 4
					// gives (10+7)/8*4 = 8 bytes. Width is widened to long first so large images
					// do not overflow int.
					if (bitsPerComponent == 1)
					{
						if (colorSpace == TreeNodeService.ClearVector(623905) || colorSpace == TreeNodeService.ClearVector(454745))
							dataLength = ((long)width + 7) / 8 * height;
					}
				}

				if (dataLength > 0)
				{
					// The buffer is capped at 65536 bytes and the data is read in chunks; a read
					// of zero or less ends the copy early.
					byte[] bdata = new byte[(int)Math.Min(dataLength, 65536L)];
					long remaining = dataLength;
					while (remaining > 0)
					{
						int read = rootKeywords.IncreaseDevice.Read(bdata, 0, (int)Math.Min(remaining, (long)bdata.Length));
						if (read <= 0)
							break;
						if (MarkedContentCount > 0)
							ContentBuilder.Write(bdata, 0, read);
						remaining -= read;
					}
				}
				else
				{
					// Unknown length: read the first data byte so the scan below starts on it.
					b = rootKeywords.IncreaseDevice.ReadByte();
					if (MarkedContentCount > 0)
						ContentBuilder.WriteByte((byte)b);
				}

				// Byte seen just before the current one, checked when a possible end marker is
				// found.
				int previous = 0;
				// Scans for the two-byte end marker 0x45 0x49. It counts only when
				// WindowLayout.IncreaseDevice accepts the byte after it, and also accepts the byte
				// before it or that byte is 0x3E or 0x7E; otherwise scanning goes on. End of
				// stream (-1) also stops the scan.
				while (b != -1)
				{
					if (b == 0x45)
					{
						b = rootKeywords.IncreaseDevice.ReadByte();
						if (MarkedContentCount > 0)
							ContentBuilder.WriteByte((byte)b);
						if (b == 0x49)
						{
							if (WindowLayout.IncreaseDevice(rootKeywords.IncreaseDevice.Peek()))
							{
								if (WindowLayout.IncreaseDevice(previous) || previous == 0x3E || previous == 0x7E)
								{
									// The marker bytes were already echoed; the newline separates
									// them from the next copied operator.
									if (MarkedContentCount > 0)
										ContentBuilder.WriteByte((byte)'\n');
									break;
								}
							}
						}
					}
					previous = b;

					b = rootKeywords.IncreaseDevice.ReadByte();
					if (MarkedContentCount > 0)
						ContentBuilder.WriteByte((byte)b);
				}
			}

			else if (op == PdfContentStreamOperatorType.SetStrokeColor)  HandleSetStrokeColor(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Numeric components are applied first; a name operand, when present, is a pattern
				// gathered from context and recorded as the stroke pattern ID for later replay.
				HandleSetStrokeColor(graphicsState, doubleOperands);

				if (objectOperands.Count > 0)
				{
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
					if (pattern != null) resourcesPatterns[patternName] = pattern;

					graphicsState.StrokePatternColorID = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor) HandleSetFillColor(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Same as the stroke case, recorded as the fill pattern ID.
				HandleSetFillColor(graphicsState, doubleOperands);

				if (objectOperands.Count > 0)
				{
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
					if (pattern != null) resourcesPatterns[patternName] = pattern;

					graphicsState.FillPatternColorID = patternName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke) HandleSetRgbStroke(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetRgbFill) HandleSetRgbFill(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetCmykStroke) HandleSetCmykStroke(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetCmykFill) HandleSetCmykFill(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetGrayStroke) HandleSetGrayStroke(graphicsState, doubleOperands);
			else if (op == PdfContentStreamOperatorType.SetGrayFill) HandleSetGrayFill(graphicsState, doubleOperands);

			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Once inside the section, every nested property-list begin deepens the count;
				// outside, only one whose tag and property name match starts it.
				Boolean handleThis = MarkedContentCount > 0;
				PdfCosDictionary markedContentProperty = null;

				PdfCosName markedContentTag = objectOperands[0] as PdfCosName;
				PdfCosName resourceName = objectOperands[1] as PdfCosName;
				// The second operand may not be a name, in which case no property dictionary is
				// looked up.
				if (resourceName != null) markedContentProperty = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.Properties, resourceName) as PdfCosDictionary;

				// A match needs the fixed tag and a property entry equal to MarkedContentName.
				if (markedContentTag.Value == TreeNodeService.ClearVector(455170) && markedContentProperty != null)
				{
					if (markedContentProperty.SaveTeltanex(TreeNodeService.ClearVector(24452), "") == MarkedContentName)
					{
						handleThis = true;

						// Only the first match starts copying; a later match inside the section
						// just nests.
						if (MarkedContentCount == 0)
						{
							LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25235));

							// The stack is drained into a list with the bottom level first, then
							// pushed back in the same order, so it ends as it was.
							int graphicsStateCount = this.graphicsState.Count;
							List<PdfGraphicsState> graphicsStateList = new List<PdfGraphicsState>();
							while (this.graphicsState.Count > 0) graphicsStateList.Insert(0, this.graphicsState.Pop());

							//Balance q/Q statements
							for (int i = 0; i < graphicsStateCount - 1; i++)
							{
								// Each level below the top is written followed by a token, opening
								// one nesting per saved level that the end handler later closes.
								// Example: a stack of 3 writes two levels here and the top one
								// after the loop.
								WritePdfGraphicsState(ContentBuilder, graphicsStateList[i]);
								LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25192));
							}

							for (int i = 0; i < graphicsStateList.Count; i++) this.graphicsState.Push(graphicsStateList[i]);
							// graphicsState is the top level from Peek, written last so its values
							// apply to the copied operators.
							WritePdfGraphicsState(ContentBuilder, graphicsState);
                            
							// Inside a text object, the copied content needs its own text block,
							// so it is reopened with the current font, size, rendering mode and
							// text matrix.
							if (InsideText)
							{
								LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25342));

								if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
								{
									LineCollection.ClearVector(ContentBuilder, graphicsState.FontDictionaryID + TreeNodeService.ClearVector(18973));
									LineCollection.UpdateSelection((Stream)ContentBuilder, new double[] { graphicsState.FontSize });
									LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25397));
								}
								LineCollection.IncreaseDevice(ContentBuilder, new long[] { (int)graphicsState.TextRenderingMode });
								LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25365));
								LineCollection.UpdateSelection((Stream)ContentBuilder, new double[] { graphicsState.Tm.M11, graphicsState.Tm.M12, graphicsState.Tm.M21, graphicsState.Tm.M22, graphicsState.Tm.TX, graphicsState.Tm.TY });
								LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25349));
							}
						}
					}
				}

				// The count rises for the matching begin and for any begin inside the section, so
				// the section's end is found by counting.
				if (handleThis) MarkedContentCount++;
				// Property dictionaries are kept only while copying, which includes the one that
				// just opened the section.
				if (MarkedContentCount > 0 && markedContentProperty != null) resourcesProperties[resourceName] = markedContentProperty;
			}

			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Plain marked-content begins matter only as nesting inside the section.
				if (MarkedContentCount > 0) MarkedContentCount++;
			}

			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Closing the outermost level: end any open text block, write the closing token,
				// then one token per saved level above the base to balance those written at
				// opening.
				if (MarkedContentCount == 1)
				{
					if (InsideText) LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(25404));

					LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(623916));

					for (int k = 0; k < (this.graphicsState.Count - 1); k++) LineCollection.ClearVector(ContentBuilder, TreeNodeService.ClearVector(24974));
				}

				// Outside the section the count stays at zero.
				if (MarkedContentCount > 0) MarkedContentCount--;
			}

			// Echoes the operator while copying. The begin that opened the section is echoed
			// because the count was raised above, but the final end is not, since the count has
			// dropped to zero; inline images are skipped because their bytes were written above.
			if (MarkedContentCount > 0)
			{
				if (op != PdfContentStreamOperatorType.BeginImage)
				{
					// Colour operators with a pattern name put the numbers first and the name
					// last; all others put object operands first. doubleOperands[0] counts the
					// numbers from index 1, so a six-number matrix arrives as [6, a, b, c, d, e,
					// f].
					if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
					{
						if (doubleOperands[0] > 0)
						{
							LineCollection.UpdateSelection((Stream)ContentBuilder, doubleOperands, 1, (int)doubleOperands[0]);
						}
						
						for (int i = 0; i < objectOperands.Count; i++)
						{
							objectOperands[i].ConnectDomain(writer, 0L);
							ContentBuilder.WriteByte((byte)' ');
						}
					}
					else
					{
						for (int i = 0; i < objectOperands.Count; i++)
						{
							objectOperands[i].ConnectDomain(writer, 0L);
							ContentBuilder.WriteByte((byte)' ');
						}
						
						if (doubleOperands[0] > 0)
						{
							LineCollection.UpdateSelection((Stream)ContentBuilder, doubleOperands, 1, (int)doubleOperands[0]);
						}
					}
					
					// The operator's token is looked up from its type and followed by a fixed
					// token.
					string token = PdfContentStreamOperator.CheckActivator(op);
					LineCollection.ClearVector(ContentBuilder, token + TreeNodeService.ClearVector(25235));
				}
			}   
        }
		
		/// <summary>
		/// Writes one graphics-state level as operators: matrix, line settings, stroke and fill
		/// colour spaces and colours, dash, then a text block with font, size, rendering mode and
		/// text matrix.
		/// </summary>
		private void WritePdfGraphicsState(Stream stream, PdfGraphicsState state)
		{
			DockingPaneEditor.DetachQueue(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);

			DockingPaneEditor.ClearMenu(stream, (int)state.LineCap);
			DockingPaneEditor.AddStub(stream, (int)state.LineJoin);
			DockingPaneEditor.OrderProcess(stream, state.LineWidth);
			DockingPaneEditor.CheckDomain(stream, state.MiterLimit);

			DockingPaneEditor.OpenTreeNode(stream, state.StrokeColorSpaceID);

			// The pattern form, which also writes the pattern ID, is used when the colour-space ID
			// equals a fixed name or the resolved space has Pattern type; otherwise only the
			// components are written.
			if (state.StrokeColorSpaceID == TreeNodeService.ClearVector(15641) || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				DockingPaneEditor.PublishCommand(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
			}
			else
			{
				DockingPaneEditor.SavePane(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
			}

			DockingPaneEditor.ReplaceBitmap(stream, state.FillColorSpaceID);

			// Same choice for the fill side.
			if (state.FillColorSpaceID == TreeNodeService.ClearVector(15641) || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				DockingPaneEditor.SearchDatabase(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
			}
			else
			{
				DockingPaneEditor.OpenPane(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
			}

			DockingPaneEditor.UncheckEmulator(stream, state.DashPattern, state.DashPhase);
			
			// The text state is written between two fixed tokens, and the font name and size only
			// when a font was set.
			LineCollection.ClearVector(stream, TreeNodeService.ClearVector(25342));
			if (!string.IsNullOrEmpty(state.FontDictionaryID))
			{
				LineCollection.ClearVector(stream, state.FontDictionaryID + TreeNodeService.ClearVector(18973));
				LineCollection.UpdateSelection(stream, new double[] { state.FontSize });
				LineCollection.ClearVector(stream, TreeNodeService.ClearVector(25397));
			}
			LineCollection.IncreaseDevice(stream, new long[] { (int)state.TextRenderingMode });
			LineCollection.ClearVector(stream, TreeNodeService.ClearVector(25365));
			LineCollection.UpdateSelection(stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
			LineCollection.ClearVector(stream, TreeNodeService.ClearVector(25349));
			LineCollection.ClearVector(stream, TreeNodeService.ClearVector(25404));
		}
	}
}
