namespace MivaFen.Graphics
{
	/// <summary>Specifies the styles available for PdfHatchBrush.</summary>
	public enum PdfHatchBrushStyle
	{
		/// <summary>Specifies a hatch that is horizontal and vertical.</summary>
		Cross,
		/// <summary>Specifies a hatch that is the forward diagonal and backward diagonal.</summary>
		DiagonalCross,
        /// <summary>Specifies forward diagonal hatch.</summary>
        ForwardDiagonal,
		///<summary>Specifies backward diagonal hatch.</summary>
		BackwardDiagonal,
		/// <summary>Specifies horizontal hatch.</summary>
		Horizontal,
		/// <summary>Specifies vertical hatch.</summary>
		Vertical,
		/// <summary>Specifies a checkerboard hatch.</summary>
		CheckerBoard,
		/// <summary>Specifies a small filled diamond hatch.</summary>
		SmallDiamond,
		/// <summary>Specifies a small circle hatch.</summary>
		SmallCircle,
		/// <summary>Specifies a large filled diamond hatch.</summary>
		LargeDiamond,
		/// <summary>Specifies a large circle hatch.</summary>
		LargeCircle,
		/// <summary>Specifies a small disc hatch.</summary>
		SmallDisc,
		/// <summary>Specifies a large disc hatch.</summary>
		LargeDisc
	}
	
	/// <summary>
	/// A colored tiling-pattern brush whose one tile is redrawn each time the style, pen or
	/// background changes.
	/// </summary>
	public class PdfHatchBrush : PdfPatternBrush
	{
		private PdfHatchBrushStyle hatchStyle;
		private PdfPen hatchPen;
		private PdfBrush backgroundBrush;

		/// <summary>Creates new instance of PdfHatchBrush.</summary>
		public PdfHatchBrush() : this(20d, 20d) 
        { 
        }

		/// <summary>Creates new instance of PdfHatchBrush with specified hatch style.</summary>
		/// <param name="style">The hatch style.</param>
		public PdfHatchBrush(PdfHatchBrushStyle style) : this()
		{
			this.Style = style;
		}

		/// <summary>Creates a new instance of PdfHatchBrush with the specified tile size.</summary>
		/// <param name="width">The width of the hatch pattern's tile.</param>
		/// <param name="height">The height of the hatch pattern's tile.</param>
		public PdfHatchBrush(double width, double height) : this(width, height, PdfHatchBrushStyle.Cross)
		{
		}

		/// <summary>Creates a new instance of PdfHatchBrush with the specified tile size and hatch style.</summary>
		/// <param name="width">The width of the hatch pattern's tile.</param>
		/// <param name="height">The height of the hatch pattern's tile.</param>
		/// <param name="style">The hatch style.</param>
		public PdfHatchBrush(double width, double height, PdfHatchBrushStyle style) : base(new PdfPatternColor(new PdfPatternColorSpace(new PdfColoredTilingPattern(width, height))))
		{
			this.hatchStyle = style;
			// Starts with a black hatch one unit wide and no background, so the tile is
			// transparent around the hatch.
			this.hatchPen = new PdfPen(PdfRgbColor.Black, 1);
			this.backgroundBrush = null;

			RedrawPattern();
		}

		/// <summary>Gets or sets the hatch style.</summary>
		public PdfHatchBrushStyle Style
		{
			get
			{
				return hatchStyle;
			}
			set
			{
				// Setting the same style again does not redraw the tile.
				if (hatchStyle != value)
				{
					hatchStyle = value;
					RedrawPattern();
				}
			}
		}

		/// <summary>Gets or sets hatch color.</summary>
		public PdfPen HatchColor
		{
			get
			{
				return hatchPen;
			}
			set
			{
				hatchPen = value;
				RedrawPattern();
			}
		}

		public PdfBrush HatchBackgroundColor
		{
			get
			{
				return backgroundBrush;
			}
			set
			{
				backgroundBrush = value;
				RedrawPattern();
			}
		}

