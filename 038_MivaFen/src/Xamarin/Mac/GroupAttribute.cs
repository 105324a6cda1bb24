/*
 * Walks the operators of a PDF content stream and turns each painting operation into a flat list
 * of visual objects: paths, clip paths, images, shadings, text runs and form XObjects. Each object
 * carries a copy of the transform, the clipping path, the alpha and overprint values, the
 * marked-content ID and the optional content group. The base parser calls HandleOperator once per
 * operator. Path construction operators collect pending items, and the paint, clip and end-path
 * operators transform them by the CTM and flush them into one path object. Text operators go to a
 * helper object, and its collected output is converted after each show-text operator. Form
 * XObjects are parsed by a nested instance whose results are wrapped or appended.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Mac
{
	class GroupAttribute : PdfContentParser
	{
		/// <summary>
		/// Stack of optional content groups with one entry per open marked-content sequence, above
		/// the entry pushed by the constructor. The top entry, which may be null, is given to every
		/// new visual object.
		/// </summary>
		private Stack<PdfOptionalContentBase> currentUrl;
		/// <summary>
		/// Helper that receives the text-related operators; its FindSolution list is read and
		/// cleared after each show-text operator.
		/// </summary>
		private IconDesigner containerHeader;
		/// <summary>
		/// Path items collected since the last flush, with points still in user space; the CTM is
		/// applied only when a paint or clip operator flushes them.
		/// </summary>
		private List<PdfPathItem> childPath;
		/// <summary>
		/// Output list of visual objects in content order, exposed through DetachSelection.
		/// </summary>
		private List<PdfVisualObject> filterID;
		/// <summary>
		/// Current marked-content ID, or -1 when none is active; passed to nested form instances
		/// and stamped on every emitted object.
		/// </summary>
		private int nodeHeader;
		/// <summary>
		/// Nesting depth of marked content, counted only while an MCID is active. For example, BDC
		/// with MCID 5 gives 1, BMC gives 2, EMC gives 1, and the next EMC gives 0 and resets the
		/// MCID to -1.
		/// </summary>
		private int windowCache;

		/// <summary>
		/// Top-level entry point: starts from a fresh graphics state, with no optional content
		/// group and the given MCID.
		/// </summary>
		internal GroupAttribute(PdfContentStreamContainer addressInstance, int queryHeader, byte[] currentCategory)
		: this(new PdfGraphicsState(), addressInstance, queryHeader, null, currentCategory)
		{
		}

		/// <summary>
		/// The given state becomes the base parser's initial state. The initial group is pushed so
		/// that DeleteToolbar returns it even before any marked content is opened.
		/// </summary>
		internal GroupAttribute(PdfGraphicsState addressInstance, PdfContentStreamContainer queryHeader, int currentCategory, PdfOptionalContentBase urlHandle, byte[] lockHeader)
			: base(queryHeader, addressInstance, lockHeader)
		{
			this.filterID = new List<PdfVisualObject>();
			this.containerHeader = new IconDesigner(queryHeader, addressInstance, currentCategory, lockHeader);
			this.childPath = new List<PdfPathItem>();
			this.nodeHeader = currentCategory;
			this.windowCache = 0;
			this.currentUrl = new Stack<PdfOptionalContentBase>();
			this.currentUrl.Push(urlHandle);
		}

		/// <summary>
		/// Returns the group at the top of the stack, or null once unbalanced EMC operators have
		/// emptied the stack.
		/// </summary>
		internal PdfOptionalContentBase DeleteToolbar
		{
			get
			{
				PdfOptionalContentBase a = null;

				if (this.currentUrl.Count > 0)
				{
					a = this.currentUrl.Peek();
				}

				return a;
			}
		}

		/// <summary>
		/// Returns the live list itself; the form XObject branch reads a child instance's list this
		/// way after parsing it.
		/// </summary>
		internal List<PdfVisualObject> DetachSelection
		{
			get
			{
				return this.filterID;
			}
		}

		/// <summary>
		/// Dispatches one operator. The state-setting branches change b, the state on top of the
		/// stack, in place. The path branches only append to the pending list, and the remaining
		/// branches emit visual objects stamped with the current MCID and group.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The context is cast on every call and handed to the text helper so that its resource
			// lookups match this parser's current resources.
			DeploymentService a = this.context as DeploymentService;
			this.containerHeader.Context = a;
			PdfGraphicsState b = this.graphicsState.Peek();

			// BDC: operand 0 is the tag and operand 1 is either an inline property dictionary,
			// which may carry an MCID, or a name. A name resolves a group only when the tag
			// matched. Otherwise the enclosing group is pushed again.
			if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				bool c = false;
				PdfOptionalContentBase d = this.DeleteToolbar;

				if (objectOperands.Count > 0)
				{
					PdfCosName e = objectOperands[0] as PdfCosName;
					// c is true only when the tag name equals the fixed string returned by
					// DetachQueue.
					c = e != null && e.Value == FileCollection.DetachQueue(455170     );
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary f = objectOperands[1] as PdfCosDictionary;

					if (f != null)
					{
						// OrderStub returns -1 when the dictionary has no MCID entry.
						int h = f.OrderStub(PdfNames.MCID, -1);

						// Only the outermost MCID is kept; an MCID on a nested sequence is ignored
						// while one is active.
						if (h != -1 && this.nodeHeader == -1)
						{
							this.nodeHeader = h;
						}
					}

					PdfCosName g = objectOperands[1] as PdfCosName;

					if (g != null && c)
					{
						string i = g.Value;
						d = this.contentStreamContainer.DisposeXmlFile(i);
					}

				}

				// The counter starts counting with the sequence that set the MCID, so that the
				// matching EMC brings it back to zero.
				if (this.nodeHeader != -1)
				{
					this.windowCache++;
				}

				// A group is pushed even when it is unchanged, so that each EMC pop matches
				// exactly one BDC or BMC.
				this.currentUrl.Push(d);
				// The current state is handed to the helper before the operator is forwarded to
				// it, the same order used for the text operators.
				this.containerHeader.ReduceWindow(b);
				this.containerHeader.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC only deepens the counter when an MCID is already active; it never sets one.
				if (this.windowCache > 0)
				{
					this.windowCache++;
				}

				// The current group is pushed again so that the matching EMC restores the same
				// group.
				this.currentUrl.Push(this.DeleteToolbar);
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (this.windowCache > 0)
				{
					this.windowCache--;
				}

				// Depth zero ends the MCID. Objects emitted after this point carry -1.
				if (this.windowCache == 0)
				{
					this.nodeHeader = -1;
				}

				// The pop is skipped on an empty stack, so an extra EMC does nothing here.
				if (this.currentUrl.Count > 0)
				{
					PdfOptionalContentBase bs = this.currentUrl.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a copy of the current state. Later changes then apply to the copy, and
				// Q discards them by popping it.
				PdfGraphicsState j = new PdfGraphicsState();
				j.UpdateFromGraphicsState(b);
				this.graphicsState.Push(j);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The last state is never popped, so the Peek at the top of this method always has
				// a state to return.
				if (this.graphicsState.Count > 1)
				{
					PdfGraphicsState bt = graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// gs: the resource name is stored on the state even when the ExtGState lookup in
				// the current resources fails.
				PdfCosName k = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
				PdfCosDictionary l = null;

				if (k != null)
				{
					b.SelectDialog = k.Value;
					l = PdfContentStreamContainer.DetachConnection((context as DeploymentService).AllocateReference, PdfNames.ExtGState, k) as PdfCosDictionary;
				}

				if (l != null)
				{
					// Each entry keeps the current value when the key is absent, so a partial
					// ExtGState changes only the entries it names.
					b.LineWidth = l.GetKeyValueAsNumber(PdfNames.LW, b.LineWidth);
					b.LineCap = (PdfLineCap)l.GetKeyValueAsNumber(PdfNames.LC, (int)b.LineCap);
					b.LineJoin = (PdfLineJoin)l.GetKeyValueAsNumber(PdfNames.LJ, (int)b.LineJoin);
					b.MiterLimit = l.GetKeyValueAsNumber(PdfNames.ML, b.MiterLimit);
					b.FillAlpha = l.GetKeyValueAsNumber(PdfNames.ca, b.FillAlpha);
					b.StrokeAlpha = l.GetKeyValueAsNumber(PdfNames.CA, b.StrokeAlpha);
					b.FillOverprint = l.GetKeyValueAsBool(PdfNames.op, b.FillOverprint);
					b.StrokeOverprint = l.GetKeyValueAsBool(PdfNames.OP, b.StrokeOverprint);
					b.OverprintMode = l.OrderStub(PdfNames.OPM, b.OverprintMode);

					try
					{
						// The first character of the blend mode name is dropped before it is
						// parsed case-insensitively. Any exception, such as an unknown name,
						// leaves BlendMode as it was.
						string m = l.GetKeyValueAsString(PdfNames.BM, FileCollection.DetachQueue(     15236 ));
						b.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), m.Substring(1), true);
					}
					catch
					{
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				// Transform, line and dash settings are delegated to the base class helpers, which
				// update b.
				HandleConcatenateMatrix(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
			{
				HandleSetLineDashPattern(b, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
			{
				// The point is read from operand indices 1 and 2 and stored untransformed.
				PdfPathItem n = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo));
				n.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };
				this.childPath.Add(n);
			}
			else if (op == PdfContentStreamOperatorType.CCurveTo)
			{
				PdfPathItem o = new PdfPathItem(PdfPathItemType.CCurveTo);
				// c needs three points, read from operand indices 1 to 6.
				o.Points = new PdfPoint[] {
				new PdfPoint(doubleOperands[1], doubleOperands[2]),
				new PdfPoint(doubleOperands[3], doubleOperands[4]),
				new PdfPoint(doubleOperands[5], doubleOperands[6])
			};
				this.childPath.Add(o);
			}
			else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
			{
				// v and y carry two points, taken from indices 1 to 4.
				PdfPathItem p = new PdfPathItem(op == PdfContentStreamOperatorType.VCurveTo ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
				p.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
				this.childPath.Add(p);
			}
			else if (op == PdfContentStreamOperatorType.Rectangle)
			{
				PdfPathItem q = new PdfPathItem(PdfPathItemType.Rectangle);
				// The rectangle is stored as two corners, (x, y) and (x + w, y + h). For example,
				// operands 10 20 30 40 give (10, 20) and (40, 60).
				q.Points = new PdfPoint[] {
				new PdfPoint(doubleOperands[1], doubleOperands[2]),
				new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4])
			};
				this.childPath.Add(q);
			}
			else if (op == PdfContentStreamOperatorType.CloseSubpath)
			{
				PdfPathItem r = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.childPath.Add(r);
			}
			else if (op == PdfContentStreamOperatorType.Stroke)
			{
				// S emits a stroke-only path object and clears the pending path.
				SaveAspect(b);
			}
			else if (op == PdfContentStreamOperatorType.CloseStroke)
			{
				// s closes the current subpath before stroking it.
				PdfPathItem s = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.childPath.Add(s);
				SaveAspect(b);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
			{
				// f, F and f* fill the path; only f* selects the even-odd (Alternate) rule.
				ViewForm(b, op);
			}
			else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
			{
				// B and B* fill and stroke the path with both a brush and a pen.
				RegisterMemory(b, op);
			}
			else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
			{
				// b and b* close the subpath first, then fill and stroke.
				PdfPathItem t = new PdfPathItem(PdfPathItemType.CloseSubpath);
				this.childPath.Add(t);
				RegisterMemory(b, op);
			}
			else if (op == PdfContentStreamOperatorType.EndPath)
			{
				// n emits an unpainted path object, unless the path was just used as a clip.
				DisablePlugin(b);
			}
			else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
			{
				// W and W* record a clip object but keep the pending path, so the following paint
				// or n operator still sees it.
				IncreaseProcess(b, op);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName u = objectOperands.Count > 0 ? objectOperands[0] as PdfCosName : null;
				// The XObject is looked up by name in the current resource dictionary; a missing
				// name or resource adds nothing.
				PdfCosStream v = u != null ? PdfContentStreamContainer.DetachConnection(a.AllocateReference, PdfNames.XObject, u) as PdfCosStream : null;

				if (v != null)
				{
					// An entry read with an empty default is compared with two fixed strings to
					// choose the image branch or the form branch; any other value adds nothing.
					string w = v.AddDomain(FileCollection.DetachQueue(439), "");

					if (w == FileCollection.DetachQueue(12840))
					{
						// Pixel data is decoded only when the context's BuildConnection flag is
						// set. Otherwise an empty image carries only the metadata below.
						PdfVisualImage x = a.BuildConnection
						? PdfImageDecoder.Decode(v, false, true, false, null) : new PdfVisualImage();
						x.CosStream = v;
						x.ImageID = u.Value;
						// The unit square mapped by the CTM gives the image's four corners on the
						// page.
						PdfPoint[] y = new PdfPoint[] {
						new PdfPoint(0, 0),
						new PdfPoint(1, 0),
						new PdfPoint(1, 1),
						new PdfPoint(0, 1)
					};
						b.CTM.TransformPoints(y);
						x.ImageCorners = y;
						x.Width = v.OrderStub(PdfNames.Width, 0);
						x.Height = v.OrderStub(PdfNames.Height, 0);

						// The DPI is the pixel count times 72 divided by the display size; for
						// example, 300 pixels shown over 150 units gives 144. A display size of
						// zero leaves the DPI unset.
						if (x.DisplayWidth != 0)
						{
							x.DpiX = x.Width * 72 / x.DisplayWidth;
						}

						if (x.DisplayHeight != 0)
						{
							x.DpiY = x.Height * 72 / x.DisplayHeight;
						}

						x.BitsPerComponent = v.OrderStub(PdfNames.BitsPerComponent, 0);

						if (v[PdfNames.ColorSpace] != null)
						{
							x.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(v[PdfNames.ColorSpace]);
						}

						PdfVisualObject z = new PdfImageVisualObject(x, contentStreamContainer);
						z.CTM = new PdfMatrix(b.CTM);
						z.GraphicsState = new PdfVisualObjectGraphicsState();
						z.GraphicsState.ClippingPath = b.DetachConnection;
						z.GraphicsState.FillAlpha = b.FillAlpha;
						z.GraphicsState.StrokeAlpha = b.StrokeAlpha;
						z.GraphicsState.FillOverprint = b.FillOverprint;
						z.GraphicsState.StrokeOverprint = b.StrokeOverprint;
						z.GraphicsState.OverprintMode = b.OverprintMode;
						z.GraphicsState.ConnectActivity = b.SelectDialog;
						z.MarkedContentIdentifier = this.nodeHeader;
						z.OptionalContentGroup = this.DeleteToolbar;
						this.filterID.Add(z);
					}
					else if (w == FileCollection.DetachQueue(14871                             ))
					{
						// Cycle guard: a form already being parsed further up the chain is
						// skipped, and nothing is emitted for it.
						if (ancestors.Contains(v))
						{
							return;
						}

						ancestors.Add(v);
						// The form's Matrix, when present, is multiplied into the CTM of the state
						// that is handed to the child parser.
						PdfCosArray aa = v[PdfNames.Matrix] as PdfCosArray;

						if (aa != null)
						{
							PdfMatrix ad = new PdfMatrix(aa.SelectDialog());
							b = PdfGraphicsState.Create(b);
							b.CTM.Multiply(ad);
						}

						// The child starts with this instance's MCID, group and workBuffer, so its
						// objects inherit the enclosing marked content.
						GroupAttribute ab = new GroupAttribute(b, new PdfFormXObject(v), nodeHeader, DeleteToolbar, workBuffer);
						// The form is linked to the current resources through Parent and made the
						// context's resource dictionary during the parse, so that lookups inside
						// it resolve against the form first. Both changes are undone afterwards,
						// in reverse order, before any further lookups here.
						v[PdfNames.Parent] = a.AllocateReference;
						PdfCosDictionary ac = a.AllocateReference;
						a.AllocateReference = v;
						ab.Context = a;
						ab.ParseContent(v.DecodedStream, true, true, ancestors);
						v[PdfNames.Parent] = null;
						a.AllocateReference = ac;
						// The form is removed from the set again so that later, non-nested uses of
						// the same form are parsed.
						bool fs = ancestors.Remove(v);

						// When ReduceMenu is set, the child objects are wrapped in one form
						// object; otherwise they are appended flat.
						if (a.ReduceMenu)
						{
							PdfPoint[] ae = null;
							double af = 0, ag = 0, ah = 0, ai = 0;
							PdfCosArray aj = v[PdfNames.BBox] as PdfCosArray;

							double[] an = aj != null ? aj.SelectDialog() : null;

							// The BBox is normalised with min and max so that reversed corners
							// work. For example, [100 50 0 0] gives (0, 0) to (100, 50), with
							// width 100 and height 50. Without a valid BBox the corners stay null
							// and the size stays 0.
							if (an != null && an.Length >= 4)
							{
								af = Math.Min(an[0], an[2]);
								ag = Math.Min(an[1], an[3]);
								ah = Math.Max(an[0], an[2]);
								ai = Math.Max(an[1], an[3]);
								ae = new PdfPoint[]
								{
								new PdfPoint(af, ag),
								new PdfPoint(ah, ag),
								new PdfPoint(ah, ai),
								new PdfPoint(af, ai)
							};
								b.CTM.TransformPoints(ae);
							}

							// The child's results are copied into a new list for the wrapper's
							// collection.
							List<PdfVisualObject> ak = new List<PdfVisualObject>();
							int ao = 0;

							while (ao < ab.DetachSelection.Count)
							{
								ak.Add(ab.DetachSelection[ao]);
								ao++;
							}

							PdfFormXObjectVisualObject al;
							al = new PdfFormXObjectVisualObject(contentStreamContainer);
							al.FormXObjectID = u.Value;
							al.VisualObjects = new PdfVisualObjectCollection(ak);
							al.CTM = new PdfMatrix(b.CTM);
							al.GraphicsState = new PdfVisualObjectGraphicsState();
							al.GraphicsState.FillAlpha = b.FillAlpha;
							al.GraphicsState.StrokeAlpha = b.StrokeAlpha;
							al.GraphicsState.ClippingPath = b.DetachConnection;
							al.GraphicsState.FillOverprint = b.FillOverprint;
							al.GraphicsState.StrokeOverprint = b.StrokeOverprint;
							al.GraphicsState.OverprintMode = b.OverprintMode;
							al.GraphicsState.ConnectActivity = b.SelectDialog;
							al.FormXObjectCorners = ae;
							al.Width = ah - af;
							al.Height = ai - ag;
							PdfCosDictionary am = v[PdfNames.Group] as PdfCosDictionary;

							// A Group dictionary on the form becomes the wrapper's transparency
							// group.
							if (am != null)
							{
								al.TransparencyGroup = PdfGroupXObject.ExtractWindow(am);
							}

							al.MarkedContentIdentifier = this.nodeHeader;
							al.OptionalContentGroup = this.DeleteToolbar;
							this.filterID.Add(al);
						}
						else
						{
							// Flattened children keep the MCID and group that the child parser
							// gave them.
							int ap = 0;

							while (ap < ab.DetachSelection.Count)
							{
								this.filterID.Add(ab.DetachSelection[ap]);
								ap++;
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// BI: the inline image dictionary is read from workBuffer. A null ImageID marks
				// the image as inline.
				PdfCosDictionary aq = lastManager.ConnectActivity(workBuffer, 0, 0);
				PdfVisualImage ar = new PdfVisualImage();
				ar.ImageID = null;
				PdfPoint[] @as = new PdfPoint[] {
				new PdfPoint(0, 0),
				new PdfPoint(1, 0),
				new PdfPoint(1, 1),
				new PdfPoint(0, 1)
			};
				b.CTM.TransformPoints(@as);
				ar.ImageCorners = @as;
				// Two keys are tried for the width; the second is read only when the first yields
				// 0. The height works the same way.
				ar.Width = aq.OrderStub(FileCollection.DetachQueue(    25679  ), 0);

				if (ar.Width == 0)
				{
					ar.Width = aq.OrderStub(FileCollection.DetachQueue(  13143    ), 0);
				}

				ar.Height = aq.OrderStub(FileCollection.DetachQueue(  25692    ), 0);

				if (ar.Height == 0)
				{
					ar.Height = aq.OrderStub(FileCollection.DetachQueue(  26430    ), 0);
				}

				if (ar.DisplayWidth != 0)
				{
					ar.DpiX = ar.Width * 72 / ar.DisplayWidth;
				}

				if (ar.DisplayHeight != 0)
				{
					ar.DpiY = ar.Height * 72 / ar.DisplayHeight;
				}

				// Stream, colour space and depth are taken from the decoded inline image only when
				// HandleInlineImage returns one.
				PdfVisualImage at = HandleInlineImage(new PdfContentStreamContainer(a.AllocateReference as PdfCosDictionaryContainer), aq, a.BuildConnection, null);

				if (at != null)
				{
					ar.ImageStream = at.ImageStream;
					ar.ColorSpace = at.ColorSpace;
					ar.BitsPerComponent = at.BitsPerComponent;
				}

				PdfVisualObject au = new PdfImageVisualObject(ar, contentStreamContainer);
				au.CTM = new PdfMatrix(b.CTM);
				au.GraphicsState = new PdfVisualObjectGraphicsState();
				au.GraphicsState.ClippingPath = b.DetachConnection;
				au.GraphicsState.FillAlpha = b.FillAlpha;
				au.GraphicsState.StrokeAlpha = b.StrokeAlpha;
				au.GraphicsState.FillOverprint = b.FillOverprint;
				au.GraphicsState.StrokeOverprint = b.StrokeOverprint;
				au.GraphicsState.OverprintMode = b.OverprintMode;
				au.GraphicsState.ConnectActivity = b.SelectDialog;
				au.MarkedContentIdentifier = this.nodeHeader;
				au.OptionalContentGroup = this.DeleteToolbar;
				this.filterID.Add(au);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				// The colour space operators run only when an operand is present; a non-name
				// operand arrives as null.
				if (objectOperands.Count > 0)
				{
					HandleSetStrokeColorSpace(b, a.AllocateReference, objectOperands[0] as PdfCosName);
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				if (objectOperands.Count > 0)
				{
					HandleSetFillColorSpace(b, a.AllocateReference, objectOperands[0] as PdfCosName);
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// SCN sets the components first. When the operand is a name and the stroke space
				// is Pattern, the space is then replaced with a pattern space. This happens even
				// when the lookup failed and the pattern is null.
				HandleSetStrokeColor(b, doubleOperands);

				if (objectOperands.Count > 0)
				{
					PdfCosName aw = objectOperands[0] as PdfCosName;

					if (aw != null && b.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern av = null;
						PdfCosDictionary ax = PdfContentStreamContainer.DetachConnection((context as DeploymentService).AllocateReference, PdfNames.Pattern, aw) as PdfCosDictionary;

						if (ax != null)
						{
							av = PdfPattern.JoinPlugin(ax);
						}

						b.StrokePatternColorID = aw.Value;
						b.StrokeColorSpace = new PdfPatternColorSpace(av);
						b.StrokeColorSpace.BatchBuildTemplate = aw.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// scn mirrors SCN for the fill colour space and the fill pattern ID.
				HandleSetFillColor(b, doubleOperands);

				if (objectOperands.Count > 0)
				{
					PdfCosName az = objectOperands[0] as PdfCosName;

					if (az != null && b.FillColorSpace.Type == PdfColorSpaceType.Pattern)
					{
						PdfPattern ay = null;
						PdfCosDictionary ba = PdfContentStreamContainer.DetachConnection((context as DeploymentService).AllocateReference, PdfNames.Pattern, az) as PdfCosDictionary;

						if (ba != null)
						{
							ay = PdfPattern.JoinPlugin(ba);
						}

						b.FillPatternColorID = az.Value;
						b.FillColorSpace = new PdfPatternColorSpace(ay);
						b.FillColorSpace.BatchBuildTemplate = az.Value;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				// The RGB, CMYK and gray shortcuts are delegated to the base class helpers on b.
				HandleSetRgbStroke(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// sh paints the named shading directly as its own object, without a pending path,
				// and is clipped by the current clip.
				if (objectOperands.Count > 0)
				{
					PdfCosName bb = objectOperands[0] as PdfCosName;
					PdfCosDictionaryContainer bc = bb != null ? PdfContentStreamContainer.DetachConnection(a.AllocateReference, PdfNames.Shading, bb) as PdfCosDictionaryContainer : null;

					if (bc != null)
					{
						PdfShading bd = PdfShading.ConnectActivity(bc);
						PdfShadingVisualObject be = new PdfShadingVisualObject(contentStreamContainer);
						be.Shading = bd;
						be.ShadingID = bb.Value;
						be.CTM = new PdfMatrix(b.CTM);
						be.GraphicsState = new PdfVisualObjectGraphicsState();
						be.GraphicsState.ClippingPath = b.DetachConnection;
						be.GraphicsState.FillAlpha = b.FillAlpha;
						be.GraphicsState.StrokeAlpha = b.StrokeAlpha;
						be.GraphicsState.FillOverprint = b.FillOverprint;
						be.GraphicsState.StrokeOverprint = b.StrokeOverprint;
						be.GraphicsState.OverprintMode = b.OverprintMode;
						be.GraphicsState.ConnectActivity = b.SelectDialog;
						be.MarkedContentIdentifier = this.nodeHeader;
						be.OptionalContentGroup = this.DeleteToolbar;
						this.filterID.Add(be);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				// The text state operators update b through the base class helpers; only Tf and
				// the show-text operators go to the helper.
				HandleBeginText(b);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
				HandleSetTextMatrix(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(b);
			}
			else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
			{
				HandleSetCharacterSpacing(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetWordSpacing)
			{
				HandleSetWordSpacing(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
			{
				HandleSetTextHorizontalScaling(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextLeading)
			{
				HandleSetTextLeading(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextRise)
			{
				HandleSetTextRise(b, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				containerHeader.ReduceWindow(b);
				containerHeader.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// The helper collects text results in FindSolution, and each result becomes a text
				// object carrying a snapshot of the text state and graphics state.
				containerHeader.ReduceWindow(b);
				containerHeader.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				for (int bf = 0; bf < containerHeader.FindSolution.Count; bf++)
				{
					PdfTextVisualObject bg = new PdfTextVisualObject(containerHeader.FindSolution[bf], contentStreamContainer);
					bg.RenderingMode = b.TextRenderingMode;
					bg.CTM = new PdfMatrix(b.CTM);
					bg.TextMatrix = new PdfMatrix(b.Tm);
					bg.GraphicsState = new PdfVisualObjectGraphicsState();
					bg.GraphicsState.ClippingPath = b.DetachConnection;
					bg.GraphicsState.FillAlpha = b.FillAlpha;
					bg.GraphicsState.StrokeAlpha = b.StrokeAlpha;
					bg.GraphicsState.FillOverprint = b.FillOverprint;
					bg.GraphicsState.StrokeOverprint = b.StrokeOverprint;
					bg.GraphicsState.OverprintMode = b.OverprintMode;
					bg.GraphicsState.ConnectActivity = b.SelectDialog;
					bg.CharacterSpacing = b.CharacterSpacing;
					bg.WordSpacing = b.WordSpacing;
					bg.HorizontalScaling = b.HorizontalScaling;
					bg.TextLeading = b.TextLeading;
					bg.TextRise = b.TextRise;
					bg.CheckAssistant = b.FontDictionary;
					bg.OpenStream = b.FontDictionaryID;
					bg.MarkedContentIdentifier = this.nodeHeader;
					bg.OptionalContentGroup = this.DeleteToolbar;
					this.filterID.Add(bg);
				}

				// Clearing the list stops the next show-text operator from emitting these results
				// again.
				this.containerHeader.FindSolution.Clear();
			}
		}

		/// <summary>
		/// Builds the stroke pen from the stroke colour and line width, using a pattern pen when
		/// the stroke space is Pattern, then copies cap, join and dash.
		/// </summary>
		private void OpenCommand(PdfGraphicsState addressInstance, PdfPathVisualObject queryHeader)
		{
			if (addressInstance.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				queryHeader.Pen = new PdfPatternPen(addressInstance.StrokeColorSpace.EnableMemory(addressInstance.StrokeColor) as PdfPatternColor, addressInstance.LineWidth);
			}
			else
			{
				queryHeader.Pen = new PdfPen(addressInstance.StrokeColorSpace.EnableMemory(addressInstance.StrokeColor), addressInstance.LineWidth);
			}

			queryHeader.Pen.LineCap = addressInstance.LineCap;
			queryHeader.Pen.LineJoin = addressInstance.LineJoin;
			queryHeader.Pen.DashPattern = addressInstance.DashPattern;
			queryHeader.Pen.DashOffset = addressInstance.DashPhase;
		}

		/// <summary>
		/// Copies each pending item and maps its points through the CTM into device space; items
		/// without points, such as close-subpath, are copied as they are.
		/// </summary>
		private List<PdfPathItem> UpdateReference(PdfGraphicsState addressInstance)
		{
			List<PdfPathItem> a = new List<PdfPathItem>();

			for (int b = 0; b < this.childPath.Count; b++)
			{
				PdfPathItem c = new PdfPathItem(this.childPath[b]);

				if (c.Points != null)
				{
					for (int d = 0; d < c.Points.Length; d++)
					{
						c.Points[d] = addressInstance.CTM.TransformPoint(c.Points[d]);
					}
				}

				a.Add(c);
			}

			return a;
		}

		/// <summary>
		/// Emits a stroke-only path object and starts a new pending list.
		/// </summary>
		private void SaveAspect(PdfGraphicsState addressInstance)
		{
			List<PdfPathItem> a = UpdateReference(addressInstance);
			PdfPathVisualObject b = new PdfPathVisualObject(contentStreamContainer);
			b.PathItems = new PdfPathItemCollection(a);
			OpenCommand(addressInstance, b);
			b.CTM = new PdfMatrix(addressInstance.CTM);
			b.GraphicsState = new PdfVisualObjectGraphicsState();
			b.GraphicsState.ClippingPath = addressInstance.DetachConnection;
			b.GraphicsState.FillAlpha = addressInstance.FillAlpha;
			b.GraphicsState.StrokeAlpha = addressInstance.StrokeAlpha;
			b.GraphicsState.FillOverprint = addressInstance.FillOverprint;
			b.GraphicsState.StrokeOverprint = addressInstance.StrokeOverprint;
			b.GraphicsState.OverprintMode = addressInstance.OverprintMode;
			b.GraphicsState.ConnectActivity = addressInstance.SelectDialog;
			b.MarkedContentIdentifier = this.nodeHeader;
			b.OptionalContentGroup = this.DeleteToolbar;
			this.filterID.Add(b);
			this.childPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a fill-only path object. Only FillOddEven selects the Alternate rule; the two
		/// non-zero operators both select Winding.
		/// </summary>
		private void ViewForm(PdfGraphicsState addressInstance, PdfContentStreamOperatorType queryHeader)
		{
			List<PdfPathItem> a = UpdateReference(addressInstance);
			PdfPathVisualObject b = new PdfPathVisualObject(contentStreamContainer);
			b.PathItems = new PdfPathItemCollection(a);
			b.FillMode = (queryHeader == PdfContentStreamOperatorType.FillOddEven ? PdfFillMode.Alternate : PdfFillMode.Winding);

			if (addressInstance.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				b.Brush = new PdfPatternBrush(addressInstance.FillColorSpace.EnableMemory(addressInstance.FillColor) as PdfPatternColor);
			}
			else
			{
				b.Brush = new PdfBrush(addressInstance.FillColorSpace.EnableMemory(addressInstance.FillColor));
			}

			b.CTM = new PdfMatrix(addressInstance.CTM);
			b.GraphicsState = new PdfVisualObjectGraphicsState();
			b.GraphicsState.ClippingPath = addressInstance.DetachConnection;
			b.GraphicsState.FillAlpha = addressInstance.FillAlpha;
			b.GraphicsState.StrokeAlpha = addressInstance.StrokeAlpha;
			b.GraphicsState.FillOverprint = addressInstance.FillOverprint;
			b.GraphicsState.StrokeOverprint = addressInstance.StrokeOverprint;
			b.GraphicsState.OverprintMode = addressInstance.OverprintMode;
			b.GraphicsState.ConnectActivity = addressInstance.SelectDialog;
			b.MarkedContentIdentifier = this.nodeHeader;
			b.OptionalContentGroup = this.DeleteToolbar;
			this.filterID.Add(b);
			this.childPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a path object with both a pen and a brush; the even-odd variants, with or without
		/// close, select Alternate.
		/// </summary>
		private void RegisterMemory(PdfGraphicsState addressInstance, PdfContentStreamOperatorType queryHeader)
		{
			List<PdfPathItem> a = UpdateReference(addressInstance);
			PdfPathVisualObject b = new PdfPathVisualObject(contentStreamContainer);
			b.PathItems = new PdfPathItemCollection(a);
			b.FillMode = (queryHeader == PdfContentStreamOperatorType.FillEvenOddStroke || queryHeader == PdfContentStreamOperatorType.CloseFillEvenOddStroke ? PdfFillMode.Alternate : PdfFillMode.Winding);
			OpenCommand(addressInstance, b);

			if (addressInstance.FillColorSpace.Type == PdfColorSpaceType.Pattern)
			{
				b.Brush = new PdfPatternBrush(addressInstance.FillColorSpace.EnableMemory(addressInstance.FillColor) as PdfPatternColor);
			}
			else
			{
				b.Brush = new PdfBrush(addressInstance.FillColorSpace.EnableMemory(addressInstance.FillColor));
			}

			b.CTM = new PdfMatrix(addressInstance.CTM);
			b.GraphicsState = new PdfVisualObjectGraphicsState();
			b.GraphicsState.ClippingPath = addressInstance.DetachConnection;
			b.GraphicsState.FillAlpha = addressInstance.FillAlpha;
			b.GraphicsState.StrokeAlpha = addressInstance.StrokeAlpha;
			b.GraphicsState.FillOverprint = addressInstance.FillOverprint;
			b.GraphicsState.StrokeOverprint = addressInstance.StrokeOverprint;
			b.GraphicsState.OverprintMode = addressInstance.OverprintMode;
			b.GraphicsState.ConnectActivity = addressInstance.SelectDialog;
			b.MarkedContentIdentifier = this.nodeHeader;
			b.OptionalContentGroup = this.DeleteToolbar;
			this.filterID.Add(b);
			this.childPath = new List<PdfPathItem>();
		}

		/// <summary>
		/// Emits a clip path object and makes it the state's clipping path, so objects emitted
		/// later reference it. The pending path is kept for the next operator.
		/// </summary>
		private void IncreaseProcess(PdfGraphicsState addressInstance, PdfContentStreamOperatorType queryHeader)
		{
			List<PdfPathItem> a = UpdateReference(addressInstance);
			PdfPathVisualObject b = new PdfPathVisualObject(contentStreamContainer);
			b.PathItems = new PdfPathItemCollection(a);
			b.FillMode = (queryHeader == PdfContentStreamOperatorType.SetClipEvenOdd ? PdfFillMode.Alternate : PdfFillMode.Winding);
			b.IsClippingPath = true;
			b.CTM = new PdfMatrix(addressInstance.CTM);
			b.GraphicsState = new PdfVisualObjectGraphicsState();
			b.GraphicsState.ClippingPath = addressInstance.DetachConnection;
			b.GraphicsState.FillAlpha = addressInstance.FillAlpha;
			b.GraphicsState.StrokeAlpha = addressInstance.StrokeAlpha;
			b.GraphicsState.FillOverprint = addressInstance.FillOverprint;
			b.GraphicsState.StrokeOverprint = addressInstance.StrokeOverprint;
			b.GraphicsState.OverprintMode = addressInstance.OverprintMode;
			b.GraphicsState.ConnectActivity = addressInstance.SelectDialog;
			b.MarkedContentIdentifier = this.nodeHeader;
			b.OptionalContentGroup = this.DeleteToolbar;
			this.filterID.Add(b);
			addressInstance.DetachConnection = b;
		}

		/// <summary>
		/// Ends a path without painting. An empty pending list adds nothing. For example, 0 0 10 10
		/// re W n emits only the clip object, because the pending path is dropped when the last
		/// output is a clip.
		/// </summary>
		private void DisablePlugin(PdfGraphicsState addressInstance)
		{
			if (childPath.Count == 0)
			{
				return;
			}

			PdfPathVisualObject a = null;

			if (filterID.Count > 0)
			{
				a = filterID[filterID.Count - 1] as PdfPathVisualObject;

				if (a != null)
				{
					if (a.IsClippingPath)
					{
						this.childPath = new List<PdfPathItem>();
						return;
					}
				}
			}

			List<PdfPathItem> b = UpdateReference(addressInstance);
			a = new PdfPathVisualObject(contentStreamContainer);
			a.PathItems = new PdfPathItemCollection(b);
			a.CTM = new PdfMatrix(addressInstance.CTM);
			a.GraphicsState = new PdfVisualObjectGraphicsState();
			a.GraphicsState.ClippingPath = addressInstance.DetachConnection;
			a.GraphicsState.FillAlpha = addressInstance.FillAlpha;
			a.GraphicsState.StrokeAlpha = addressInstance.StrokeAlpha;
			a.GraphicsState.FillOverprint = addressInstance.FillOverprint;
			a.GraphicsState.StrokeOverprint = addressInstance.StrokeOverprint;
			a.GraphicsState.OverprintMode = addressInstance.OverprintMode;
			a.GraphicsState.ConnectActivity = addressInstance.SelectDialog;
			a.MarkedContentIdentifier = this.nodeHeader;
			a.OptionalContentGroup = this.DeleteToolbar;
			this.filterID.Add(a);
			this.childPath = new List<PdfPathItem>();
		}
	}
}
