/*
 * Fills areas with a repeating hatch that is drawn into the cell of a colored tiling pattern,
 * which the brush creates with the given width and height and hands to PdfPatternBrush as its
 * color. RedrawPattern rebuilds the cell from scratch: it clears the pattern's graphics and
 * restores their coordinate system. It then fills the whole cell with the background brush when
 * one is set, and draws the shapes for the current style with the hatch pen. The style, hatch pen
 * and background setters all trigger a redraw, and the cell size is read back from the pattern
 * rather than kept in a field.
 */
namespace MivaFen.Graphics
{
    public class PdfHatchBrush : PdfPatternBrush
    {
        /// <summary>
        /// The default cell is 20 by 20 with the Cross style.
        /// </summary>
        public PdfHatchBrush() : this(10 * 2, 10 * 2)
        {
        }

        /// <summary>
        /// this() first draws the Cross pattern, and the Style setter then redraws only if style
        /// differs from Cross.
        /// </summary>
        public PdfHatchBrush(PdfHatchBrushStyle style) : this()
        {
            Style = style;
        }

        public PdfHatchBrush(double width, double height) : this(width, height, PdfHatchBrushStyle.Cross)
        {
        }

        public PdfHatchBrush(double width, double height, PdfHatchBrushStyle style) : base(new PdfPatternColor(new PdfPatternColorSpace(new PdfColoredTilingPattern(width, height))))
        {
            _style = style;
            // The default hatch pen is black with width 1.0, and no background is drawn.
            _hatchColor = new PdfPen(PdfRgbColor.Black, 1.0);
            _hatchBackgroundColor = null;
            RedrawPattern();
        }

