/*
 * Fills areas with a repeating hatch drawn into one tile of a colored tiling pattern. The tile
 * size is fixed at construction; Width and Height read it back from the pattern through color, and
 * no setter changes it. Every constructor ends by calling UpdatePattern, which redraws the tile
 * from the current style, pen and background. The Style, HatchColor and HatchBackgroundColor
 * setters call it again, so the tile follows each change. The Draw helpers work in tile
 * coordinates from (0,0) to (Width,Height), and the pattern repeats that tile across the filled
 * area. The defaults are a 20 by 20 tile, the Cross style, a black pen of width 1 and no
 * background.
 */
namespace MivaFen.Graphics
{
    public class PdfHatchBrush : PdfPatternBrush
    {
        PdfHatchBrushStyle style;
        PdfPen hatchColor;
        PdfBrush hatchBackgroundColor;

        public PdfHatchBrush() : this(20, 20) { }

        /// <summary>
        /// this() has already drawn a Cross tile; the Style setter redraws it only when style
        /// differs from Cross.
        /// </summary>
        public PdfHatchBrush(PdfHatchBrushStyle style) : this()
        {
            Style = style;
        }

        public PdfHatchBrush(double width, double height) : this(width, height, PdfHatchBrushStyle.Cross) { }

        /// <summary>
        /// The PdfColoredTilingPattern created here is the object that Width, Height and
        /// UpdatePattern later reach by casting through color.ColorSpace.
        /// </summary>
        public PdfHatchBrush(double width, double height, PdfHatchBrushStyle style) : base(new PdfPatternColor(new PdfPatternColorSpace(new PdfColoredTilingPattern(width, height))))
        {
            this.style = style;
            this.hatchColor = new PdfPen(PdfRgbColor.Black, 1);
            this.hatchBackgroundColor = null;

            UpdatePattern();
        }

