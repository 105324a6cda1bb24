/*
 * Walks a PDF content stream operator by operator and copies out only the content inside a
 * marked-content section whose property list carries a chosen value, along with the resources that
 * content uses. HandleOperator keeps the graphics-state stack and text state current for every
 * operator. A depth counter becomes positive when a matching begin-marked-content operator
 * arrives, and it then counts nested sections until the closing end operator. On entry, the
 * stacked graphics states are written to the output first, so the copied operators run under the
 * same state. While the counter is positive, each operator is written again with its operands into
 * the output stream, and resources it names are stored in sub-dictionaries of one resources
 * dictionary built in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Operators;

namespace MivaFen.Mono
{
	/// <summary>
	/// Subclass of PdfContentParser that receives each parsed operator through HandleOperator;
	/// graphicsState, context, queryList and workBuffer used below are not declared here and come
	/// from the base class.
	/// </summary>
	internal class WindowEditor : PdfContentParser
	{
		/// <summary>
		/// Each begin-marked-content operator compares its property dictionary entry with this
		/// value, so it has to be set before parsing starts.
		/// </summary>
		internal string ToggleSolution
		{
			get
			{
				return this.lastLog;
			}
			set
			{
				this.lastLog = value;
			}
		}

		/// <summary>
		/// The output stream for recorded content; dictionaries and object operands are written
		/// through activeCategory, which wraps the stream created in the constructor.
		/// </summary>
		internal PdfBlockStream SaveAspect
		{
			get
			{
				return this.timerInstance;
			}
			set
			{
				this.timerInstance = value;
			}
		}

		/// <summary>
		/// Resources dictionary for the recorded content; its category entries are the
		/// sub-dictionaries that HandleOperator fills, so it is complete only after parsing ends.
		/// </summary>
		internal PdfCosDictionary ChangeResource
		{
			get
			{
				return this.filterList;
			}
			set
			{
				this.filterList = value;
			}
		}

		/// <summary>
		/// Starts parsing from a newly constructed PdfGraphicsState.
		/// </summary>
		internal WindowEditor(PdfContentStreamContainer rootPath, byte[] captionCollection) : this(rootPath, new PdfGraphicsState(), captionCollection)
		{
		}

		internal WindowEditor(PdfContentStreamContainer rootPath, PdfGraphicsState captionCollection, byte[] addressHeader) : base(rootPath, captionCollection, addressHeader)
		{
			// activeCategory serializes COS objects into the same output stream that raw bytes and
			// tokens go to, so both kinds of output interleave in call order.
			this.timerInstance = new PdfBlockStream();
			this.activeCategory = new DialogSet(0, this.timerInstance, new DomainStream(), false);
			// Depth 0 means not recording; cancelHeader false means outside a text object.
			this.managerAvailable = 0;
			this.cancelHeader = false;
			// One sub-dictionary per resource category; each is filled by the matching operator
			// branch in HandleOperator.
			this.activeReason = new PdfCosDictionary();
			this.wrapperSet = new PdfCosDictionary();
			this.lockList = new PdfCosDictionary();
			this.firstContainer = new PdfCosDictionary();
			this.parentUri = new PdfCosDictionary();
			this.queryCollection = new PdfCosDictionary();
			this.windowDisposed = new PdfCosDictionary();
			this.filterList = new PdfCosDictionary();
			// Each category key is mapped to the field that HandleOperator adds to, so
			// ChangeResource exposes every collected resource under its category.
			this.filterList[PdfNames.XObject] = this.activeReason;
			this.filterList[PdfNames.Font] = this.wrapperSet;
			this.filterList[PdfNames.ColorSpace] = this.lockList;
			this.filterList[PdfNames.ExtGState] = this.firstContainer;
			this.filterList[PdfNames.Shading] = this.parentUri;
			this.filterList[PdfNames.Pattern] = this.queryCollection;
			this.filterList[PdfNames.Properties] = this.windowDisposed;
		}

		/// <summary>
		/// The first if-chain updates state and collects resources for every operator, and the last
		/// block writes the operator out when recording. doubleOperands[0] holds the count of
		/// numeric operands, which start at index 1, as the writer call with offset 1 and length
		/// doubleOperands[0] shows.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Read before any push or pop, so in the save and restore branches this is the state
			// that was current before the operator.
			PdfGraphicsState pdfGraphicsState = this.graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The new level copies every setting of the current one, then gets an identity
				// CTM.
				PdfGraphicsState pdfGraphicsState2 = new PdfGraphicsState();
				pdfGraphicsState2.UpdateFromGraphicsState(pdfGraphicsState);
				this.graphicsState.Push(pdfGraphicsState2);
				// Each stack level starts its CTM at identity, so the entry replay writes every
				// level's CTM in turn, and each level contributes only what was concatenated while
				// it was on top.
				pdfGraphicsState2.CTM.M11 = 1.0;
				pdfGraphicsState2.CTM.M12 = 0.0;
				pdfGraphicsState2.CTM.M21 = 0.0;
				pdfGraphicsState2.CTM.M22 = 1.0;
				pdfGraphicsState2.CTM.TX = 0.0;
				pdfGraphicsState2.CTM.TY = 0.0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				this.graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				this.HandleConcatenateMatrix(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				this.HandleSetLineWidth(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				this.HandleSetLineCap(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				this.HandleSetLineJoin(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// XObjects and shadings are collected only inside a recorded section. Fonts,
				// ExtGState entries, color spaces and patterns are collected at any depth, since
				// the states written on entering a section can name a font, color space or pattern
				// selected earlier.
				if (this.managerAvailable > 0)
				{
					// CloneDomain looks the name up under the given category of the current
					// resource context; a null result leaves the sub-dictionary unchanged, and the
					// operand's own name is used as key so recorded content still refers to it.
					PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
					PdfCosStream pdfCosStream = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.XObject, pdfCosName) as PdfCosStream;
					if (pdfCosStream != null)
					{
						this.activeReason[pdfCosName] = pdfCosStream;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// Marks that a text object is open, which decides whether text-state setup and
				// closing tokens are written around a recorded section.
				this.cancelHeader = true;
				pdfGraphicsState.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				this.cancelHeader = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				this.HandleSetTextRendering(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				this.HandleSetTextMatrix(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				this.HandleMoveStartNextTextLine(pdfGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				this.HandleMoveTextPosition(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				this.HandleMoveTextPositionSetLeading(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				PdfCosName pdfCosName2 = objectOperands[0] as PdfCosName;
				PdfCosDictionary pdfCosDictionary = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.Font, pdfCosName2) as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					this.wrapperSet[pdfCosName2] = pdfCosDictionary;
				}
				// With operands "/F1 12", doubleOperands is [1, 12], so the size is read from
				// index 1.
				pdfGraphicsState.FontSize = doubleOperands[1];
				pdfGraphicsState.FontDictionaryID = pdfCosName2.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName pdfCosName3 = objectOperands[0] as PdfCosName;
				PdfCosDictionary pdfCosDictionary2 = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.ExtGState, pdfCosName3) as PdfCosDictionary;
				if (pdfCosDictionary2 != null)
				{
					this.firstContainer[pdfCosName3] = pdfCosDictionary2;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The state is updated first; the name is then kept as the ID that ChangeCommand
				// writes when the state is replayed.
				this.HandleSetStrokeColorSpace(pdfGraphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName pdfCosName4 = objectOperands[0] as PdfCosName;
				pdfGraphicsState.StrokeColorSpaceID = pdfCosName4.Value;
				// Names equal to the three fixed ResourceList strings are not looked up in the
				// resources and so never enter lockList.
				if (pdfCosName4.Value != ResourceList.FindBuilder(15455) && pdfCosName4.Value != ResourceList.FindBuilder(15476) && pdfCosName4.Value != ResourceList.FindBuilder(15432))
				{
					PdfCosObject pdfCosObject = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.ColorSpace, pdfCosName4);
					if (pdfCosObject != null)
					{
						this.lockList[pdfCosName4] = pdfCosObject;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				this.HandleSetFillColorSpace(pdfGraphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName pdfCosName5 = objectOperands[0] as PdfCosName;
				pdfGraphicsState.FillColorSpaceID = pdfCosName5.Value;
				if (pdfCosName5.Value != ResourceList.FindBuilder(15455) && pdfCosName5.Value != ResourceList.FindBuilder(15476) && pdfCosName5.Value != ResourceList.FindBuilder(15432))
				{
					PdfCosObject pdfCosObject2 = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.ColorSpace, pdfCosName5);
					if (pdfCosObject2 != null)
					{
						this.lockList[pdfCosName5] = pdfCosObject2;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (this.managerAvailable > 0)
				{
					PdfCosName pdfCosName6 = objectOperands[0] as PdfCosName;
					PdfCosDictionary pdfCosDictionary3 = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.Shading, pdfCosName6) as PdfCosDictionary;
					if (pdfCosDictionary3 != null)
					{
						this.parentUri[pdfCosName6] = pdfCosDictionary3;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The inline image dictionary is read straight from the parser input. When
				// recording, it is written between two fixed tokens; the branch writes its own
				// bytes, so the final block skips this operator.
				PdfCosDictionary pdfCosDictionary4 = this.queryList.NavigateImage(this.workBuffer, 0L, 0);
				if (this.managerAvailable > 0)
				{
					AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(623539));
					pdfCosDictionary4.ViewBitmap(this.activeCategory, 0L);
					AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(623548));
				}
				// The byte after the dictionary is consumed; a CR directly followed by LF is taken
				// as one separator, so the LF is not counted as image data.
				int num = this.queryList.ProcessDrive.ReadByte();
				if (this.managerAvailable > 0)
				{
					this.timerInstance.WriteByte((byte)num);
				}
				if (num == 13 && this.queryList.ProcessDrive.Peek() == 10)
				{
					num = this.queryList.ProcessDrive.ReadByte();
					if (this.managerAvailable > 0)
					{
						this.timerInstance.WriteByte((byte)num);
					}
				}
				// The data length is derived from the dictionary. For example, with W=100, H=50,
				// the third entry at 8 and the first matching string, the length is 100*50*3 =
				// 15000 bytes; the second string gives *4 and the third *1.
				ulong num2 = 0UL;
				int num3 = pdfCosDictionary4.ExtractSymbol(PdfNames.W, 0);
				int num4 = pdfCosDictionary4.ExtractSymbol(PdfNames.H, 0);
				int num5 = pdfCosDictionary4.ExtractSymbol(ResourceList.FindBuilder(622438), 0);
				string strA = pdfCosDictionary4.FormatFunction(ResourceList.FindBuilder(452000), ResourceList.FindBuilder(454438));
				// Length stays 0 if width, height or the third entry is missing or zero, or if the
				// combination is not one of those listed.
				if (num3 > 0 && num4 > 0 && num5 != 0)
				{
					if (num5 == 8)
					{
						if (strA == ResourceList.FindBuilder(78057))
						{
							num2 = (ulong)num3 * (ulong)num4 * 3UL;
						}
						else if (strA == ResourceList.FindBuilder(78066))
						{
							num2 = (ulong)num3 * (ulong)num4 * 4UL;
						}
						else if (strA == ResourceList.FindBuilder(623555))
						{
							num2 = (ulong)num3 * (ulong)num4;
						}
					}
					if (num5 == 1 && (strA == ResourceList.FindBuilder(623555) || strA == ResourceList.FindBuilder(454438)))
					{
						// Rows round up to whole bytes: W=100, H=50 gives (100+7)/8 = 13 bytes per
						// row, 13*50 = 650 bytes.
						num2 = ((ulong)num3 + 7UL) / 8UL * (ulong)num4;
					}
				}
				// With a known length, exactly that many bytes are copied, stopping early at end
				// of input, so data bytes resembling the end marker are skipped over. Otherwise
				// only one byte is read, and the scan below must find the end.
				if (num2 > 0UL)
				{
					for (ulong p = 0UL; p < num2; p++)
					{
						int b = this.queryList.ProcessDrive.ReadByte();
						if (b == -1)
						{
							break;
						}
						if (this.managerAvailable > 0)
						{
							this.timerInstance.WriteByte((byte)b);
						}
					}
				}
				else
				{
					num = this.queryList.ProcessDrive.ReadByte();
					if (this.managerAvailable > 0)
					{
						this.timerInstance.WriteByte((byte)num);
					}
				}
				// num6 holds the byte before the current one; it starts at 0 for the end-marker
				// test.
				int num6 = 0;
				while (num != -1)
				{
					if (num == 69)
					{
						num = this.queryList.ProcessDrive.ReadByte();
						if (this.managerAvailable > 0)
						{
							this.timerInstance.WriteByte((byte)num);
						}
						// The end is byte 69 then 73 (ASCII 'E', 'I'), with the following byte
						// passing the OptionsFactory test. The preceding byte must pass that test
						// or be '>' (62) or '~' (126). The byte after 'I' is only peeked and is
						// left for the parser.
						if (num == 73 && OptionsFactory.ProcessDrive(this.queryList.ProcessDrive.Peek()) && (OptionsFactory.ProcessDrive(num6) || num6 == 62 || num6 == 126))
						{
							if (this.managerAvailable <= 0)
							{
								break;
							}
							// When recording, a newline byte is written after the end marker
							// before leaving the loop.
							this.timerInstance.WriteByte(10);
							break;
						}
					}
					num6 = num;
					num = this.queryList.ProcessDrive.ReadByte();
					if (this.managerAvailable > 0)
					{
						this.timerInstance.WriteByte((byte)num);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				this.HandleSetStrokeColor(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				this.HandleSetStrokeColor(pdfGraphicsState, doubleOperands);
				// The pattern name, if given, is an object operand. It is looked up under Pattern
				// and stored as the state's pattern ID, which ChangeCommand writes on replay.
				if (objectOperands.Count > 0)
				{
					PdfCosName pdfCosName7 = objectOperands[0] as PdfCosName;
					PdfCosDictionary pdfCosDictionary5 = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.Pattern, pdfCosName7) as PdfCosDictionary;
					if (pdfCosDictionary5 != null)
					{
						this.queryCollection[pdfCosName7] = pdfCosDictionary5;
					}
					pdfGraphicsState.StrokePatternColorID = pdfCosName7.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				this.HandleSetFillColor(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				this.HandleSetFillColor(pdfGraphicsState, doubleOperands);
				if (objectOperands.Count > 0)
				{
					PdfCosName pdfCosName8 = objectOperands[0] as PdfCosName;
					PdfCosDictionary pdfCosDictionary6 = PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.Pattern, pdfCosName8) as PdfCosDictionary;
					if (pdfCosDictionary6 != null)
					{
						this.queryCollection[pdfCosName8] = pdfCosDictionary6;
					}
					pdfGraphicsState.FillPatternColorID = pdfCosName8.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				this.HandleSetRgbStroke(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				this.HandleSetRgbFill(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				this.HandleSetCmykStroke(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				this.HandleSetCmykFill(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				this.HandleSetGrayStroke(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				this.HandleSetGrayFill(pdfGraphicsState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// flag starts true when already recording, so nested sections raise the depth
				// whether or not they match.
				bool flag = this.managerAvailable > 0;
				PdfCosDictionary pdfCosDictionary7 = null;
				PdfCosName pdfCosName9 = objectOperands[0] as PdfCosName;
				// If the second operand is an inline dictionary rather than a name, this is null
				// and no properties lookup happens, so the section cannot match.
				PdfCosName pdfCosName10 = objectOperands[1] as PdfCosName;
				if (pdfCosName10 != null)
				{
					pdfCosDictionary7 = (PdfContentStreamContainer.CloneDomain(this.context as PdfCosDictionary, PdfNames.Properties, pdfCosName10) as PdfCosDictionary);
				}
				// A section matches when its tag equals a fixed ResourceList name and its property
				// dictionary entry, defaulting to empty, equals lastLog.
				if (pdfCosName9.Value == ResourceList.FindBuilder(454863) && pdfCosDictionary7 != null && pdfCosDictionary7.FormatFunction(ResourceList.FindBuilder(24310), "") == this.lastLog)
				{
					flag = true;
					// Setup is written only when recording first starts; a matching section nested
					// in a recorded one just raises the depth.
					if (this.managerAvailable == 0)
					{
						AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25093));
						// The stack is popped into list so that list[0] is the bottom state; with
						// 3 levels, levels 0 and 1 are written, each followed by a fixed token,
						// and the top level is written afterwards.
						int count = this.graphicsState.Count;
						List<PdfGraphicsState> list = new List<PdfGraphicsState>();
						while (this.graphicsState.Count > 0)
						{
							list.Insert(0, this.graphicsState.Pop());
						}
						for (int i = 0; i < count - 1; i++)
						{
							this.ChangeCommand(this.timerInstance, list[i]);
							AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25050));
						}
						// Pushing back in list order restores the stack exactly as it was.
						for (int j = 0; j < list.Count; j++)
						{
							this.graphicsState.Push(list[j]);
						}
						// pdfGraphicsState is the top level, the state the recorded operators
						// start in.
						this.ChangeCommand(this.timerInstance, pdfGraphicsState);
						// Inside a text object, the text state is written again after the full
						// state: font and size only if a font was set, then rendering mode and the
						// text matrix.
						if (this.cancelHeader)
						{
							AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25200));
							if (!string.IsNullOrEmpty(pdfGraphicsState.FontDictionaryID))
							{
								AspectQueue.FindBuilder(this.timerInstance, pdfGraphicsState.FontDictionaryID + ResourceList.FindBuilder(18831));
								AspectQueue.FindCommand((Stream)this.timerInstance, new double[]
								{
									pdfGraphicsState.FontSize
								});
								AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25255));
							}
							AspectQueue.ProcessDrive(this.timerInstance, new long[]
							{
								(long)pdfGraphicsState.TextRenderingMode
							});
							AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25223));
							AspectQueue.FindCommand((Stream)this.timerInstance, new double[]
							{
								pdfGraphicsState.Tm.M11,
								pdfGraphicsState.Tm.M12,
								pdfGraphicsState.Tm.M21,
								pdfGraphicsState.Tm.M22,
								pdfGraphicsState.Tm.TX,
								pdfGraphicsState.Tm.TY
							});
							AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25207));
						}
					}
				}
				// Incremented after setup, so the final block sees a positive depth and writes
				// this begin operator itself into the output.
				if (flag)
				{
					this.managerAvailable++;
				}
				// The properties resource is kept only while recording, including for the section
				// that just started it.
				if (this.managerAvailable > 0 && pdfCosDictionary7 != null)
				{
					this.windowDisposed[pdfCosName10] = pdfCosDictionary7;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Unnamed sections only count while recording, so their end operators keep the
				// depth in step.
				if (this.managerAvailable > 0)
				{
					this.managerAvailable++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Depth 1 means this end operator closes the recorded section. Closing tokens are
				// written instead of the operator: one if a text object is open, one fixed token,
				// then one per stack level above the bottom at this moment.
				if (this.managerAvailable == 1)
				{
					if (this.cancelHeader)
					{
						AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(25262));
					}
					AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(623566));
					for (int k = 0; k < this.graphicsState.Count - 1; k++)
					{
						AspectQueue.FindBuilder(this.timerInstance, ResourceList.FindBuilder(24832));
					}
				}
				// Decremented before the final block, so the closing end operator itself reaches
				// the output only through the tokens above.
				if (this.managerAvailable > 0)
				{
					this.managerAvailable--;
				}
			}
			// Writes the operator with its operands while recording; BeginImage is excluded
			// because its branch already copied the raw bytes.
			if (this.managerAvailable > 0 && op != PdfContentStreamOperatorType.BeginImage)
			{
				// For SetStrokeColorN and SetFillColorN, numbers come before the pattern name; for
				// all other operators, object operands are written first, each followed by a space
				// byte.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					if (doubleOperands[0] > 0.0)
					{
						AspectQueue.FindCommand((Stream)this.timerInstance, doubleOperands, 1, (int)doubleOperands[0]);
					}
					for (int m = 0; m < objectOperands.Count; m++)
					{
						objectOperands[m].FindToolbar(this.activeCategory, 0L);
						this.timerInstance.WriteByte(32);
					}
				}
				else
				{
					for (int n = 0; n < objectOperands.Count; n++)
					{
						objectOperands[n].FindToolbar(this.activeCategory, 0L);
						this.timerInstance.WriteByte(32);
					}
					if (doubleOperands[0] > 0.0)
					{
						AspectQueue.FindCommand((Stream)this.timerInstance, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}
				// The operator's name is looked up from its type and written followed by a fixed
				// token.
				string operatorName = PdfContentStreamOperator.InsertResource(op);
				AspectQueue.FindBuilder(this.timerInstance, operatorName + ResourceList.FindBuilder(25093));
			}
		}

		/// <summary>
		/// Writes a complete graphics state to the stream in a fixed order: CTM, line cap, join,
		/// width, miter limit, stroke then fill color space and color, dash. The text state
		/// follows: font and size, rendering mode and text matrix between fixed tokens.
		/// </summary>
		private void ChangeCommand(Stream rootPath, PdfGraphicsState captionCollection)
		{
			ComponentTable.DeleteConfig(rootPath, captionCollection.CTM.M11, captionCollection.CTM.M12, captionCollection.CTM.M21, captionCollection.CTM.M22, captionCollection.CTM.TX, captionCollection.CTM.TY);
			ComponentTable.PrintFile(rootPath, (int)captionCollection.LineCap);
			ComponentTable.UpdateNetwork(rootPath, (int)captionCollection.LineJoin);
			ComponentTable.DeleteActivator(rootPath, captionCollection.LineWidth);
			ComponentTable.ReduceReference(rootPath, captionCollection.MiterLimit);
			ComponentTable.ProcessSymbol(rootPath, captionCollection.StrokeColorSpaceID);
			// Pattern colors are written with the pattern ID when the ID equals a fixed
			// ResourceList name or the color space type is Pattern; otherwise only the color
			// components are written.
			if (captionCollection.StrokeColorSpaceID == ResourceList.FindBuilder(15499) || (captionCollection.StrokeColorSpace != null && captionCollection.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				ComponentTable.AllocateTreeNode(rootPath, captionCollection.StrokeColorSpace, captionCollection.StrokePatternColorID, captionCollection.StrokeColor, 0, captionCollection.StrokeColor.Length);
			}
			else
			{
				ComponentTable.UpdateDirectory(rootPath, captionCollection.StrokeColorSpace, captionCollection.StrokeColor, 0, captionCollection.StrokeColor.Length);
			}
			ComponentTable.DisconnectPartition(rootPath, captionCollection.FillColorSpaceID);
			if (captionCollection.FillColorSpaceID == ResourceList.FindBuilder(15499) || (captionCollection.FillColorSpace != null && captionCollection.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				ComponentTable.SortFile(rootPath, captionCollection.FillColorSpace, captionCollection.FillPatternColorID, captionCollection.FillColor, 0, captionCollection.FillColor.Length);
			}
			else
			{
				ComponentTable.SplitProcess(rootPath, captionCollection.FillColorSpace, captionCollection.FillColor, 0, captionCollection.FillColor.Length);
			}
			ComponentTable.InsertTeltanex(rootPath, captionCollection.DashPattern, captionCollection.DashPhase);
			// The text-state part is written whether or not a text object is open; font and size
			// are skipped when no font was set.
			AspectQueue.FindBuilder(rootPath, ResourceList.FindBuilder(25200));
			if (!string.IsNullOrEmpty(captionCollection.FontDictionaryID))
			{
				AspectQueue.FindBuilder(rootPath, captionCollection.FontDictionaryID + ResourceList.FindBuilder(18831));
				AspectQueue.FindCommand(rootPath, new double[]
				{
					captionCollection.FontSize
				});
				AspectQueue.FindBuilder(rootPath, ResourceList.FindBuilder(25255));
			}
			AspectQueue.ProcessDrive(rootPath, new long[]
			{
				(long)captionCollection.TextRenderingMode
			});
			AspectQueue.FindBuilder(rootPath, ResourceList.FindBuilder(25223));
			AspectQueue.FindCommand(rootPath, new double[]
			{
				captionCollection.Tm.M11,
				captionCollection.Tm.M12,
				captionCollection.Tm.M21,
				captionCollection.Tm.M22,
				captionCollection.Tm.TX,
				captionCollection.Tm.TY
			});
			AspectQueue.FindBuilder(rootPath, ResourceList.FindBuilder(25207));
			AspectQueue.FindBuilder(rootPath, ResourceList.FindBuilder(25262));
		}

		/// <summary>
		/// Value compared against the property dictionary entry of begin-marked-content operators;
		/// exposed as ToggleSolution.
		/// </summary>
		private string lastLog;

		/// <summary>
		/// Nesting depth of marked-content sections since recording started; 0 means not recording.
		/// </summary>
		private int managerAvailable;

		/// <summary>
		/// True between BeginText and EndText.
		/// </summary>
		private bool cancelHeader;

		/// <summary>
		/// Writer that serializes COS objects into the output stream.
		/// </summary>
		private DialogSet activeCategory;

		private PdfBlockStream timerInstance;

		/// <summary>
		/// Resources dictionary exposed as ChangeResource; holds the category sub-dictionaries
		/// below.
		/// </summary>
		private PdfCosDictionary filterList;

		/// <summary>
		/// Collected XObjects, keyed by operand name.
		/// </summary>
		private PdfCosDictionary activeReason;

		/// <summary>
		/// Collected fonts.
		/// </summary>
		private PdfCosDictionary wrapperSet;

		/// <summary>
		/// Collected color spaces.
		/// </summary>
		private PdfCosDictionary lockList;

		/// <summary>
		/// Collected ExtGState dictionaries.
		/// </summary>
		private PdfCosDictionary firstContainer;

		/// <summary>
		/// Collected shadings.
		/// </summary>
		private PdfCosDictionary parentUri;

		/// <summary>
		/// Collected patterns.
		/// </summary>
		private PdfCosDictionary queryCollection;

		/// <summary>
		/// Collected marked-content property dictionaries.
		/// </summary>
		private PdfCosDictionary windowDisposed;
	}
}