        public PdfHatchBrushStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                // Redraws only on an actual change, whereas HatchColor and HatchBackgroundColor
                // redraw on every assignment, even of the same value.
                if (_style != value)
                {
                    _style = value;
                    RedrawPattern();
                }
            }
        }

        /// <summary>
        /// Setting null leaves only the background in the cell, because RedrawPattern returns
        /// before drawing any hatch shape.
        /// </summary>
        public PdfPen HatchColor
        {
            get
            {
                return _hatchColor;
            }
            set
            {
                _hatchColor = value;
                RedrawPattern();
            }
        }

        public PdfBrush HatchBackgroundColor
        {
            get
            {
                return _hatchBackgroundColor;
            }
            set
            {
                _hatchBackgroundColor = value;
                RedrawPattern();
            }
        }

        public double Width
        {
            get
            {
                // Read from the pattern behind the brush color; there is no setter, so the cell
                // size is fixed at construction.
                return ((Color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Width;
            }
        }

        public double Height
        {
            get
            {
                return ((Color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Height;
            }
        }

        private void RedrawPattern()
        {
            double width = Width;
            double height = Height;
            PdfGraphics graphics = ((Color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Graphics;
            // Each redraw draws into the same pattern graphics, and clearing them first keeps
            // shapes from an earlier style or pen out of the new cell.
            graphics.ClearContent();
            graphics.Container.RestoreVisualCoordinateSystem();
            if (_hatchBackgroundColor != null)
            {
                graphics.DrawRectangle(_hatchBackgroundColor, 0, 0, width, height);
            }
            if (_hatchColor == null)
            {
                return;
            }
            // A style not listed in this switch draws no hatch, only the background if one is set.
            switch (_style)
            {
                case PdfHatchBrushStyle.Cross:
                    CrossDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.DiagonalCross:
                    DiagonalCrossDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.ForwardDiagonal:
                    ForwardDiagonalDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.BackwardDiagonal:
                    BackwardDiagonalDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.Horizontal:
                    HorizontalDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.Vertical:
                    VerticalDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.CheckerBoard:
                    CheckerBoardDraw(graphics, width, height);
                    break;
                case PdfHatchBrushStyle.LargeDiamond:
                    DiamondDraw(graphics, 0.0, 0.0, width, height);
                    break;
                case PdfHatchBrushStyle.SmallDiamond:
                    // The small variants use a centred box half the cell's size. For a 20 by 20
                    // cell, x and y are 5 and the box is 10 by 10, spanning 5 to 15.
                    DiamondDraw(graphics, width / 4, height / 4, width / 2, height / 2);
                    break;
                case PdfHatchBrushStyle.LargeDisc:
                    DiscDraw(graphics, 0.0, 0.0, width, height);
                    break;
                case PdfHatchBrushStyle.SmallDisc:
                    DiscDraw(graphics, width / 4, height / 4, width / 2, height / 2);
                    break;
                case PdfHatchBrushStyle.LargeCircle:
                    CircleDraw(graphics, 0.0, 0.0, width, height);
                    break;
                case PdfHatchBrushStyle.SmallCircle:
                    CircleDraw(graphics, width / 4, height / 4, width / 2, height / 2);
                    break;
            }
        }

        private void CrossDraw(PdfGraphics graphics, double width, double height)
        {
            // Both lines pass through the cell centre, so tiled cells join into a continuous grid.
            graphics.DrawLine(_hatchColor, width / 2, 0, width / 2, height);
            graphics.DrawLine(_hatchColor, 0, height / 2, width, height / 2);
        }

        private void DiagonalCrossDraw(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(_hatchColor, 0, 0, width, height);
            graphics.DrawLine(_hatchColor, 0, height, width, 0);
        }

        private void ForwardDiagonalDraw(PdfGraphics graphics, double width, double height)
        {
            // Draws three parallel lines. The middle one joins (0,h) and (w,0), and the outer two,
            // offset by a full cell, touch the cell only at the corners (0,0) and (w,h). In a 20
            // by 20 cell they run from (-20,20) to (20,-20) and from (0,40) to (40,0), so the
            // stroke width near those corners is painted inside this cell too.
            graphics.DrawLine(_hatchColor, -width, height, width, -height);
            graphics.DrawLine(_hatchColor, 0, height, width, 0);
            graphics.DrawLine(_hatchColor, 0, 2 * height, 2 * width, 0);
        }

        private void BackwardDiagonalDraw(PdfGraphics graphics, double width, double height)
        {
            // This mirrors the forward case: the middle line joins (0,0) and (w,h), and the outer
            // lines pass through the corners (0,h) and (w,0).
            graphics.DrawLine(_hatchColor, -width, 0, width, 2 * height);
            graphics.DrawLine(_hatchColor, 0, 0, width, height);
            graphics.DrawLine(_hatchColor, 0, -height, 2 * width, height);
        }

        private void HorizontalDraw(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(_hatchColor, 0, height / 2, width, height / 2);
        }

        private void VerticalDraw(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(_hatchColor, width / 2, 0, width / 2, height);
        }

        /// <summary>
        /// Two quarter-size rectangles fill the cell at (0,0) and at (w/2,h/2), leaving the other
        /// two quarters to the background.
        /// </summary>
        private void CheckerBoardDraw(PdfGraphics graphics, double width, double height)
        {
            PdfBrush brush = null;
            // The hatch pen's color becomes a fill brush, and a pattern color needs a
            // PdfPatternBrush rather than a plain PdfBrush.
            PdfPatternColor color = _hatchColor.Color as PdfPatternColor;
            if (color != null)
            {
                brush = new PdfPatternBrush(color);
            }
            else
            {
                brush = new PdfBrush(_hatchColor.Color);
            }
            graphics.DrawRectangle(brush, 0, 0, width / 2, height / 2);
            graphics.DrawRectangle(brush, width / 2, height / 2, width / 2, height / 2);
        }

        private void DiamondDraw(PdfGraphics graphics, double x, double y, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor color = _hatchColor.Color as PdfPatternColor;
            if (color != null)
            {
                brush = new PdfPatternBrush(color);
            }
            else
            {
                brush = new PdfBrush(_hatchColor.Color);
            }
            PdfPath path = new PdfPath();
            // The vertices are the midpoints of the box's edges, starting at the left one. For the
            // large style in a 20 by 20 cell they are (0,10), (10,0), (20,10) and (10,20).
            path.StartSubpath(x, y + height / 2);
            path.AddLineTo(x + width / 2, y);
            path.AddLineTo(x + width, y + height / 2);
            path.AddLineTo(x + width / 2, y + height);
            path.CloseSubpath();
            graphics.DrawPath(brush, path);
        }

        private void DiscDraw(PdfGraphics graphics, double x, double y, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor color = _hatchColor.Color as PdfPatternColor;
            if (color != null)
            {
                brush = new PdfPatternBrush(color);
            }
            else
            {
                brush = new PdfBrush(_hatchColor.Color);
            }
            // A disc is filled with a brush made from the pen's color, while CircleDraw strokes
            // the same ellipse outline with the pen itself.
            graphics.DrawEllipse(brush, x, y, width, height);
        }

        private void CircleDraw(PdfGraphics graphics, double x, double y, double width, double height)
        {
            graphics.DrawEllipse(_hatchColor, x, y, width, height);
        }

        private PdfHatchBrushStyle _style;
        private PdfPen _hatchColor;
        private PdfBrush _hatchBackgroundColor;
    }
}
