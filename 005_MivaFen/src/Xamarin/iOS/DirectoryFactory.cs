/*
 * Copies one marked-content section out of a PDF content stream into a separate stream and builds
 * a resource dictionary for the names that section uses. DirectoryFactory receives each parsed
 * operator in HandleOperator, keeps the graphics-state stack current, and uses depth to tell when
 * it is inside the section whose CCT property equals contentName. On entering, WriteState replays
 * every saved graphics level so the copy starts from the same state. While inside, operators and
 * their operands are re-serialized into outputStream through serializer. At the closing EMC the
 * open text object and the saved levels are closed. ExtractAssembly must be set before the
 * marked-content operator is parsed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Internal;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Uses graphicsState, context, colorCount and workBuffer from PdfContentParser. At depth 0
	/// nothing is written to outputStream, so a name that matches no CCT entry leaves the output
	/// empty.
	/// </summary>
	class DirectoryFactory : PdfContentParser
	{
		string contentName;								 // name of the marked content to extract
		/// <summary>
		/// Zero outside the section. The matching BDC sets it to 1, each nested BDC or BMC adds one
		/// and each EMC subtracts one, so an EMC seen at depth 1 marks the end.
		/// </summary>
		int depth = 0;								 // extraction depth, number of nested content start-end markers
		/// <summary>
		/// Set by BT and cleared by ET. It is read when recording starts, to reopen a text object
		/// after the state prefix, and when recording ends, to emit ET.
		/// </summary>
		bool                            inText = false;                           // is in text
		PageList							serializer;							 // stream serializer
		internal string ExtractAssembly { get { return this.contentName; } set { this.contentName = value; } }
		/// <summary>
		/// Replacing the output stream also rebuilds serializer, because operands and inline image
		/// dictionaries are serialized through serializer, which is created with the stream as an
		/// argument.
		/// </summary>
		internal PdfBlockStream PrintCommand { get { return this.outputStream; } set { this.outputStream = value; this.serializer = new PageList (0, this.outputStream, new ConfigTable (), false); } }
		/// <summary>
		/// Assigning a new dictionary does not repoint the xObjects, fonts and other category
		/// fields, which keep filling the dictionaries they already hold.
		/// </summary>
		internal PdfCosDictionary DetachDirectory { get { return this.resources; } set { this.resources = value; } }
		PdfBlockStream outputStream;
		/// <summary>
		/// Each category dictionary gathers entries copied from the source resources, and resources
		/// links them under their standard keys.
		/// </summary>
		PdfCosDictionary resources, xObjects, fonts, colorSpaces, extGStates, shadings, patterns, properties;


		/// <summary>
		/// Starts from a fresh graphics state.
		/// </summary>
		internal DirectoryFactory (PdfContentStreamContainer container, byte[] content) : this(container, new PdfGraphicsState (), content)
		{
		}

		internal DirectoryFactory (PdfContentStreamContainer container, PdfGraphicsState state, byte[] content) : base(container, state, content)
		{
			// These are the default output target and serializer; PrintCommand replaces both
			// together.
			this.outputStream = new PdfBlockStream ();
			this.serializer = new PageList (0, this.outputStream, new ConfigTable (), false);

			this.xObjects = new PdfCosDictionary ();
			this.fonts = new PdfCosDictionary ();
			this.colorSpaces = new PdfCosDictionary ();
			this.extGStates = new PdfCosDictionary ();
			this.shadings = new PdfCosDictionary ();
			this.patterns = new PdfCosDictionary ();
			this.properties = new PdfCosDictionary ();

			// now link resource dictionaries into one resource dictionary for searching purpose
			this.resources = new PdfCosDictionary ();
			this.resources [PdfNames.XObject] = this.xObjects;
			this.resources [PdfNames.Font] = this.fonts;
			this.resources [PdfNames.ColorSpace] = this.colorSpaces;
			this.resources [PdfNames.ExtGState] = this.extGStates;
			this.resources [PdfNames.Shading] = this.shadings;
			this.resources [PdfNames.Pattern] = this.patterns;
			this.resources [PdfNames.Properties] = this.properties;
		}

		public override void HandleOperator (PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// This is the top of the stack, and most branches change it in place.
			PdfGraphicsState state = this.graphicsState.Peek ();
				// handle PDF operators (also known as PostScript operators)
				// for more information about operators, check PDF Reference for detailed information about individual operators

				if (op == PdfContentStreamOperatorType.SaveGraphicsState)
				{
					PdfGraphicsState newState = new PdfGraphicsState ();
					newState.UpdateFromGraphicsState (state); // clone current state

					// The copy is reset to identity after pushing, so each level holds only the
					// transform concatenated since its own q. WriteState can then replay the
					// levels one by one, each followed by q, to rebuild the full transform.
					this.graphicsState.Push (newState);

					// set transforms to identity initially
					newState.CTM.M11 = 1;
					newState.CTM.M12 = 0;
					newState.CTM.M21 = 0;
					newState.CTM.M22 = 1;

					newState.CTM.TX = 0;
					newState.CTM.TY = 0;
				}
				else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
				{
					this.graphicsState.Pop ();
				}
				else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					HandleConcatenateMatrix (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetLineWidth)
				{
					HandleSetLineWidth (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetLineCap)
				{
					HandleSetLineCap (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetLineJoin)
				{
					HandleSetLineJoin (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.DisplayXObject) // embedded images or forms
				{
					// XObjects and shadings are collected only inside the section, since only
					// copied operators can name them.
					if (this.depth > 0)
					{
						PdfCosName pName = objectOperands [0] as PdfCosName;
						// Only a stream result is kept; any other object returned by
						// DisableSelection is ignored.
						PdfCosStream cStream = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.XObject, pName) as PdfCosStream;
						if (cStream != null)
						{
							this.xObjects [pName] = cStream; // make a copy in new resources (this may or may not be actual used, but this is not a problem)
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginText) // Begin Text Flow
				{
					// Tm is replaced on each BT, so a prefix written later reflects the text
					// matrix of the current text object.
					this.inText = true;
					state.Tm = new PdfMatrix ();
				}
				else if (op == PdfContentStreamOperatorType.EndText) // End Text Flow
				{
					this.inText = false;
				}
				else if (op == PdfContentStreamOperatorType.SetTextRendering) // Set Text rendering 
				{
					HandleSetTextRendering (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix) // Set Text matrix
				{
					HandleSetTextMatrix (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) // move to start of next text line
				{
					HandleMoveStartNextTextLine (state);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition) // move text position
				{
					HandleMoveTextPosition (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) // move text position and set leading
				{
					HandleMoveTextPositionSetLeading (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
				{
					// check font
					PdfCosName fName = objectOperands [0] as PdfCosName;
					// Fonts are collected at every depth because the prefix written at the start
					// of recording re-selects the font by FontDictionaryID, which may have been
					// set before the section began.
					PdfCosDictionary cDictionary = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.Font, fName) as PdfCosDictionary;
					if (cDictionary != null)
					{
						this.fonts [fName] = cDictionary;
					}

					state.FontSize = doubleOperands [1];
					state.FontDictionaryID = fName.Value;
				}
				else if (op == PdfContentStreamOperatorType.SetGraphicsState) // Set Graphics State from parameter dictionary
				{
					// check graphics state
					PdfCosName gsName = objectOperands [0] as PdfCosName;
					// Kept whenever DisableSelection returns a dictionary, whatever the depth.
					PdfCosDictionary cDictionary = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.ExtGState, gsName) as PdfCosDictionary;
					if (cDictionary != null)
					{
						this.extGStates [gsName] = cDictionary;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) // set stroke color space
				{
					this.HandleSetStrokeColorSpace (state, this.context as PdfCosDictionary, objectOperands [0] as PdfCosName);

					PdfCosName csName = objectOperands [0] as PdfCosName;
					state.StrokeColorSpaceID = csName.Value;
					// In PDF, device color spaces are named directly rather than through
					// resources, so only other names are copied. They are collected at any depth
					// because the prefix passes StrokeColorSpaceID to WriteState.
					if (csName.Value != DeviceColor.DeviceRGB && csName.Value != DeviceColor.DeviceCMYK && csName.Value != DeviceColor.DeviceGray) // stored colorspaces to resource dictionary
					{
						PdfCosObject cColorSpace = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.ColorSpace, csName);
						if (cColorSpace != null)
						{
							this.colorSpaces [csName] = cColorSpace;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorSpace) // set fill color space
				{
					this.HandleSetFillColorSpace (state, this.context as PdfCosDictionary, objectOperands [0] as PdfCosName);

					PdfCosName csName = objectOperands [0] as PdfCosName;
					state.FillColorSpaceID = csName.Value;
					// Same rule as the stroke branch, applied to the fill color space.
					if (csName.Value != DeviceColor.DeviceRGB && csName.Value != DeviceColor.DeviceCMYK && csName.Value != DeviceColor.DeviceGray) // stored colorspaces to resource dictionary
					{
						PdfCosObject cColorSpace = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.ColorSpace, csName);
						if (cColorSpace != null)
						{
							this.colorSpaces [csName] = cColorSpace;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.SetShading) // Paint area defined by shading
				{
					if (this.depth > 0)
					{
						// check shading
						PdfCosName shName = objectOperands [0] as PdfCosName;
						PdfCosDictionary cDictionary = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.Shading, shName) as PdfCosDictionary;
						if (cDictionary != null)
						{
							this.shadings [shName] = cDictionary;
						}
					}
				}
				else if (op == PdfContentStreamOperatorType.BeginImage) // Begin embedded image
				{
					// now fetch serialized image
					PdfCosDictionary iDictionary = this.colorCount.LoadComponent (workBuffer, 0, 0);
					// The image dictionary is read before the depth test so the image bytes are
					// consumed even outside the section. Inside it, BI, the dictionary and ID are
					// written here because the generic operator output below skips BeginImage.
					if (this.depth > 0)
					{
						// write image header
						ResourceService.AddConnection (this.outputStream, "BI" + PdfConstants.VerticalTab + "\n");
						iDictionary.CleanConfig (this.serializer, 0);

						ResourceService.AddConnection (this.outputStream, PdfConstants.VerticalTab + "ID\n"); // ID followed by a single white space character.
					}

					// Consumes the separator byte after ID. A CR followed by LF is treated as one
					// separator, so both bytes are consumed and copied.
					int c = this.colorCount.BuildXmlFile.ReadByte ();
					if (this.depth > 0)
						this.outputStream.WriteByte ((byte)c);

					if (c == PdfConstants.CarriageReturn)
						if (this.colorCount.BuildXmlFile.Peek () == PdfConstants.LineFeed)
						{
							c = this.colorCount.BuildXmlFile.ReadByte ();
							if (this.depth > 0)
								this.outputStream.WriteByte ((byte)c);
						}

					// now try to fetch image body
					int lDataLength = 0;

					// EditMenu is called with 0 as its second argument. A 0 for any of the three
					// values leaves lDataLength at 0, and the code falls back to scanning for EI.
					double wDouble = iDictionary.EditMenu (PdfNames.W, 0);
					double hDouble = iDictionary.EditMenu (PdfNames.H, 0);
					double bDouble = iDictionary.EditMenu (PdfNames.BitsPerComponent, 0);

					// DeviceGray is passed as the second argument. The resulting string selects
					// the bytes per sample below.
					string entryModeSlot = iDictionary.RemoveDockingPane (PdfNames.ColorSpace, DeviceColor.DeviceGray);

					// Lengths are computed only for the listed combinations. For example, 8 bits
					// with DeviceRGB, W=4 and H=2 gives 4*2*3 = 24 bytes, and 8 bits with
					// DeviceCMYK gives W*H*4. Every other combination keeps 0.
					if (wDouble != 0 && hDouble != 0 && bDouble != 0)
					{
						if (bDouble == 8)
						{
							if (entryModeSlot == DeviceColor.DeviceRGB)
							{
								lDataLength = (int)wDouble * (int)hDouble * 3;
							}
							else if (entryModeSlot == DeviceColor.DeviceCMYK)
							{
								lDataLength = (int)wDouble * (int)hDouble * 4;
							}
							else if (entryModeSlot == "ASCIIHexDecode")
							{
								lDataLength = (int)wDouble * (int)hDouble;
							}
						}

						if (bDouble == 1) // monochrome, each row has to start from new byte
						{
							if (entryModeSlot == "ASCIIHexDecode" || entryModeSlot == DeviceColor.DeviceGray)
							{
								// Rounds each row up to whole bytes: W=10 and H=5 gives (10+7)/8 =
								// 2 bytes per row, 10 bytes in all.
								lDataLength = ((int)wDouble + 7) / 8 * (int)hDouble;
							}
						}
					}

					// A known length is read in one block and copied, and c still holds the
					// separator, so the scan starts after the data. Otherwise one more byte is
					// read and the scan starts there.
					if (lDataLength > 0)
					{
						byte[] bytes = new byte[lDataLength];
						int readL = this.colorCount.BuildXmlFile.Read (bytes, 0, lDataLength);
						if (this.depth > 0)
							this.outputStream.Write (bytes, 0, lDataLength);
					}
					else // search for EI
					{
						c = this.colorCount.BuildXmlFile.ReadByte ();
						if (this.depth > 0)
							this.outputStream.WriteByte ((byte)c);
					}

					int previous = 0; // initial previous null char

					// Reads byte by byte, copying each byte while inside the section, until EI is
					// found or ReadByte returns -1.
					while (c != -1)
					{

						if (c == PdfConstants.Char.UpperE)
						{
							c = this.colorCount.BuildXmlFile.ReadByte ();
							if (this.depth > 0)
								this.outputStream.WriteByte ((byte)c);
							if (c == PdfConstants.Char.UpperI)
							{
								if (ActivityProvider.BuildXmlFile (this.colorCount.BuildXmlFile.Peek ()))
								{
									if (ActivityProvider.BuildXmlFile (previous) || previous == 62 || previous == 126) // > , ~
									{
										// A line feed separates the copied EI from the operator
										// text written next.
										if (this.depth > 0)
											this.outputStream.WriteByte ((byte)PdfConstants.LineFeed);
										break;
									}
								}
							}
						}

						previous = c;
						c = this.colorCount.BuildXmlFile.ReadByte ();
						if (this.depth > 0)
							this.outputStream.WriteByte ((byte)c);
					}
				}

				else if (op == PdfContentStreamOperatorType.SetStrokeColor) // Set stroke color
				{
					HandleSetStrokeColor (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetStrokeColorN) // Set stroke color
				{
					// SCN may carry a pattern name after its numbers. The name is stored into
					// patterns at any depth and recorded as StrokePatternColorID, which WriteState
					// replays.
					HandleSetStrokeColor (state, doubleOperands);

					if (objectOperands.Count > 0)
					{
						// check pattern
						PdfCosName colorName = objectOperands [0] as PdfCosName;
						PdfCosDictionary cDictionary = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.Pattern, colorName) as PdfCosDictionary;
						if (cDictionary != null)
						{
							this.patterns [colorName] = cDictionary;
						}

						state.StrokePatternColorID = colorName.Value;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetFillColor) // Set fill color
				{
					HandleSetFillColor (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetFillColorN) // Set fill color
				{
					// Same as the stroke case, filling FillPatternColorID.
					HandleSetFillColor (state, doubleOperands);

					if (objectOperands.Count > 0)
					{
						PdfCosName colorName = objectOperands [0] as PdfCosName;
						PdfCosDictionary cDictionary = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.Pattern, colorName) as PdfCosDictionary;
						if (cDictionary != null)
						{
							this.patterns [colorName] = cDictionary;
						}
						state.FillPatternColorID = colorName.Value;
					}
				}
				else if (op == PdfContentStreamOperatorType.SetRgbStroke) // set color Red-Green-Blue
				{
					HandleSetRgbStroke (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetRgbFill)
				{
					HandleSetRgbFill (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetCmykStroke) // Cyan-Magenta-Yellow-Black
				{
					HandleSetCmykStroke (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetCmykFill) // Cyan-Magenta-Yellow-Black
				{
					HandleSetCmykFill (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetGrayStroke) // set color gray
				{
					HandleSetGrayStroke (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetGrayFill)
				{
					HandleSetGrayFill (state, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) // marked content with property list
				{
					// Inside the section every BDC deepens the nesting. At depth 0 only the
					// matching CCNT marker does.
					bool read = this.depth > 0;
					PdfCosDictionary cProperties = null;
					PdfCosName propertyTag = objectOperands [0] as PdfCosName;
					PdfCosName cPropertyPoolKey = objectOperands [1] as PdfCosName;
					if (cPropertyPoolKey != null)
					{
						cProperties = PdfContentStreamContainer.DisableSelection (this.context as PdfCosDictionary, PdfNames.Properties, cPropertyPoolKey) as PdfCosDictionary;
					}

					// Recording starts only for a CCNT tag whose property dictionary, found under
					// Properties, has a CCT string equal to contentName. RemoveDockingPane is
					// given an empty string as its default.
					if (propertyTag.Value == "CCNT" && cProperties != null)
					{
						string cctString = cProperties.RemoveDockingPane ("CCT", "");
						if (cctString == this.contentName) // content of marked content has start marker
						{
							read = true;

							if (this.depth == 0) // start recording
							{
								ResourceService.AddConnection (this.outputStream, "\n");
								// The stack is emptied into staticStates bottom first and pushed
								// back in the same order, leaving it unchanged. Every level except
								// the top is written followed by q, and the top (state) is written
								// last without q. With three levels this writes base q level1 q
								// level2, which the Count-1 Q at the closing EMC balances.
								int gCount = this.graphicsState.Count;
								List<PdfGraphicsState> staticStates = new List<PdfGraphicsState> ();
								while (this.graphicsState.Count > 0)
								{
									staticStates.Insert (0, this.graphicsState.Pop ());
								}
								for (int j = 0; j < gCount - 1; j++)
								{
									WriteState (this.outputStream, staticStates [j]);
									ResourceService.AddConnection (this.outputStream, " q");
								}

								for (int j = 0; j < staticStates.Count; j++)
								{
									this.graphicsState.Push (staticStates [j]);
								}

								WriteState (this.outputStream, state);

								// WriteState closes its own text block with ET. When the section
								// starts inside a text object, BT, font, rendering mode and text
								// matrix are therefore written again.
								if (this.inText)
								{
									ResourceService.AddConnection (this.outputStream, " BT");
									if (!string.IsNullOrEmpty (state.FontDictionaryID))
									{
										ResourceService.AddConnection (this.outputStream, " " + state.FontDictionaryID + " ");
										ResourceService.ViewProject ((Stream)this.outputStream, new double[] { state.FontSize });

										ResourceService.AddConnection (this.outputStream, " Tf");
									}
									ResourceService.BuildXmlFile (this.outputStream, new long[] { (int)state.TextRenderingMode });

									ResourceService.AddConnection (this.outputStream, " Tr");
									ResourceService.ViewProject ((Stream)this.outputStream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });

									ResourceService.AddConnection (this.outputStream, " Tm");
								}
							}
						}
					}

					if (read) this.depth ++;

					// Runs after the increment, so the starting marker's own property dictionary
					// is copied too.
					if (this.depth > 0 && cProperties != null)
					{
						this.properties [cPropertyPoolKey] = cProperties; // make a copy in new resources (this may or may not be actual used, but this is not a problem)
					}

				}
				else if (op == PdfContentStreamOperatorType.BeginMarkedContent) // marked content
				{
					// A BMC outside the section is ignored. Inside, it is counted so that its EMC
					// does not end the section.
					if (this.depth > 0) this.depth ++;
				}
				else if (op == PdfContentStreamOperatorType.EndMarkedContent) // marked content sequence ends
				{
					// Depth 1 means this EMC closes the starting marker. ET ends any open text
					// object, and EMC is written here directly because depth drops to 0 before the
					// generic output. One Q per level above the base then balances the q written
					// at the start.
					if (this.depth == 1) // content reading ends
					{
						if (this.inText)
						{
							ResourceService.AddConnection (this.outputStream, " ET");
						}
							
						ResourceService.AddConnection (this.outputStream, " EMC");
						for (int j = 0; j < this.graphicsState.Count - 1; j++)
						{
							ResourceService.AddConnection (this.outputStream, " Q");
						}
					}
					if (this.depth > 0) this.depth --;
				}

			// inline image data has already been copied while reading it
			if (this.depth > 0 && op != PdfContentStreamOperatorType.BeginImage) 
			{

				// output operator
				// write operands
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					// doubleOperands[0] holds the number count and the values start at index 1, so
					// 0.5 0.2 0.1 rg arrives as {3, 0.5, 0.2, 0.1} and writes three numbers. For
					// SCN and scn the numbers go before the names because a pattern name follows
					// its components; other operators put names first.
					if (doubleOperands [0] > 0)
					{
						ResourceService.ViewProject ((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands [0]);
					}

					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands [i].CloseNetwork (this.serializer, 0);
						this.outputStream.WriteByte ((byte)PdfConstants.Space);
					}
				}
				else
				{
					for (int i = 0; i < objectOperands.Count; i++)
					{
						objectOperands [i].CloseNetwork (this.serializer, 0);
						this.outputStream.WriteByte ((byte)PdfConstants.Space);
					}

					if (doubleOperands [0] > 0)
					{
						ResourceService.ViewProject ((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands [0]);
					}
				}

				// write operator
				string cOpString = PdfContentStreamOperator.CloseProcess (op);
				// The operator keyword from CloseProcess is padded with spaces on both sides so it
				// stays apart from neighbouring tokens.
				ResourceService.AddConnection (this.outputStream, " " + cOpString + " ");
			}
		}

		/// <summary>
		/// Writes one graphics level as operators: the transform, line cap, join, width and miter
		/// limit, then the stroke and fill color spaces with their colors, then the dash, and last
		/// a text block.
		/// </summary>
		void WriteState (Stream stream, PdfGraphicsState state)
		{
			DomainConverter.OrderAction (stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
			DomainConverter.ConnectCondition (stream, (int)state.LineCap);
			DomainConverter.InsertPartition (stream, (int)state.LineJoin);
			DomainConverter.JoinContext (stream, state.LineWidth);
			DomainConverter.UncheckPane (stream, state.MiterLimit);

			DomainConverter.CloseMemory (stream, state.StrokeColorSpaceID);
			// A color space is treated as a pattern when its ID is the Pattern name or its
			// resolved space has Pattern type. In that case the pattern ID is written along with
			// the components.
			if (state.StrokeColorSpaceID == DeviceColor.Pattern || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				DomainConverter.AddAddin (stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
			}
			else
			{
				DomainConverter.ResolveAction (stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
			}

			DomainConverter.ViewStore (stream, state.FillColorSpaceID);
			if (state.FillColorSpaceID == DeviceColor.Pattern || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				DomainConverter.LoadOutline (stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
			}
			else
			{
				DomainConverter.RegisterTreeNode (stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
			}

			DomainConverter.DeletePackage (stream, state.DashPattern, state.DashPhase);

			// Text state goes inside its own BT and ET pair. The font is skipped when
			// FontDictionaryID is null or empty.
			ResourceService.AddConnection (stream, " BT");
			if (!string.IsNullOrEmpty (state.FontDictionaryID))
			{
				ResourceService.AddConnection (stream, " " + state.FontDictionaryID + " ");
				ResourceService.ViewProject (stream, new double[] { state.FontSize });

				ResourceService.AddConnection (stream, " Tf");
			}
			ResourceService.BuildXmlFile (stream, new long[] { (int)state.TextRenderingMode });

			ResourceService.AddConnection (stream, " Tr");
			ResourceService.ViewProject (stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });

			ResourceService.AddConnection (stream, " Tm");
			ResourceService.AddConnection (stream, " ET");
		}
	}
}
