/*
 * Walks the operators of a PDF content stream to extract text, either as positioned text fragments
 * with per-glyph boxes or as plain decoded strings. The context's EnableExtendedInformation
 * setting chooses between the two. HandleOperator is called by the base parser for each operator:
 * it keeps the graphics-state stack, caches font decoders and metrics on the shared
 * RegistryInvoker context, follows form XObjects through a child ControlTable, and tracks
 * marked-content ids and pending ActualText. Shown text goes through AddTeltanex or the array
 * branch, which build a PdfTextFragment and pass it to ListComponent to compute glyph quads,
 * advance the line matrix and join glyph texts, inserting separator glyphs at wide gaps. PrintForm
 * drops glyphs outside a rectangle and PublishCondition creates the separator glyphs. Results
 * build up in two lists that callers read through FormatPane and FindStream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	/// <summary>
	/// Parser subclass whose state persists across HandleOperator calls: the marked-content id and
	/// depth, a pending ActualText string and the two result lists. Nothing here clears the lists,
	/// so results from successive parses keep accumulating in the same instance.
	/// </summary>
	internal class PluginResolver : PdfContentParser
	{		
        /// <summary>
		/// Initializes a new instance of the PluginResolver class.
		/// </summary>
		public
		PluginResolver(
			byte[] previousMessage
			)
            :
            base(null, previousMessage)
		{
        }

        /// <summary>
		/// Initializes a new instance of the PluginResolver class.
		/// </summary>
		internal
		PluginResolver(
			PdfContentStreamContainer previousMessage,
			PdfGraphicsState wrapperInitialized,
            int fontCollection,
            byte[] handlerDisposed
			)
            :
            base(previousMessage, wrapperInitialized, handlerDisposed)
		{
            // The given id becomes the marked-content identifier stamped on fragments until an end
            // operator leaves the nesting depth at zero; the child parser for form XObjects is
            // built this way, so text inside a form keeps the caller's id.
            this.parentId = fontCollection;
        }

        /// <summary>
        /// Text fragments with glyph geometry, filled only in extended mode, including fragments
        /// merged in from nested form XObjects.
        /// </summary>
        protected
		List<PdfTextFragment>
		urlCollection = new List<PdfTextFragment>();

        /// <summary>
        /// Plain strings, one per text-showing operator, filled when extended information is off; a
        /// pending ActualText is stored here in place of the decoded string when
        /// UseActualTextIfAvailable is set.
        /// </summary>
        protected
        List<string>
        activeFont = new List<string> ();

        /// <summary>
        /// ActualText read from the last marked-content property list with the matching tag; the
        /// next text-showing operator consumes it and sets it back to null, so it applies to one
        /// operator only.
        /// </summary>
        private
        string
        outputDisposed;

        /// <summary>
        /// Last operator passed to HandleOperator, set at the end of each call, so calls that
        /// return early leave it unchanged.
        /// </summary>
        private
        PdfContentStreamOperatorType
        idEnabled = PdfContentStreamOperatorType.Stroke;

        /// <summary>
        /// Current marked-content identifier, -1 when none is active; an inner MCID never replaces
        /// an outer one.
        /// </summary>
        private
        int
        parentId = -1;

        /// <summary>
        /// Nesting depth of marked-content sections counted while parentId is set; when an end
        /// operator leaves it at zero, parentId goes back to -1.
        /// </summary>
        private
        int
        uriList = 0;

		/// <summary>
		/// Returns the live fragment list rather than a copy; a parent parser reads a child's
		/// fragments through this property after parsing a form.
		/// </summary>
		internal
		List<PdfTextFragment>
		FormatPane
		{
			get
			{
                return urlCollection;
			}
		}

		/// <summary>
		/// Returns the live string list; a parent parser appends a child's strings through this
		/// property in plain mode.
		/// </summary>
		internal
		List<string>
		FindStream
		{
			get
			{
                return activeFont;
			}
		}
        
        /// <summary>
        /// Sets the marked-content id directly without touching the depth counter, so the first end
        /// operator that finds the depth at zero clears it again.
        /// </summary>
        internal
		void
		FormatOptions(
			int previousMessage
			)
		{
			parentId = previousMessage;
		}
        
        /// <summary>
        /// Replaces the content-stream container that each new PdfTextFragment is created with.
        /// </summary>
        internal
		void
		AddStore(
			PdfContentStreamContainer previousMessage
			)
		{
			this.contentStreamContainer = previousMessage;
		}

		/// <summary>
		/// Dispatches one operator after IsValidOperator accepts it. Most branches change the top
		/// stack entry, so settings such as the font from Tf last until a restore pops that entry.
		/// Matrix and text-positioning operators are applied only in extended mode, because plain
		/// mode never computes positions.
		/// </summary>
		public
		override
		void
		HandleOperator(
			PdfContentStreamOperatorType op,
			double[] doubleOperands,
			List<PdfCosObject> objectOperands,
			HashSet<PdfCosDictionary> ancestors
			)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			// The context must be a RegistryInvoker; its decoder cache (EditDialog) and metrics
			// cache (ToggleRegistry) are shared with child parsers created for forms.
			var context = this.context as RegistryInvoker;
            var graphicsState = this.graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Copies the current state into a new entry so that changes made after the save
				// are dropped by the matching restore.
				var newGraphicsState = new PdfGraphicsState();
				newGraphicsState.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newGraphicsState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom entry is never popped, so an unbalanced restore leaves the base state
				// in place and later Peek calls still find an entry.
				if (this.graphicsState.Count > 1)
				{
                    var gs = this.graphicsState.Pop();
				}
			}
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline images are handed to the base class handler, with a container built over
                // the current resource dictionary.
                var image = HandleInlineImage(new PdfContentStreamContainer(context.SaveToolbox as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
                context = this.context as RegistryInvoker;
                var res = context.SaveToolbox;
                // The first operand names the form in the XObject subdictionary of the current
                // resources; a name that does not resolve to a stream leaves xObject null and the
                // operator is ignored.
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream xObject = PdfContentStreamContainer.AllocateTreeNode(res, PdfNames.XObject, name) as PdfCosStream;
				if (xObject != null)
				{
                    // Only streams whose value under the key from RebuildEmulator(1103) equals the
                    // string from RebuildEmulator(14802) are parsed as content.
                    if (xObject.FreeProject(TreeNodeStream.RebuildEmulator(1103), "") == TreeNodeStream.RebuildEmulator(14802))
					{
						// ancestors holds the forms being parsed on the current path; meeting one
						// again means a form draws itself directly or indirectly, and returning
						// here stops endless recursion.
						if (ancestors.Contains(xObject))
						{
							return;
						}

						ancestors.Add(xObject);

                        var matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;

                        PdfMatrix matrix;

						// The form Matrix is multiplied into the CTM of the state returned by
						// PdfGraphicsState.Create, and that state goes to the child parser;
						// nothing is pushed on this parser's stack.
						if (matrixArray != null)
						{
                            matrix = new PdfMatrix(matrixArray.ShowDevice());
                            graphicsState = PdfGraphicsState.Create(graphicsState);
                            graphicsState.CTM.Multiply(matrix);
						}

                        // The child parser starts from that state and receives the current
                        // marked-content id and work buffer, so text inside the form carries the
                        // caller's id.
                        var processor = new ControlTable(new Graphics.PdfFormXObject(xObject), graphicsState, parentId, workBuffer);

                        // While the child parses, the form is the current resource dictionary and
                        // its Parent entry points to the caller's resources; both are reset
                        // afterwards in reverse order.
                        xObject[PdfNames.Parent] = res;
                        context.SaveToolbox = xObject;
                        processor.Context = context;
                        processor.ParseContent(xObject.DecodedStream, true, true, ancestors);
                        xObject[PdfNames.Parent] = null;
                        context.SaveToolbox = res;

                        // Child results are merged into whichever list the active mode uses, in
                        // the child's order.
                        if (context.CloseMemory.EnableExtendedInformation)
                        {
                            for (int ia = 0; ia < processor.FormatPane.Count; ia++)
                            {
                                urlCollection.Add(processor.FormatPane[ia]);
                            }
                        }
                        else
                        {
                            activeFont.AddRange(processor.FindStream);
                        }

						// Removing the form afterwards limits the check to the current chain, so
						// the same form can still be drawn several times side by side.
						ancestors.Remove(xObject);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				context = this.context as RegistryInvoker;

                // Tf operands are the font resource name and the size; both are written into the
                // current stack entry.
                graphicsState.FontSize = doubleOperands[1];
                PdfCosName fontId = objectOperands[0] as PdfCosName;
                graphicsState.FontDictionaryID = fontId != null ? fontId.Value : "";
                graphicsState.FontDictionary = PdfContentStreamContainer.AllocateTreeNode(context.SaveToolbox, PdfNames.Font, fontId) as PdfCosDictionary;

				// When the name does not resolve, a Type1 font dictionary with WinAnsiEncoding and
				// the base font named by RebuildEmulator(25349) is built so decoding and layout
				// can go on; each such Tf builds a new dictionary and so a new cache entry.
				if (graphicsState.FontDictionary == null)
				{
                    graphicsState.FontDictionary = new PdfCosDictionaryContainer();
                    graphicsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    graphicsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    graphicsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    graphicsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName(TreeNodeStream.RebuildEmulator(25349));
				}

                // Decoders are cached per font dictionary on the shared context, so each font gets
                // one decoder per context.
                if (!context.EditDialog.ContainsKey(graphicsState.FontDictionary))
				{
                    context.EditDialog[graphicsState.FontDictionary] = new PartitionCollection(graphicsState.FontDictionary, context.UnregisterEmulator);
				}

                if (context.CloseMemory.EnableExtendedInformation)
                {
                    // Metrics are fetched only in extended mode. A null result is not cached, so
                    // the lookup is tried again on the next Tf with that font, and until then the
                    // metric-based layout is skipped for its text.
                    if (!context.ToggleRegistry.ContainsKey(graphicsState.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.TestPage(graphicsState.FontDictionary, context.EditDialog[graphicsState.FontDictionary].RebuildEmulator);

                        if (fontMetrics != null)
                        {
                            context.ToggleRegistry[graphicsState.FontDictionary] = fontMetrics;
                        }
                    }
                }
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString text = objectOperands[0] as PdfCosString;
                AddTeltanex(graphicsState, context as RegistryInvoker, text, op, parentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
                // The ' operator moves to the next line before showing; Peek returns the same
                // entry as graphicsState here.
                HandleMoveStartNextTextLine(this.graphicsState.Peek());

				PdfCosString text = objectOperands[0] as PdfCosString;
                AddTeltanex(graphicsState, context as RegistryInvoker, text, op, parentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
                // For the " operator the first two numbers are word and character spacing; they
                // are stored before the line move and the show, so they also apply to later text
                // drawn in this state.
                graphicsState.WordSpacing = doubleOperands[0];
                graphicsState.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(graphicsState);

				PdfCosString text = objectOperands[0] as PdfCosString;
                AddTeltanex(graphicsState, context as RegistryInvoker, text, op, parentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// TJ takes an array mixing strings with numeric adjustments in thousandths of text
				// space; without a font dictionary or a cached decoder for it, nothing is
				// recorded.
				PdfCosArray textElements = objectOperands[0] as PdfCosArray;
				context = this.context as RegistryInvoker;

				if (graphicsState.FontDictionary != null)
				{
					if (context.EditDialog.ContainsKey(graphicsState.FontDictionary))
					{

						PartitionCollection decoder = context.EditDialog[graphicsState.FontDictionary];

                        if (context.CloseMemory.EnableExtendedInformation)
						{
							List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
    						double x = 0;
							double tx = 0;

							// Each glyph's first corner X briefly holds x, the sum of all numbers
							// seen before its string; ListComponent subtracts it from the pen
							// position, so a negative number moves later glyphs right. tx resets
							// at each string, so it ends as the sum of the numbers after the last
							// string. Example: [(A) -250 (B) 100] gives A the value 0, B the value
							// -250, and leaves tx at 100.
							for (int i = 0; i < textElements.Length; i++)
							{
								PdfCosString str = textElements[i] as PdfCosString;

								if (str != null)
								{
									var strGlyphs = decoder.ReplaceReference(str.BinaryValue);

									for(int gi = 0; gi < strGlyphs.Count; gi++)
									{
										strGlyphs[gi].GlyphCorners[0].X = x;
									}
									tx = 0;
									glyphs.AddRange(strGlyphs);
								}
								else
								{
									PdfCosNumber number = textElements[i] as PdfCosNumber;

									if (number != null)
									{
										x = x + number.Value;
										tx = tx + number.Value;
									}
								}
							}

                            // The vertical scale factor of CTM times Tm scales the font size
                            // passed to GenerateDeployment.
                            var ctm = new PdfMatrix(graphicsState.CTM);
                            ctm.Multiply(graphicsState.Tm);
                            double scaleX, scaleY;
                            ctm.GetScaleFactor(out scaleX, out scaleY);

							// The fragment is added and passed to the NavigateActivator hook
							// before ListComponent runs, so the hook sees untransformed corners
							// and no joined text; without cached metrics ListComponent is skipped
							// entirely.
							PdfTextFragment textFragment = new PdfTextFragment(this.contentStreamContainer);
                            textFragment.FontSize = graphicsState.FontSize;
                            textFragment.PostScriptFontName = graphicsState.RebuildToolbox();
                            textFragment.IncreaseSymbol = graphicsState.FontDictionary;
                            textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            textFragment.MarkedContentIdentifier = this.parentId;
                            this.urlCollection.Add(textFragment);
                            NavigateActivator(textFragment, graphicsState);

                            if (context.ToggleRegistry.ContainsKey(graphicsState.FontDictionary))
                            {
                                var metrics = context.ToggleRegistry[graphicsState.FontDictionary];
                                double spaceWidth = metrics.SpaceWidth;

                                // A zero space width from the metrics falls back to 128 glyph
                                // units, the gap threshold ListComponent uses when inserting
                                // separators.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }
                                textFragment.GenerateDeployment(graphicsState.FontSize * scaleY, spaceWidth);
                                ListComponent(textFragment, graphicsState, metrics, spaceWidth, context.CloseMemory);
                            }

							// ListComponent moves Tlm only to the end of the last glyph, so
							// numbers after the last string are applied here: tx of 100 at font
							// size 10 moves Tlm by -1.
							if (tx != 0)
							{
                                graphicsState.Tlm.Translate(-tx * graphicsState.FontSize / 1000, 0);
							}

                            // A pending ActualText replaces the joined text of the whole fragment,
                            // and the glyph's own text too when there is exactly one glyph; it is
                            // cleared after this one use.
                            if (context.CloseMemory.UseActualTextIfAvailable && this.outputDisposed != null)
                            {
                                textFragment.Text = this.outputDisposed;

                                if (textFragment.Glyphs.Count == 1)
                                {
                                    textFragment.Glyphs[0].Text = this.outputDisposed;
                                }
                                this.outputDisposed = null;
                            }
						}
                        else if (context.CloseMemory.UseActualTextIfAvailable && this.outputDisposed != null)
                        {
                            // In plain mode a pending ActualText is stored instead of decoding the
                            // array at all.
                            this.activeFont.Add(this.outputDisposed);
                            this.outputDisposed = null;
                        }
                        else
                        {
                            // Otherwise the decoded strings are concatenated; numeric adjustments
                            // are ignored, so no separators are inferred in this mode.
                            StringBuilder result = new StringBuilder();

                            for (int i = 0; i < textElements.Length; i++)
                            {
                                PdfCosString str = textElements[i] as PdfCosString;

                                if (str != null)
                                {
                                    string decodedString = decoder.CopyEmulator(str.BinaryValue);
                                    result.Append(decodedString);
                                }
                            }

                            this.activeFont.Add(result.ToString());
                        }
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
                // ActualText is read only when the tag equals the string from
                // RebuildEmulator(81821), while the MCID is read whatever the tag is.
                bool hasActualText = false;

                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;

                    if (tag != null)
                    {
                        hasActualText = tag.Value == TreeNodeStream.RebuildEmulator(81821);
                    }
                }

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

					if (properties != null)
					{
						// AttachCondition returns -1 when no MCID is present, and an MCID is taken
						// only when no id is active, so nested sections keep the outer id.
						int mcid = properties.AttachCondition(PdfNames.MCID, -1);

						if (mcid != -1 && this.parentId == -1)
						{
                            this.parentId = mcid;
                        }

                        if (hasActualText)
                        {
                            this.outputDisposed = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
					}
				}

				// The depth is counted whenever an id is active, including one set through the
				// constructor or FormatOptions. Example: a BDC with MCID 5 sets id 5 and depth 1,
				// a nested BMC makes it 2, and two EMCs bring it back to 0 and clear the id.
				if (this.parentId != -1)
				{
					this.uriList++;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC carries no properties; it only deepens a section already being counted, so
				// that its EMC pairs up.
				if (this.uriList > 0)
				{
					this.uriList++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// The depth never goes below zero, and any EMC that leaves it at zero clears the
				// id, even one seen when no section was being counted.
				if (this.uriList > 0)
				{
					this.uriList--;
				}

				if (this.uriList == 0)
				{
					this.parentId = -1;
				}

            }
            else if (context.CloseMemory.EnableExtendedInformation)
			{
				// Matrix and text-state operators are passed with the current stack entry to the
				// base class handlers; plain mode skips them because it never places glyphs.
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					HandleConcatenateMatrix(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.BeginText)
				{
                    HandleBeginText(graphicsState);
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				{
                    HandleSetTextMatrix(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				{
                    HandleMoveTextPosition(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				{
                    HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
				{
                    HandleMoveStartNextTextLine(graphicsState);
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
				{
                    HandleSetCharacterSpacing(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpacing)
				{
                    HandleSetWordSpacing(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
				{
                    HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextLeading)
				{
                    HandleSetTextLeading(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRendering)
				{
                    HandleSetTextRendering(graphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise)
				{
                    HandleSetTextRise(graphicsState, doubleOperands);
				}
			}

            this.idEnabled = op;
		}
        
        /// <summary>
        /// Records one shown string and drops it when there is no font dictionary or no cached
        /// decoder for it. In extended mode it builds a fragment stamped with windowCollection as
        /// its marked-content id, runs the hook, then ListComponent when metrics are cached; in
        /// plain mode it appends the decoded string, or the pending ActualText, to activeFont.
        /// HandleOperator sends Tj, ' and " through it.
        /// </summary>
        protected internal virtual
        void
        AddTeltanex(
            PdfGraphicsState previousMessage,
            RegistryInvoker wrapperInitialized,
            PdfCosString fontCollection,
            PdfContentStreamOperatorType handlerDisposed,
            int windowCollection
        )
        {
            byte[] encodedString = fontCollection.BinaryValue;

            if (previousMessage.FontDictionary != null)
            {
                if (wrapperInitialized.EditDialog.ContainsKey(previousMessage.FontDictionary))
                {
                    var decoder = wrapperInitialized.EditDialog[previousMessage.FontDictionary];

                    if (wrapperInitialized.CloseMemory.EnableExtendedInformation)
                    {
                        var glyphs = decoder.ReplaceReference(encodedString);

                        var ctm = new PdfMatrix(previousMessage.CTM);
                        ctm.Multiply(previousMessage.Tm);
                        double scaleX, scaleY;
                        ctm.GetScaleFactor(out scaleX, out scaleY);
                        PdfTextFragment textFragment = new PdfTextFragment(this.contentStreamContainer);
                        textFragment.FontSize = previousMessage.FontSize;
                        textFragment.PostScriptFontName = previousMessage.RebuildToolbox();
                        textFragment.IncreaseSymbol = previousMessage.FontDictionary;
                        textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        textFragment.MarkedContentIdentifier = windowCollection;
                        this.urlCollection.Add(textFragment);
                        NavigateActivator(textFragment, previousMessage);

                        if (wrapperInitialized.ToggleRegistry.ContainsKey(previousMessage.FontDictionary))
                        {
                            var metrics = wrapperInitialized.ToggleRegistry[previousMessage.FontDictionary];
                            double spaceWidth = metrics.SpaceWidth;

                            // Space width falls back to 128 when the metrics give zero or when the
                            // text is invisible (NoFillNoStrokeText); the TJ branch applies only
                            // the zero check.
                            if (spaceWidth == 0 || previousMessage.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }
                            textFragment.GenerateDeployment(previousMessage.FontSize * scaleY, spaceWidth);

                            ListComponent(textFragment, previousMessage, metrics, spaceWidth, wrapperInitialized.CloseMemory);
                        }

                        // Pending ActualText replaces the fragment's joined text, and the text of
                        // a lone glyph, then is cleared.
                        if (wrapperInitialized.CloseMemory.UseActualTextIfAvailable && this.outputDisposed != null)
                        {
                            textFragment.Text = this.outputDisposed;

                            if (textFragment.Glyphs.Count == 1)
                            {
                                textFragment.Glyphs[0].Text = this.outputDisposed;
                            }
                            this.outputDisposed = null;
                        }
                    }
                    else
                    {
                        // Pending ActualText takes the place of decoding and ends the call.
                        if (wrapperInitialized.CloseMemory.UseActualTextIfAvailable && this.outputDisposed != null)
                        {
                            this.activeFont.Add(this.outputDisposed);
                            this.outputDisposed = null;

                            return;
                        }

                        string decodedString = decoder.CopyEmulator(encodedString);
                        this.activeFont.Add(decodedString);
                    }
                }
            }
        }
        
        /// <summary>
        /// Empty hook, called after each fragment is added to urlCollection and before its layout,
        /// with that fragment and the current graphics state.
        /// </summary>
        protected
        virtual
        void
        NavigateActivator(
            PdfTextFragment previousMessage,
            PdfGraphicsState wrapperInitialized
            )
        {
        }

		/// <summary>
		/// Turns a fragment's glyphs into positioned boxes and joined text. Positions are first
		/// kept in glyph space as pairs in advances (start, width per glyph), then scaled by
		/// FontSize/1000 and horizontal scaling and transformed by CTM times Tlm plus text rise. It
		/// then advances Tlm, applies the context's rectangle filter if one is set, and inserts
		/// separator glyphs where a gap reaches handlerDisposed.
		/// </summary>
		protected
		void
		ListComponent(
			PdfTextFragment previousMessage,
            PdfGraphicsState wrapperInitialized,
            PdfFontMetrics fontCollection,
			double handlerDisposed,
			PdfTextExtractionContext windowCollection
			)
		{
			previousMessage.FontMetrics = fontCollection;

			PdfTextGlyphCollection glyphs = previousMessage.Glyphs;
			double glyphX = 0;
            double tx = 0;
            double dy = 0;
			// Ascent defaults to 750 when metrics give 1 or less, and a positive CapHeight clamps
			// it: raised to at least CapHeight, and if above twice CapHeight, set to 1.2 times it.
			// Example: ascent 1500 with cap height 700 becomes 840.
			double ascent = fontCollection.Ascent > 1 ? fontCollection.Ascent : 750;            

            if (fontCollection.CapHeight > 0)
			{
                if (ascent < fontCollection.CapHeight)
				{
                    ascent = fontCollection.CapHeight;
				}

                if (ascent > 2 * fontCollection.CapHeight)
				{
                    ascent = fontCollection.CapHeight * 1.2;
				}
			}			

			// Descent must be negative and no deeper than minus ascent, otherwise it becomes -0.15
			// times ascent: ascent 840 with descent -1000 gives -126.
			double descent = fontCollection.Descent < 0 ? fontCollection.Descent : -0.15 * ascent;

            if (descent < -ascent)
			{
                descent = -0.15 * ascent;
			}

            // Converts glyph-space units to text space: at size 12 a width of 500 becomes 6.
            double unitsConv = wrapperInitialized.FontSize / 1000;
            double[] advances = new double[glyphs.Count * 2];
            // Boxes are measured from the line start, so the matrix is CTM times Tlm rather than
            // Tm, shifted up by the text rise.
            PdfMatrix textRenderingMatrix = new PdfMatrix(wrapperInitialized.CTM);
            textRenderingMatrix.Multiply(wrapperInitialized.Tlm);
            textRenderingMatrix.Translate(0, wrapperInitialized.TextRise);
            bool isVertical = fontCollection.SaveToolbox;
            previousMessage.SaveToolbox = isVertical;
            double glyphOffset = 0;
            // Character spacing in glyph units: 0.5 at size 10 gives 50; a zero font size gives 0.
            double characterAdvance = wrapperInitialized.FontSize != 0 ? wrapperInitialized.CharacterSpacing * 1000 / wrapperInitialized.FontSize : 0;

            for (int i = 0; i < glyphs.Count; i++)
            {
                var quadCorners = glyphs[i].GlyphCorners;
                var TypographicGlyphCorners = glyphs[i].TypographicGlyphCorners;

                if (!isVertical)
                {
                    // The glyph's RebuildXmlFile value selects its width from the metrics; a glyph
                    // with value 32 whose text is the string from RebuildEmulator(18305) also gets
                    // the word spacing, converted to glyph units the same way.
                    dy = fontCollection.EditDialog(glyphs[i].RebuildXmlFile);

                    if (glyphs[i].RebuildXmlFile == 32)
                    {
                        if (glyphs[i].Text == TreeNodeStream.RebuildEmulator(18305))
                        {
                            dy += wrapperInitialized.WordSpacing * 1000 / wrapperInitialized.FontSize;
                        }
                    }

                    // Start is the pen position minus the stored TJ adjustment; the box runs from
                    // baseline to ascent and the typographic box from descent to ascent. Example:
                    // size 12, pen 0, width 500, ascent 750 gives X 0 to 6 and Y 0 to 9.
                    advances[2 * i] = glyphX - quadCorners[0].X;
                    advances[2 * i + 1] = dy;

                    quadCorners[0].X = (glyphX - quadCorners[0].X) * unitsConv * wrapperInitialized.HorizontalScaling;
                    quadCorners[0].Y = 0;
                    quadCorners[1].X = quadCorners[0].X + dy * unitsConv * wrapperInitialized.HorizontalScaling;
                    quadCorners[1].Y = 0;
                    quadCorners[2].X = quadCorners[1].X;
                    quadCorners[2].Y = ascent * unitsConv;
                    quadCorners[3].X = quadCorners[0].X;
                    quadCorners[3].Y = ascent * unitsConv;
                    TypographicGlyphCorners[0].X = quadCorners[0].X;
                    TypographicGlyphCorners[0].Y = descent * unitsConv;
                    TypographicGlyphCorners[1].X = quadCorners[1].X;
                    TypographicGlyphCorners[1].Y = descent * unitsConv;
                    TypographicGlyphCorners[2].X = TypographicGlyphCorners[1].X;
                    TypographicGlyphCorners[2].Y = ascent * unitsConv;
                    TypographicGlyphCorners[3].X = TypographicGlyphCorners[0].X;
                    TypographicGlyphCorners[3].Y = ascent * unitsConv;

                    // The pen moves by the width plus character spacing; word spacing is already
                    // part of dy.
                    glyphX = glyphX + dy + characterAdvance;
                }
                else
                {
                    // Vertical mode uses three values from the metrics: index 1 gives a box twice
                    // that wide centred on X 0, index 2 gives its height, and index 0 plus index 2
                    // offset the typographic bottom.
                    var verticalWritingMetrics = fontCollection.ToggleRegistry(glyphs[i].RebuildXmlFile);
                    dy = verticalWritingMetrics[1] * 2;
                    // Every start here is 0, so the gap computed in the join loop is minus the
                    // previous glyph's width.
                    advances[2 * i] = 0;
                    advances[2 * i + 1] = dy;

                    // In vertical mode the stored TJ adjustment shifts the box along Y instead of
                    // X.
                    glyphOffset = quadCorners[0].X;

                    quadCorners[0].X = -verticalWritingMetrics[1] * unitsConv * wrapperInitialized.HorizontalScaling;
                    quadCorners[0].Y = (-verticalWritingMetrics[2] + tx - glyphOffset) * unitsConv;
                    quadCorners[1].X = quadCorners[0].X + dy * unitsConv * wrapperInitialized.HorizontalScaling;
                    quadCorners[1].Y = quadCorners[0].Y;
                    quadCorners[2].X = quadCorners[1].X;
                    quadCorners[2].Y = quadCorners[1].Y + verticalWritingMetrics[2] * unitsConv;
                    quadCorners[3].X = quadCorners[0].X;
                    quadCorners[3].Y = quadCorners[0].Y + verticalWritingMetrics[2] * unitsConv;
                    TypographicGlyphCorners[0].X = quadCorners[0].X;
                    TypographicGlyphCorners[0].Y = quadCorners[0].Y + (verticalWritingMetrics[0] + verticalWritingMetrics[2]) * unitsConv;
                    TypographicGlyphCorners[1].X = quadCorners[1].X;
                    TypographicGlyphCorners[1].Y = quadCorners[0].Y + (verticalWritingMetrics[0] + verticalWritingMetrics[2]) * unitsConv;
                    TypographicGlyphCorners[2].X = TypographicGlyphCorners[1].X;
                    TypographicGlyphCorners[2].Y = quadCorners[2].Y;
                    TypographicGlyphCorners[3].X = TypographicGlyphCorners[0].X;
                    TypographicGlyphCorners[3].Y = quadCorners[3].Y;

                    var newTy = verticalWritingMetrics[0];

                    // The running offset tx moves by index 0, or by minus index 2 when index 0 is
                    // zero, plus the character spacing.
                    if (newTy == 0)
                    {
                        newTy = -verticalWritingMetrics[2];
                    }

                    tx = tx + newTy + characterAdvance;
                }
                // Both corner sets are transformed in place; PrintForm and PublishCondition work
                // on these transformed points.
                textRenderingMatrix.TransformPoints(quadCorners);
                textRenderingMatrix.TransformPoints(TypographicGlyphCorners);
            }

            double tj = 0;

            if (glyphs.Count > 0)
            {
                // The line matrix moves along X by the last glyph's start plus width, scaled like
                // the boxes, in both modes; with no glyphs it does not move.
                tj = advances[advances.Length - 2] + advances[advances.Length - 1];
            }

            wrapperInitialized.Tlm.Translate(tj * unitsConv * wrapperInitialized.HorizontalScaling, 0);

            if (windowCollection != null)
            {
                if (windowCollection.UnregisterPartition != null)
                {
                    // With a rectangle set, glyphs outside it are removed and advances is rebuilt
                    // to match the remaining glyphs, so index i/2 still pairs each glyph with its
                    // start and width.
                    advances = PrintForm(glyphs, windowCollection.UnregisterPartition, windowCollection.IncludePartialMatches, advances);
                }
            }

            StringBuilder text = new StringBuilder();
            List<int> CheckIndexs = new List<int>();

            // Gap between a glyph's start and the previous glyph's end, in glyph units. Example:
            // previous start 0 and width 500, next start 700 gives 200, which reaches the default
            // 128, so a separator is appended unless either glyph already has the separator text.
            for (int i = 0; i < advances.Length; i += 2)
            {
                if (i != 0)
                {
                    if ((advances[i] - (advances[i - 2] + advances[i - 1])) >= handlerDisposed)
                    {
                        if (glyphs[i / 2].Text != TreeNodeStream.RebuildEmulator(18305))
                        {
                            if (glyphs[(i - 2) / 2].Text != TreeNodeStream.RebuildEmulator(18305))
                            {
                                text.Append(TreeNodeStream.RebuildEmulator(18305));
                                CheckIndexs.Add(i / 2);
                            }
                        }
                    }
                }
                var j = glyphs[i / 2].Text;
                text.Append(j);
            }
            // Separators are inserted after the text is built; each insertion shifts later glyphs
            // by one, so the i-th recorded index is offset by i, and indexes 2 and 5 are inserted
            // at 2 and 6.
            for (int i = 0; i < CheckIndexs.Count; i++)
            {
                PublishCondition(glyphs, CheckIndexs[i] + i);
            }
            previousMessage.Text = text.ToString();
        }

        /// <summary>
        /// Builds a separator glyph flagged with RemoveContext and BuildSelection 1, with the text
        /// from RebuildEmulator(18305), and inserts it at the given index through AllocateTextFile.
        /// Its box fills the gap between the right edge of the preceding glyph and the left edge of
        /// the glyph now at that index.
        /// </summary>
        private void PublishCondition(PdfTextGlyphCollection previousMessage, int wrapperInitialized)
        {
            PdfTextGlyph fontCollection = new PdfTextGlyph();
            fontCollection.RemoveContext = true;
            fontCollection.Text = TreeNodeStream.RebuildEmulator(18305);
            fontCollection.RebuildXmlFile = 0;
            fontCollection.BuildSelection = 1;
            fontCollection.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            // Index 0 has no preceding glyph, so the box runs from X 0 to the first glyph's left
            // edge; ListComponent never passes 0 because it skips the first glyph.
            if (wrapperInitialized == 0)
            {
                fontCollection.GlyphCorners[0].X = 0;
                fontCollection.GlyphCorners[0].Y = previousMessage[0].GlyphCorners[0].Y;
                fontCollection.GlyphCorners[1].X = previousMessage[0].GlyphCorners[0].X;
                fontCollection.GlyphCorners[1].Y = previousMessage[0].GlyphCorners[0].Y;
                fontCollection.GlyphCorners[2].X = previousMessage[0].GlyphCorners[3].X;
                fontCollection.GlyphCorners[2].Y = previousMessage[0].GlyphCorners[3].Y;
                fontCollection.GlyphCorners[3].X = 0;
                fontCollection.GlyphCorners[3].Y = previousMessage[0].GlyphCorners[3].Y;

                fontCollection.TypographicGlyphCorners[0].X = 0;
                fontCollection.TypographicGlyphCorners[0].Y = previousMessage[0].TypographicGlyphCorners[0].Y;
                fontCollection.TypographicGlyphCorners[1].X = previousMessage[0].TypographicGlyphCorners[0].X;
                fontCollection.TypographicGlyphCorners[1].Y = previousMessage[0].TypographicGlyphCorners[0].Y;
                fontCollection.TypographicGlyphCorners[2].X = previousMessage[0].TypographicGlyphCorners[3].X;
                fontCollection.TypographicGlyphCorners[2].Y = previousMessage[0].TypographicGlyphCorners[3].Y;
                fontCollection.TypographicGlyphCorners[3].X = 0;
                fontCollection.TypographicGlyphCorners[3].Y = previousMessage[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                fontCollection.GlyphCorners[0].X = previousMessage[wrapperInitialized - 1].GlyphCorners[1].X;
                fontCollection.GlyphCorners[0].Y = previousMessage[wrapperInitialized - 1].GlyphCorners[1].Y;
                fontCollection.GlyphCorners[1].X = previousMessage[wrapperInitialized].GlyphCorners[0].X;
                fontCollection.GlyphCorners[1].Y = previousMessage[wrapperInitialized].GlyphCorners[0].Y;
                fontCollection.GlyphCorners[2].X = previousMessage[wrapperInitialized].GlyphCorners[3].X;
                fontCollection.GlyphCorners[2].Y = previousMessage[wrapperInitialized].GlyphCorners[3].Y;
                fontCollection.GlyphCorners[3].X = previousMessage[wrapperInitialized - 1].GlyphCorners[2].X;
                fontCollection.GlyphCorners[3].Y = previousMessage[wrapperInitialized - 1].GlyphCorners[2].Y;

                fontCollection.TypographicGlyphCorners[0].X = previousMessage[wrapperInitialized - 1].TypographicGlyphCorners[1].X;
                fontCollection.TypographicGlyphCorners[0].Y = previousMessage[wrapperInitialized - 1].TypographicGlyphCorners[1].Y;
                fontCollection.TypographicGlyphCorners[1].X = previousMessage[wrapperInitialized].TypographicGlyphCorners[0].X;
                fontCollection.TypographicGlyphCorners[1].Y = previousMessage[wrapperInitialized].TypographicGlyphCorners[0].Y;
                fontCollection.TypographicGlyphCorners[2].X = previousMessage[wrapperInitialized].TypographicGlyphCorners[3].X;
                fontCollection.TypographicGlyphCorners[2].Y = previousMessage[wrapperInitialized].TypographicGlyphCorners[3].Y;
                fontCollection.TypographicGlyphCorners[3].X = previousMessage[wrapperInitialized - 1].TypographicGlyphCorners[2].X;
                fontCollection.TypographicGlyphCorners[3].Y = previousMessage[wrapperInitialized - 1].TypographicGlyphCorners[2].Y;
            }
            previousMessage.AllocateTextFile(wrapperInitialized, fontCollection);
        }

		/// <summary>
		/// Keeps the glyphs whose transformed corners lie in the rectangle: all four, or any one
		/// when partial matches are allowed. It walks backwards so that removing glyph i with
		/// RebuildEmulator leaves lower indexes valid, and it inserts each kept pair at the front
		/// so the pairs stay in ascending order.
		/// </summary>
		private
		double[]
		PrintForm(
            PdfTextGlyphCollection previousMessage,
            PdfStandardRectangle wrapperInitialized,
			bool fontCollection,
            double[] handlerDisposed
			)
		{
			int ni = 0;

			List<double> advances = new List<double>(handlerDisposed.Length);

			for (int i = previousMessage.Count - 1; i >= 0; i--)
			{
				ni = 0;

				for (int j = 0; j < previousMessage[i].GlyphCorners.Length; j++)
				{
					if (wrapperInitialized.IsPointInRectangle(previousMessage[i].GlyphCorners[j]))
					{
						ni++;

						// With partial matches one corner inside is enough, so counting stops at
						// the first hit.
						if (fontCollection)
						{
							break;
						}
					}
				}

				if (ni == 4 || (ni > 0 & fontCollection))
				{
					advances.Insert(0, handlerDisposed[2 * i]);
					advances.Insert(1, handlerDisposed[2 * i + 1]);
				}
				else
				{
					previousMessage.RebuildEmulator(i);
				}
			}
			handlerDisposed = advances.ToArray();

			// Starts are shifted so the first kept glyph begins at 0, widths unchanged: starts
			// 1200 and 1700 become 0 and 500. An empty result stays empty, and the join loop in
			// ListComponent then adds nothing.
			if (handlerDisposed.Length > 0)
			{
				double dx = handlerDisposed[0];

				for (int i = 0; i < handlerDisposed.Length; i += 2)
				{
					handlerDisposed[i] = handlerDisposed[i] - dx;
				}
			}

            return handlerDisposed;
		}
	}
}