		public double Width
		{
			get
			{
				// Width and Height are read from the pattern tile, so they cannot change after
				// construction.
				return (((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Width);
			}
		}

		public double Height
		{
			get
			{
				return (((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Height);
			}
		}

		private void RedrawPattern()
		{
			double width = this.Width;
			double height = this.Height;

			PdfGraphics graphics = ((color.ColorSpace as PdfPatternColorSpace).Pattern as PdfColoredTilingPattern).Graphics;
			// The tile's graphics are cleared first so that the new drawing replaces the old one
			// instead of adding to it.
			graphics.AttachEmulator();
			graphics.CheckBuilder.CopyEmulator();

			// The background is drawn before the hatch so that the hatch appears on top of it.
			if (this.backgroundBrush != null)
			{
				graphics.DrawRectangle(this.backgroundBrush, 0d, 0d, width, height);
			}

			// With a null pen only the background, if any, is drawn.
			if (this.hatchPen != null)
			{
				switch (this.hatchStyle)
				{
					case PdfHatchBrushStyle.Cross:
						{
							this.DrawCross(graphics, width, height);
							break;
						}
					case PdfHatchBrushStyle.DiagonalCross:
						{
                            this.DrawDiagonalCross(graphics, width, height);
							break;
						}
                    case PdfHatchBrushStyle.ForwardDiagonal:
                        {
                            this.DrawForwardDiagonal(graphics, width, height);
                            break;
                        }
                    case PdfHatchBrushStyle.BackwardDiagonal:
                        {
                            this.DrawBackwardDiagonal(graphics, width, height);
                            break;
                        }
					case PdfHatchBrushStyle.Horizontal:
						{
							this.DrawHorizontal(graphics, width, height);
							break;
						}
					case PdfHatchBrushStyle.Vertical:
						{
							this.DrawVertical(graphics, width, height);
							break;
						}
					case PdfHatchBrushStyle.CheckerBoard:
						{
							this.DrawCheckerBoard(graphics, width, height);
							break;
						}
					case PdfHatchBrushStyle.LargeDiamond:
						{
							this.DrawDiamond(graphics, 0, 0, width, height);
							break;
						}
					case PdfHatchBrushStyle.SmallDiamond:
						{
							// Small shapes fill the middle half of the tile; with a 20 by 20 tile
							// this gives a 10 by 10 box at offset (5, 5).
							this.DrawDiamond(graphics, width / 4, height / 4, width / 2, height / 2);
							break;
						}
					case PdfHatchBrushStyle.LargeDisc:
						{
							this.DrawDisc(graphics, 0, 0, width, height);
							break;
						}
					case PdfHatchBrushStyle.SmallDisc:
						{
							this.DrawDisc(graphics, width / 4, height / 4, width / 2, height / 2);
							break;
						}
					case PdfHatchBrushStyle.LargeCircle:
						{
							this.DrawCircle(graphics, 0, 0, width, height);
							break;
						}
					case PdfHatchBrushStyle.SmallCircle:
						{
							this.DrawCircle(graphics, width / 4, height / 4, width / 2, height / 2);
							break;
						}
				}
			}
		}
		
		private void DrawCross(PdfGraphics graphics, double width, double height)
		{
			graphics.DrawLine(this.hatchPen, width / 2, 0, width / 2, height);
			graphics.DrawLine(this.hatchPen, 0, height / 2, width, height / 2);
		}

        private void DrawDiagonalCross(PdfGraphics graphics, double width, double height)
		{
			graphics.DrawLine(this.hatchPen, 0, 0, width, height);
			graphics.DrawLine(this.hatchPen, 0, height, width, 0);
		}

        private void DrawForwardDiagonal(PdfGraphics graphics, double width, double height)
        {
            // Three parallel diagonals, spaced one tile apart, are drawn so that the line next to
            // each corner is also drawn, so neighbouring tiles join into continuous lines.
            graphics.DrawLine(this.hatchPen, -width, height, width, -height);
            graphics.DrawLine(this.hatchPen, 0, height, width, 0);
            graphics.DrawLine(this.hatchPen, 0, 2 * height, 2 * width, 0);
        }

        private void DrawBackwardDiagonal(PdfGraphics graphics, double width, double height)
        {
            // Mirror of the forward diagonal, with three lines at the same spacing.
            graphics.DrawLine(this.hatchPen, -width, 0, width, 2 * height);
            graphics.DrawLine(this.hatchPen, 0, 0, width, height);
            graphics.DrawLine(this.hatchPen, 0, -height, 2 * width, height);
        }

		private void DrawHorizontal(PdfGraphics graphics, double width, double height)
		{
			graphics.DrawLine(this.hatchPen, 0, height / 2, width, height / 2);
		}

		private void DrawVertical(PdfGraphics graphics, double width, double height)
		{
			graphics.DrawLine(this.hatchPen, width / 2, 0, width / 2, height);
		}

		/// <summary>
		/// Fills two opposite quarters of the tile with the pen colour, which gives a checkerboard
		/// when the tiles repeat.
		/// </summary>
		private void DrawCheckerBoard(PdfGraphics graphics, double width, double height)
		{
			PdfBrush brush = null;
			// Filled styles turn the pen colour into a brush, using a pattern brush when the pen's
			// colour is a pattern.
			PdfPatternColor patternColor = this.hatchPen.Color as PdfPatternColor;
			if (patternColor != null)
			{
				brush = new PdfPatternBrush(patternColor);
			}
			else
			{
				brush = new PdfBrush(this.hatchPen.Color);
			}
			graphics.DrawRectangle(brush, 0, 0, width / 2, height / 2);
			graphics.DrawRectangle(brush, width / 2, height / 2, width / 2, height / 2);
		}

		private void DrawDiamond(PdfGraphics graphics, double x, double y, double width, double height)
		{
			PdfBrush brush = null;
			PdfPatternColor patternColor = this.hatchPen.Color as PdfPatternColor;
			if (patternColor != null)
			{
				brush = new PdfPatternBrush(patternColor);
			}
			else
			{
				brush = new PdfBrush(this.hatchPen.Color);
			}

			PdfPath path = new PdfPath();
			// The four vertices are the midpoints of the box's sides.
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
			PdfPatternColor patternColor = this.hatchPen.Color as PdfPatternColor;
			if (patternColor != null)
			{
				brush = new PdfPatternBrush(patternColor);
			}
			else
			{
				brush = new PdfBrush(this.hatchPen.Color);
			}

			graphics.DrawEllipse(brush, x, y, width, height);
		}

		private void DrawCircle(PdfGraphics graphics, double x, double y, double width, double height)
		{
			// Circles are outlined with the hatch pen; discs are filled with a brush.
			graphics.DrawEllipse(this.hatchPen, x, y, width, height);
		}
	}
}
