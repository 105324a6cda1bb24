/*
 * Extracts one marked-content section from a content stream: the section whose property-list entry
 * under a fixed key equals ChangeDirectory. Its operators are copied into a separate stream, and
 * the resources it names are gathered into a new resource dictionary. HandleOperator is called
 * once per operator and keeps a graphics-state stack, text-object status and a nesting depth. When
 * the matching section opens, it writes the accumulated graphics state so the copied operators
 * render in the same context. On the section's last end operator, it writes closing tokens.
 * Callers read the copied bytes through SortAssistant and the collected resources through
 * ToggleTreeNode.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
	/// <summary>
	/// Copies the content of a marked content sequence whose properties match a given value
	/// into a separate content stream and collects the resources it uses.
	/// </summary>
	internal class ComponentConverter : PdfContentParser
	{
		/// <summary>
		/// Receives the copied bytes; writer serializes objects into this same stream, so the two
		/// must always be replaced together.
		/// </summary>
		private PdfBlockStream output;
		private FileManager writer;

		/// <summary>
		/// Top-level resource dictionary; the constructor links each category dictionary below into
		/// it under its resource name.
		/// </summary>
		private PdfCosDictionary resources;
		/// <summary>
		/// Category dictionaries keyed by the resource name used in the content, so copied
		/// operators still resolve by the same names.
		/// </summary>
		private PdfCosDictionary xObjects;
		private PdfCosDictionary fonts;
		private PdfCosDictionary colorSpaces;
		private PdfCosDictionary extGStates;
		private PdfCosDictionary shadings;
		private PdfCosDictionary patterns;
		private PdfCosDictionary propertyLists;

		private string markedContentValue;
		/// <summary>
		/// Zero outside the matched section; inside it, counts nested marked-content levels so that
		/// only the end operator that closes the section stops copying.
		/// </summary>
		private int markedContentDepth;
		/// <summary>
		/// Set between the begin-text and end-text operators; at section start and end it decides
		/// whether text-object state is written or closed.
		/// </summary>
		private bool inTextObject;

		internal ComponentConverter(PdfContentStreamContainer container, byte[] content)
			: this(container, new PdfGraphicsState(), content)
		{
		}

		internal ComponentConverter(PdfContentStreamContainer container, PdfGraphicsState initialGraphicsState, byte[] content)
			: base(container, initialGraphicsState, content)
		{
			this.output = new PdfBlockStream();
			this.writer = new FileManager(0, output, new TemplateSettings(), false);

			this.markedContentDepth = 0;
			this.inTextObject = false;

			this.xObjects = new PdfCosDictionary();
			this.fonts = new PdfCosDictionary();
			this.colorSpaces = new PdfCosDictionary();
			this.extGStates = new PdfCosDictionary();
			this.shadings = new PdfCosDictionary();
			this.patterns = new PdfCosDictionary();
			this.propertyLists = new PdfCosDictionary();

			this.resources = new PdfCosDictionary();
			this.resources[PdfNames.XObject] = this.xObjects;
			this.resources[PdfNames.Font] = this.fonts;
			this.resources[PdfNames.ColorSpace] = this.colorSpaces;
			this.resources[PdfNames.ExtGState] = this.extGStates;
			this.resources[PdfNames.Shading] = this.shadings;
			this.resources[PdfNames.Pattern] = this.patterns;
			this.resources[PdfNames.Properties] = this.propertyLists;
		}

		/// <summary>
		/// Replacing the stream also rebuilds writer, so serialized objects land in the new stream
		/// and not the old one.
		/// </summary>
		internal PdfBlockStream SortAssistant
		{
			get { return output; }
			set { output = value; this.writer = new FileManager(0, output, new TemplateSettings(), false); }
		}

		/// <summary>
		/// Replacing this dictionary does not change the category fields, which still hold the
		/// dictionaries created in the constructor and keep receiving lookups.
		/// </summary>
		internal PdfCosDictionary ToggleTreeNode
		{
			get { return this.resources; }
			set { resources = value; }
		}

		/// <summary>
		/// The value compared with the property list's entry when a property-list marked-content
		/// operator is seen.
		/// </summary>
		internal string ChangeDirectory
		{
			get { return markedContentValue; }
			set { markedContentValue = value; }
		}

		/// <summary>
		/// Updates the graphics state, records referenced resources and, while markedContentDepth
		/// is positive, echoes the operator to output. Fonts, ExtGStates, colour spaces and
		/// patterns are recorded even outside the section, because the state written at section
		/// start can name them. XObjects, shadings and property lists are recorded only inside it.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Peeked before any push or pop, so for the save operator gs is still the outer level.
			PdfGraphicsState gs = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				PdfGraphicsState newGs = new PdfGraphicsState();
				newGs.UpdateFromGraphicsState(gs);

				graphicsState.Push(newGs);

				// The new level's CTM starts from identity and does not inherit the outer matrix;
				// the section start writes every level's CTM in turn.
				newGs.CTM.M11 = 1;
				newGs.CTM.M12 = 0;
				newGs.CTM.M21 = 0;
				newGs.CTM.M22 = 1;
				newGs.CTM.TX = 0;
				newGs.CTM.TY = 0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				PdfGraphicsState tmpGs = graphicsState.Pop();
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
				if (this.markedContentDepth > 0)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					// Stored only when the lookup yields a stream, under the same name the
					// operator uses.
					PdfCosStream xobject = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
					if (xobject != null)
						this.xObjects[name] = xobject;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				this.inTextObject = true;
				// The text matrix starts as identity, because the CTM is written separately at the
				// section's start.
				gs.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				this.inTextObject = false;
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
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosDictionary font = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.Font, name) as PdfCosDictionary;
				if (font != null)
					this.fonts[name] = font;

				// Font name and size are kept in the state so they can be written again if a
				// section opens inside a text object.
				gs.FontSize = doubleOperands[1];
				gs.FontDictionaryID = name.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				PdfCosName name = objectOperands[0] as PdfCosName;
				PdfCosDictionary extGState = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.ExtGState, name) as PdfCosDictionary;
				if (extGState != null)
					this.extGStates[name] = extGState;
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName name = objectOperands[0] as PdfCosName;
				gs.StrokeColorSpaceID = name.Value;
				// Three fixed names skip the resource lookup; any other name is copied from the
				// ColorSpace resources. The fill branch below follows the same rule.
				if (name.Value != TreeNodeStream.RebuildEmulator(14929))
				{
					if (name.Value != TreeNodeStream.RebuildEmulator(14950))
					{
						if (name.Value != TreeNodeStream.RebuildEmulator(14906))
						{
							PdfCosObject cs = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.ColorSpace, name);
							if (cs != null)
								colorSpaces[name] = cs;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName name = objectOperands[0] as PdfCosName;
				gs.FillColorSpaceID = name.Value;
				if (name.Value != TreeNodeStream.RebuildEmulator(14929))
				{
					if (name.Value != TreeNodeStream.RebuildEmulator(14950))
					{
						if (name.Value != TreeNodeStream.RebuildEmulator(14906))
						{
							PdfCosObject cs = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.ColorSpace, name);
							if (cs != null)
								colorSpaces[name] = cs;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				if (this.markedContentDepth > 0)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosDictionary shading = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;
					if (shading != null)
						this.shadings[name] = shading;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// The image's dictionary is parsed first; inside the section it is written between
				// two fixed tokens before any image bytes.
				PdfCosDictionary dict = this.addressID.RemoveContext(this.workBuffer, 0, 0);

				if (this.markedContentDepth > 0)
				{
					AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(643911));
					dict.CloneActivity(this.writer, 0);
					AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(643920));
				}

				// Reads the single separator byte after the dictionary; a 13 directly followed by
				// 10 is consumed as one separator.
				UInt16 t = (UInt16)this.addressID.CopyEmulator.ReadByte();

				if (this.markedContentDepth > 0)
					this.output.WriteByte((byte)t);

				if (t == 13)
				{
					if (this.addressID.CopyEmulator.Peek() == 10)
					{
						t = (UInt16)this.addressID.CopyEmulator.ReadByte();

						if (this.markedContentDepth > 0)
							this.output.WriteByte((byte)t);
					}
				}

				int nextVal = 0;
				long imageSize = 0;
				// Missing keys default to 0, and any zero leaves imageSize at 0, which selects the
				// byte scan below.
				int w = dict.AttachCondition(PdfNames.W, 0);
				int h = dict.AttachCondition(PdfNames.H, 0);
				int bpc = dict.AttachCondition(TreeNodeStream.RebuildEmulator(643927), 0);
				string filter = dict.FreeProject(TreeNodeStream.RebuildEmulator(486984), TreeNodeStream.RebuildEmulator(489194));
				// For example, w=100, h=50, bpc=8 with the first filter value gives 100*50*3 =
				// 15000 bytes; w=10, h=2, bpc=1 gives ((10+7)/8)*2 = 4 bytes. Other filter values
				// leave the size unknown.
				if (w != 0 && h != 0 && bpc != 0)
				{
					if (bpc == 8)
					{
						if (filter == TreeNodeStream.RebuildEmulator(35353))
							imageSize = (long)w * h * 3;
						else if (filter == TreeNodeStream.RebuildEmulator(35362))
							imageSize = (long)w * h * 4;
						else if (filter == TreeNodeStream.RebuildEmulator(643936))
							imageSize = (long)w * h;
					}
					if (bpc == 1)
					{
						if (filter == TreeNodeStream.RebuildEmulator(643936) || filter == TreeNodeStream.RebuildEmulator(489194))
						{
							imageSize = (((long)w + 7) / 8) * h;
						}
					}
				}

				// Sizes beyond int range are treated as unknown.
				if (imageSize > 0 && imageSize <= int.MaxValue)
					nextVal = (int)imageSize;

				if (nextVal > 0)
				{
					// Copies the known byte count in chunks of at most 4096 and stops early if the
					// stream returns no more bytes.
					byte[] buffer = new byte[Math.Min(nextVal, 4096)];
					int remaining = nextVal;
					while (remaining > 0)
					{
						int read = this.addressID.CopyEmulator.Read(buffer, 0, Math.Min(remaining, buffer.Length));
						if (read <= 0)
							break;
						if (this.markedContentDepth > 0)
							this.output.Write(buffer, 0, read);
						remaining -= read;
					}
				}
				else
				{
					// With no known size, one byte is read to start the scan from the data itself.
					t = (UInt16)this.addressID.CopyEmulator.ReadByte();
					if (this.markedContentDepth > 0)
						this.output.WriteByte((byte)t);
				}

				UInt16 last = 0;
				// ReadByte returns -1 at end of stream, which the cast turns into 0xffff, so the
				// scan also stops there.
				while (t != 0xffff)
				{
					// The scan ends at a byte 0x45 followed by 0x49, but only when
					// CommandStack.CopyEmulator accepts the next unread byte and the byte before
					// 0x45 (or is 0x3E or 0x7E). A 0x0a is then written to terminate the copied
					// data.
					if (t == 0x45)
					{
						t = (UInt16)this.addressID.CopyEmulator.ReadByte();
						if (this.markedContentDepth > 0)
							this.output.WriteByte((byte)t);
						if (t == 0x49)
						{
							if (CommandStack.CopyEmulator(this.addressID.CopyEmulator.Peek()))
							{
								if (CommandStack.CopyEmulator(last) || last == 0x3E || last == 0x7E)
								{
									if (this.markedContentDepth > 0)
									{
										this.output.WriteByte((byte)0x0a);
									}
									break;
								}
							}
						}
					}

					// last keeps the byte before the current one for the check above.
					last = t;
					t = (UInt16)this.addressID.CopyEmulator.ReadByte();

					if (this.markedContentDepth > 0)
						this.output.WriteByte((byte)t);
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				HandleSetStrokeColor(gs, doubleOperands);
				if (objectOperands.Count > 0)
				{
					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;
					if (pattern != null)
						this.patterns[name] = pattern;
					gs.StrokePatternColorID = name.Value;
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
					PdfCosName name = objectOperands[0] as PdfCosName;
					PdfCosDictionary pattern = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;
					if (pattern != null)
						this.patterns[name] = pattern;
					gs.FillPatternColorID = name.Value;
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
				// Already inside the section, any property-list marked content is nested and must
				// raise the depth so its end operator is balanced.
				bool result = this.markedContentDepth > 0;
				PdfCosDictionary properties = null;
				PdfCosName tag = objectOperands[0] as PdfCosName;
				PdfCosName name = objectOperands[1] as PdfCosName;

				if (name != null)
					properties = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.Properties, name) as PdfCosDictionary;

				// Opens the section only for a fixed tag whose named property list has the wanted
				// value under a fixed key.
				if (tag.Value == TreeNodeStream.RebuildEmulator(489553) && properties != null)
				{
					if (properties.FreeProject(TreeNodeStream.RebuildEmulator(23799), "") == this.markedContentValue)
					{
						result = true;
						if (this.markedContentDepth == 0)
						{
							// Pops the whole stack into list from bottom to top. With bottom A,
							// then B, top C, list becomes [A, B, C]. A and B are each written
							// followed by a fixed token, then everything is pushed back in the
							// same order.
							AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(23853));
							int count = this.graphicsState.Count;
							List<PdfGraphicsState> list = new List<PdfGraphicsState>();
							while (this.graphicsState.Count > 0)
								list.Insert(0, this.graphicsState.Pop());

							for (int i = 0; i < count - 1; i++)
							{
								this.WriteGraphicsState(this.output, list[i]);
								AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(25994));
							}

							for (int i = 0; i < list.Count; i++)
								this.graphicsState.Push(list[i]);

							// The top level is written from gs, which is the same object as the
							// last list entry.
							this.WriteGraphicsState(this.output, gs);

							// Inside a text object, a fixed token reopens text state, then writes
							// font and size, rendering mode and text matrix so following text
							// operators have their context.
							if (inTextObject)
							{
								AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(26141));
								if (!String.IsNullOrEmpty(gs.FontDictionaryID))
								{
									AssemblySerializer.RebuildEmulator(this.output, gs.FontDictionaryID + TreeNodeStream.RebuildEmulator(18305));
									AssemblySerializer.ReplaceReference((System.IO.Stream)this.output, new double[] { gs.FontSize });
									AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(26196));
								}

								AssemblySerializer.CopyEmulator(this.output, new long[] { (int)gs.TextRenderingMode });
								AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(26164));
								AssemblySerializer.ReplaceReference((System.IO.Stream)this.output, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
								AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(26148));
							}
						}
					}
				}

				// Incrementing before the echo below means the opening operator itself is copied
				// to output.
				if (result)
					this.markedContentDepth++;

				// Property lists are collected only once the depth is positive, which includes the
				// one that opened the section.
				if (this.markedContentDepth > 0 && properties != null)
				{
					this.propertyLists[name] = properties;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Plain marked content counts only inside the section, balanced by the decrement
				// on its end operator.
				if (this.markedContentDepth > 0)
					this.markedContentDepth++;
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Depth 1 means this end operator closes the section. It writes closing tokens,
				// including one per saved level, matching the count-1 levels written at the start.
				// The depth drops to 0 before the echo, so this operator is not copied.
				if (this.markedContentDepth == 1)
				{
					if (this.inTextObject)
						AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(26203));
					AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(643947));
					int count = this.graphicsState.Count;
					for (int i = 0; i < count - 1; i++)
						AssemblySerializer.RebuildEmulator(this.output, TreeNodeStream.RebuildEmulator(25776));
				}

				if (this.markedContentDepth > 0)
					this.markedContentDepth--;
			}

			// Generic echo of the current operator, operands first, then the operator text from
			// DisableConfig followed by a fixed token.
			if (this.markedContentDepth > 0)
			{
				// Image operators were already written byte by byte above.
				if ((op != PdfContentStreamOperatorType.BeginImage))
				{

					if ((op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN))
					{
						// doubleOperands[0] holds the count of numeric operands, which follow from
						// index 1. For the two colour-N operators, the numbers are written before
						// the name; for others, names come first.
						if (doubleOperands[0] > 0)
							AssemblySerializer.ReplaceReference((System.IO.Stream)output, doubleOperands, 1, ((int)doubleOperands[0]));

						for (int i = 0; i < objectOperands.Count; i++)
						{
							objectOperands[i].PublishComponent(this.writer, 0);
							this.output.WriteByte(32);
						}
					}
					else
					{
						for (int i = 0; i < objectOperands.Count; i++)
						{
							objectOperands[i].PublishComponent(this.writer, 0);
							this.output.WriteByte(32);
						}

						if (doubleOperands[0] > 0)
							AssemblySerializer.ReplaceReference((System.IO.Stream)output, doubleOperands, 1, ((int)doubleOperands[0]));
					}

					string operatorCode = PdfContentStreamOperator.DisableConfig(op);
					AssemblySerializer.RebuildEmulator(this.output, operatorCode + TreeNodeStream.RebuildEmulator(23853));
				}
			}
		}

		/// <summary>
		/// Writes one graphics state's values in a fixed order: CTM, cap, join, width, miter limit,
		/// and stroke and fill colour space with colour. Then it writes dash pattern, font and
		/// size, rendering mode and text matrix. The text values sit between fixed tokens, and at
		/// least one is always written even without a font.
		/// </summary>
		private void WriteGraphicsState(System.IO.Stream destination, PdfGraphicsState gs)
		{
			MemoryInfo.EditDialog(destination, gs.CTM.M11, gs.CTM.M12, gs.CTM.M21, gs.CTM.M22, gs.CTM.TX, gs.CTM.TY);
			MemoryInfo.GenerateDeployment(destination, (int)gs.LineCap);
			MemoryInfo.IncreaseSymbol(destination, (int)gs.LineJoin);
			MemoryInfo.ListMethod(destination, gs.LineWidth);
			MemoryInfo.ViewVector(destination, gs.MiterLimit);
			MemoryInfo.HideMethod(destination, gs.StrokeColorSpaceID);
			// With a fixed colour-space name or a Pattern-type colour space, the pattern name is
			// passed along with the colour values; otherwise only the values are passed. Fill uses
			// the same test below.
			if (gs.StrokeColorSpaceID == TreeNodeStream.RebuildEmulator(14973) || (gs.StrokeColorSpace != null && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
				MemoryInfo.AllocatePartition(destination, gs.StrokeColorSpace, gs.StrokePatternColorID, gs.StrokeColor, 0, gs.StrokeColor.Length);
			else
				MemoryInfo.DisposeMethod(destination, gs.StrokeColorSpace, gs.StrokeColor, 0, gs.StrokeColor.Length);
			MemoryInfo.TestPage(destination, gs.FillColorSpaceID);
			if (gs.FillColorSpaceID == TreeNodeStream.RebuildEmulator(14973) || (gs.FillColorSpace != null && gs.FillColorSpace.Type == PdfColorSpaceType.Pattern))
				MemoryInfo.OpenBuilder(destination, gs.FillColorSpace, gs.FillPatternColorID, gs.FillColor, 0, gs.FillColor.Length);
			else
				MemoryInfo.BatchBuildDialog(destination, gs.FillColorSpace, gs.FillColor, 0, gs.FillColor.Length);

			MemoryInfo.SaveToolbox(destination, gs.DashPattern, gs.DashPhase);

			AssemblySerializer.RebuildEmulator(destination, TreeNodeStream.RebuildEmulator(26141));
			if (!String.IsNullOrEmpty(gs.FontDictionaryID))
			{
				AssemblySerializer.RebuildEmulator(destination, gs.FontDictionaryID + TreeNodeStream.RebuildEmulator(18305));
				AssemblySerializer.ReplaceReference(destination, new double[] { gs.FontSize });
				AssemblySerializer.RebuildEmulator(destination, TreeNodeStream.RebuildEmulator(26196));
			}

			AssemblySerializer.CopyEmulator(destination, new long[] { (int)gs.TextRenderingMode });
			AssemblySerializer.RebuildEmulator(destination, TreeNodeStream.RebuildEmulator(26164));
			AssemblySerializer.ReplaceReference(destination, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
			AssemblySerializer.RebuildEmulator(destination, TreeNodeStream.RebuildEmulator(26148));
			AssemblySerializer.RebuildEmulator(destination, TreeNodeStream.RebuildEmulator(26203));
		}
	}
}
