/*
 * Reads a content stream token by token, collecting numeric operands in a double array whose slot
 * 0 holds their count and all other operands in a list, and hands both to the virtual
 * HandleOperator each time an operator token arrives. Subclasses override HandleOperator and
 * HandleEndParsing, and can use the protected helpers that check operand counts and apply
 * operators to a graphics state. A stack of graphics states starts with one state from either
 * constructor. HandleInlineImage reads from the tokenizer held in outputList, which exists only
 * while ParseContent runs, so it works only from inside a handler. Stop sets a volatile flag that
 * the parse loop checks before each token.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Wpf;

namespace MivaFen.Content
{


	/// <summary>
	/// This class provides content stream parsing.
	/// </summary>
	public class PdfContentParser
	{
		protected PdfContentStreamContainer contentStreamContainer;
		/// <summary>
		/// Both constructors push one state, so the stack is never empty when parsing starts;
		/// DeleteTextFile replaces the whole stack with a single given state.
		/// </summary>
		protected Stack<PdfGraphicsState> graphicsState;
		/// <summary>
		/// Tokenizer created for each ParseContent call over the given stream and set back to null
		/// when the loop ends; HandleInlineImage reads image bytes through its AttachEmulator.
		/// </summary>
		internal TeltanexService outputList;
		/// <summary>
		/// Volatile so a Stop call made on another thread is seen by the parse loop on its next
		/// pass.
		/// </summary>
		private volatile bool stopRequested;
		protected object context;
		/// <summary>
		/// Stream positions around the latest operator: on each operator the previous end becomes
		/// the start and the current stream position becomes the end; both are reset to 0 when
		/// ParseContent begins.
		/// </summary>
		protected long operatorStartIndex;
		protected long operatorEndIndex;
		/// <summary>
		/// Non-numeric operands gathered since the last operator, cleared right after each
		/// HandleOperator call.
		/// </summary>
		private List<PdfCosObject> operandObjects;
		/// <summary>
		/// Slot 0 holds the operand count as a double and slots 1..count the values; for example "1
		/// 0 0 1 50 50 cm" leaves {6, 1, 0, 0, 1, 50, 50} when the operator is handled.
		/// </summary>
		private double[] operandNumbers;
		/// <summary>
		/// Scratch buffer each token's bytes are read into; it is overwritten by every token, so
		/// anything kept must be copied out.
		/// </summary>
		protected byte[] workBuffer;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
		{
			this.graphicsState = new Stack<PdfGraphicsState>();
			this.graphicsState.Push(new PdfGraphicsState());
			this.operandObjects = new List<PdfCosObject>();
			// 257 slots give room for the count plus 256 numbers before ParseContent has to grow
			// the array.
			this.operandNumbers = new double[257];
			this.operandNumbers[0] = 0.0d;
			this.stopRequested = false;
			if (workBuffer == null)
			{
				// 1048576 bytes is 1024 * 1024, used when the caller passes no buffer of its own.
				workBuffer = new byte[1048576];
			}
			this.workBuffer = workBuffer;
			this.contentStreamContainer = contentStreamContainer;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
		{
			this.graphicsState = new Stack<PdfGraphicsState>();
			// Pushes a new state updated from initialGraphicsState rather than the passed object
			// itself.
			PdfGraphicsState newgs = new PdfGraphicsState();
			newgs.UpdateFromGraphicsState(initialGraphicsState);
			this.graphicsState.Push(newgs);
			this.operandObjects = new List<PdfCosObject>();
			this.operandNumbers = new double[257];
			this.operandNumbers[0] = 0.0d;

			if (workBuffer == null)
			{
				workBuffer = new byte[1048576];
			}
			this.workBuffer = workBuffer;
			this.contentStreamContainer = contentStreamContainer;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public object Context
		{
			get
			{
				return this.context;
			}
			set
			{
				this.context = value;
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
		{
			// Loop control: break0 ends the loop for the two terminating token kinds, while Stop
			// leaves through the separate break below.
			int codedLength = 0;
			bool break0 = false;
			this.operatorStartIndex = this.operatorEndIndex = 0;
			// With clearOperandsList false, operands left over from an earlier call are kept and
			// reach the first operator found in this stream.
			if (clearOperandsList)
			{
				this.operandObjects.Clear();
				this.operandNumbers[0] = 0.0d;
			}
			{
				PdfCosObject cosObj = null;
				// A new tokenizer is made for each stream, so no token state carries over between
				// calls.
				this.outputList = new TeltanexService(stream);
				while (!break0)
				{
					// Breaking here also skips HandleEndParsing, because that call below checks
					// the same flag.
					if (this.stopRequested)
					{
						break;
					}
					XmlFileFactory nodedescriptortype;
					// Returns the length of the token bytes left in workBuffer and reports the
					// token kind through the out parameter; a negative length means the token
					// could not be read.
					codedLength = this.outputList.LoadDisk.ReplaceFile(this.workBuffer, out nodedescriptortype);

					if (codedLength < 0)
					{
						// For the error text, rewinds up to 16 bytes before the current position
						// (clamped at 0, so position 10 starts at 0) and reads up to 32 bytes to
						// quote the surrounding content in the exception.
						long pos = stream.Position - 16;
						if (pos < 0)
						{
							pos = 0;
						}

						byte[] error = new byte[32];

						stream.Position = pos;
						int r = stream.Read(error, 0, error.Length);

						string str = System.Text.Encoding.UTF8.GetString(error, 0, r);

						throw new PdfInvalidPageContentException(MemoryInfo.BatchBuildMethod(611196) + str);
					}

					switch (nodedescriptortype)
					{
						case XmlFileFactory.lastOutput:
						case XmlFileFactory.uriHeader:
							break0 = true;
							break;
						case XmlFileFactory.sessionDisposed:
							// Composite operands are built by the tokenizer starting from the
							// current token and added whole to the object list.
							cosObj = this.outputList.SelectActivator(this.workBuffer, 0, 0);
							this.operandObjects.Add(cosObj);
							break;
						case XmlFileFactory.firstPath:
							cosObj = this.outputList.CheckBuilder(this.workBuffer, 0, 0);
							this.operandObjects.Add(cosObj);
							break;
						case XmlFileFactory.childLock:
							// The name is looked up from a prefix string joined with the token
							// text decoded from workBuffer.
							cosObj = PdfNames.GetMatchingName(MemoryInfo.BatchBuildMethod(202) + DirectoryTable.ToggleSelection.ToggleAspect(this.workBuffer, 0, codedLength));
							this.operandObjects.Add(cosObj);
							break;
						case XmlFileFactory.handlerHeader:
						case XmlFileFactory.timerID:
							// Grows before writing slot count+1: with length 257 and count 256,
							// 257 >= 257 doubles the array to 514, so the write below never runs
							// past its end.
							if ((int)this.operandNumbers[0] + 1 >= this.operandNumbers.Length)
							{
								Array.Resize(ref this.operandNumbers, this.operandNumbers.Length * 2);
							}
							this.operandNumbers[0]++;
							this.operandNumbers[(int)this.operandNumbers[0]] = TextFileCollection.CheckBuilder(this.workBuffer, 0, codedLength);
							break;
						case XmlFileFactory.windowHandle:
							// The bytes are copied out because workBuffer is overwritten by the
							// next token.
							byte[] buffer = new byte[codedLength];
							Array.Copy(workBuffer, buffer, codedLength);
							cosObj = new PdfCosString();
							((PdfCosString)cosObj).BinaryValue = buffer;
							this.operandObjects.Add(cosObj);
							break;
						case XmlFileFactory.urlHeader:

							// Records the operator's span before the handler runs so
							// HandleOperator can read these positions.
							this.operatorStartIndex = this.operatorEndIndex;
							this.operatorEndIndex = stream.Position;

							PdfContentStreamOperatorType op = PdfContentStreamOperator.FindMenuItem(workBuffer, codedLength);
							// The handler receives the shared array and list, which are reset
							// right after it returns; a handler that needs operands later must
							// copy them.
							this.HandleOperator(op, this.operandNumbers, this.operandObjects, ancestors);
							this.operandObjects.Clear();
							this.operandNumbers[0] = 0.0d;
							break;
						default:
							break;
					}
				}

				// End notification only when the caller asks for it and the loop was not stopped.
				if (notifyEndParsing && !this.stopRequested)
				{
					this.HandleEndParsing();
				}
				this.outputList = null;
			}
		}

		/// <summary>
		/// Hook called once per operator with the operands gathered since the previous operator;
		/// the base does nothing.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
		}

		/// <summary>
		/// Hook called after the last token when ParseContent is asked to notify and no stop was
		/// requested.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void HandleEndParsing()
		{
		}

		/// <summary>
		/// Only sets the flag; an operator handler already running completes, and the loop exits
		/// before reading the next token.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Stop()
		{
			this.stopRequested = true;
		}

		/// <summary>
		/// Discards every saved state and leaves the stack holding only handlerHeader.
		/// </summary>
		internal void DeleteTextFile(PdfGraphicsState handlerHeader)
		{
			this.graphicsState.Clear();
			this.graphicsState.Push(handlerHeader);
		}

		/// <summary>
		/// Checks slot 0 of the numeric operands and the object operand count and type for each
		/// listed operator; any operator not listed is reported valid. For example a rectangle
		/// needs 4 numbers and no objects, while setting font and size needs one name and one
		/// number. The helpers below read fixed slots, so this check is what keeps them in range.
		/// </summary>
		protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			bool valid = true;

			switch (op)
			{
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					// Six numbers for the matrix in slots 1 to 6.
					valid = doubleOperands[0] == 6 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					valid = doubleOperands[0] == 6 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.LineTo:
					valid = doubleOperands[0] == 2 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					valid = doubleOperands[0] == 2 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					valid = doubleOperands[0] == 2 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.MoveTo:
					valid = doubleOperands[0] == 2 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.Rectangle:
					valid = doubleOperands[0] == 4 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					valid = doubleOperands[0] == 4 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					valid = doubleOperands[0] == 4 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					valid = doubleOperands[0] == 3 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					valid = doubleOperands[0] == 3 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.SetShading:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					valid = doubleOperands[0] == 6 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					valid = doubleOperands[0] == 1 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.ShowText:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
					break;
				case PdfContentStreamOperatorType.ShowText2:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosArray;
					break;
				case PdfContentStreamOperatorType.ShowText3:
					valid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
					break;
				case PdfContentStreamOperatorType.ShowText4:
					// This text-showing form needs two numbers and one string.
					valid = doubleOperands[0] == 2 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					valid = doubleOperands[0] == 4 && objectOperands.Count == 0;
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					valid = doubleOperands[0] == 4 && objectOperands.Count == 0;
					break;
			}

			return valid;
		}

		protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
		{
			// Reads slots 1 to 6 directly; a count under 6 leaves stale or zero values in the
			// matrix.
			PdfMatrix m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3],
				doubleOperands[4], doubleOperands[5], doubleOperands[6]);

			gs.CTM.Multiply(m);
		}

		/// <summary>
		/// Stores the name, then looks it up under the container's ColorSpace resources. If found,
		/// the resource is built into a color space; device types replace the ID with a fixed
		/// string and reset the color (zeros, or {0, 0, 0, 1} for CMYK), ICC spaces size the color
		/// from their alternate space, Indexed spaces are initialized and Pattern sets the pattern
		/// ID. If not found, the name is compared with four built-in strings; a name matching none
		/// leaves the ID changed but the color space as it was.
		/// </summary>
		protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
		{
			gs.StrokeColorSpaceID = colorSpaceID.Value;

			PdfCosObject csobj = PdfContentStreamContainer.DeleteDialog(container, PdfNames.ColorSpace, colorSpaceID);

			if (csobj != null)
			{
				gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(csobj);

				if (gs.StrokeColorSpace != null)
				{
					gs.StrokeColorSpace.CopyDevice = colorSpaceID.Value;

					switch (gs.StrokeColorSpace.Type)
					{
						case PdfColorSpaceType.Rgb:
							gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14929);
							gs.StrokeColor = new double[3];
							break;
						case PdfColorSpaceType.Cmyk:
							gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14950);
							gs.StrokeColor = new double[] { 0, 0, 0, 1 };
							break;
						case PdfColorSpaceType.Gray:
							gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14906);
							gs.StrokeColor = new double[1];
							break;
						case PdfColorSpaceType.Indexed:
							((PdfIndexedColorSpace)gs.StrokeColorSpace).Init();
							break;
						case PdfColorSpaceType.IccBased:
							PdfIccColorSpace iccColorSpace = gs.StrokeColorSpace as PdfIccColorSpace;
							if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
							{
								gs.StrokeColor = new double[3];
							}
							else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
							{
								gs.StrokeColor = new double[] { 0, 0, 0, 1 };
							}
							else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
							{
								gs.StrokeColor = new double[1];
							}
							break;
						case PdfColorSpaceType.Pattern:
							gs.StrokePatternColorID = MemoryInfo.BatchBuildMethod(14973);
							break;
					}
				}
			}
			else
			{
				// No resource found: the name itself must be one of the built-in strings.
				if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14973))
				{
					gs.StrokePatternColorID = MemoryInfo.BatchBuildMethod(14973);
					gs.StrokeColorSpace = new PdfPatternColorSpace(null);
					gs.StrokeColorSpace.CopyDevice = colorSpaceID.Value;
				}
				else if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14929))
				{
					gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14929);
					gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
					gs.StrokeColor = new double[3];
				}
				else if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14950))
				{
					gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14950);
					gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
					gs.StrokeColor = new double[] { 0, 0, 0, 1 };
				}
				else if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14906))
				{
					gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14906);
					gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
					gs.StrokeColor = new double[1];
				}
			}
		}

		/// <summary>
		/// Same steps as HandleSetStrokeColorSpace, applied to the fill fields.
		/// </summary>
		protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
		{
			gs.FillColorSpaceID = colorSpaceID.Value;

			PdfCosObject csobj = PdfContentStreamContainer.DeleteDialog(container, PdfNames.ColorSpace, colorSpaceID);

			if (csobj != null)
			{
				gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(csobj);

				if (gs.FillColorSpace != null)
				{
					gs.FillColorSpace.CopyDevice = colorSpaceID.Value;

					switch (gs.FillColorSpace.Type)
					{
						case PdfColorSpaceType.Rgb:
							gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14929);
							gs.FillColor = new double[3];
							break;
						case PdfColorSpaceType.Cmyk:
							gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14950);
							gs.FillColor = new double[] { 0, 0, 0, 1 };
							break;
						case PdfColorSpaceType.Gray:
							gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14906);
							gs.FillColor = new double[1];
							break;
						case PdfColorSpaceType.Indexed:
							((PdfIndexedColorSpace)gs.FillColorSpace).Init();
							break;
						case PdfColorSpaceType.IccBased:
							PdfIccColorSpace iccColorSpace = gs.FillColorSpace as PdfIccColorSpace;
							if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
							{
								gs.FillColor = new double[3];
							}
							else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
							{
								gs.FillColor = new double[] { 0, 0, 0, 1 };
							}
							else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
							{
								gs.FillColor = new double[1];
							}
							break;
						case PdfColorSpaceType.Pattern:
							gs.FillPatternColorID = MemoryInfo.BatchBuildMethod(14973);
							break;
					}
				}
			}
			else
			{
				if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14973))
				{
					gs.FillPatternColorID = MemoryInfo.BatchBuildMethod(14973);
					gs.FillColorSpace = new PdfPatternColorSpace(null);
					gs.FillColorSpace.CopyDevice = colorSpaceID.Value;
				}
				else if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14929))
				{
					gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14929);
					gs.FillColorSpace = PdfRgbColorSpace.Instance;
					gs.FillColor = new double[3];
				}
				else if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14950))
				{
					gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14950);
					gs.FillColorSpace = PdfCmykColorSpace.Instance;
					gs.FillColor = new double[] { 0, 0, 0, 1 };
				}
				else if (colorSpaceID.Value == MemoryInfo.BatchBuildMethod(14906))
				{
					gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14906);
					gs.FillColorSpace = PdfGrayColorSpace.Instance;
					gs.FillColor = new double[1];
				}
			}
		}

		/// <summary>
		/// Clears the pattern ID and copies count values from slot 1; operands {3, 0.2, 0.4, 0.6}
		/// give StrokeColor {0.2, 0.4, 0.6}. The color space is left unchanged.
		/// </summary>
		protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokePatternColorID = "";

			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		/// <summary>
		/// Fill counterpart of HandleSetStrokeColor.
		/// </summary>
		protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
		{
			gs.FillPatternColorID = "";

			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Also switches the stroke space to RGB; the color length comes from the operand count,
		/// not a fixed 3, so IsValidOperator is what ensures three values.
		/// </summary>
		protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14929);
			gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14929);
			gs.FillColorSpace = PdfRgbColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14950);
			gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		/// <summary>
		/// Switches the fill space to CMYK and takes the color length from the operand count, as
		/// the other device-color helpers do.
		/// </summary>
		protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14950);
			gs.FillColorSpace = PdfCmykColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = MemoryInfo.BatchBuildMethod(14906);
			gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = MemoryInfo.BatchBuildMethod(14906);
			gs.FillColorSpace = PdfGrayColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Single-operand setters read slot 1 only.
		/// </summary>
		protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
		{
			gs.LineWidth = operands[1];
		}

		protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
		{
			// Casting the double truncates it to the enum value, so 1.0 maps to member 1.
			gs.LineCap = (PdfLineCap)operands[1];
		}

		protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
		{
			gs.LineJoin = (PdfLineJoin)operands[1];
		}

		/// <summary>
		/// The phase is set only when at least one number is present, and the pattern only when an
		/// object operand exists; each element of the first object operand is read as a number.
		/// </summary>
		protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
		{
			// Set the dash phase.
			if (operands[0] > 0)
			{
				gs.DashPhase = operands[1];
			}

			// Get the the dash pattern.
			if (objectOperands.Count > 0)
			{
				PdfCosArray dashPatternArray = objectOperands[0] as PdfCosArray;

				double[] dashPattern = new double[dashPatternArray.Length];

				for (int i = 0; i < dashPattern.Length; i++)
				{
					dashPattern[i] = dashPatternArray.GetElementAsNumber(i);
				}

				gs.DashPattern = dashPattern;
			}
		}

		/// <summary>
		/// Both text matrices are replaced with new default matrices at the start of a text object.
		/// </summary>
		protected void HandleBeginText(PdfGraphicsState gs)
		{
			gs.Tm = new PdfMatrix();
			gs.Tlm = new PdfMatrix();
		}

		protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
		{
			gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3],
				operands[4], operands[5], operands[6]);

			// Tlm gets its own copy, so later changes to Tm do not alter the line matrix.
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
		{
			// Translates the text matrix, then copies it to the line matrix, so Tm and Tlm agree
			// at the start of the new line.
			gs.Tm.Translate(operands[1], operands[2]);
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
		{
			HandleMoveTextPosition(gs, operands);
			// The leading is the negated vertical offset: "0 -14" sets TextLeading to 14.
			gs.TextLeading = -operands[2];
		}

		protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
		{
			// Moves down by the leading: with TextLeading 14 this is a translation by (0, -14).
			gs.Tm.Translate(0, -gs.TextLeading);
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
			// Converts a percentage to a factor: 100 gives 1.0, 50 gives 0.5.
			gs.HorizontalScaling = operands[1] / 100;
		}

		protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
		{
			gs.TextLeading = operands[1];
		}

		protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
		{
			gs.TextRenderingMode = (PdfTextRenderingMode)operands[1];
		}

		protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
		{
			gs.TextRise = operands[1];
		}

		protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, PdfImageDecoderContext imageDecoderContext)
		{
			if (imageDictionary == null)
			{
				imageDictionary = this.outputList.CheckBuilder(this.workBuffer, 0, 0);
			}

			// Find stream data.
			int ch1 = this.outputList.AttachEmulator.Peek();

			// Skips one space or EOL byte, also taking CR LF and space CR LF as a single separator
			// so the first data byte is not consumed.
			if (ch1 == '\x0D' || ch1 == '\x0A' || ch1 == '\x20')
			{
				this.outputList.AttachEmulator.ReadByte(); // Skip EOL.

				int ch2 = this.outputList.AttachEmulator.Peek();

				if (ch2 == '\x0A')
				{
					ch1 = this.outputList.AttachEmulator.ReadByte(); // Skip EOL.
				}
				else if (ch1 == '\x20' && ch2 == '\x0D')
				{
					this.outputList.AttachEmulator.ReadByte(); // Skip CR

					ch2 = this.outputList.AttachEmulator.Peek();

					if (ch2 == '\x0A')
					{
						ch1 = this.outputList.AttachEmulator.ReadByte(); // Skip LF
					}
				}
			}

			// Key renaming below is done on the stream object built from the dictionary.
			PdfCosStream imageStream = imageDictionary.BuildMethod();

			if (imageStream[PdfNames.CS] != null)
			{
				imageStream[PdfNames.ColorSpace] = imageStream[PdfNames.CS];
				imageStream[PdfNames.CS] = null;
			}

			PdfCosName csname = imageStream[PdfNames.ColorSpace] as PdfCosName;

			// A named color space is replaced by its resource object when the container has one.
			if (csname != null)
			{
				PdfCosObject cos = container.GetColorSpaceResource(csname);

				if (cos != null)
				{
					imageStream[PdfNames.ColorSpace] = cos;
				}
			}

			if (imageStream[PdfNames.W] != null)
			{
				imageStream[PdfNames.Width] = imageStream[PdfNames.W];
				imageStream[PdfNames.W] = null;
			}

			if (imageStream[PdfNames.H] != null)
			{
				imageStream[PdfNames.Height] = imageStream[PdfNames.H];
				imageStream[PdfNames.H] = null;
			}

			// Keys given by BatchBuildMethod strings are renamed the same way as the named short
			// keys.
			if (imageStream[MemoryInfo.BatchBuildMethod(610986)] != null)
			{
				imageStream[PdfNames.BitsPerComponent] = imageStream[MemoryInfo.BatchBuildMethod(610986)];
				imageStream[MemoryInfo.BatchBuildMethod(610986)] = null;
			}

			if (imageStream[PdfNames.D] != null)
			{
				imageStream[PdfNames.Decode] = imageStream[PdfNames.D];
				imageStream[PdfNames.D] = null;
			}

			if (imageStream[MemoryInfo.BatchBuildMethod(611275)] != null)
			{
				imageStream[PdfNames.ImageMask] = imageStream[MemoryInfo.BatchBuildMethod(611275)];
				imageStream[MemoryInfo.BatchBuildMethod(611275)] = null;
			}

			if (imageStream[PdfNames.DP] != null)
			{
				imageStream[PdfNames.DecodeParms] = imageStream[PdfNames.DP];
				imageStream[PdfNames.DP] = null;
			}

			if (imageStream[PdfNames.F] != null)
			{
				imageStream[PdfNames.Filter] = imageStream[PdfNames.F];
				imageStream[PdfNames.F] = null;
			}

			int previousChar = 0;
			PdfVisualImage image = null;

			if (decodeImageData)
			{
				// The decoder reads image bytes straight from the tokenizer's stream.
				imageStream.InternalStream = this.outputList.AttachEmulator;
				imageStream.CloseStub = true;

				long pos1 = this.outputList.AttachEmulator.Position;

				image = PdfImageDecoder.Decode(imageStream, true, true, false, imageDecoderContext);

				long pos2 = this.outputList.AttachEmulator.Position;

				// If decoding did not move the stream, the data was not consumed, so its length is
				// skipped explicitly.
				if (pos1 == pos2) // unencoded data length
				{
					this.outputList.AttachEmulator.Position += image.ImageStream.Length;
				}

				ch1 = this.outputList.AttachEmulator.Peek();

				// Must not handle EOL characters since stream length is specified.
				if (ch1 == 'I')
				{
					ch1 = 'E';
					previousChar = ' ';
				}
				else if (ch1 == 'E')
				{
					previousChar = ' ';
					this.outputList.AttachEmulator.ReadByte(); // skip E
				}
			}
			else
			{
				// Without a filter, the raw size is skipped: 1 bit per component gives (width + 7)
				// / 8 bytes per row (width 10 gives 2), 8 bits gives width * components (100
				// pixels of RGB give 300). Other depths give 0, so nothing is skipped.
				if (imageStream[PdfNames.Filter] == null)
				{
					int width = imageStream.AddQueue(PdfNames.Width, 0);
					int height = imageStream.AddQueue(PdfNames.Height, 0);
					int bpc = imageStream.AddQueue(PdfNames.BitsPerComponent, 0);
					int components = 1;

					if(imageStream[PdfNames.ColorSpace] != null)
						components = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]).ColorComponentCount;

					int pad = 0;

					switch (bpc)
					{
						case 1:
							pad = (width + 7) / 8; break;
						case 8:
							pad = width * components;
							break;
					}

					this.outputList.AttachEmulator.Position += (height * pad);
					// A space starts the scan with a neutral previous byte.
					ch1 = ' ';
				}
			}

			while (ch1 != -1)
			{
				if (ch1 == 'E')
				{
					ch1 = this.outputList.AttachEmulator.ReadByte();
					if (ch1 == 'I')
					{
						int whitespace = this.outputList.AttachEmulator.Peek();
						if (PathSite.AttachEmulator(whitespace) && whitespace != 0)
						{
							if ((PathSite.AttachEmulator(previousChar) && previousChar != 12) || previousChar == '>' || previousChar == '~')
							{
								break;
							}
						}
					}
				}
				previousChar = ch1;
				ch1 = this.outputList.AttachEmulator.ReadByte(); // skip stream character.
			}

			return image;
		}
	}

}
