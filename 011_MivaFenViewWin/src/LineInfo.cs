/*
 * Lets the user drag across text on one page to select it, then either hands the selection on as
 * text or turns it into a text markup annotation. A left press (JoinCommand) records the page and
 * loads its text fragments. Each move (SelectNode) hit-tests both drag ends to fragment and glyph
 * indices, rebuilds the selection outlines and repaints only the changed area, and the release
 * (DisableStub) finishes the selection. The four index fields, textFragments, windowSet and
 * selectionPaths are state shared by all later steps, so a press must come first. When markupType
 * is -1 the result is a plain selection reported through an event; any other type builds a
 * PdfTextMarkupAnnotation from quad points and a color taken from appearance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Holds one selection at a time, and the index fields use -1 for no hit. Unless all four
	/// indices are set, the geometry helpers produce nothing: an empty collection, an empty quad
	/// array, or a zero-size rectangle.
	/// </summary>
	class LineInfo : OutlineProvider
	{
		/// <summary>
		/// True only between a left press on a page and the matching release; the move and release
		/// handlers return at once otherwise.
		/// </summary>
		private bool	  isSelecting;
		/// <summary>
		/// endPoint changes only in SelectNode when fragments were loaded, and on release. If start
		/// still equals end at release, there was no effective drag.
		/// </summary>
		private Point	  startPoint;
		private Point     endPoint;
		/// <summary>
		/// Area painted by the last redraw, in view coordinates. It is merged with the next area so
		/// the pixels of the previous selection get repainted.
		/// </summary>
		private Rectangle redrawRegion = new Rectangle();
		/// <summary>
		/// Fill and Outline give both the on-screen selection look and the annotation color; either
		/// may be null.
		/// </summary>
		private PathVisualAppearance appearance;
		/// <summary>
		/// Fragments of the page under the last left press; replaced on each press.
		/// </summary>
		private PdfTextFragmentCollection textFragments;
		/// <summary>
		/// When cast to int, -1 means a plain text selection with no annotation.
		/// </summary>
		private PdfTextMarkupAnnotationType markupType;
		/// <summary>
		/// Index into textFragments of the first selected fragment, and startGlyph is the glyph
		/// within it; after CalculateIndices the start never comes after the end.
		/// </summary>
		private int startFragment;
		private int startGlyph;
		private int endFragment;
		private int endGlyph;
		/// <summary>
		/// Fraction of a fragment's transformed font size by which corner Y values must differ for
		/// two fragments to count as separate lines; size 10 gives a limit of 3.
		/// </summary>
		private double	  lineTolerance = 0.3;

		/// <summary>
		/// Outline paths in page-relative coordinates: the page offsets are subtracted in
		/// IsOverSelection and added when drawing. They are owned here and disposed by
		/// RemoveAllPaths.
		/// </summary>
		List<GraphicsPath> selectionPaths = new List<GraphicsPath>();
		/// <summary>
		/// Text of the last finished selection, read by Ctrl+C; emptied on each left press.
		/// </summary>
		private string selectedText;

		/// <summary>
		/// The view goes to the base; appearance and markupType are assigned only here, so they
		/// stay fixed for the handler's lifetime.
		/// </summary>
		internal LineInfo(PdfDocumentView _objPdfDocumentView, PathVisualAppearance _objPresenter, PdfTextMarkupAnnotationType _objAnnotationType)
			: base(_objPdfDocumentView)
		{
			appearance = _objPresenter;
			markupType = _objAnnotationType;
			selectedText = "";
		}

		/// <summary>
		/// Checks whether the point lies inside the bounds of one of the selection paths.
		/// </summary>
		/// <param name="_objPoint"></param>
		/// <returns></returns>
		private bool IsOverSelection(Point _objPoint)
		{
			bool _objResult = false;
			// Removes the page offsets (windowSet.TestTreeNode, windowSet.BuildMenuItem) to reach
			// the space of selectionPaths. Only each path's bounding rectangle is tested, so for a
			// slanted quad, points outside it but inside its box still count.
			Point _objRealPoint = new Point(_objPoint.X - windowSet.TestTreeNode, _objPoint.Y - windowSet.BuildMenuItem);
			for (int _objIndex = 0; _objIndex < selectionPaths.Count; _objIndex++)
			{
				RectangleF _objBoundary = selectionPaths[_objIndex].GetBounds();
				if (_objBoundary.Contains(_objRealPoint))
				{
					_objResult = true;
					break;
				}
			}
			return _objResult;
		}

		/// <summary>
		/// Handles the key down event for this handler.
		/// </summary>
		/// <param name="e">The e.</param>
		/// <returns></returns>
		internal override bool BuildMenuItem(KeyEventArgs e)
		{
			if (e.Control)
			{
				if (e.KeyCode == Keys.C)
				{
					// ... Copy text to the Clipboard.
					if (!string.IsNullOrEmpty(selectedText))
					{
						// Nothing is copied until a selection has finished, since selectedText is
						// emptied on every press.
						Clipboard.SetText(selectedText);
					}
				}
			}
			// Returns true for every key, handled or not.
			return true;
		}

		/// <summary>
		/// Handles the preview mouse button up event for this handler.
		/// </summary>
		/// <param name="_objPoint">The _obj point.</param>
		/// <param name="_objMouseButton">The _obj mouse button.</param>
		/// <returns></returns>
		internal override bool SortSymbol(Point _objPoint, MouseButtons _objMouseButton)
		{
			bool _objIsFinished = false;
			// A non-left release away from the selection reports finished at once. Over the
			// selection, and for the left button, the answer is whether the drag had zero length.
			if (_objMouseButton != MouseButtons.Left)
			{
				if (!IsOverSelection(_objPoint))
				{
					_objIsFinished = true;
					return _objIsFinished;
				}
			}
		    // Example: pressing and releasing at (40,12) with no move in between leaves both
		    // points equal, so the result is true.
		    _objIsFinished = startPoint.X == endPoint.X && startPoint.Y == endPoint.Y;
			return _objIsFinished;
		}

		/// <summary>
		/// Handles the mouse button up event over a page.
		/// </summary>
		/// <param name="_objPage">The _obj page.</param>
		/// <param name="_objPoint">The _obj point.</param>
		/// <param name="_objMouseButton">The _obj mouse button.</param>
		internal override void TestTreeNode(ProcessService _objPage, System.Drawing.Point _objPoint, MouseButtons _objMouseButton)
		{
			// Only a right release inside a selection path's bounds acts. The fragments and text
			// are rebuilt from the current indices, then passed with windowSet.SortStub to
			// lineList.ViewAssistant.
			if (IsOverSelection(_objPoint))
			{
				if (_objMouseButton == MouseButtons.Right)
				{
					PdfTextFragmentCollection _objTextFragmentCollection = CreateSelectAreaCollection();
					string _objBatchBuilder = CreateSelectAreaString(_objTextFragmentCollection);
					PdfTextSelectEventArgs _objEventArg = new PdfTextSelectEventArgs(windowSet.SortStub, _objTextFragmentCollection, _objBatchBuilder);
					lineList.ViewAssistant(_objEventArg);
				}
			}
		}

		/// <summary>
		/// Handles the mouse button down event for this handler.
		/// </summary>
		/// <param name="_objPage">The _obj page.</param>
		/// <param name="_objPoint">The _obj point.</param>
		/// <param name="_objMouseButton">The _obj mouse button.</param>
		internal override void JoinCommand(ProcessService _objPage, Point _objPoint, MouseButtons _objMouseButton)
		{
			// Other buttons leave the current selection and its state untouched.
			if (_objMouseButton == MouseButtons.Left)
			{
				if (_objPage != null)
				{
					isSelecting = true;
					startPoint = _objPoint;
					endPoint = _objPoint;
					// Every later step uses windowSet for coordinate conversion and drawing, so
					// moves and releases depend on a press having set it.
					windowSet = _objPage;

					// Resetting to -1 makes every geometry helper return empty until a move hits
					// text again.
					startFragment = startGlyph = -1;
					endFragment = endGlyph = -1;
					selectedText = "";
					RemoveAllPaths();

					// Fragments are fetched once per press and reused for every move, so all hit
					// tests during the drag use this page's text.
					CommandSet _objFragmentInfo = lineList.Document.JoinSelection(lineList.UISyncContext, _objPage.SortStub.Page);
					textFragments = _objFragmentInfo.OrderStub;
				}
			}
		}

		/// <summary>
		/// Handles the mouse move event for this handler.
		/// </summary>
		/// <param name="_objPage">The _obj page.</param>
		/// <param name="_objPoint">The _obj point.</param>
		/// <param name="_objMouseButton">The _obj mouse button.</param>
		internal override void SelectNode(ProcessService _objPage, Point _objPoint, MouseButtons _objMouseButton)
		{
			if (!isSelecting)
			{
				return;
			}
			// Without fragments endPoint is not updated, so the later release treats the drag as a
			// click.
			if (textFragments != null)
			{
				// On every move the indices are re-derived from the fixed start point and the new
				// end. The paths are then rebuilt, and the union of the old and new areas is
				// repainted with the selection drawn.
				Point _objNewPoint = SearchBitmap(_objPoint);
				endPoint = _objNewPoint;
				CalculateIndices(startPoint, endPoint);
				Rectangle _objUpdatedRegion = CalculateUpdatedRegion();
				RedrawAcrobatPageSelection(_objPage, _objUpdatedRegion, true);
			}
		}

		/// <summary>
		/// Handles the mouse button up event that finishes the selection.
		/// </summary>
		/// <param name="_objPage">The _obj page.</param>
		/// <param name="_objPoint">The _obj point.</param>
		/// <param name="_objMouseButton">The _obj mouse button.</param>
		internal override void DisableStub(ProcessService _objPage, Point _objPoint, MouseButtons _objMouseButton)
		{
			if (!isSelecting)
			{
				return;
			}
			isSelecting = false;

			// Compares against the endPoint from the last move, before the release point is
			// applied.
			if (startPoint.Equals(endPoint))
			{
				// ... Ziskal som rovnaku polohu. Zrusim oznacenie
				startFragment = startGlyph = -1;
				endFragment = endGlyph = -1;
				RemoveAllPaths();
			}
			else
			{
				// Re-hit-tests with the release point so the final indices match where the button
				// came up.
				Point _objNewPoint = SearchBitmap(_objPoint);
				endPoint = _objNewPoint;
				CalculateIndices(startPoint, endPoint);
				PdfTextFragmentCollection _objTextFragmentCollection = CreateSelectAreaCollection();
				// selectedText is stored for Ctrl+C in both the annotation and the plain branch.
				selectedText = CreateSelectAreaString(_objTextFragmentCollection);
				if ((int)markupType != -1)
				{
					PdfTextMarkupAnnotation _objTextMarkUp = new PdfTextMarkupAnnotation();
					_objTextMarkUp.TextMarkupType = markupType;
					// One quad of four points per selected fragment, in the order
					// CreateQuadsPoints gives.
					_objTextMarkUp.VisualQuadPoints = this.CreateQuadsPoints();
					// Highlight takes its color from the fill brush and the line types from the
					// outline pen. Only R, G and B are copied, and a null brush or pen leaves the
					// annotation color unset.
					switch (markupType)
					{
						case PdfTextMarkupAnnotationType.Highlight:
							if (appearance.Fill != null)
							{
								_objTextMarkUp.TextMarkupColor = new PdfRgbColor(appearance.Fill.Color.R, appearance.Fill.Color.G, appearance.Fill.Color.B);
							}
							break;

						case PdfTextMarkupAnnotationType.StrikeOut:
						case PdfTextMarkupAnnotationType.Underline:
						case PdfTextMarkupAnnotationType.Squiggly:
							if (appearance.Outline != null)
							{
								_objTextMarkUp.TextMarkupColor = new PdfRgbColor(appearance.Outline.Color.R, appearance.Outline.Color.G, appearance.Outline.Color.B);
							}
							break;
						default:
							break;
					}
					// The finished annotation is handed to ExtractActivity; the plain-selection
					// branch instead raises lineList.AllocateXmlFile.
					ExtractActivity(_objTextMarkUp);
				}
				else
				{
					PdfTextSelectEventArgs _objEventArg = new PdfTextSelectEventArgs(windowSet.SortStub, _objTextFragmentCollection, selectedText);
					lineList.AllocateXmlFile(_objEventArg);
				}
			}

			// With an annotation, the last argument is false, so this repaint draws the page
			// without the selection outline and erases it from the screen.
			Rectangle _objUpdatedRegion = CalculateUpdatedRegion();
			RedrawAcrobatPageSelection(_objPage, _objUpdatedRegion, (int)markupType == -1);
		}

		/// <summary>
		/// Renders the page area off-screen, then copies it to the control in one blit. The new
		/// area is merged with the previous one so a shrinking selection gets cleared; e.g.
		/// previous (10,10,50,20) and new (10,10,30,20) repaint (10,10,50,20).
		/// </summary>
		private void RedrawAcrobatPageSelection(ProcessService _objPage, Rectangle _objUpdatedRegion, bool _objIsRedraw)
		{
			if (!redrawRegion.IsEmpty)
			{
				if (!redrawRegion.Contains(_objUpdatedRegion))
				{
					redrawRegion = Rectangle.Union(redrawRegion, _objUpdatedRegion);
				}
			}
			else
			{
				redrawRegion = _objUpdatedRegion;
			}

			// A zero-size area skips drawing and returns before the final assignment, so
			// redrawRegion keeps its merged value.
			if (redrawRegion.Width == 0 || redrawRegion.Height == 0)
			{
				return;
			}
			int _objExtraTotalLength = 0;
			if (appearance.Outline != null)
			{
				// Padding on each side beyond the outline width; e.g. a pen of width 1 gives
				// (int)6.5 = 6 pixels. Without an outline pen the padding is 0.
				_objExtraTotalLength = (int)(appearance.Outline.Width + 5.5F);
			}
			using (Bitmap _objBitmap = new Bitmap(redrawRegion.Width + (2 * _objExtraTotalLength), redrawRegion.Height + (2 * _objExtraTotalLength), PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics _objGraphics = System.Drawing.Graphics.FromImage(_objBitmap))
				{
					// Shifts drawing so view point (X - pad, Y - pad) lands at bitmap pixel (0,0),
					// letting page content and selection be drawn in view coordinates.
					_objGraphics.TranslateTransform(-redrawRegion.X + _objExtraTotalLength, -redrawRegion.Y + _objExtraTotalLength);

					windowSet.ExtractProcess(_objGraphics, new Rectangle(redrawRegion.X - _objExtraTotalLength, redrawRegion.Y - _objExtraTotalLength, redrawRegion.Width + (2 * _objExtraTotalLength), redrawRegion.Height + (2 * _objExtraTotalLength)), false, null);

					if (_objIsRedraw)
					{
						// ... Také vykreslíme označené slova.
						SaveBuilder(_objGraphics);
					}
				}
				using (System.Drawing.Graphics _objGraphics = lineList.CreateGraphics())
				{
					// Copied at the same padded origin, so the blit covers exactly the area
					// rendered.
					_objGraphics.DrawImageUnscaled(_objBitmap, redrawRegion.X - _objExtraTotalLength, redrawRegion.Y - _objExtraTotalLength);
				}
			}
			// Keeping only the current area means the next call repaints it, erasing what this
			// call drew if the selection changes.
			redrawRegion = _objUpdatedRegion;
		}

		/// <summary>
		/// Draws all selection paths as one path shifted by the page offsets into view coordinates.
		/// Winding fill keeps overlaps between neighboring quads filled instead of cancelling them.
		/// Does nothing while windowSet is null.
		/// </summary>
		internal override void SaveBuilder(System.Drawing.Graphics _objGraphics)
		{
			if (windowSet != null)
			{
				using (Matrix _objMatrix = new Matrix(1, 0, 0, 1, windowSet.TestTreeNode, windowSet.BuildMenuItem))
				{
					using (GraphicsPath _objGraphicsPath = new GraphicsPath())
					{
						_objGraphicsPath.FillMode = FillMode.Winding;
						for (int _objIndex = 0; _objIndex < selectionPaths.Count; _objIndex++)
						{
							// Passing false keeps each quad a separate figure rather than joining
							// it to the previous one.
							_objGraphicsPath.AddPath(selectionPaths[_objIndex], false);
						}

						_objGraphicsPath.Transform(_objMatrix);

						if (appearance.Fill != null)
						{
							_objGraphics.FillPath(appearance.Fill, _objGraphicsPath);
						}
						if (appearance.Outline != null)
						{
							_objGraphics.DrawPath(appearance.Outline, _objGraphicsPath);
						}
					}
				}
			}
		}

		/// <summary>
		/// Calling CalculateUpdatedRegion after the base handling rebuilds selectionPaths from the
		/// stored indices through windowSet.DetachCondition.
		/// </summary>
		internal override void BuildGroup(int _objAspect)
		{
			base.BuildGroup(_objAspect);

			Rectangle _objUpdatedRegion = CalculateUpdatedRegion();
		}
		
		/// <summary>
		/// Maps both drag points to fragment and glyph indices and stores them so the start
		/// precedes the end. If either point hits no fragment, the previous indices are kept, so
		/// dragging into empty space keeps the last valid selection. A hit fragment with no hit
		/// glyph stores glyph -1, which the geometry helpers treat as no selection.
		/// </summary>
		private void CalculateIndices(Point _objFirstPoint, Point _objSecondPoint)
		{
            int _objGlyph1;
            int _objIndex1 = AllocateActivity(windowSet, textFragments, _objFirstPoint, out _objGlyph1);
            int _objGlyph2;
            int _objIndex2 = AllocateActivity(windowSet, textFragments, _objSecondPoint, out _objGlyph2);
			if (_objIndex1 != -1)
			{
				if (_objIndex2 != -1)
				{
					startFragment = _objIndex1;
					startGlyph = _objGlyph1;
					endFragment = _objIndex2;
					endGlyph = _objGlyph2;

					// Example: start in fragment 5 glyph 2 and end in fragment 3 glyph 7 become
					// start 3/7 and end 5/2. The early return skips the glyph check, which matters
					// only within one fragment.
					if (startFragment > endFragment)
					{
						// ... Vymena hodnot
						int _objIndex3 = startFragment;
						startFragment = endFragment;
						endFragment = _objIndex3;

						_objIndex3 = startGlyph;
						startGlyph = endGlyph;
						endGlyph = _objIndex3;
						return;
					}
					if (startFragment == endFragment)
					{
						if (startGlyph > endGlyph)
						{
							// ... Vymena hodnot
							int _objIndex3 = startGlyph;
							startGlyph = endGlyph;
							endGlyph = _objIndex3;
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds selectionPaths from the indices and returns their combined bounds in view
		/// coordinates. The bounds include the outline pen width, because GetBounds gets the pen
		/// with an identity matrix. When any index is -1, the old paths are kept and a zero-size
		/// rectangle at the page offset is returned.
		/// </summary>
		private Rectangle CalculateUpdatedRegion()
		{
			RectangleF _objBound = RectangleF.Empty;
			if (startFragment != -1 && startGlyph != -1)
			{
				if (endFragment != -1 && endGlyph != -1)
				{
					RemoveAllPaths();
					using (Matrix _objMatrix = new Matrix())
					{
						if (startFragment == endFragment)
						{
							// Within one fragment, the quad takes corners 0 and 3 from the start
							// glyph and corners 1 and 2 from the end glyph.
							GraphicsPath _objPath = ToGraphicsPath(textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0],
																   textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1],
																   textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2],
																   textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
							selectionPaths.Add(_objPath);
							_objBound = _objPath.GetBounds(_objMatrix, appearance.Outline);
						}
						else
						{
							// Across fragments there is one path for each: the start fragment from
							// startGlyph to its last glyph, each fragment in between as a whole,
							// and the end fragment from glyph 0 to endGlyph. For example,
							// fragments 2 to 4 give three paths.
							GraphicsPath _objPath = ToGraphicsPath(textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0],
																   textFragments[startFragment].Glyphs[textFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1],
																   textFragments[startFragment].Glyphs[textFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2],
																   textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
							selectionPaths.Add(_objPath);
							_objBound = _objPath.GetBounds(_objMatrix, appearance.Outline);

							for (int _objIndex = startFragment + 1; _objIndex < endFragment; _objIndex++)
							{
								_objPath = ToGraphicsPath(textFragments[_objIndex].TypographicFragmentCorners[0],
														  textFragments[_objIndex].TypographicFragmentCorners[1],
														  textFragments[_objIndex].TypographicFragmentCorners[2],
														  textFragments[_objIndex].TypographicFragmentCorners[3]);
								selectionPaths.Add(_objPath);
								_objBound = RectangleF.Union(_objBound, _objPath.GetBounds(_objMatrix, appearance.Outline));
							}

							_objPath = ToGraphicsPath(textFragments[endFragment].Glyphs[0].TypographicGlyphCorners[0],
													  textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1],
													  textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2],
													  textFragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
							selectionPaths.Add(_objPath);
							_objBound = RectangleF.Union(_objBound, _objPath.GetBounds(_objMatrix, appearance.Outline));
						}
					}
				}
			}
			// Left and top are truncated while width and height are rounded; e.g. left 10.7 with X
			// offset 100 gives 110, and width 20.4 gives 20.
			return new Rectangle((int)(_objBound.Left + windowSet.TestTreeNode), (int)(_objBound.Top + windowSet.BuildMenuItem), (int)(_objBound.Width + 0.5), (int)(_objBound.Height + 0.5));
		}

		/// <summary>
		/// Only the end fragments are cut with ExtractTextFragment; middle fragments are added
		/// whole. For one fragment with glyphs 2 to 5, 4 glyphs are extracted from 2. With
		/// startGlyph 3 in a 10-glyph fragment, the first piece has 7 glyphs.
		/// </summary>
		private PdfTextFragmentCollection CreateSelectAreaCollection()
		{
			List<PdfTextFragment> _objTextFragmentCollection = new List<PdfTextFragment>();
			if (startFragment != -1 && startGlyph != -1)
			{
				if (endFragment != -1 && endGlyph != -1)
				{
					if (startFragment == endFragment)
					{
						_objTextFragmentCollection.Add(textFragments[startFragment].ExtractTextFragment(startGlyph, endGlyph - startGlyph + 1));
					}
					else
					{
						_objTextFragmentCollection.Add(textFragments[startFragment].ExtractTextFragment(startGlyph, textFragments[startFragment].Glyphs.Count - startGlyph));
						for (int _objIndex = startFragment + 1; _objIndex < endFragment; _objIndex++)
						{
							_objTextFragmentCollection.Add(textFragments[_objIndex]);
						}
						_objTextFragmentCollection.Add(textFragments[endFragment].ExtractTextFragment(0, endGlyph + 1));
					}
				}
			}
			return new PdfTextFragmentCollection(_objTextFragmentCollection);
		}

		/// <summary>
		/// Joins fragment texts in order, inserting a separator between neighbors on different
		/// lines or separated by a horizontal gap.
		/// </summary>
		private string CreateSelectAreaString(PdfTextFragmentCollection _objTextFragmentCollection)
		{
			StringBuilder _objStringBuilder = new StringBuilder();

			for (int _objIndex = 0; _objIndex < _objTextFragmentCollection.Count; _objIndex++)
			{
				if (_objIndex > 0)
				{
					bool _objIsNewLine = false;
					// A line change needs both the corner 0 and the corner 3 Y values to differ by
					// more than lineTolerance times the current font size. Size 12 gives 3.6, so Y
					// values 700 and 686 qualify. The separator comes from
					// QueueProvider.DeployAspect(4298).
					if (Math.Abs(_objTextFragmentCollection[_objIndex - 1].FragmentCorners[0].Y - _objTextFragmentCollection[_objIndex].FragmentCorners[0].Y) > _objTextFragmentCollection[_objIndex].TransformedFontSize * this.lineTolerance)
					{
						if (Math.Abs(_objTextFragmentCollection[_objIndex - 1].FragmentCorners[3].Y - _objTextFragmentCollection[_objIndex].FragmentCorners[3].Y) > _objTextFragmentCollection[_objIndex].TransformedFontSize * this.lineTolerance)
						{
							_objStringBuilder.Append(QueueProvider.DeployAspect(4298));
							_objIsNewLine = true;
						}
					}
					// On the same line, a gap wider than one space width adds the
					// DeployAspect(4303) separator, unless this text already starts with a space.
					// The gap runs from the previous fragment's corner 2 X to this one's corner 0
					// X.
					if (!_objIsNewLine && Math.Abs(_objTextFragmentCollection[_objIndex].FragmentCorners[0].X - _objTextFragmentCollection[_objIndex - 1].FragmentCorners[2].X) > _objTextFragmentCollection[_objIndex].GetSpaceWidth())
					{
						if (_objTextFragmentCollection[_objIndex].Text.Length == 0 || _objTextFragmentCollection[_objIndex].Text[0] != ' ')
						{
							_objStringBuilder.Append(QueueProvider.DeployAspect(4303));
						}
					}
				}
				_objStringBuilder.Append(_objTextFragmentCollection[_objIndex].Text);
			}
			return _objStringBuilder.ToString();
		}

		/// <summary>
		/// Builds four quad points per selected fragment in corner order 3, 2, 0, 1, covering the
		/// same spans as the paths in CalculateUpdatedRegion. Fragments 2 to 4 give 12 points; any
		/// index of -1 gives an empty array.
		/// </summary>
		private PdfPoint[] CreateQuadsPoints()
		{
			List<PdfPoint> _objPoints = new List<PdfPoint>();
			if (startFragment != -1 && startGlyph != -1)
			{
				if (endFragment != -1 && endGlyph != -1)
				{
					if (startFragment == endFragment)
					{
						_objPoints.Add(textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
						_objPoints.Add(textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2]);
						_objPoints.Add(textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0]);
						_objPoints.Add(textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1]);
					}
					else
					{
						_objPoints.Add(textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
						_objPoints.Add(textFragments[startFragment].Glyphs[textFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2]);
						_objPoints.Add(textFragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0]);
						_objPoints.Add(textFragments[startFragment].Glyphs[textFragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1]);

						for (int _objIndex = startFragment + 1; _objIndex < endFragment; _objIndex++)
						{
							_objPoints.Add(textFragments[_objIndex].TypographicFragmentCorners[3]);
							_objPoints.Add(textFragments[_objIndex].TypographicFragmentCorners[2]);
							_objPoints.Add(textFragments[_objIndex].TypographicFragmentCorners[0]);
							_objPoints.Add(textFragments[_objIndex].TypographicFragmentCorners[1]);
						}

						_objPoints.Add(textFragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
						_objPoints.Add(textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2]);
						_objPoints.Add(textFragments[endFragment].Glyphs[0].TypographicGlyphCorners[0]);
						_objPoints.Add(textFragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1]);
					}
				}
			}
			return _objPoints.ToArray();
		}

        /// <summary>
        /// Converts a view point to PDF page coordinates and returns the first fragment whose
        /// corners contain it, or -1. The out value is the first glyph in that fragment containing
        /// the point, or -1 if none does. Hits use FragmentCorners and GlyphCorners, while drawn
        /// outlines use the typographic corners.
        /// </summary>
        internal static int AllocateActivity(ProcessService _objPage, PdfTextFragmentCollection _objCollection, Point _objPoint, out int _objIndex)
		{
			_objIndex = -1;
			int _objResult = -1;

			PdfPoint _objPdfPoint = _objPage.RegisterReference(_objPoint.X, _objPoint.Y);
			for (int _objIndex2 = 0; _objIndex2 < _objCollection.Count; _objIndex2++)
			{
				if (IsHit(_objCollection[_objIndex2].FragmentCorners, _objPdfPoint))
				{
					_objResult = _objIndex2;
					for (int _objIndex3 = 0; _objIndex3 < _objCollection[_objIndex2].Glyphs.Count; _objIndex3++)
					{
						if (IsHit(_objCollection[_objIndex2].Glyphs[_objIndex3].GlyphCorners, _objPdfPoint))
						{
							_objIndex = _objIndex3;
							break;
						}
					}
					// The search stops at the first fragment hit even if no glyph matched, so
					// later overlapping fragments are never checked.
					break;
				}
			}
			return _objResult;
		}

		/// <summary>
		/// Checks whether the specified _obj quad points is hit.
		/// </summary>
		/// <param name="_objQuadPoints">The _obj quad points.</param>
		/// <param name="_objPoint">The _obj point.</param>
		/// <returns>
		///   <c>true</c> if the specified _obj quad points is hit; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsHit(PdfPoint[] _objQuadPoints, PdfPoint _objPoint)
		{
			// Needs at least one corner; points outside the bounding box are rejected before the
			// crossing test.
			double _objMinimumX = _objQuadPoints[0].X;
			double _objMaximumX = _objQuadPoints[0].X;
			double _objMinimumY = _objQuadPoints[0].Y;
			double _objMaximumY = _objQuadPoints[0].Y;

			for (int _objIndex = 1; _objIndex < _objQuadPoints.Length; _objIndex++)
			{
				PdfPoint _objPdfPoint = _objQuadPoints[_objIndex];
				_objMinimumX = Math.Min(_objPdfPoint.X, _objMinimumX);
				_objMaximumX = Math.Max(_objPdfPoint.X, _objMaximumX);
				_objMinimumY = Math.Min(_objPdfPoint.Y, _objMinimumY);
				_objMaximumY = Math.Max(_objPdfPoint.Y, _objMaximumY);
			}
			if (_objPoint.X < _objMinimumX || _objPoint.X > _objMaximumX || _objPoint.Y < _objMinimumY || _objPoint.Y > _objMaximumY) /* Outside the bounding rectangle. */
			{
				return false;
			}
			bool _objIsHit = false;
			// Even-odd ray test: the second index trails the first, wrapping from the last corner,
			// and each edge straddling the point's Y with its crossing to the right flips the
			// result. Straddling guarantees unequal Y values, so the division is never by zero.
			// Example: square (0,0),(1,0),(1,1),(0,1) with point (0.5,0.5) crosses once at x=1, so
			// true.
			for (int _objIndex = 0, _objIndex2 = _objQuadPoints.Length - 1; _objIndex < _objQuadPoints.Length; _objIndex2 = _objIndex++)
			{
				if (_objQuadPoints[_objIndex].Y > _objPoint.Y != _objQuadPoints[_objIndex2].Y > _objPoint.Y)
				{
					if (_objPoint.X < (_objQuadPoints[_objIndex2].X - _objQuadPoints[_objIndex].X) * (_objPoint.Y - _objQuadPoints[_objIndex].Y) / (_objQuadPoints[_objIndex2].Y - _objQuadPoints[_objIndex].Y) + _objQuadPoints[_objIndex].X)
					{
						_objIsHit = !_objIsHit;
					}
				}
			}
			return _objIsHit;
		}

		/// <summary>
		/// Converts four PDF points through windowSet.DetachCondition and builds the shape for the
		/// markup type. Plain selection and Highlight get a four-sided outline; Underline and
		/// Squiggly get one line from the first to the second point. StrikeOut joins the midpoints
		/// of sides 1-4 and 2-3, and other types get an empty path.
		/// </summary>
		private GraphicsPath ToGraphicsPath(PdfPoint _objHeader, PdfPoint _objFtr, PdfPoint _objLineInfo, PdfPoint _objBoundInfo)
		{
			PointF _objPoint1 = windowSet.DetachCondition(_objHeader.X, _objHeader.Y);
			PointF _objPoint2 = windowSet.DetachCondition(_objFtr.X, _objFtr.Y);
			PointF _objPoint3 = windowSet.DetachCondition(_objLineInfo.X, _objLineInfo.Y);
			PointF _objPoint4 = windowSet.DetachCondition(_objBoundInfo.X, _objBoundInfo.Y);
			GraphicsPath _objPath = new GraphicsPath();
			if ((int)markupType == -1 || markupType == PdfTextMarkupAnnotationType.Highlight)
			{
				_objPath.AddLine(_objPoint1, _objPoint2);
				_objPath.AddLine(_objPoint2, _objPoint3);
				_objPath.AddLine(_objPoint3, _objPoint4);
				_objPath.AddLine(_objPoint4, _objPoint1);
			}
			else
			{
				switch (markupType)
				{
					case PdfTextMarkupAnnotationType.Underline:
					case PdfTextMarkupAnnotationType.Squiggly:
						_objPath.AddLine(_objPoint1, _objPoint2);
						break;

					case PdfTextMarkupAnnotationType.StrikeOut:
						// Example: point 1 at (0,0) and point 4 at (0,10) give the midpoint (0,5).
						PointF _objPoint5 = new PointF((_objPoint1.X + _objPoint4.X) / 2, (_objPoint1.Y + _objPoint4.Y) / 2);
						PointF _objPoint6 = new PointF((_objPoint2.X + _objPoint3.X) / 2, (_objPoint2.Y + _objPoint3.Y) / 2);
						_objPath.AddLine(_objPoint5, _objPoint6);
						break;

					default:
						break;
				}
			}
			return _objPath;
		}

		private void RemoveAllPaths()
		{
			// Each path is disposed before the list is cleared, since GraphicsPath holds GDI+
			// resources.
			for (int _objIndex = 0; _objIndex < selectionPaths.Count; _objIndex++)
			{
				selectionPaths[_objIndex].Dispose();
			}
			selectionPaths.Clear();
		}

		protected override void ConnectPath()
		{
			// The base hook's only work here is to release the selection paths.
			RemoveAllPaths();
		}
	}
}
