/*
 * Copies the content of one optional-content layer out of a page's content stream into a separate
 * stream. The base parser passes each operator to HandleOperator. The handler keeps its own
 * graphics-state stack and text-object flag and watches for a BDC tagged /OC whose property
 * dictionary's /Name equals LayerName. At that point it writes a prefix that rebuilds the
 * enclosing graphics states. It then copies every operator until the matching EMC and closes with
 * a Q for each state it opened. Each named resource the copied content uses is added to
 * LayerResources under the same name. LayerName must be set before parsing; OutputStream and
 * LayerResources hold the result afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;


namespace MivaFen.NetCore {
	class LayerContentExtractor : MivaFen.Content.PdfContentParser {
		
		
		/// <summary>
		/// Compared with the /Name entry of an /OC property dictionary. Only a BDC whose dictionary
		/// matches starts copying.
		/// </summary>
		private string layerName;
		/// <summary>
		/// Zero outside the layer. The matching BDC sets it to 1, and each marked-content section
		/// nested inside it adds one, so the EMC seen at depth 1 closes the layer.
		/// </summary>
		private int layerDepth;
		/// <summary>
		/// True between BT and ET, so the prefix can reopen a text object and the closing EMC can
		/// end it.
		/// </summary>
		private bool insideText;
		/// <summary>
		/// Serialises COS operand objects and inline-image dictionaries into outputStream. It is
		/// bound to that stream when created.
		/// </summary>
		private SaveContext cosWriter;
		private PdfBlockStream outputStream;
		/// <summary>
		/// Holds the sub-dictionaries below under their standard keys, so collected entries appear
		/// in it without further wiring.
		/// </summary>
		private PdfCosDictionary layerResources;
		/// <summary>
		/// Each collected resource is stored under the name the content stream uses, so copied
		/// operators still resolve against LayerResources.
		/// </summary>
		private PdfCosDictionary layerXObjects;
		private PdfCosDictionary layerFonts;
		private PdfCosDictionary layerColorSpaces;
		private PdfCosDictionary layerExtGStates;
		private PdfCosDictionary layerShadings;
		private PdfCosDictionary layerPatterns;
		private PdfCosDictionary layerProperties;
		
		
		internal LayerContentExtractor() : this(new PdfGraphicsState()) {
		}
		
		internal LayerContentExtractor(PdfGraphicsState initialState) : base(initialState) {

			this.outputStream = new PdfBlockStream();
			// The writer must target the same stream as the text writes, or operands and operators
			// would be written to different streams.
			this.cosWriter = new SaveContext(0, this.outputStream, new PassThroughSecurityHandler(), false);
			this.layerDepth = 0;
			this.insideText = false;

			this.layerXObjects = new PdfCosDictionary();
			this.layerFonts = new PdfCosDictionary();
			this.layerColorSpaces = new PdfCosDictionary();
			this.layerExtGStates = new PdfCosDictionary();
			this.layerShadings = new PdfCosDictionary();
			this.layerPatterns = new PdfCosDictionary();
			this.layerProperties = new PdfCosDictionary();

			this.layerResources = new PdfCosDictionary();
			this.layerResources[PdfNames.XObject] = this.layerXObjects;
			this.layerResources[PdfNames.Font] = this.layerFonts;
			this.layerResources[PdfNames.ColorSpace] = this.layerColorSpaces;
			this.layerResources[PdfNames.ExtGState] = this.layerExtGStates;
			this.layerResources[PdfNames.Shading] = this.layerShadings;
			this.layerResources[PdfNames.Pattern] = this.layerPatterns;
			this.layerResources[PdfNames.Properties] = this.layerProperties;
		}
		
		internal string LayerName {
			get { return this.layerName; }
			set { this.layerName = value; }
		}
		
		
		internal PdfBlockStream OutputStream {
			get { return this.outputStream; }
			set {
				this.outputStream = value;
				// A new SaveContext is created so that object operands follow the new stream.
				// Keeping the old one would still write them to the previous stream.
				this.cosWriter = new SaveContext(0, this.outputStream, new PassThroughSecurityHandler(), false);
			}
		}
		

		internal PdfCosDictionary LayerResources {
			get { return this.layerResources; }
			// This replaces only the outer dictionary. The handler keeps adding entries to the
			// sub-dictionaries created in the constructor.
			set { this.layerResources = value; }
		}
		
		
		/// <summary>
		/// Updates the tracked state for the operator and records any resource it names. If the
		/// operator lies inside the layer, it is then echoed to outputStream at the end of the
		/// method.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands) {

			// This is the top of the stack before any push. For q, it is the state that gets
			// copied.
			PdfGraphicsState currentState = this.graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
				this.graphicsState.Push(new PdfGraphicsState(currentState));
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
				// The base state is never popped, so Peek keeps working when the stream holds more
				// Q than q.
				if (this.graphicsState.Count > 1) {
					PdfGraphicsState state = this.graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				this.HandleConcatenateMatrix(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				this.HandleSetLineWidth(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap) {
				this.HandleSetLineCap(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				this.HandleSetLineJoin(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject) {

				// XObjects are recorded only inside the layer, because only then is the Do
				// operator copied.
				if (this.layerDepth > 0) {

					PdfCosName name = objectOperands[0] as PdfCosName;
					
					PdfCosStream xobject = this.FindXObjectInResources(this.context as PdfCosDictionary, name);

					if (xobject != null) {
						this.layerXObjects[name] = xobject;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText) {
				
				this.insideText = true;
				// A new text object starts with the text matrix set to identity.
				currentState.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText) {
				
				this.insideText = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				this.HandleSetTextRendering(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				this.HandleSetTextMatrix(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				this.HandleMoveStartNextTextLine(currentState);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				this.HandleMoveTextPosition(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				this.HandleMoveTextPositionSetLeading(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
				
				PdfCosName name = objectOperands[0] as PdfCosName;
				// Fonts are recorded at any depth. The prefix re-emits Tf with the font name
				// stored here, so that name must resolve in LayerResources.
				PdfCosDictionary font = this.FindFontInResources(this.context as PdfCosDictionary, name);
				if (font != null) {
					this.layerFonts[name] = font;
				}
				
				currentState.FontSize = doubleOperands[1];
				// Kept so the prefix can restore the font, for example writing "/F1 12 Tf" if the
				// layer opens inside text.
				currentState.FontDictionaryID = name.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
				
				PdfCosName name = objectOperands[0] as PdfCosName;

				// Graphics-state dictionaries are recorded at any depth, not only inside the
				// layer.
				PdfCosDictionary state = this.FindExtGStateInResources(this.context as PdfCosDictionary, name);

				if (state != null) {
					this.layerExtGStates[name] = state;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				
				this.HandleSetStrokeColorSpace(currentState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				
				PdfCosName name = objectOperands[0] as PdfCosName;
				
				currentState.StrokeColorSpaceID = name.Value;
				
				// Device colour spaces are built-in names, not resources, so there is nothing to
				// look up for them.
				if (name.Value != "/DeviceRGB" && name.Value != "/DeviceCMYK" && name.Value != "/DeviceGray") {
				
					PdfCosObject name_object = this.FindColorSpaceInResources(this.context as PdfCosDictionary, name);
				
					if (name_object != null) {
						this.layerColorSpaces[name] = name_object;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				
				this.HandleSetFillColorSpace(currentState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				
				PdfCosName name = objectOperands[0] as PdfCosName;
				
				currentState.FillColorSpaceID = name.Value;
				
				if (name.Value != "/DeviceRGB" && name.Value != "/DeviceCMYK" && name.Value != "/DeviceGray") {
				
					PdfCosObject name_object = this.FindColorSpaceInResources(this.context as PdfCosDictionary, name);
				
					if (name_object != null) {
						this.layerColorSpaces[name] = name_object;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading) {
				// Shadings are recorded only inside the layer, like XObjects.
				if (this.layerDepth > 0) {

					PdfCosName name = objectOperands[0] as PdfCosName;
					
					PdfCosDictionary shading = this.FindShadingInResources(this.context as PdfCosDictionary, name);
					
					if (shading != null) {
						this.layerShadings[name] = shading;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage) {
				
				// If nothing is parsed, an empty dictionary is used. All size lookups then fall
				// back to their defaults and the end of the data is found by scanning.
				PdfCosDictionary dictionary = this.tokenReader.ParseDictionary(this.workBuffer, 0L, 0) ?? new PdfCosDictionary();

				if (this.layerDepth > 0) {
					
					// The operator, dictionary and ID keyword are written here by hand, because
					// BeginImage is excluded from the generic echo at the end of the method.
					ContentStreamWriter.WriteText(this.outputStream, "\nBI\n");

					dictionary.SaveInternal(this.cosWriter, 0L);

					ContentStreamWriter.WriteText(this.outputStream, "\nID");
				}

				// This reads the single whitespace byte after ID, plus a following LF when that
				// byte is CR, so a CR LF pair is not mistaken for image data.
				int rawByte = this.tokenReader.Stream.ReadByte();

				if (this.layerDepth > 0) {
					this.outputStream.WriteByte((byte)rawByte);
				}

				if (rawByte == '\r') {
					if (this.tokenReader.Stream.Peek() == '\n') {
						rawByte = this.tokenReader.Stream.ReadByte();

						if (this.layerDepth > 0) {
							this.outputStream.WriteByte((byte)rawByte);
						}
					}
				}

				// The data length is known only for unfiltered 8-bit RGB, CMYK and Gray and for 1-bit
				// Gray or Mask, for example 10x2 RGB gives 60 bytes and 10-wide 1-bit gives 2 bytes per
				// row. For any other image the length stays 0 and the end is found by scanning for
				// EI.
				long imageDataLength = 0;
				int width = dictionary.GetKeyValueAsInteger(PdfNames.W, 0);
				int height = dictionary.GetKeyValueAsInteger(PdfNames.H, 0);
				int bitsPerComponent = dictionary.GetKeyValueAsInteger("/BPC", 0);
				// If /CS is missing, the value counts as "/Mask", so a 1-bit image without a
				// colour space still gets a computed length.
				string colorSpace = dictionary.GetKeyValueAsString("/CS", "/Mask");

				if (width != 0 && height != 0 && bitsPerComponent != 0 && dictionary[PdfNames.F] == null && dictionary[PdfNames.Filter] == null) {
					if (bitsPerComponent == 8) {
						if (colorSpace == "/RGB") {
							imageDataLength = (long)width * height * 3;
						}
						else if (colorSpace == "/CMYK") {
							imageDataLength = (long)width * height * 4;
						}
						else if (colorSpace == "/Gray") {
							imageDataLength = (long)width * height;
						}
					}

					if (bitsPerComponent == 1) {
						if (colorSpace == "/Gray" || colorSpace == "/Mask") {
							imageDataLength = (((long)width + 7) / 8) * height;
						}
					}
				}

				if (imageDataLength > 0) {

					// The buffer is capped at 4096 bytes. A 100x100 RGB image (30000 bytes) is
					// read in eight passes: seven of 4096 bytes and one of 1328.
					byte[] bytes = new byte[(int)Math.Min(imageDataLength, 4096L)];
					long remaining = imageDataLength;

					while (remaining > 0) {
						int count = this.tokenReader.Stream.Read(bytes, 0, (int)Math.Min(remaining, (long)bytes.Length));

						// The loop stops early if the stream ends before the expected length has
						// been read.
						if (count <= 0) {
							break;
						}

						if (this.layerDepth > 0) {
							this.outputStream.Write(bytes, 0, count);
						}

						remaining -= count;
					}
				}
				else {
					// With an unknown length, the scan starts from the first data byte.
					rawByte = this.tokenReader.Stream.ReadByte();

					if (this.layerDepth > 0) {
						this.outputStream.WriteByte((byte)rawByte);
					}
				}

				int lastByte = 0;

				while (rawByte != -1) {

					if (rawByte == 'E') {

						rawByte = this.tokenReader.Stream.ReadByte();
						if (this.layerDepth > 0) {
							this.outputStream.WriteByte((byte)rawByte);
						}

						if (rawByte == 'I') {
							
							if (PdfSyntaxHelper.IsWhiteSpace(this.tokenReader.Stream.Peek())) {
								if (PdfSyntaxHelper.IsWhiteSpace(lastByte) || lastByte == '>' || lastByte == '~') {
									if (this.layerDepth > 0) {
										// A newline is written after EI so the next copied
										// operator starts on its own line.
										this.outputStream.WriteByte((byte)'\n');
									}
									break;
								}
							}
						}
					}

					lastByte = rawByte;

					rawByte = this.tokenReader.Stream.ReadByte();
					if (this.layerDepth > 0) {
						this.outputStream.WriteByte((byte)rawByte);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
				this.HandleSetStrokeColor(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
				
				this.HandleSetStrokeColor(currentState, doubleOperands);

				// Objects are present only when the colour is a pattern name. That name is
				// recorded as a resource and kept for the prefix's SCN or scn.
				if (objectOperands.Count > 0) {

					PdfCosName name = objectOperands[0] as PdfCosName;

					PdfCosDictionary pattern = this.FindPatternInResources(this.context as PdfCosDictionary, name);

					if (pattern != null) {
						this.layerPatterns[name] = pattern;
					}
						
					currentState.StrokePatternColorID = name.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor) {
				this.HandleSetFillColor(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN) {
				
				this.HandleSetFillColor(currentState, doubleOperands);
				
				if (objectOperands.Count > 0) {
					
					PdfCosName name = objectOperands[0] as PdfCosName;

					PdfCosDictionary pattern = this.FindPatternInResources(this.context as PdfCosDictionary, name);

					if (pattern != null) {
						this.layerPatterns[name] = pattern;
					}

					currentState.FillPatternColorID = name.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				this.HandleSetRgbStroke(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				this.HandleSetRgbFill(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				this.HandleSetCmykStroke(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				this.HandleSetCmykFill(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				this.HandleSetGrayStroke(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				this.HandleSetGrayFill(currentState, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
				
				// Once inside the layer, any BDC nests one level deeper, whatever its tag.
				bool aware = this.layerDepth > 0;

				PdfCosDictionary procedure = null;

				PdfCosName tag = objectOperands[0] as PdfCosName;
				PdfCosName name = objectOperands[1] as PdfCosName;

				if (name != null) {
					procedure = this.FindPropertyInResources(this.context as PdfCosDictionary, name);
				}

				// A matching /OC dictionary opens the layer. Other dictionaries are still looked
				// up, so they can be recorded as Properties while inside.
				if (tag.Value == "/OC" && procedure != null) {
					
					if (procedure.GetKeyValueAsString("/Name", "") == this.layerName) {
						
						aware = true;
						
						// Only the outermost match writes the prefix. A matching BDC nested inside
						// the layer only raises the depth.
						if (this.layerDepth == 0) {

							ContentStreamWriter.WriteText(this.outputStream, "\n");
							
							// The stack size is taken before popping, because the loops below need
							// the original count.
							int states = this.graphicsState.Count;

							List<PdfGraphicsState> statestate = new List<PdfGraphicsState>();

							while (this.graphicsState.Count > 0) {
								// Inserting at index 0 reverses the pop order, so statestate[0] is
								// the base state and the last entry is the current top.
								statestate.Insert(0, this.graphicsState.Pop());
							}

							// Each enclosing state is written and then q is emitted, making the
							// output's nesting depth equal the source's. The EMC branch later
							// emits the matching Q run. Each state's CTM is written relative to
							// the one below it, which is already in effect.
							for (int i = 0; i < states - 1; i++) {
								
								this.WriteGraphicsState(this.outputStream, statestate[i], i > 0 ? statestate[i - 1].CTM : null);
								ContentStreamWriter.WriteText(this.outputStream, "q\n");
							}

							for (int i = 0; i < statestate.Count; i++) {
								// The stack is refilled in its original order, so the handler's
								// tracking is unchanged.
								this.graphicsState.Push(statestate[i]);
							}

							// The top state is written without a following q, so its settings
							// apply directly to the layer content.
							this.WriteGraphicsState(this.outputStream, currentState, states > 1 ? statestate[states - 2].CTM : null);

							// WriteGraphicsState closes its own text object with ET. If the layer
							// opens inside text, a new BT is needed, along with the font, render
							// mode and text matrix in effect.
							if (this.insideText) {
								ContentStreamWriter.WriteText(this.outputStream, "BT\n");

								if (!String.IsNullOrEmpty(currentState.FontDictionaryID)) {

									ContentStreamWriter.WriteText(this.outputStream, currentState.FontDictionaryID + " ");
									ContentStreamWriter.WriteNumbers(this.outputStream, new double[] { currentState.FontSize });
									ContentStreamWriter.WriteText(this.outputStream, "Tf\n");
								}

								ContentStreamWriter.WriteIntegers(this.outputStream, new long[] { (int)currentState.TextRenderingMode });
								ContentStreamWriter.WriteText(this.outputStream, "Tr\n");

								ContentStreamWriter.WriteNumbers(this.outputStream, new double[] { currentState.Tm.M11, currentState.Tm.M12, currentState.Tm.M21, currentState.Tm.M22, currentState.Tm.TX, currentState.Tm.TY });
								ContentStreamWriter.WriteText(this.outputStream, "Tm\n");
							}
						}
					}
				}
				
				if (aware ) {
					this.layerDepth++;
				}
				
				// Runs after the depth increment, so the opening BDC's own dictionary is recorded
				// as well.
				if (this.layerDepth > 0 && procedure != null) {
					this.layerProperties[name] = procedure;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
				
				// A BMC is counted only inside the layer, so that its EMC balances the count
				// instead of closing the layer.
				if (this.layerDepth > 0) {
					this.layerDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
				
				// This EMC closes the layer. It is written here because once the depth drops to 0,
				// the echo at the end of the method no longer runs.
				if (this.layerDepth == 1) {
					
					ContentStreamWriter.WriteText(this.outputStream, "\nEMC\n");

					if (this.insideText) {
						ContentStreamWriter.WriteText(this.outputStream, "ET\n");
					}
					
					// The number of Q written is the stack size minus one. This matches the q's
					// written by the prefix when the stack has the same size as when the layer
					// opened.
					for (int i = 0; i < this.graphicsState.Count - 1; i++) {
						ContentStreamWriter.WriteText(this.outputStream, "Q\n");
					}
				}
				
				// An EMC outside the layer leaves the depth at 0.
				if (this.layerDepth > 0) {
					this.layerDepth--;
				}
			}

			// Operands follow the content-stream convention: index 0 of doubleOperands gives how
			// many numbers follow from index 1. The BDC that opens the layer is echoed here, since
			// the depth is already 1 when this check runs.
			if (this.layerDepth > 0 && op != PdfContentStreamOperatorType.BeginImage) {

				// For SCN and scn, the numeric components come before the pattern name, as in "0.5
				// /P1 scn".
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN) {

					if (doubleOperands[0] > 0) {
						ContentStreamWriter.WriteNumbers(this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
					}

					for (int i = 0; i < objectOperands.Count; i++) {
						objectOperands[i].Save(this.cosWriter, 0L);

						this.outputStream.WriteByte((byte)' ');
					}
				}
				else {
					// For every other operator, names come before numbers, as in "/F1 12 Tf".
					for (int i = 0; i < objectOperands.Count; i++) {
						objectOperands[i].Save(this.cosWriter, 0L);

						this.outputStream.WriteByte((byte)' ');
					}

					if (doubleOperands[0] > 0) {
						ContentStreamWriter.WriteNumbers(this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				string operatorString = PdfContentStreamOperator.GetOperatorText(op);

				ContentStreamWriter.WriteText(this.outputStream, operatorString + "\n");
			}
		}
		
		
		/// <summary>
		/// Writes a full graphics state as operators: CTM, line style, colours and dash. Inside a
		/// BT/ET pair it sets the font, render mode and text matrix, which take effect only within
		/// text objects. The CTM is concatenated onto outer, the CTM already in effect (none when
		/// null), so only what the state adds to outer is written.
		/// </summary>
		private void WriteGraphicsState(Stream stream, PdfGraphicsState state, PdfMatrix outer) {

			// The matrix is copied so that inverting and multiplying never changes the stored
			// state's CTM.
			PdfMatrix ctm = new PdfMatrix(state.CTM);

			if (outer != null) {
				PdfMatrix inverse = new PdfMatrix(outer);
				inverse.Invert();
				// Combining with the inverse of outer leaves only the added part. For example, if
				// outer translates by 50 and the state's CTM translates by 80, the written cm
				// translates by 30.
				ctm.Multiply(inverse, true);
			}

			ContentOperatorWriter.ConcatMatrix(stream, ctm.M11, ctm.M12, ctm.M21, ctm.M22, ctm.TX, ctm.TY);

			ContentOperatorWriter.SetLineCap(stream, (int)state.LineCap);

			ContentOperatorWriter.SetLineJoin(stream, (int)state.LineJoin);

			ContentOperatorWriter.SetLineWidth(stream, state.LineWidth);

			ContentOperatorWriter.SetMiterLimit(stream, state.MiterLimit);

			ContentOperatorWriter.SetStrokeColorSpace(stream, state.StrokeColorSpaceID);

			// A stroke colour counts as a pattern either by its name or by its resolved
			// colour-space type. A pattern colour is written with SCN so that its pattern name is
			// included.
			if (state.StrokeColorSpaceID == PdfNames.Pattern.Value || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)) {
				ContentOperatorWriter.SetStrokeColorN(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
			}
			else {
				ContentOperatorWriter.SetStrokeColor(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
			}

			ContentOperatorWriter.SetFillColorSpace(stream, state.FillColorSpaceID);

			if (state.FillColorSpaceID == PdfNames.Pattern.Value || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern)) {
				ContentOperatorWriter.SetFillColorN(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
			}
			else {
				ContentOperatorWriter.SetFillColor(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
			}

			ContentOperatorWriter.SetDashPattern(stream, state.DashPattern, state.DashPhase);

			// The font, render mode and text matrix are wrapped in their own BT/ET pair, so this
			// method always leaves the output outside any text object.
			ContentStreamWriter.WriteText(stream, "BT\n");

			if (!String.IsNullOrEmpty(state.FontDictionaryID)) {

				ContentStreamWriter.WriteText(stream, state.FontDictionaryID + " ");
				ContentStreamWriter.WriteNumbers(stream, new double[] { state.FontSize });
				ContentStreamWriter.WriteText(stream, "Tf\n");
			}

			ContentStreamWriter.WriteIntegers(stream, new long[] { (int)state.TextRenderingMode });
			ContentStreamWriter.WriteText(stream, "Tr\n");

			ContentStreamWriter.WriteNumbers(stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
			ContentStreamWriter.WriteText(stream, "Tm\n");

			ContentStreamWriter.WriteText(stream, "ET\n");
		}
	} // class
} // namespace
