/*
 * Parses a PDF content stream token by token. Numbers and other operands collect until an operator
 * token arrives, and then the operator and its operands go to the virtual HandleOperator, which is
 * empty here and is overridden to act. Numbers go into operandNumbers, whose slot 0 holds the
 * count, and other values go into operandObjects; both are cleared after each operator. The
 * protected Handle helpers apply one operator's operands to a PdfGraphicsState, and
 * IsValidOperator lets an override check operand counts and types first. HandleInlineImage reads
 * through the same lastManager object as ParseContent, so it works only while ParseContent is
 * running, and Stop may be called from another thread.
 */
namespace MivaFen.Content
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Text;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Exceptions;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Operators;
	using MivaFen.Graphics.Text;
	using MivaFen.Imaging;
	using MivaFen.Xamarin.Mac;

	public class PdfContentParser
	{
		protected PdfContentStreamContainer contentStreamContainer;
		/// <summary>
		/// Both constructors push exactly one state, and ReduceWindow resets the stack to a single
		/// given state.
		/// </summary>
		protected Stack<PdfGraphicsState> graphicsState;
		/// <summary>
		/// Created afresh from the stream at the start of each ParseContent call and set to null
		/// after its loop; HandleInlineImage reads through it, so it is usable only while
		/// ParseContent is running.
		/// </summary>
		internal MivaFen.Xamarin.Mac.WindowContext lastManager;
		/// <summary>
		/// Volatile so that a Stop call from another thread is seen by the parsing loop, which
		/// checks it before each token; nothing shown clears it once it is set.
		/// </summary>
		private volatile bool stopRequested;
		protected object context;
		/// <summary>
		/// Before each HandleOperator call, the start takes the previous end and the end takes the
		/// stream's current Position, so together they bound the bytes from the prior operator to
		/// this one. Both are reset to 0 at each ParseContent call.
		/// </summary>
		protected long operatorStartIndex;
		protected long operatorEndIndex;
		/// <summary>
		/// Non-numeric operands collected since the last operator, in stream order.
		/// </summary>
		private List<PdfCosObject> operandObjects;
		/// <summary>
		/// Slot 0 stores the count as a double and slots 1 to count store the values, so the 0x101
		/// slots hold at most 256 numbers. Handlers read their first operand at index 1.
		/// </summary>
		private double[] operandNumbers;
		/// <summary>
		/// Each token's bytes are read into this buffer and overwritten by the next token, which is
		/// why string operands are copied out.
		/// </summary>
		protected byte[] workBuffer;

		/// <summary>
		/// Starts with one default graphics state and empty operand lists; a null workBuffer is
		/// replaced by a new buffer of 1048576 bytes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
		{
			this.graphicsState = new Stack<PdfGraphicsState>();
			this.graphicsState.Push(new PdfGraphicsState());

			this.operandObjects = new List<PdfCosObject>();
			this.operandNumbers = new double[0x101];
			this.operandNumbers[0] = 0;

			this.stopRequested = false;

			if (workBuffer == null)
			{
				workBuffer = new byte[1048576];
			}

			this.workBuffer = workBuffer;

			this.contentStreamContainer = contentStreamContainer;
		}

		/// <summary>
		/// Same as the first constructor, except that the single starting state is a new
		/// PdfGraphicsState updated from initialGraphicsState, so the caller's object itself is
		/// never pushed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
		{
			this.graphicsState = new Stack<PdfGraphicsState>();
			var state = new PdfGraphicsState();
			state.UpdateFromGraphicsState(initialGraphicsState);
			this.graphicsState.Push(state);

			this.operandObjects = new List<PdfCosObject>();
			this.operandNumbers = new double[0x101];
			this.operandNumbers[0] = 0;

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
			get { return this.context; }
			set { this.context = value; }
		}

		/// <summary>
		/// Reads tokens from the stream until an end token, a read error or Stop. With
		/// clearOperandsList false, operands left over from an earlier call are kept and join the
		/// first operator here. ancestors is only passed through to HandleOperator.
		/// HandleEndParsing runs only when notifyEndParsing is set and the loop was not stopped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
		{
			DirectorySite lineCount;
			int length = 0;
			bool flag = false;

			this.operatorStartIndex = this.operatorEndIndex = 0;

			if (clearOperandsList)
			{
				this.operandObjects.Clear();
				this.operandNumbers[0] = 0;
			}

			PdfCosObject obj = null;

			// Every token below, and HandleInlineImage, is read through this object built over the
			// stream.
			this.lastManager = new MivaFen.Xamarin.Mac.WindowContext(stream);

			while (flag == false)
			{
				// Checked once per token, so a Stop call takes effect before the next read and
				// also skips HandleEndParsing.
				if (this.stopRequested)
				{
					break;
				}

				// Fills workBuffer with the next token's bytes, returns their length and reports
				// the token kind in lineCount; a negative length is treated as a read failure.
				length = this.lastManager.PrintDockingPane.DisconnectCommand(this.workBuffer, out lineCount);

				if (length < 0)
				{
					// For the error message, reads up to 32 bytes starting 16 before the current
					// position, clamped at 0 (at position 10 it reads from 0), and appends them as
					// UTF-8 text. Moving stream.Position here does not matter because the method
					// then throws.
					long pos = stream.Position - 0x10;
					if (pos < 0)
					{
						pos = 0;
					}

					var bufferTemp = new byte[0x20];
					stream.Position = pos;
					int count = stream.Read(bufferTemp, 0, bufferTemp.Length);
					string page = Encoding.UTF8.GetString(bufferTemp, 0, count);

					throw new PdfInvalidPageContentException(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(623471) + page);
				}

				switch (lineCount)
				{
					// These two kinds end the loop without passing any pending operands to
					// HandleOperator.
					case DirectorySite.variableCount:
					case DirectorySite.pathPosition:
						flag = true;
						break;
					case DirectorySite.sessionPosition:
						// For these two kinds, lastManager itself reads the object, and the result
						// is queued as an operand.
						obj = this.lastManager.PrintServer(this.workBuffer, 0, 0);
						this.operandObjects.Add(obj);
						break;
					case DirectorySite.namesToken:
						obj = this.lastManager.ConnectActivity(this.workBuffer, 0, 0);
						this.operandObjects.Add(obj);
						break;
					case DirectorySite.idPosition:
						// The token bytes are turned into text by EnableMemory, prefixed with
						// DetachQueue(131), and looked up with PdfNames.GetMatchingName.
						obj = PdfNames.GetMatchingName(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(131) + MivaFen.Xamarin.Mac.MenuResolver.CheckDatabase.EnableMemory(this.workBuffer, 0, length));
						this.operandObjects.Add(obj);
						break;
					case DirectorySite.addressInstance:
					case DirectorySite.queryHeader:
						// Once operandNumbers[0] reaches 256, further numbers before the next
						// operator are read but not stored. The count is raised first so that it
						// indexes the new slot: the third number sets [0] to 3 and writes [3].
						if (this.operandNumbers[0] < this.operandNumbers.Length - 1)
						{
							this.operandNumbers[0] = this.operandNumbers[0] + 1d;
							this.operandNumbers[(int)this.operandNumbers[0]] = MivaFen.Xamarin.Mac.ResourceTable.ConnectActivity(this.workBuffer, 0, length);
						}
						break;
					case DirectorySite.currentPropStore:
						// workBuffer is overwritten by the next token, so the string's bytes are
						// copied into an array of exactly length bytes.
						var buffer = new byte[length];
						Array.Copy(this.workBuffer, buffer, length);

						obj = new PdfCosString();
						((PdfCosString)obj).BinaryValue = buffer;

						this.operandObjects.Add(obj);
						break;
					case DirectorySite.uriToken:
						this.operatorStartIndex = this.operatorEndIndex;
						this.operatorEndIndex = stream.Position;
						// For example, six numbers followed by an operator reach this point with
						// operandNumbers starting [6, a, b, c, d, e, f].
						PdfContentStreamOperatorType contentStreamOperator = PdfContentStreamOperator.DetachAssistant(this.workBuffer, length);
						// HandleOperator receives the live lists, so any operand it wants to keep
						// must be copied before they are cleared below.
						this.HandleOperator(contentStreamOperator, this.operandNumbers, this.operandObjects, ancestors);
						this.operandObjects.Clear();
						this.operandNumbers[0] = 0;
						break;
				}
			}

			if (notifyEndParsing && stopRequested == false)
			{
				this.HandleEndParsing();
			}

			// HandleInlineImage must not be called after this point.
			this.lastManager = null;
		}

		/// <summary>
		/// Called once per operator with the current operand lists; slot 0 of doubleOperands is the
		/// number count.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{ }

		/// <summary>
		/// Runs after the last token when ParseContent was asked to notify and was not stopped.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void HandleEndParsing()
		{ }

		/// <summary>
		/// Only sets the flag; parsing ends at the next per-token check, not in the middle of a
		/// token or a handler.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Stop()
		{
			this.stopRequested = true;
		}

		/// <summary>
		/// Discards every saved state and leaves state as the only entry, so earlier pushes can no
		/// longer be restored.
		/// </summary>
		internal void ReduceWindow(PdfGraphicsState state)
		{
			this.graphicsState.Clear();
			this.graphicsState.Push(state);
		}

		/// <summary>
		/// Checks the operand count and, where object operands are needed, their type. For example,
		/// Rectangle needs exactly four numbers and no objects, and SetTextFontAndSize needs one
		/// number plus one name. Counts must match exactly, so a fifth number makes Rectangle
		/// invalid. Operators not listed always return true.
		/// </summary>
		protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			bool flag = true;

			switch (op)
			{
				case PdfContentStreamOperatorType.ConcatenateMatrix:
					flag = (doubleOperands[0] == 6) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.CCurveTo:
					flag = (doubleOperands[0] == 6) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.DisplayXObject:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName);
					break;
				case PdfContentStreamOperatorType.LineTo:
					flag = (doubleOperands[0] == 2) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.MoveTextPosition:
					flag = (doubleOperands[0] == 2) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
					flag = (doubleOperands[0] == 2) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.MoveTo:
					flag = (doubleOperands[0] == 2) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.Rectangle:
					flag = (doubleOperands[0] == 4) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetCharacterSpacing:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetCmykFill:
					flag = (doubleOperands[0] == 4) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetCmykStroke:
					flag = (doubleOperands[0] == 4) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetFillColorSpace:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName);
					break;
				case PdfContentStreamOperatorType.SetFlatnessTolerance:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetGrayFill:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetGrayStroke:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetGraphicsState:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName);
					break;
				case PdfContentStreamOperatorType.SetLineCap:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetLineJoin:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetLineWidth:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetMiterLimit:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetRgbFill:
					flag = (doubleOperands[0] == 3) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetRgbStroke:
					flag = (doubleOperands[0] == 3) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetStrokeColorSpace:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName);
					break;
				case PdfContentStreamOperatorType.SetShading:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName);
					break;
				case PdfContentStreamOperatorType.SetTextFontAndSize:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName);
					break;
				case PdfContentStreamOperatorType.SetTextHorizontalScaling:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetTextLeading:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetTextMatrix:
					flag = (doubleOperands[0] == 6) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetTextRendering:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetTextRise:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.SetWordSpacing:
					flag = (doubleOperands[0] == 1) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.ShowText:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosString);
					break;
				case PdfContentStreamOperatorType.ShowText2:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosArray);
					break;
				// ShowText4 is the only text-showing case here that also takes numbers: two
				// numbers plus one string.
				case PdfContentStreamOperatorType.ShowText4:
					flag = (doubleOperands[0] == 2) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosString);
					break;
				case PdfContentStreamOperatorType.ShowText3:
					flag = (doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosString);
					break;
				case PdfContentStreamOperatorType.VCurveTo:
					flag = (doubleOperands[0] == 4) && (objectOperands.Count == 0);
					break;
				case PdfContentStreamOperatorType.YCurveTo:
					flag = (doubleOperands[0] == 4) && (objectOperands.Count == 0);
					break;
			}

			return flag;
		}

		/// <summary>
		/// Reads slots 1 to 6 without checking the count, so it relies on IsValidOperator or an
		/// equivalent check. The matrix is multiplied into gs.CTM in place, in the order
		/// PdfMatrix.Multiply uses.
		/// </summary>
		protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
		{
			var matrix = new PdfMatrix(
				doubleOperands[1],
				doubleOperands[2],
				doubleOperands[3],
				doubleOperands[4],
				doubleOperands[5],
				doubleOperands[6]);

			gs.CTM.Multiply(matrix);
		}

		protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
		{
			// The ID is set to the requested name first; the branches below may overwrite it.
			gs.StrokeColorSpaceID = colorSpaceID.Value;

			// Looks the name up under ColorSpace in the container's resources; null means it was
			// not found there.
			PdfCosObject obj = PdfContentStreamContainer.DetachConnection(container, PdfNames.ColorSpace, colorSpaceID);

			if (obj != null)
			{
				gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(obj);

				// If creation returns null, StrokeColorSpace is null, the ID keeps the name and
				// the color is untouched.
				if (gs.StrokeColorSpace != null)
				{
					gs.StrokeColorSpace.BatchBuildTemplate = colorSpaceID.Value;

					// The Rgb, Cmyk and Gray cases reset the ID and color to the same values the
					// matching Rgb, Cmyk and Gray operator handlers use, with black as the
					// starting color ({0,0,0,1} for CMYK).
					switch (gs.StrokeColorSpace.Type)
					{
						// These types keep whatever color was set before.
						case PdfColorSpaceType.CalGray:
						case PdfColorSpaceType.CalRgb:
						case PdfColorSpaceType.Lab:
						case PdfColorSpaceType.Separation:
						case PdfColorSpaceType.DeviceN:
							break;
						case PdfColorSpaceType.Rgb:
							{
								gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597);
								gs.StrokeColor = new double[3] { 0, 0, 0 };
							}
							break;
						case PdfColorSpaceType.Cmyk:
							{
								gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618);
								gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
							}
							break;
						case PdfColorSpaceType.Gray:
							{
								gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574);
								gs.StrokeColor = new double[1] { 0 };
							}
							break;
						case PdfColorSpaceType.Indexed:
							{
								// Indexed color spaces are initialised here through Init.
								var cs = (PdfIndexedColorSpace)gs.StrokeColorSpace;
								cs.Init();
							}
							break;
						case PdfColorSpaceType.IccBased:
							{
								var cs = (PdfIccColorSpace)gs.StrokeColorSpace;

								// The starting color follows the alternate space's component
								// layout; an alternate of any other type leaves the color as it
								// was.
								if (cs.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
								{
									gs.StrokeColor = new double[3] { 0, 0, 0 };
								}
								else if (cs.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
								{
									gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
								}
								else if (cs.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
								{
									gs.StrokeColor = new double[1] { 0 };
								}
							}
							break;
						case PdfColorSpaceType.Pattern:
							{
								// Only the pattern ID is set; the color array is left as it was.
								gs.StrokePatternColorID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641);
							}
							break;
					};
				}
			}
			else
			{
				// The name was not in the resources. Only four names are recognised here; any
				// other name keeps the previous color space and color, with only the ID already
				// changed above.
				if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641))
				{
					gs.StrokePatternColorID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641);
					// A PdfPatternColorSpace built with null is stored and tagged with the name.
					gs.StrokeColorSpace = new PdfPatternColorSpace(null);
					gs.StrokeColorSpace.BatchBuildTemplate = colorSpaceID.Value;
				}
				else if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597))
				{
					gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597);
					gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
					gs.StrokeColor = new double[3] { 0, 0, 0 };
				}
				else if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618))
				{
					gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618);
					gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
					gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
				}
				else if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574))
				{
					gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574);
					gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
					gs.StrokeColor = new double[1] { 0 };
				}
			}
		}

		/// <summary>
		/// Mirrors HandleSetStrokeColorSpace for the fill side, with the same lookup order,
		/// defaults and fallbacks but writing the Fill properties; a change to one needs the same
		/// change in the other.
		/// </summary>
		protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
		{
			gs.FillColorSpaceID = colorSpaceID.Value;

			PdfCosObject obj = PdfContentStreamContainer.DetachConnection(container, PdfNames.ColorSpace, colorSpaceID);

			if (obj != null)
			{
				gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(obj);

				if (gs.FillColorSpace != null)
				{
					gs.FillColorSpace.BatchBuildTemplate = colorSpaceID.Value;

					switch (gs.FillColorSpace.Type)
					{
						case PdfColorSpaceType.CalGray:
						case PdfColorSpaceType.CalRgb:
						case PdfColorSpaceType.Lab:
						case PdfColorSpaceType.Separation:
						case PdfColorSpaceType.DeviceN:
							break;
						case PdfColorSpaceType.Rgb:
							{
								gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597);
								gs.FillColor = new double[3] { 0, 0, 0 };
							}
							break;
						case PdfColorSpaceType.Cmyk:
							{
								gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618);
								gs.FillColor = new double[4] { 0, 0, 0, 1 };
							}
							break;
						case PdfColorSpaceType.Gray:
							{
								gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574);
								gs.FillColor = new double[1] { 0 };
							}
							break;
						case PdfColorSpaceType.Indexed:
							{
								var cs = (PdfIndexedColorSpace)gs.FillColorSpace;
								cs.Init();
							}
							break;
						case PdfColorSpaceType.IccBased:
							{
								var cs = (PdfIccColorSpace)gs.FillColorSpace;

								if (cs.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
								{
									gs.FillColor = new double[3] { 0, 0, 0 };
								}
								else if (cs.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
								{
									gs.FillColor = new double[4] { 0, 0, 0, 1 };
								}
								else if (cs.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
								{
									gs.FillColor = new double[1] { 0 };
								}
							}
							break;
						case PdfColorSpaceType.Pattern:
							{
								gs.FillPatternColorID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641);
							}
							break;
					};
				}
			}
			else
			{
				if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641))
				{
					gs.FillPatternColorID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15641);
					gs.FillColorSpace = new PdfPatternColorSpace(null);
					gs.FillColorSpace.BatchBuildTemplate = colorSpaceID.Value;
				}
				else if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597))
				{
					gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597);
					gs.FillColorSpace = PdfRgbColorSpace.Instance;
					gs.FillColor = new double[3] { 0, 0, 0 };
				}
				else if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618))
				{
					gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618);
					gs.FillColorSpace = PdfCmykColorSpace.Instance;
					gs.FillColor = new double[4] { 0, 0, 0, 1 };
				}
				else if (colorSpaceID.Value == MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574))
				{
					gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574);
					gs.FillColorSpace = PdfGrayColorSpace.Instance;
					gs.FillColor = new double[1] { 0 };
				}
			}
		}

		/// <summary>
		/// Copies as many values as operands[0] says: operands [3, 0.2, 0.4, 0.6] give {0.2, 0.4,
		/// 0.6}. The color space is left unchanged, so the count must suit it. StrokePatternColorID
		/// is cleared first.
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
		/// Sets the color space and its ID, then copies operands[0] values. The length comes from
		/// the operand count rather than being fixed at three, so IsValidOperator's count check is
		/// what keeps it an RGB triple.
		/// </summary>
		protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597);
			gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15597);
			gs.FillColorSpace = PdfRgbColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// Same pattern for four CMYK values. Unlike HandleSetStrokeColor, these device setters
		/// leave the pattern IDs untouched.
		/// </summary>
		protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618);
			gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15618);
			gs.FillColorSpace = PdfCmykColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// The gray setters expect a single value.
		/// </summary>
		protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
		{
			gs.StrokeColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574);
			gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
			gs.StrokeColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
		}

		protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
		{
			gs.FillColorSpaceID = MivaFen.Xamarin.Mac.FileCollection.DetachQueue(15574);
			gs.FillColorSpace = PdfGrayColorSpace.Instance;
			gs.FillColor = new double[(int)operands[0]];
			Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
		}

		/// <summary>
		/// This and the other single-value setters below read only operands[1].
		/// </summary>
		protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
		{
			gs.LineWidth = operands[1];
		}

		/// <summary>
		/// The number is truncated to int before the enum cast, so 1.9 becomes 1; values outside
		/// the enum are stored as they are.
		/// </summary>
		protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
		{
			gs.LineCap = (PdfLineCap)((int)operands[1]);
		}

		protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
		{
			gs.LineJoin = (PdfLineJoin)((int)operands[1]);
		}

		/// <summary>
		/// The phase comes from the first number when any number is present. The pattern comes from
		/// the first object operand, which must be a PdfCosArray or the cast throws. A missing part
		/// leaves the previous phase or pattern in place. For example, array [3 2] with phase 1
		/// gives DashPattern {3, 2} and DashPhase 1.
		/// </summary>
		protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
		{
			if (operands[0] > 0)
			{
				gs.DashPhase = operands[1];
			}

			if (objectOperands.Count > 0)
			{
				var array = (PdfCosArray)objectOperands[0];
				var pattern = new double[array.Length];

				for (int i = 0; i < pattern.Length; i++)
				{
					pattern[i] = array.GetElementAsNumber(i);
				}

				gs.DashPattern = pattern;
			}
		}

		/// <summary>
		/// Starts a text object by giving both text matrices new default PdfMatrix values.
		/// </summary>
		protected void HandleBeginText(PdfGraphicsState gs)
		{
			gs.Tm = new PdfMatrix();
			gs.Tlm = new PdfMatrix();
		}

		/// <summary>
		/// Tlm becomes a new PdfMatrix built from Tm, a separate object rather than the same
		/// reference.
		/// </summary>
		protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
		{
			gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		/// <summary>
		/// Translates Tm in place by (operands[1], operands[2]) and then rebuilds Tlm from it, so
		/// both end at the new line start.
		/// </summary>
		protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
		{
			gs.Tm.Translate(operands[1], operands[2]);
			gs.Tlm = new PdfMatrix(gs.Tm);
		}

		/// <summary>
		/// Moves like HandleMoveTextPosition and sets the leading to the negated y offset. Offsets
		/// (0, -14) give TextLeading 14, so a later HandleMoveStartNextTextLine moves down by 14
		/// again.
		/// </summary>
		protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
		{
			this.HandleMoveTextPosition(gs, operands);
			gs.TextLeading = -operands[2];
		}

		/// <summary>
		/// With leading 14, the line start drops by 14 and Tlm follows.
		/// </summary>
		protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
		{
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

		/// <summary>
		/// Stored as a fraction: an operand of 50 becomes 0.5, and 100 becomes 1.
		/// </summary>
		protected void HandleSetTextHorizontalScaling(PdfGraphicsState gs, double[] operands)
		{
			gs.HorizontalScaling = operands[1] / 100;
		}

		protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
		{
			gs.TextLeading = operands[1];
		}

		protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
		{
			gs.TextRenderingMode = (PdfTextRenderingMode)((int)operands[1]);
		}

		protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
		{
			gs.TextRise = operands[1];
		}

		/// <summary>
		/// Reads the inline image that follows the image dictionary through lastManager. It renames
		/// the short dictionary keys, optionally decodes the image, and then scans forward for the
		/// EI operator so the stream is left just past it.
		/// </summary>
		protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, PdfImageDecoderContext imageDecoderContext)
		{
			if (imageDictionary == null)
			{
				// With no dictionary given, the next object is read with the same lastManager call
				// that ParseContent uses for namesToken.
				imageDictionary = lastManager.ConnectActivity(workBuffer, 0, 0);
			}

			// Peek leaves the byte unread. Afterwards chr holds the last whitespace byte consumed,
			// or the unread peeked byte when it was not whitespace.
			int chr = this.lastManager.JoinPlugin.Peek();

			if (chr == '\r' || chr == '\n' || chr == 0x20)
			{
				/* skip the single whitespace (or CR LF) that follows the ID operator */
				int lineFeed = lastManager.JoinPlugin.ReadByte();

				// CR LF consumes both bytes, space LF consumes both, space CR LF consumes all
				// three, and a lone space consumes only itself.
				int NextChar = lastManager.JoinPlugin.Peek();

				if (NextChar == '\n')
				{
					chr = lastManager.JoinPlugin.ReadByte();
				}
				else if (chr == 0x20 && NextChar == '\r')
				{
					int carriageReturn = lastManager.JoinPlugin.ReadByte();

					NextChar = lastManager.JoinPlugin.Peek();

					if (NextChar == '\n')
					{
						chr = lastManager.JoinPlugin.ReadByte();
					}
				}
			}

			// All renaming below works on the dictionary that ClearOutline returns.
			var imageStreamDictionary = imageDictionary.ClearOutline();

			/* convert abbreviated properties */
			if (imageStreamDictionary[PdfNames.CS] != null)
			{
				imageStreamDictionary[PdfNames.ColorSpace] = imageStreamDictionary[PdfNames.CS];
				imageStreamDictionary[PdfNames.CS] = null;
			}

			// A color space given as a name is replaced by the container's resource of that name;
			// if none is found, the name stays.
			var cs = imageStreamDictionary[PdfNames.ColorSpace] as PdfCosName;

			if (cs != null)
			{
				var realCs = container.GetColorSpaceResource(cs);

				if (realCs != null)
				{
					imageStreamDictionary[PdfNames.ColorSpace] = realCs;
				}
			}

			// Each short key is moved to its full key and then set to null so only the full key
			// remains: W 10 becomes Width 10.
			if (imageStreamDictionary[PdfNames.W] != null)
			{
				imageStreamDictionary[PdfNames.Width] = imageStreamDictionary[PdfNames.W];
				imageStreamDictionary[PdfNames.W] = null;
			}

			if (imageStreamDictionary[PdfNames.H] != null)
			{
				imageStreamDictionary[PdfNames.Height] = imageStreamDictionary[PdfNames.H];
				imageStreamDictionary[PdfNames.H] = null;
			}

			// The same move is made for the keys from DetachQueue(622697) and DetachQueue(623550),
			// into BitsPerComponent and ImageMask.
			if (imageStreamDictionary[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622697)] != null)
			{
				imageStreamDictionary[PdfNames.BitsPerComponent] = imageStreamDictionary[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622697)];
				imageStreamDictionary[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622697)] = null;
			}

			if (imageStreamDictionary[PdfNames.D] != null)
			{
				imageStreamDictionary[PdfNames.Decode] = imageStreamDictionary[PdfNames.D];
				imageStreamDictionary[PdfNames.D] = null;
			}

			if (imageStreamDictionary[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(623550)] != null)
			{
				imageStreamDictionary[PdfNames.ImageMask] = imageStreamDictionary[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(623550)];
				imageStreamDictionary[MivaFen.Xamarin.Mac.FileCollection.DetachQueue(623550)] = null;
			}

			if (imageStreamDictionary[PdfNames.DP] != null)
			{
				imageStreamDictionary[PdfNames.DecodeParms] = imageStreamDictionary[PdfNames.DP];
				imageStreamDictionary[PdfNames.DP] = null;
			}

			if (imageStreamDictionary[PdfNames.F] != null)
			{
				imageStreamDictionary[PdfNames.Filter] = imageStreamDictionary[PdfNames.F];
				imageStreamDictionary[PdfNames.F] = null;
			}

			int lastByte = 0;
			PdfVisualImage image = null;

			if (decodeImageData)
			{
				// In decode mode, the decoder reads directly from lastManager.JoinPlugin.
				imageStreamDictionary.InternalStream = lastManager.JoinPlugin;
				imageStreamDictionary.CleanServer = true;

				long savedImagePosition = lastManager.JoinPlugin.Position;

				image = PdfImageDecoder.Decode(imageStreamDictionary, true, true, false, imageDecoderContext);

				long newImagePosition = lastManager.JoinPlugin.Position;

				// If the decoder left the position unchanged, the data is skipped here by
				// image.ImageStream.Length bytes.
				if (savedImagePosition == newImagePosition)
				{
					lastManager.JoinPlugin.Position += image.ImageStream.Length;
				}

				chr = lastManager.JoinPlugin.Peek();

				if (chr == 'I')
				{
					chr = 'E';
					lastByte = 0x20;
				}
				else if (chr == 'E')
				{
					lastByte = 0x20;
					int ttbb = lastManager.JoinPlugin.ReadByte();
				}
			}
			else if (imageStreamDictionary[PdfNames.Filter] == null)
			{
				// The decoded image is not needed, so skip the raw image data.
				int width = imageStreamDictionary.OrderStub(PdfNames.Width, 0);
				int height = imageStreamDictionary.OrderStub(PdfNames.Height, 0);
				int bitsPerComponent = imageStreamDictionary.OrderStub(PdfNames.BitsPerComponent, 0);
				int colorComponentCount = 1;

				if (imageStreamDictionary[PdfNames.ColorSpace] != null)
				{
					colorComponentCount = PdfColorSpace.CreateFromCosColorSpace(imageStreamDictionary[PdfNames.ColorSpace]).ColorComponentCount;
				}

				// Only unfiltered data is skipped by size. With 1 bit per component a row is
				// packed bits, so width 10 gives (10+7)/8 = 2 bytes. With 8 bits a row is width
				// times components, so 10 × 3 gives 30 bytes. Other depths give 0, and the scan
				// below then walks the data itself.
				int scanLineSize = 0;

				switch (bitsPerComponent)
				{
					case 1:
						scanLineSize = (width + 7) / 8;
						break;
					case 8:
						scanLineSize = width * colorComponentCount;
						break;
				}

				// Height 5 with 30-byte rows skips 150 bytes.
				lastManager.JoinPlugin.Position += height * scanLineSize;

				// A space makes the scan begin with a fresh read.
				chr = 0x20;
			}

			while (chr != -1)
			{
				if (chr == 'E')
				{
					chr = lastManager.JoinPlugin.ReadByte();

					if (chr == 'I')
					{
						int NextChar = lastManager.JoinPlugin.Peek();

						if (MivaFen.Xamarin.Mac.ReferenceSite.JoinPlugin(NextChar) && NextChar != 0)
						{
							/* EI operator found */
							if (MivaFen.Xamarin.Mac.ReferenceSite.JoinPlugin(lastByte) && lastByte != 12)
							{
								break;
							}

							if (lastByte == '>' || lastByte == '~')
							{
								break;
							}
						}
					}
				}

				// lastByte always trails chr by one byte, so the check above can see the byte
				// before E.
				lastByte = chr;

				chr = lastManager.JoinPlugin.ReadByte();
			}

			// Null unless decodeImageData was true.
			return image;
		}
	}
}
