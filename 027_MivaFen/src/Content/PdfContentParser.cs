/*
 * Tokenises a PDF content stream and passes each operator, with the operands gathered before it,
 * to the overridable HandleOperator, then calls HandleEndParsing at the end unless a stop was
 * requested. Operands build up in two buffers. Objects go in a list, while numbers go in a double
 * array whose slot 0 holds their count, and both buffers are emptied after each operator. The
 * protected Handle helpers apply operands to a PdfGraphicsState, and IsValidOperator checks
 * operand shapes before they are used. HandleInlineImage reads from the tokenizer held in
 * firstLine, so it only works while ParseContent is running, for example from inside
 * HandleOperator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Mono;
using PdfVisualImage = global::MivaFen.PdfVisualImage;

namespace MivaFen.Content
{
	public class PdfContentParser
	{
		/// <summary>
		/// Container supplied at construction and kept for subclasses.
		/// </summary>
		protected PdfContentStreamContainer contentStreamContainer;

		/// <summary>
		/// Graphics state stack. Both constructors push exactly one state, and GenerateEditor
		/// replaces the whole stack with a single given state.
		/// </summary>
		protected Stack<PdfGraphicsState> graphicsState;

		/// <summary>
		/// Tokenizer state for the stream being parsed. It is created at the start of ParseContent
		/// and set back to null at its normal end, so HandleInlineImage must run in between.
		/// </summary>
		internal SelectionContext firstLine;

		/// <summary>
		/// Volatile so that a Stop call from another thread is seen by the parse loop, which checks
		/// this flag before reading each token.
		/// </summary>
		private volatile bool stopRequested;

		protected object context;

		/// <summary>
		/// Positions bounding the latest operator. Start is the end of the previous operator and
		/// end is the stream position just after this one, so the span covers this operator's
		/// operands and keyword.
		/// </summary>
		protected long operatorStartIndex;

		protected long operatorEndIndex;

		/// <summary>
		/// Non-numeric operands collected since the last operator, in stream order.
		/// </summary>
		private List<PdfCosObject> pendingObjectOperands;

		/// <summary>
		/// Slot 0 holds the count as a double and the values sit at 1..count, so after "1 0 0 1 50
		/// 20 cm" the array reads [6, 1, 0, 0, 1, 50, 20]. It starts with 257 slots and doubles
		/// when full.
		/// </summary>
		private double[] pendingNumericOperands;

		/// <summary>
		/// Scratch buffer that each token's bytes are read into; only the first len bytes are valid
		/// after a read. A 1048576-byte buffer is allocated when null is passed.
		/// </summary>
		protected byte[] workBuffer;

		/// <summary>
		/// Starts with one default graphics state and empty operand buffers. A caller may pass its
		/// own work buffer; otherwise a new one is allocated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
		{
			graphicsState = new Stack<PdfGraphicsState>();
			graphicsState.Push(new PdfGraphicsState());
			pendingObjectOperands = new List<PdfCosObject>();
			pendingNumericOperands = new double[257];
			pendingNumericOperands[0] = 0.0;
			stopRequested = false;
			if (workBuffer == null)
			{
				workBuffer = new byte[1048576];
			}
			this.workBuffer = workBuffer;
			this.contentStreamContainer = contentStreamContainer;
		}

		/// <summary>
		/// Like the other constructor, but the single stacked state is a new PdfGraphicsState
		/// updated from initialGraphicsState, so the passed object itself is not pushed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
		{
			graphicsState = new Stack<PdfGraphicsState>();
			PdfGraphicsState pdfGraphicsState;
			graphicsState.Push(pdfGraphicsState = new PdfGraphicsState());
			pdfGraphicsState.UpdateFromGraphicsState(initialGraphicsState);
			pendingObjectOperands = new List<PdfCosObject>();
			pendingNumericOperands = new double[257];
			pendingNumericOperands[0] = 0.0;
			if (workBuffer == null)
			{
				workBuffer = new byte[1048576];
			}
			this.workBuffer = workBuffer;
			this.contentStreamContainer = contentStreamContainer;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Context
		{
			get
			{
				return context;
			}
			set
			{
				context = value;
			}
		}

		/// <summary>
		/// Reads tokens until a childWrapper or colorCount token arrives or a stop is requested.
		/// Numbers and other operands accumulate. A variableCollection token is turned into an
		/// operator type and handed to HandleOperator together with both buffers, which are then
		/// cleared. With clearOperandsList false, operands left from an earlier call carry into the
		/// first operator here. ancestors is passed through unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
		{
			bool done = false;
			operatorEndIndex = (operatorStartIndex = 0L);
			if (clearOperandsList)
			{
				pendingObjectOperands.Clear();
				pendingNumericOperands[0] = 0.0;
			}
			PdfCosObject operand = null;
			firstLine = new SelectionContext(stream);
			while (!done)
			{
				if (stopRequested)
				{
					break;
				}
				// len is the token's byte length in workBuffer; a negative value means the
				// tokenizer failed.
				var len = firstLine.AddOutline.DeleteNode(workBuffer, out var tokenType);
				if (len < 0)
				{
					// The error message includes up to 32 bytes read from 16 bytes before the
					// current position, clamped at 0 and decoded as UTF-8.
					long snippetStart = stream.Position - 16L;
					if (snippetStart < 0L)
					{
						snippetStart = 0L;
					}
					byte[] snippet = new byte[32];
					stream.Position = snippetStart;
					int snippetLength = stream.Read(snippet, 0, snippet.Length);
					string snippetText = Encoding.UTF8.GetString(snippet, 0, snippetLength);
					throw new PdfInvalidPageContentException(ClientSettings.CloneDirectory(623121) + snippetText);
				}
				switch (tokenType)
				{
					case NodeInfo.childWrapper:
					case NodeInfo.colorCount:
						done = true;
						break;
					case NodeInfo.propStoreCollection:
						operand = firstLine.DisconnectFile(workBuffer, 0L, 0);
						pendingObjectOperands.Add(operand);
						break;
					case NodeInfo.activeColor:
						operand = firstLine.DisposeMethod(workBuffer, 0L, 0);
						pendingObjectOperands.Add(operand);
						break;
					case NodeInfo.containerLength:
						// The token text is prefixed with "/" before the lookup through
						// PdfNames.GetMatchingName.
						operand = PdfNames.GetMatchingName("/" + DatabaseSerializer.AttachConfig.NavigateLine(workBuffer, 0, len));
						pendingObjectOperands.Add(operand);
						break;
					case NodeInfo.syncObjectHandle:
					case NodeInfo.firstNode:
						{
							// Computes the next count. When that count reaches the array length,
							// the array doubles: the 257th number in a 257-slot array resizes it
							// to 514 before the number is stored at index 257.
							int operandCount = (int)pendingNumericOperands[0] + 1;
							if (operandCount >= pendingNumericOperands.Length)
							{
								Array.Resize(ref pendingNumericOperands, pendingNumericOperands.Length * 2);
							}
							pendingNumericOperands[0] = operandCount;
							pendingNumericOperands[operandCount] = ControlContext.DisposeMethod(workBuffer, 0, len);
							break;
						}
					case NodeInfo.nextGenerator:
						// String bytes are copied out because the next token overwrites
						// workBuffer.
						var stringBytes = new byte[len];
						Array.Copy(workBuffer, stringBytes, len);
						operand = new PdfCosString();
						((PdfCosString)operand).BinaryValue = stringBytes;
						pendingObjectOperands.Add(operand);
						break;
					case NodeInfo.variableCollection:
						{
							// Positions are recorded before HandleOperator runs so that the
							// handler can read them.
							operatorStartIndex = operatorEndIndex;
							operatorEndIndex = stream.Position;
							PdfContentStreamOperatorType pdfContentStreamOperatorType = PdfContentStreamOperator.CopyMenuItem(workBuffer, len);
							HandleOperator(pdfContentStreamOperatorType, pendingNumericOperands, pendingObjectOperands, ancestors);
							// Buffers are cleared after the handler returns, so a handler must
							// copy any operand it keeps. Each call therefore sees only the
							// operands read since the previous operator.
							pendingObjectOperands.Clear();
							pendingNumericOperands[0] = 0.0;
							break;
						}
				}
			}
			// A stopped parse skips HandleEndParsing even when notifyEndParsing is true.
			if (notifyEndParsing && !stopRequested)
			{
				HandleEndParsing();
			}
			firstLine = null;
		}

		/// <summary>
		/// Hook for each operator; it does nothing here. doubleOperands uses the count-in-slot-0
		/// layout, and both buffers are reused after the hook returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
		}

		/// <summary>
		/// Hook run once after the last token when notifyEndParsing is set and no stop was
		/// requested; empty here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void HandleEndParsing()
		{
		}

		/// <summary>
		/// Makes the parse loop end before its next token. Nothing resets the flag, so any later
		/// ParseContent call on this parser also stops at once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Stop()
		{
			stopRequested = true;
		}

		/// <summary>
		/// Drops every saved state and makes state the only stack entry. The object itself is
		/// pushed, so later handler changes modify the caller's instance.
		/// </summary>
		internal void GenerateEditor(PdfGraphicsState state)
		{
			graphicsState.Clear();
			graphicsState.Push(state);
		}

		/// <summary>
		/// Checks the numeric count in slot 0 plus the object list's size and type for the listed
		/// operators; any operator not listed passes. For example, "10 20 m" gives [2, 10, 20] with
		/// no objects, so MoveTo is valid, while SetTextFontAndSize needs one number and one name.
		/// </summary>
		protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			bool result = true;
			switch (op)
			{
				case PdfContentStreamOperatorType.CCurveTo:
				case PdfContentStreamOperatorType.ConcatenateMatrix:
				case PdfContentStreamOperatorType.SetTextMatrix:
					result = doubleOperands[0] == 6.0 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.Rectangle:
				case PdfContentStreamOperatorType.SetCmykStroke:
				case PdfContentStreamOperatorType.SetCmykFill:
				case PdfContentStreamOperatorType.VCurveTo:
				case PdfContentStreamOperatorType.YCurveTo:
					result = doubleOperands[0] == 4.0 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
				case PdfContentStreamOperatorType.SetRgbFill:
					result = doubleOperands[0] == 3.0 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.LineTo:
				case PdfContentStreamOperatorType.MoveTo:
				case PdfContentStreamOperatorType.MoveTextPosition:
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					result = doubleOperands[0] == 2.0 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
				case PdfContentStreamOperatorType.SetGrayFill:
				case PdfContentStreamOperatorType.SetLineCap:
				case PdfContentStreamOperatorType.SetLineJoin:
				case PdfContentStreamOperatorType.SetLineWidth:
				case PdfContentStreamOperatorType.SetMiterLimit:
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
				case PdfContentStreamOperatorType.SetCharacterSpacing:
				case PdfContentStreamOperatorType.SetWordSpacing:
				case PdfContentStreamOperatorType.SetTextLeading:
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
				case PdfContentStreamOperatorType.SetTextRendering:
				case PdfContentStreamOperatorType.SetTextRise:
					result = doubleOperands[0] == 1.0 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
				case PdfContentStreamOperatorType.SetFillColorSpace:
				case PdfContentStreamOperatorType.SetGraphicsState:
				case PdfContentStreamOperatorType.SetShading:
				case PdfContentStreamOperatorType.DisplayXObject:
					result = doubleOperands[0] == 0.0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					result = doubleOperands[0] == 1.0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.ShowText:
				case PdfContentStreamOperatorType.ShowText3:
					result = doubleOperands[0] == 0.0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
					break;
				case PdfContentStreamOperatorType.ShowText4:
					result = doubleOperands[0] == 2.0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
					break;
				case PdfContentStreamOperatorType.ShowText2:
					result = doubleOperands[0] == 0.0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosArray;
					break;
			}
			return result;
		}

		/// <summary>
		/// Builds a matrix from slots 1..6 and multiplies it into the CTM in place. Slots past the
		/// count keep values from earlier operators, so the six-operand check should come first.
		/// </summary>
		protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
		{
			PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
			gs.CTM.Multiply(matrix);
		}

		/// <summary>
		/// Looks colorSpaceID up in the container's ColorSpace resources. A resolved RGB, CMYK or
		/// Gray space renames the ID to the device name and resets StrokeColor to zeros, with K at
		/// 1 for CMYK. Indexed gets Init, ICC sizes the colour from its alternate space but keeps
		/// the resource name as the ID, and Pattern sets StrokePatternColorID. Without a resource,
		/// /Pattern and the three device names are handled directly, and any other name changes
		/// only StrokeColorSpaceID.
		/// </summary>
		protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
		{
			gs.StrokeColorSpaceID = colorSpaceID.Value;
			PdfCosObject pdfCosObject = PdfContentStreamContainer.InsertEmulator(container, PdfNames.ColorSpace, colorSpaceID);
			if (pdfCosObject != null)
			{
				gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject);
				// An unsupported resource leaves StrokeColorSpace null with the raw name as the
				// ID.
				if (gs.StrokeColorSpace == null)
				{
					return;
				}
				// ExitActivity keeps the resource name even when the ID is renamed below.
				gs.StrokeColorSpace.ExitActivity = colorSpaceID.Value;
				switch (gs.StrokeColorSpace.Type)
				{
					default:
						return;
					case PdfColorSpaceType.Rgb:
						gs.StrokeColorSpaceID = "/DeviceRGB";
						gs.StrokeColor = new double[3];
						return;
					case PdfColorSpaceType.Cmyk:
						gs.StrokeColorSpaceID = "/DeviceCMYK";
						gs.StrokeColor = new double[4]
						{
						0.0,
						0.0,
						0.0,
						1.0
						};
						return;
					case PdfColorSpaceType.Gray:
						gs.StrokeColorSpaceID = "/DeviceGray";
						gs.StrokeColor = new double[1];
						return;
					case PdfColorSpaceType.Indexed:
						((PdfIndexedColorSpace)gs.StrokeColorSpace).Init();
						return;
					case PdfColorSpaceType.IccBased:
						{
							PdfIccColorSpace pdfIccColorSpace = (PdfIccColorSpace)gs.StrokeColorSpace;
							// An ICC space whose alternate is none of these three keeps its
							// previous StrokeColor.
							if (pdfIccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
							{
								gs.StrokeColor = new double[3];
							}
							else if (pdfIccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
							{
								gs.StrokeColor = new double[4]
								{
								0.0,
								0.0,
								0.0,
								1.0
								};
							}
							else if (pdfIccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
							{
								gs.StrokeColor = new double[1];
							}
							break;
						}
					case PdfColorSpaceType.Pattern:
						gs.StrokePatternColorID = "/Pattern";
						break;
				}
			}
			else if (colorSpaceID.Value == "/Pattern")
			{
				gs.StrokePatternColorID = "/Pattern";
				gs.StrokeColorSpace = new PdfPatternColorSpace(null);
				gs.StrokeColorSpace.ExitActivity = colorSpaceID.Value;
			}
			else if (colorSpaceID.Value == "/DeviceRGB")
			{
				gs.StrokeColorSpaceID = "/DeviceRGB";
				gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
				gs.StrokeColor = new double[3];
			}
			else if (colorSpaceID.Value == "/DeviceCMYK")
			{
				gs.StrokeColorSpaceID = "/DeviceCMYK";
				gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
				gs.StrokeColor = new double[4]
				{
				0.0,
				0.0,
				0.0,
				1.0
				};
			}
			else if (colorSpaceID.Value == "/DeviceGray")
			{
				gs.StrokeColorSpaceID = "/DeviceGray";
				gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
				gs.StrokeColor = new double[1];
			}
		}

		/// <summary>
		/// Applies the same rules as HandleSetStrokeColorSpace to the fill fields.
		/// </summary>
		protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
		{
			gs.FillColorSpaceID = colorSpaceID.Value;
			PdfCosObject pdfCosObject = PdfContentStreamContainer.InsertEmulator(container, PdfNames.ColorSpace, colorSpaceID);
			if (pdfCosObject != null)
			{
				gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfCosObject);
				if (gs.FillColorSpace == null)
				{
					return;
				}
				gs.FillColorSpace.ExitActivity = colorSpaceID.Value;
				switch (gs.FillColorSpace.Type)
				{
					default:
						return;
					case PdfColorSpaceType.Rgb:
						gs.FillColorSpaceID = "/DeviceRGB";
						gs.FillColor = new double[3];
						return;
					case PdfColorSpaceType.Cmyk:
						gs.FillColorSpaceID = "/DeviceCMYK";
						gs.FillColor = new double[4]
						{
						0.0,
						0.0,
						0.0,
						1.0
						};
						return;
					case PdfColorSpaceType.Gray:
						gs.FillColorSpaceID = "/DeviceGray";
						gs.FillColor = new double[1];
						return;
					case PdfColorSpaceType.Indexed:
						((PdfIndexedColorSpace)gs.FillColorSpace).Init();
						return;
					case PdfColorSpaceType.IccBased:
						{
							PdfIccColorSpace pdfIccColorSpace = (PdfIccColorSpace)gs.FillColorSpace;
							if (pdfIccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
							{
								gs.FillColor = new double[3];
							}
							else if (pdfIccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
							{
								gs.FillColor = new double[4]
								{
								0.0,
								0.0,
								0.0,
								1.0
								};
							}
							else if (pdfIccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
							{
								gs.FillColor = new double[1];
							}
							break;
						}
					case PdfColorSpaceType.Pattern:
						gs.FillPatternColorID = "/Pattern";
						break;
				}
			}
			else if (colorSpaceID.Value == "/Pattern")
			{
				gs.FillPatternColorID = "/Pattern";
				gs.FillColorSpace = new PdfPatternColorSpace(null);
				gs.FillColorSpace.ExitActivity = colorSpaceID.Value;
			}
			else if (colorSpaceID.Value == "/DeviceRGB")
			{
				gs.FillColorSpaceID = "/DeviceRGB";
				gs.FillColorSpace = PdfRgbColorSpace.Instance;
				gs.FillColor = new double[3];
			}
			else if (colorSpaceID.Value == "/DeviceCMYK")
			{
				gs.FillColorSpaceID = "/DeviceCMYK";
				gs.FillColorSpace = PdfCmykColorSpace.Instance;
				gs.FillColor = new double[4]
				{
				0.0,
				0.0,
				0.0,
				1.0
				};
			}
			else if (colorSpaceID.Value == "/DeviceGray")
			{
				gs.FillColorSpaceID = "/DeviceGray";
				gs.FillColorSpace = PdfGrayColorSpace.Instance;
				gs.FillColor = new double[1];
			}
		}

		/// <summary>
		/// Builds the stroke colour from every numeric operand and clears the pattern marker, so
		/// "0.2 0.4 0.6 SC" gives [0.2, 0.4, 0.6]. The colour space is left as it is.
		/// </summary>
		protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokePatternColorID = "";
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
		{
			gs.FillPatternColorID = "";
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Switches to DeviceRGB. The colour length follows the operand count, so this expects
		/// IsValidOperator to have passed three numbers.
		/// </summary>
		protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = "/DeviceRGB";
			gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = "/DeviceRGB";
			gs.FillColorSpace = PdfRgbColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Same pattern for DeviceCMYK, which expects four operands.
		/// </summary>
		protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = "/DeviceCMYK";
			gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = "/DeviceCMYK";
			gs.FillColorSpace = PdfCmykColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Same pattern for DeviceGray, which expects one operand.
		/// </summary>
		protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = "/DeviceGray";
			gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = "/DeviceGray";
			gs.FillColorSpace = PdfGrayColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Single-operand setters read slot 1, the first number after the count.
		/// </summary>
		protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
		{
			gs.LineWidth = operands[1];
		}

		protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
		{
			// The number is truncated to int before the enum cast, so 1.9 gives cap style 1.
			gs.LineCap = (PdfLineCap)(int)operands[1];
		}

		protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
		{
			gs.LineJoin = (PdfLineJoin)(int)operands[1];
		}

		/// <summary>
		/// The phase comes from the first number, if any. The pattern comes from the first object
		/// operand, read element by element as numbers, so "[3 2] 0 d" gives DashPattern [3, 2] and
		/// DashPhase 0. With no numbers the old phase stays, and with no objects the old pattern
		/// stays.
		/// </summary>
		protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
		{
			if (operands[0] > 0.0)
			{
				gs.DashPhase = operands[1];
			}
			if (objectOperands.Count > 0)
			{
				PdfCosArray pdfCosArray = objectOperands[0] as PdfCosArray;
				double[] dashPattern = new double[pdfCosArray.Length];
				for (int i = 0; i < dashPattern.Length; i++)
				{
					dashPattern[i] = pdfCosArray.GetElementAsNumber(i);
				}
				gs.DashPattern = dashPattern;
			}
		}

		/// <summary>
		/// Replaces both text matrices with new default-constructed PdfMatrix objects.
		/// </summary>
		protected void HandleBeginText(PdfGraphicsState gs)
		{
			gs.Tm = new PdfMatrix();
			gs.Tlm = new PdfMatrix();
		}

		/// <summary>
		/// Tlm gets its own copy so that later in-place translations of Tm leave it unchanged.
		/// </summary>
		protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
		{
			gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		/// <summary>
		/// Translates Tm in place by the two operands, then copies the result into Tlm.
		/// </summary>
		protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
		{
			gs.Tm.Translate(operands[1], operands[2]);
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
		{
			HandleMoveTextPosition(gs, operands);
			// Leading is the negated ty, so "0 -14 TD" sets TextLeading to 14.
			gs.TextLeading = 0.0 - operands[2];
		}

		protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
		{
			// Moves by the negated leading: with TextLeading 14, Tm is translated by (0, -14).
			gs.Tm.Translate(0.0, 0.0 - gs.TextLeading);
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		protected void HandleSetCharacterSpacing(PdfGraphicsState gs, double[] operands)
		{
			gs.CharacterSpacing = operands[1];
		}

		protected void HandleSetWordSpacing(PdfGraphicsState gs, double[] operands)
		{
			gs.WordSpacing = operands[1];
		}

		protected void HandleSetTextHorizontalScaling(PdfGraphicsState gs, double[] operands)
		{
			// The operand is a percentage, so 50 becomes 0.5.
			gs.HorizontalScaling = operands[1] / 100.0;
		}

		protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
		{
			gs.TextLeading = operands[1];
		}

		protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
		{
			gs.TextRenderingMode = (PdfTextRenderingMode)(int)operands[1];
		}

		protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
		{
			gs.TextRise = operands[1];
		}

		/// <summary>
		/// Reads an inline image from the stream being parsed, so it must be called while
		/// ParseContent is active. It skips the whitespace after the dictionary, rewrites
		/// abbreviated keys to their full names, optionally decodes the data, then scans forward to
		/// the end marker. It returns the decoded image, or null when decodeImageData is false, and
		/// leaves the stream just after the marker.
		/// </summary>
		protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, PdfImageDecoderContext imageDecoderContext)
		{
			// With no dictionary given, one is parsed from the current token position.
			if (imageDictionary == null)
			{
				imageDictionary = firstLine.DisposeMethod(workBuffer, 0L, 0);
			}
			// Skips one whitespace byte plus a following LF, and a space followed by CR LF is
			// skipped whole. For example, bytes 32, 13, 10 are all consumed, while 13, 32 consumes
			// only the 13.
			int current = firstLine.DeployDatabase.Peek();
			if (current == 13 || current == 10 || current == 32)
			{
				firstLine.DeployDatabase.ReadByte();
				int next = firstLine.DeployDatabase.Peek();
				if (next == 10)
				{
					current = firstLine.DeployDatabase.ReadByte();
				}
				else if (current == 32 && next == 13)
				{
					firstLine.DeployDatabase.ReadByte();
					next = firstLine.DeployDatabase.Peek();
					if (next == 10)
					{
						current = firstLine.DeployDatabase.ReadByte();
					}
				}
			}
			// PublishActivator gives a stream object whose keys are rewritten below. Each short
			// key is moved to its full key and removed, so only one form remains.
			PdfCosStream pdfCosStream = imageDictionary.PublishActivator();
			if (pdfCosStream[PdfNames.CS] != null)
			{
				pdfCosStream[PdfNames.ColorSpace] = pdfCosStream[PdfNames.CS];
				pdfCosStream[PdfNames.CS] = null;
			}
			// A named colour space is replaced by the container's resource when one exists;
			// otherwise the name is kept.
			PdfCosName pdfCosName = pdfCosStream[PdfNames.ColorSpace] as PdfCosName;
			if (pdfCosName != null)
			{
				PdfCosObject pdfCosObject = container.GetColorSpaceResource(pdfCosName);
				if (pdfCosObject != null)
				{
					pdfCosStream[PdfNames.ColorSpace] = pdfCosObject;
				}
			}
			if (pdfCosStream[PdfNames.W] != null)
			{
				pdfCosStream[PdfNames.Width] = pdfCosStream[PdfNames.W];
				pdfCosStream[PdfNames.W] = null;
			}
			if (pdfCosStream[PdfNames.H] != null)
			{
				pdfCosStream[PdfNames.Height] = pdfCosStream[PdfNames.H];
				pdfCosStream[PdfNames.H] = null;
			}
			if (pdfCosStream[ClientSettings.CloneDirectory(622438)] != null)
			{
				pdfCosStream[PdfNames.BitsPerComponent] = pdfCosStream[ClientSettings.CloneDirectory(622438)];
				pdfCosStream[ClientSettings.CloneDirectory(622438)] = null;
			}
			if (pdfCosStream[PdfNames.D] != null)
			{
				pdfCosStream[PdfNames.Decode] = pdfCosStream[PdfNames.D];
				pdfCosStream[PdfNames.D] = null;
			}
			if (pdfCosStream[ClientSettings.CloneDirectory(623200)] != null)
			{
				pdfCosStream[PdfNames.ImageMask] = pdfCosStream[ClientSettings.CloneDirectory(623200)];
				pdfCosStream[ClientSettings.CloneDirectory(623200)] = null;
			}
			if (pdfCosStream[PdfNames.DP] != null)
			{
				pdfCosStream[PdfNames.DecodeParms] = pdfCosStream[PdfNames.DP];
				pdfCosStream[PdfNames.DP] = null;
			}
			if (pdfCosStream[PdfNames.F] != null)
			{
				pdfCosStream[PdfNames.Filter] = pdfCosStream[PdfNames.F];
				pdfCosStream[PdfNames.F] = null;
			}
			int previous = 0;
			PdfVisualImage result = null;
			if (decodeImageData)
			{
				// The decoder reads the image data straight from the content stream at the current
				// position.
				pdfCosStream.InternalStream = firstLine.DeployDatabase;
				pdfCosStream.ShowForm = true;
				long startPosition = firstLine.DeployDatabase.Position;
				result = PdfImageDecoder.Decode(pdfCosStream, true, true, false, imageDecoderContext);
				// If the decoder did not move the stream, the decoded image's stream length is
				// skipped by hand.
				if (firstLine.DeployDatabase.Position == startPosition)
				{
					firstLine.DeployDatabase.Position += result.ImageStream.Length;
				}
				// 69 and 73 are ASCII 'E' and 'I'. If the next byte is 'I', the decoder already
				// consumed 'E', so the state is set as if 'E' followed whitespace. If the next
				// byte is 'E', it is consumed here with the same assumption.
				current = firstLine.DeployDatabase.Peek();
				if (current == 73)
				{
					current = 69;
					previous = 32;
				}
				else if (current == 69)
				{
					previous = 32;
					current = firstLine.DeployDatabase.ReadByte();
				}
			}
			else if (pdfCosStream[PdfNames.Filter] == null)
			{
				// Without a filter or decoding, height rows are skipped. At 8 bits per component a
				// row is width times components, so width 4 with 3 components is 12 bytes. At 1
				// bit a row is (width + 7) / 8 bytes, so width 10 is 2 bytes. Other depths skip
				// nothing and rely on the scan below.
				int width = pdfCosStream.ChangeConnection(PdfNames.Width, 0);
				int height = pdfCosStream.ChangeConnection(PdfNames.Height, 0);
				int bitsPerComponent = pdfCosStream.ChangeConnection(PdfNames.BitsPerComponent, 0);
				int componentCount = 1;
				if (pdfCosStream[PdfNames.ColorSpace] != null)
				{
					componentCount = PdfColorSpace.CreateFromCosColorSpace(pdfCosStream[PdfNames.ColorSpace]).ColorComponentCount;
				}
				int rowLength = 0;
				switch (bitsPerComponent)
				{
					case 8:
						rowLength = width * componentCount;
						break;
					case 1:
						rowLength = (width + 7) / 8;
						break;
				}
				firstLine.DeployDatabase.Position += height * rowLength;
				// Treated as whitespace so that an 'E' right after the data can start the marker.
				current = 32;
			}
			// Looks for 'E' then 'I'. The byte after 'I' must pass ComponentTable.DeployDatabase
			// and not be 0. The byte before 'E' must either pass it and not be 12, or be 62 or
			// 126. The 'I' is consumed and the next byte only peeked; end of stream (-1) also ends
			// the scan.
			while (current != -1)
			{
				if (current == 69)
				{
					current = firstLine.DeployDatabase.ReadByte();
					if (current == 73)
					{
						int following = firstLine.DeployDatabase.Peek();
						if (ComponentTable.DeployDatabase(following) && following != 0 && ((ComponentTable.DeployDatabase(previous) && previous != 12) || previous == 62 || previous == 126))
						{
							break;
						}
					}
				}
				previous = current;
				current = firstLine.DeployDatabase.ReadByte();
			}
			return result;
		}
	}
}