        public PdfHatchBrushStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                // Unchanged styles skip the redraw. The pen and background setters below always
                // redraw, even when given the same object.
                if (style != value)
                {
                    style = value; UpdatePattern();
                }
            }
        }

        public PdfPen HatchColor
        {
            get
            {
                return hatchColor;
            }
            set
            {
                hatchColor = value; UpdatePattern();
            }
        }

        public PdfBrush HatchBackgroundColor
        {
            get
            {
                return hatchBackgroundColor;
            }
            set
            {
                hatchBackgroundColor = value; UpdatePattern();
            }
        }

        public double Width
        {
            get
            {
                return ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Width;
            }
        }

        public double Height
        {
            get
            {
                return ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Height;
            }
        }

        /// <summary>
        /// Runs after every change of style, pen or background.
        /// </summary>
        void UpdatePattern()
        {
            double patternWidth = Width;
            double patternHeight = Height;

            PdfGraphics graphics = ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Graphics;

            // Both calls run on the tile's graphics before any shape is drawn in each update.
            graphics.OrderDockingPane();
            graphics.FindTemplate.AllocateAssistant();

            // The background is filled first over the whole tile, so hatch shapes drawn afterwards
            // appear on top of it.
            if (hatchBackgroundColor != null)
            {
                graphics.DrawRectangle(hatchBackgroundColor, 0, 0, patternWidth, patternHeight);
            }

            // With no pen the tile keeps only the background. This check also protects the
            // fill-based helpers, which read hatchColor.Color.
            if (hatchColor == null)
            {
                return;
            }

            // Styles without a case here leave only the background. The Small variants draw the
            // same shape at half size, offset by a quarter: with a 20 by 20 tile the shape's box
            // is (5,5,10,10).
            switch (style)
            {
                case PdfHatchBrushStyle.Cross:
                    {
                        DrawCross(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.DiagonalCross:
                    {
                        DrawDiagonalCross(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.ForwardDiagonal:
                    {
                        DrawForwardDiagonal(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.BackwardDiagonal:
                    {
                        DrawBackwardDiagonal(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.Horizontal:
                    {
                        DrawHorizontal(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.Vertical:
                    {
                        DrawVertical(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.CheckerBoard:
                    {
                        DrawCheckerBoard(graphics, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.LargeDiamond:
                    {
                        DrawDiamond(graphics, 0, 0, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.SmallDiamond:
                    {
                        DrawDiamond(graphics, patternWidth / 4, patternHeight / 4, patternWidth / 2, patternHeight / 2);
                        break;
                    }
                case PdfHatchBrushStyle.LargeDisc:
                    {
                        DrawDisc(graphics, 0, 0, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.SmallDisc:
                    {
                        DrawDisc(graphics, patternWidth / 4, patternHeight / 4, patternWidth / 2, patternHeight / 2);
                        break;
                    }
                case PdfHatchBrushStyle.LargeCircle:
                    {
                        DrawCircle(graphics, 0, 0, patternWidth, patternHeight);
                        break;
                    }
                case PdfHatchBrushStyle.SmallCircle:
                    {
                        DrawCircle(graphics, patternWidth / 4, patternHeight / 4, patternWidth / 2, patternHeight / 2);
                        break;
                    }
            }
        }

        /// <summary>
        /// Each line runs through the middle of the tile, so adjacent tiles join into a grid whose
        /// spacing equals the tile size.
        /// </summary>
        void DrawCross(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, width / 2, 0, width / 2, height);
            graphics.DrawLine(hatchColor, 0, height / 2, width, height / 2);
        }

        void DrawDiagonalCross(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, 0, 0, width, height);
            graphics.DrawLine(hatchColor, 0, height, width, 0);
        }

        /// <summary>
        /// The three lines satisfy x/w + y/h = 0, 1 and 2. The middle one crosses the tile from
        /// (0,h) to (w,0), while the outer two touch it only at the corners (0,0) and (w,h); they
        /// paint the parts of the neighbouring tiles' thick strokes that fall inside those corners.
        /// </summary>
        void DrawForwardDiagonal(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, -width, height, width, -height);
            graphics.DrawLine(hatchColor, 0, height, width, 0);
            graphics.DrawLine(hatchColor, 0, 2 * height, 2 * width, 0);
        }

        /// <summary>
        /// The lines satisfy y/h - x/w = 1, 0 and -1. The middle one runs from (0,0) to (w,h), and
        /// the outer two touch the tile only at (0,h) and (w,0), covering the corner parts of
        /// neighbouring strokes.
        /// </summary>
        void DrawBackwardDiagonal(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, -width, 0, width, 2 * height);
            graphics.DrawLine(hatchColor, 0, 0, width, height);
            graphics.DrawLine(hatchColor, 0, -height, 2 * width, height);
        }

        void DrawHorizontal(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, 0, height / 2, width, height / 2);
        }

        void DrawVertical(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, width / 2, 0, width / 2, height);
        }

        /// <summary>
        /// A pattern color is wrapped in a PdfPatternBrush, and any other color in a plain
        /// PdfBrush, so the filled squares use the pen's color.
        /// </summary>
        void DrawCheckerBoard(PdfGraphics graphics, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor pat = hatchColor.Color as PdfPatternColor;
            if (pat != null)
            {
                brush = new PdfPatternBrush(pat);
            }
            else
            {
                brush = new PdfBrush(hatchColor.Color);
            }

            // Two diagonal quarters are filled, for example (0,0,10,10) and (10,10,10,10) in a 20
            // by 20 tile, so repeated tiles form alternating squares of half the tile size.
            graphics.DrawRectangle(brush, 0, 0, width / 2, height / 2);
            graphics.DrawRectangle(brush, width / 2, height / 2, width / 2, height / 2);
        }

        void DrawDiamond(PdfGraphics graphics, double x, double y, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor pat = hatchColor.Color as PdfPatternColor;
            if (pat != null)
            {
                brush = new PdfPatternBrush(pat);
            }
            else
            {
                brush = new PdfBrush(hatchColor.Color);
            }

            PdfPath path = new PdfPath();

            // The vertices are the midpoints of the box's four edges. For the large diamond they
            // lie on the tile edges, so neighbouring diamonds meet at points.
            path.StartSubpath(x, y + height / 2);
            path.AddLineTo(x + width / 2, y);
            path.AddLineTo(x + width, y + height / 2);
            path.AddLineTo(x + width / 2, y + height);
            path.CloseSubpath();

            graphics.DrawPath(brush, path);
        }

        void DrawDisc(PdfGraphics graphics, double x, double y, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor pat = hatchColor.Color as PdfPatternColor;
            if (pat != null)
            {
                brush = new PdfPatternBrush(pat);
            }
            else
            {
                brush = new PdfBrush(hatchColor.Color);
            }

            // Filled ellipse inscribed in the given box; a tile that is not square gives an oval
            // rather than a circle.
            graphics.DrawEllipse(brush, x, y, width, height);
        }

        void DrawCircle(PdfGraphics graphics, double x, double y, double width, double height)
        {
            // Same box as DrawDisc, but only outlined, using the pen's color and width.
            graphics.DrawEllipse(hatchColor, x, y, width, height);
        }
    }
}
