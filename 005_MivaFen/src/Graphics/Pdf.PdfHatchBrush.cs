/*
 * Fills a pattern brush with a hatch tile drawn on a colored tiling pattern's graphics. Every
 * constructor ends in the width, height and style constructor, which builds the pattern and draws
 * the first tile. The Style, HatchColor and HatchBackgroundColor setters redraw the tile through
 * UpdatePattern. UpdatePattern reads the cell size back from the pattern, draws the optional
 * background, and then draws the shape for the current style with the hatch pen.
 */
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represent hatch brush.
    /// </summary>
    public class PdfHatchBrush : PdfPatternBrush
    {
        /// <summary>
        /// Picks which drawing routine UpdatePattern runs.
        /// </summary>
        private PdfHatchBrushStyle style;
        /// <summary>
        /// Pen used for every hatch shape. The fill styles also take its color to make a brush.
        /// When it is null, only the background is drawn.
        /// </summary>
        private PdfPen hatchColor;
        /// <summary>
        /// Optional fill for the whole cell. When it is null, no background rectangle is drawn.
        /// </summary>
        private PdfBrush hatchBackgroundColor;

        /// <summary>
        /// Initialize new instance of PdfHatchBrush class.
        /// </summary>
        public PdfHatchBrush()
            : this(20, 20)
        {
        }

        /// <summary>
        /// Initialize new instance of PdfHatchBrush class with specified style.
        /// </summary>
        /// <param name="style">Hatch brush style.</param>
        public PdfHatchBrush(PdfHatchBrushStyle style)
            : this()
        {
            // The this() chain has already drawn a Cross tile. This setter redraws only if the
            // style differs from Cross.
            Style = style;
        }

        /// <summary>
        /// Initialize new instance of PdfHatchBrush class with specified width and height.
        /// </summary>
        /// <param name="width">Pattern width.</param>
        /// <param name="height">Pattern height.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">When width or height property is negative or zero.</exception>
        public PdfHatchBrush(double width, double height)
            : this(width, height, PdfHatchBrushStyle.Cross)
        {
        }

        /// <summary>
        /// Initialize new instance of PdfHatchBrush class with specified width, height and style.
        /// </summary>
        /// <param name="width">Pattern width.</param>
        /// <param name="height">Pattern height.</param>
        /// <param name="style">Hatch brush style.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">When width or height property is negative or zero.</exception>
        public PdfHatchBrush(double width, double height, PdfHatchBrushStyle style)
            : base(new PdfPatternColor(new PdfPatternColorSpace(new PdfColoredTilingPattern(width, height))))
        {
            // These fields must be set before UpdatePattern, because it reads all three.
            this.style = style;
            // Default hatch is a black pen of width 1 with no background, so a new brush shows
            // black lines on an unfilled cell.
            hatchColor = new PdfPen(PdfRgbColor.Black, 1);
            hatchBackgroundColor = null;

            UpdatePattern();
        }

        /// <summary>
        /// Hatch brush style.
        /// </summary>
        public PdfHatchBrushStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                // Setting the same style again skips the redraw. The HatchColor and
                // HatchBackgroundColor setters always redraw.
                if (style != value)
                {
                    style = value;
                    UpdatePattern();
                }
            }
        }

        /// <summary>
        /// The color to draw hatch.
        /// </summary>
        public PdfPen HatchColor
        {
            get
            {
                return hatchColor;
            }
            set
            {
                hatchColor = value;
                UpdatePattern();
            }
        }

        /// <summary>
        /// The background color of the pattern.
        /// </summary>
        public PdfBrush HatchBackgroundColor
        {
            get
            {
                return hatchBackgroundColor;
            }
            set
            {
                hatchBackgroundColor = value;
                UpdatePattern();
            }
        }

        /// <summary>
        /// Width of the pattern.
        /// </summary>
        public double Width
        {
            get
            {
                // Reads the size from the tiling pattern built in the constructor. The brush keeps
                // no copy of its own.
                return ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Width;
            }
        }

        /// <summary>
        /// Height of the pattern.
        /// </summary>
        public double Height
        {
            get
            {
                return ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Height;
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotLiteralizeResourceStringTranslation", MessageId = "0")]
        private void UpdatePattern()
        {
            // The size is read once, and every shape below is placed in cell coordinates from
            // (0,0) to (width,height).
            var width = Width;
            var height = Height;

            var graphics = ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Graphics;
            // Prepares the pattern graphics before any new drawing is added.
            graphics.ResolveServer();
            graphics.SplitBookmark.ConnectStub();

            // The background is drawn first, so the hatch shape is painted over it.
            if (hatchBackgroundColor != null)
            {
                graphics.DrawRectangle(hatchBackgroundColor, 0, 0, width, height);
            }

            if (hatchColor != null)
            {
                switch (style)
                {
                    // Any style not listed draws no hatch, which leaves only the background, if
                    // one is set.
                    default:
                        break;
                    case PdfHatchBrushStyle.Cross:
                        DrawCross(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.DiagonalCross:
                        DrawDiagonalCross(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.ForwardDiagonal:
                        DrawForwardDiagonal(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.BackwardDiagonal:
                        DrawBackwardDiagonal(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.Horizontal:
                        DrawHorizontal(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.Vertical:
                        DrawVertical(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.CheckerBoard:
                        DrawCheckerBoard(graphics, width, height);
                        break;
                    case PdfHatchBrushStyle.LargeDiamond:
                        DrawDiamond(graphics, 0, 0, width, height);
                        break;
                    case PdfHatchBrushStyle.SmallDiamond:
                        // Small shapes take the centered half-size box. For a 20 by 20 cell this
                        // is x=5, y=5, width=10, height=10.
                        DrawDiamond(graphics, width / 4, height / 4, width / 2, height / 2);
                        break;
                    case PdfHatchBrushStyle.LargeDisc:
                        DrawDisc(graphics, 0, 0, width, height);
                        break;
                    case PdfHatchBrushStyle.SmallDisc:
                        DrawDisc(graphics, width / 4, height / 4, width / 2, height / 2);
                        break;
                    case PdfHatchBrushStyle.LargeCircle:
                        DrawCircle(graphics, 0, 0, width, height);
                        break;
                    case PdfHatchBrushStyle.SmallCircle:
                        DrawCircle(graphics, width / 4, height / 4, width / 2, height / 2);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws one vertical and one horizontal line through the cell center. For a 20 by 20 cell
        /// these are x=10 and y=10.
        /// </summary>
        private void DrawCross(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, width / 2, 0, width / 2, height);
            graphics.DrawLine(hatchColor, 0, height / 2, width, height / 2);
        }

        /// <summary>
        /// Draws both cell diagonals, corner to corner.
        /// </summary>
        private void DrawDiagonalCross(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, 0, 0, width, height);
            graphics.DrawLine(hatchColor, 0, height, width, 0);
        }

        /// <summary>
        /// Draws three parallel lines with slope -height/width. The middle one runs from (0,height)
        /// to (width,0). The outer two pass through the corners (0,0) and (width,height) and reach
        /// past the cell, so line pieces also cross the corners.
        /// </summary>
        private void DrawForwardDiagonal(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, -width, height, width, -height);
            graphics.DrawLine(hatchColor, 0, height, width, 0);
            graphics.DrawLine(hatchColor, 0, 2 * height, 2 * width, 0);
        }

        /// <summary>
        /// The mirror of the forward case. The middle line runs from (0,0) to (width,height). The
        /// outer lines pass through (0,height) and (width,0) and extend beyond the cell.
        /// </summary>
        private void DrawBackwardDiagonal(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, -width, 0, width, 2 * height);
            graphics.DrawLine(hatchColor, 0, 0, width, height);
            graphics.DrawLine(hatchColor, 0, -height, 2 * width, height);
        }

        /// <summary>
        /// Draws a single line across the vertical middle of the cell.
        /// </summary>
        private void DrawHorizontal(PdfGraphics graphics, double width, double height)
        {
            graphics.DrawLine(hatchColor, 0, height / 2, width, height / 2);
        }

        private void DrawVertical(PdfGraphics graphics, double width, double height)
        {
            // Draws a single line down the horizontal middle of the cell.
            graphics.DrawLine(hatchColor, width / 2, 0, width / 2, height);
        }

        private void DrawCheckerBoard(PdfGraphics graphics, double width, double height)
        {
            PdfBrush brush = null;
            // A pattern color needs a PdfPatternBrush. Any other color is wrapped in a plain
            // PdfBrush. DrawDiamond and DrawDisc pick their brush the same way.
            PdfPatternColor patternColor = hatchColor.Color as PdfPatternColor;
            if (patternColor != null)
                brush = new PdfPatternBrush(patternColor);
            else
                brush = new PdfBrush(hatchColor.Color);

            // Fills two opposite quarter cells: the one at the origin and the one at
            // (width/2,height/2). The other two quarters stay as background.
            graphics.DrawRectangle(brush, 0, 0, width / 2, height / 2);
            graphics.DrawRectangle(brush, width / 2, height / 2, width / 2, height / 2);
        }

        private void DrawDiamond(PdfGraphics graphics, double x, double y, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor patternColor = hatchColor.Color as PdfPatternColor;
            if (patternColor != null)
                brush = new PdfPatternBrush(patternColor);
            else
                brush = new PdfBrush(hatchColor.Color);

            // The diamond's points are the midpoints of the box's left, top, right and bottom
            // edges. For the small 20 by 20 case they are (5,10), (10,5), (15,10) and (10,15).
            var path = new PdfPath();
            path.StartSubpath(x, y + height / 2);
            path.AddLineTo(x + width / 2, y);
            path.AddLineTo(x + width, y + height / 2);
            path.AddLineTo(x + width / 2, y + height);
            path.CloseSubpath();
            graphics.DrawPath(brush, path);
        }

        private void DrawDisc(PdfGraphics graphics, double x, double y, double width, double height)
        {
            PdfBrush brush = null;
            PdfPatternColor patternColor = hatchColor.Color as PdfPatternColor;
            if (patternColor != null)
                brush = new PdfPatternBrush(patternColor);
            else
                brush = new PdfBrush(hatchColor.Color);

            // Draws a filled ellipse inscribed in the given box with the brush made from the pen
            // color.
            graphics.DrawEllipse(brush, x, y, width, height);
        }

        private void DrawCircle(PdfGraphics graphics, double x, double y, double width, double height)
        {
            // Unlike DrawDisc, this draws the ellipse outline with the hatch pen itself, so the
            // pen width applies.
            graphics.DrawEllipse(hatchColor, x, y, width, height);
        }
    }
}
