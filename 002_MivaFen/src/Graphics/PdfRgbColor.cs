namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a red, green, blue color.
	/// </summary>
	public class PdfRgbColor : PdfColor
	{
		/// <summary>
		/// Components are bytes, so each channel is always within 0..255 and the setters need no
		/// range check.
		/// </summary>
		byte r;
		byte g;
		byte b;

		/// <summary>
		/// Initializes a new instance of the PdfRgbColor class.
		/// </summary>
		public PdfRgbColor() : base(new PdfRgbColorSpace())
		{

		}

		/// <summary>
		/// Initializes a new instance of the PdfRgbColor class.
		/// </summary>
		/// <param name="r">The red component for color.</param>
		/// <param name="g">The green component for color.</param>
		/// <param name="b">The blue component for color.</param>
		public PdfRgbColor(byte r, byte g, byte b) : this()
		{
			// Chains to the parameterless constructor first, so the DeviceRGB color space is
			// attached before the components are set.
			this.r = r;
			this.g = g;
			this.b = b;
		}

		/// <summary>
		/// Gets or sets a value of red.
		/// </summary>
		public byte R
		{
			get
			{
				return r;
			}
			set
			{
				r = value;
			}
		}

		/// <summary>
		/// Gets or sets a value of green.
		/// </summary>
		public byte G
		{
			get
			{
				return g;
			}
			set
			{
				g = value;
			}
		}

		/// <summary>
		/// Gets or sets a value of blue.
		/// </summary>
		public byte B
		{
			get
			{
				return b;
			}
			set
			{
				b = value;
			}
		}

		/// <summary>
		/// Compares specified object with current object for equality.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>true if objects are equal.</returns>
		public override bool Equals(object obj)
		{
			// A null argument or an object of another type gives false. Only the three components
			// are compared, not the color space.
			PdfRgbColor color = obj as PdfRgbColor;
			if (color == null)
			{
				return false;
			}
			if (color.R == r && color.G == g && color.B == b)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns hash code for the PdfRgbColor class.
		/// </summary>
		/// <returns>The hash code for the PdfRgbColor.</returns>
		public override int GetHashCode()
		{
			// Packs the components into 24 bits, e.g. (240, 248, 255) gives 240*65536 + 248*256 +
			// 255 = 15792383. Each byte has its own 8 bits, so different colors always get
			// different codes and the value is never negative.
			return ((r << 16) + (g << 8) + b).GetHashCode();
		}

		/// <summary>
		/// Creates an copy of the specified PdfColor object.
		/// </summary>
		/// <returns>An PdfColor equivalent to the source object.</returns>
		public override PdfColor Copy()
		{
			// Returns a new instance, so the copy and the original can be changed independently.
			return new PdfRgbColor(r, g, b);
		}

		/// <summary>
		/// Converts the current color to RGB color.
		/// </summary>
		/// <returns>PdfRgbColor from current color.</returns>
		public override PdfRgbColor ToRgbColor()
		{
			// Returns this same instance, not a copy. Changing R, G or B on the result changes
			// this color too.
			return this;
		}


		internal override int GetComponents(double[] color, int offset)
		{
			// Scales each byte to 0..1, e.g. 128 / 255 = 0.50196. The caller must provide room for
			// offset + 3 entries.
			color[offset] = ((double)r) / 255;
			color[offset + 1] = ((double)g) / 255;
			color[offset + 2] = ((double)b) / 255;
			// Returns the number of values written so the caller can advance its offset.
			return 3;
		}


		/// <summary>
		/// Pdf AliceBlue color.
		/// </summary>
		public static PdfRgbColor AliceBlue
		{
			get
			{
				// Every named color getter builds a new instance on each access. Changing a
				// returned color therefore never alters what later calls return. Two calls give
				// colors that are Equal but are not the same reference.
				return new PdfRgbColor(240, 248, 255);
			}
		}

		/// <summary>
		/// Pdf AntiqueWhite color.
		/// </summary>
		public static PdfRgbColor AntiqueWhite
		{
			get
			{
				return new PdfRgbColor(250, 235, 215);
			}
		}

		/// <summary>
		/// Pdf Aqua color.
		/// </summary>
		public static PdfRgbColor Aqua
		{
			get
			{
				// Aqua and Cyan have identical components, so they compare Equal and share a hash
				// code.
				return new PdfRgbColor(0, 255, 255);
			}
		}

		/// <summary>
		/// Pdf Aquamarine color.
		/// </summary>
		public static PdfRgbColor Aquamarine
		{
			get
			{
				return new PdfRgbColor(127, 255, 212);
			}
		}

		/// <summary>
		/// Pdf Azure color.
		/// </summary>
		public static PdfRgbColor Azure
		{
			get
			{
				return new PdfRgbColor(240, 255, 255);
			}
		}

		/// <summary>
		/// Pdf Beige color.
		/// </summary>
		public static PdfRgbColor Beige
		{
			get
			{
				return new PdfRgbColor(245, 245, 220);
			}
		}

		/// <summary>
		/// Pdf Bisque color.
		/// </summary>
		public static PdfRgbColor Bisque
		{
			get
			{
				return new PdfRgbColor(255, 228, 196);
			}
		}

		/// <summary>
		/// Pdf Black color.
		/// </summary>
		public static PdfRgbColor Black
		{
			get
			{
				return new PdfRgbColor(0, 0, 0);
			}
		}

		/// <summary>
		/// Pdf BlanchedAlmond color.
		/// </summary>
		public static PdfRgbColor BlanchedAlmond
		{
			get
			{
				return new PdfRgbColor(255, 235, 205);
			}
		}

		/// <summary>
		/// Pdf Blue color.
		/// </summary>
		public static PdfRgbColor Blue
		{
			get
			{
				return new PdfRgbColor(0, 0, 255);
			}
		}

		/// <summary>
		/// Pdf BlueViolet color.
		/// </summary>
		public static PdfRgbColor BlueViolet
		{
			get
			{
				return new PdfRgbColor(138, 43, 226);
			}
		}

		/// <summary>
		/// Pdf Brown color.
		/// </summary>
		public static PdfRgbColor Brown
		{
			get
			{
				return new PdfRgbColor(165, 42, 42);
			}
		}

		/// <summary>
		/// Pdf BurlyWood color.
		/// </summary>
		public static PdfRgbColor BurlyWood
		{
			get
			{
				return new PdfRgbColor(222, 184, 135);
			}
		}

		/// <summary>
		/// Pdf CadetBlue color.
		/// </summary>
		public static PdfRgbColor CadetBlue
		{
			get
			{
				return new PdfRgbColor(95, 158, 160);
			}
		}

		/// <summary>
		/// Pdf Chartreuse color.
		/// </summary>
		public static PdfRgbColor Chartreuse
		{
			get
			{
				return new PdfRgbColor(127, 255, 0);
			}
		}

		/// <summary>
		/// Pdf Chocolate color.
		/// </summary>
		public static PdfRgbColor Chocolate
		{
			get
			{
				return new PdfRgbColor(210, 105, 30);
			}
		}

		/// <summary>
		/// Pdf Coral color.
		/// </summary>
		public static PdfRgbColor Coral
		{
			get
			{
				return new PdfRgbColor(255, 127, 80);
			}
		}

		/// <summary>
		/// Pdf CornflowerBlue color.
		/// </summary>
		public static PdfRgbColor CornflowerBlue
		{
			get
			{
				return new PdfRgbColor(100, 149, 237);
			}
		}

		/// <summary>
		/// Pdf Cornsilk color.
		/// </summary>
		public static PdfRgbColor Cornsilk
		{
			get
			{
				// The byte casts have no effect on the value; these literals already fit in a
				// byte.
				return new PdfRgbColor((byte)255, (byte)248, (byte)220);
			}
		}

		/// <summary>
		/// Pdf Crimson color.
		/// </summary>
		public static PdfRgbColor Crimson
		{
			get
			{
				return new PdfRgbColor(220, 20, 60);
			}
		}

		/// <summary>
		/// Pdf Cyan color.
		/// </summary>
		public static PdfRgbColor Cyan
		{
			get
			{
				// Same components as Aqua.
				return new PdfRgbColor(0, 255, 255);
			}
		}

		/// <summary>
		/// Pdf DarkBlue color.
		/// </summary>
		public static PdfRgbColor DarkBlue
		{
			get
			{
				return new PdfRgbColor(0, 0, 139);
			}
		}

		/// <summary>
		/// Pdf DarkCyan color.
		/// </summary>
		public static PdfRgbColor DarkCyan
		{
			get
			{
				return new PdfRgbColor(0, 139, 139);
			}
		}

		/// <summary>
		/// Pdf DarkGoldenrod color.
		/// </summary>
		public static PdfRgbColor DarkGoldenrod
		{
			get
			{
				return new PdfRgbColor(184, 134, 11);
			}
		}

		/// <summary>
		/// Pdf DarkGray color.
		/// </summary>
		public static PdfRgbColor DarkGray
		{
			get
			{
				// DarkGray is 169 per channel, which is lighter than Gray at 128.
				return new PdfRgbColor(169, 169, 169);
			}
		}

		/// <summary>
		/// Pdf DarkGreen color.
		/// </summary>
		public static PdfRgbColor DarkGreen
		{
			get
			{
				return new PdfRgbColor(0, 100, 0);
			}
		}

		/// <summary>
		/// Pdf DarkKhaki color.
		/// </summary>
		public static PdfRgbColor DarkKhaki
		{
			get
			{
				return new PdfRgbColor(189, 183, 107);
			}
		}

		/// <summary>
		/// Pdf DarkMagenta color.
		/// </summary>
		public static PdfRgbColor DarkMagenta
		{
			get
			{
				return new PdfRgbColor(139, 0, 139);
			}
		}

		/// <summary>
		/// Pdf DarkOliveGreen color.
		/// </summary>
		public static PdfRgbColor DarkOliveGreen
		{
			get
			{
				return new PdfRgbColor(85, 107, 47);
			}
		}

		/// <summary>
		/// Pdf DarkOrange color.
		/// </summary>
		public static PdfRgbColor DarkOrange
		{
			get
			{
				return new PdfRgbColor(255, 140, 0);
			}
		}

		/// <summary>
		/// Pdf DarkOrchid color.
		/// </summary>
		public static PdfRgbColor DarkOrchid
		{
			get
			{
				return new PdfRgbColor(153, 50, 204);
			}
		}

		/// <summary>
		/// Pdf DarkRed color.
		/// </summary>
		public static PdfRgbColor DarkRed
		{
			get
			{
				return new PdfRgbColor(139, 0, 0);
			}
		}

		/// <summary>
		/// Pdf DarkSalmon color.
		/// </summary>
		public static PdfRgbColor DarkSalmon
		{
			get
			{
				return new PdfRgbColor(233, 150, 122);
			}
		}

		/// <summary>
		/// Pdf DarkSeaGreen color.
		/// </summary>
		public static PdfRgbColor DarkSeaGreen
		{
			get
			{
				return new PdfRgbColor(143, 188, 139);
			}
		}

		/// <summary>
		/// Pdf DarkSlateBlue color.
		/// </summary>
		public static PdfRgbColor DarkSlateBlue
		{
			get
			{
				return new PdfRgbColor(72, 61, 139);
			}
		}

		/// <summary>
		/// Pdf DarkSlateGray color.
		/// </summary>
		public static PdfRgbColor DarkSlateGray
		{
			get
			{
				return new PdfRgbColor(47, 79, 79);
			}
		}

		/// <summary>
		/// Pdf DarkTurquoise color.
		/// </summary>
		public static PdfRgbColor DarkTurquoise
		{
			get
			{
				return new PdfRgbColor(0, 206, 209);
			}
		}

		/// <summary>
		/// Pdf DarkViolet color.
		/// </summary>
		public static PdfRgbColor DarkViolet
		{
			get
			{
				return new PdfRgbColor(148, 0, 211);
			}
		}

		/// <summary>
		/// Pdf DeepPink color.
		/// </summary>
		public static PdfRgbColor DeepPink
		{
			get
			{
				return new PdfRgbColor(255, 20, 147);
			}
		}

		/// <summary>
		/// Pdf DeepSkyBlue color.
		/// </summary>
		public static PdfRgbColor DeepSkyBlue
		{
			get
			{
				return new PdfRgbColor(0, 191, 255);
			}
		}

		/// <summary>
		/// Pdf DimGray color.
		/// </summary>
		public static PdfRgbColor DimGray
		{
			get
			{
				return new PdfRgbColor(105, 105, 105);
			}
		}

		/// <summary>
		/// Pdf DodgerBlue color.
		/// </summary>
		public static PdfRgbColor DodgerBlue
		{
			get
			{
				return new PdfRgbColor(30, 144, 255);
			}
		}

		/// <summary>
		/// Pdf Firebrick color.
		/// </summary>
		public static PdfRgbColor Firebrick
		{
			get
			{
				return new PdfRgbColor(178, 34, 34);
			}
		}

		/// <summary>
		/// Pdf FloralWhite color.
		/// </summary>
		public static PdfRgbColor FloralWhite
		{
			get
			{
				return new PdfRgbColor(255, 250, 240);
			}
		}

		/// <summary>
		/// Pdf ForestGreen color.
		/// </summary>
		public static PdfRgbColor ForestGreen
		{
			get
			{
				return new PdfRgbColor(34, 139, 34);
			}
		}

		/// <summary>
		/// Pdf Fuchsia color.
		/// </summary>
		public static PdfRgbColor Fuchsia
		{
			get
			{
				// Fuchsia and Magenta have identical components, so they compare Equal and share a
				// hash code.
				return new PdfRgbColor(255, 0, 255);
			}
		}

		/// <summary>
		/// Pdf Gainsboro color.
		/// </summary>
		public static PdfRgbColor Gainsboro
		{
			get
			{
				return new PdfRgbColor(220, 220, 220);
			}
		}

		/// <summary>
		/// Pdf GhostWhite color.
		/// </summary>
		public static PdfRgbColor GhostWhite
		{
			get
			{
				return new PdfRgbColor(248, 248, 255);
			}
		}

		/// <summary>
		/// Pdf Gold color.
		/// </summary>
		public static PdfRgbColor Gold
		{
			get
			{
				return new PdfRgbColor(255, 215, 0);
			}
		}

		/// <summary>
		/// Pdf Goldenrod color.
		/// </summary>
		public static PdfRgbColor Goldenrod
		{
			get
			{
				return new PdfRgbColor(218, 165, 32);
			}
		}

		/// <summary>
		/// Pdf Gray color.
		/// </summary>
		public static PdfRgbColor Gray
		{
			get
			{
				// 128 is used as half intensity. GetComponents maps it to about 0.502, not
				// exactly 0.5.
				return new PdfRgbColor(128, 128, 128);
			}
		}

		/// <summary>
		/// Pdf Green color.
		/// </summary>
		public static PdfRgbColor Green
		{
			get
			{
				return new PdfRgbColor(0, 128, 0);
			}
		}

		/// <summary>
		/// Pdf GreenYellow color.
		/// </summary>
		public static PdfRgbColor GreenYellow
		{
			get
			{
				return new PdfRgbColor(173, 255, 47);
			}
		}

		/// <summary>
		/// Pdf Honeydew color.
		/// </summary>
		public static PdfRgbColor Honeydew
		{
			get
			{
				return new PdfRgbColor(240, 255, 240);
			}
		}

		/// <summary>
		/// Pdf HotPink color.
		/// </summary>
		public static PdfRgbColor HotPink
		{
			get
			{
				return new PdfRgbColor(255, 105, 180);
			}
		}

		/// <summary>
		/// Pdf IndianRed color.
		/// </summary>
		public static PdfRgbColor IndianRed
		{
			get
			{
				return new PdfRgbColor(205, 92, 92);
			}
		}

		/// <summary>
		/// Pdf Indigo color.
		/// </summary>
		public static PdfRgbColor Indigo
		{
			get
			{
				return new PdfRgbColor(75, 0, 130);
			}
		}

		/// <summary>
		/// Pdf Ivory color.
		/// </summary>
		public static PdfRgbColor Ivory
		{
			get
			{
				return new PdfRgbColor(255, 255, 240);
			}
		}

		/// <summary>
		/// Pdf Khaki color.
		/// </summary>
		public static PdfRgbColor Khaki
		{
			get
			{
				return new PdfRgbColor(240, 230, 140);
			}
		}

		/// <summary>
		/// Pdf Lavender color.
		/// </summary>
		public static PdfRgbColor Lavender
		{
			get
			{
				return new PdfRgbColor(230, 230, 250);
			}
		}

		/// <summary>
		/// Pdf LavenderBlush color.
		/// </summary>
		public static PdfRgbColor LavenderBlush
		{
			get
			{
				return new PdfRgbColor(255, 240, 245);
			}
		}

		/// <summary>
		/// Pdf LawnGreen color.
		/// </summary>
		public static PdfRgbColor LawnGreen
		{
			get
			{
				return new PdfRgbColor(124, 252, 0);
			}
		}

		/// <summary>
		/// Pdf LemonChiffon color.
		/// </summary>
		public static PdfRgbColor LemonChiffon
		{
			get
			{
				return new PdfRgbColor(255, 250, 205);
			}
		}

		/// <summary>
		/// Pdf LightBlue color.
		/// </summary>
		public static PdfRgbColor LightBlue
		{
			get
			{
				return new PdfRgbColor(173, 216, 230);
			}
		}

		/// <summary>
		/// Pdf LightCoral color.
		/// </summary>
		public static PdfRgbColor LightCoral
		{
			get
			{
				return new PdfRgbColor(240, 128, 128);
			}
		}

		/// <summary>
		/// Pdf LightCyan color.
		/// </summary>
		public static PdfRgbColor LightCyan
		{
			get
			{
				return new PdfRgbColor(224, 255, 255);
			}
		}

		/// <summary>
		/// Pdf LightGoldenrodYellow color.
		/// </summary>
		public static PdfRgbColor LightGoldenrodYellow
		{
			get
			{
				return new PdfRgbColor(250, 250, 210);
			}
		}

		/// <summary>
		/// Pdf LightGreen color.
		/// </summary>
		public static PdfRgbColor LightGreen
		{
			get
			{
				return new PdfRgbColor(144, 238, 144);
			}
		}

		/// <summary>
		/// Pdf LightGray color.
		/// </summary>
		public static PdfRgbColor LightGray
		{
			get
			{
				return new PdfRgbColor(211, 211, 211);
			}
		}

		/// <summary>
		/// Pdf LightPink color.
		/// </summary>
		public static PdfRgbColor LightPink
		{
			get
			{
				return new PdfRgbColor(255, 182, 193);
			}
		}

		/// <summary>
		/// Pdf LightSalmon color.
		/// </summary>
		public static PdfRgbColor LightSalmon
		{
			get
			{
				return new PdfRgbColor(255, 160, 122);
			}
		}

		/// <summary>
		/// Pdf LightSeaGreen color.
		/// </summary>
		public static PdfRgbColor LightSeaGreen
		{
			get
			{
				return new PdfRgbColor(32, 178, 170);
			}
		}

		/// <summary>
		/// Pdf LightSkyBlue color.
		/// </summary>
		public static PdfRgbColor LightSkyBlue
		{
			get
			{
				return new PdfRgbColor(135, 206, 250);
			}
		}

		/// <summary>
		/// Pdf LightSlateGray color.
		/// </summary>
		public static PdfRgbColor LightSlateGray
		{
			get
			{
				return new PdfRgbColor(119, 136, 153);
			}
		}

		/// <summary>
		/// Pdf LightSteelBlue color.
		/// </summary>
		public static PdfRgbColor LightSteelBlue
		{
			get
			{
				return new PdfRgbColor(176, 196, 222);
			}
		}

		/// <summary>
		/// Pdf LightYellow color.
		/// </summary>
		public static PdfRgbColor LightYellow
		{
			get
			{
				return new PdfRgbColor(255, 255, 224);
			}
		}

		/// <summary>
		/// Pdf Lime color.
		/// </summary>
		public static PdfRgbColor Lime
		{
			get
			{
				return new PdfRgbColor(0, 255, 0);
			}
		}

		/// <summary>
		/// Pdf LimeGreen color.
		/// </summary>
		public static PdfRgbColor LimeGreen
		{
			get
			{
				return new PdfRgbColor(50, 205, 50);
			}
		}

		/// <summary>
		/// Pdf Linen color.
		/// </summary>
		public static PdfRgbColor Linen
		{
			get
			{
				return new PdfRgbColor(250, 240, 230);
			}
		}

		/// <summary>
		/// Pdf Magenta color.
		/// </summary>
		public static PdfRgbColor Magenta
		{
			get
			{
				// Same components as Fuchsia.
				return new PdfRgbColor(255, 0, 255);
			}
		}

		/// <summary>
		/// Pdf Maroon color.
		/// </summary>
		public static PdfRgbColor Maroon
		{
			get
			{
				return new PdfRgbColor(128, 0, 0);
			}
		}

		/// <summary>
		/// Pdf MediumAquamarine color.
		/// </summary>
		public static PdfRgbColor MediumAquamarine
		{
			get
			{
				return new PdfRgbColor(102, 205, 170);
			}
		}

		/// <summary>
		/// Pdf MediumBlue color.
		/// </summary>
		public static PdfRgbColor MediumBlue
		{
			get
			{
				return new PdfRgbColor(0, 0, 205);
			}
		}

		/// <summary>
		/// Pdf MediumOrchid color.
		/// </summary>
		public static PdfRgbColor MediumOrchid
		{
			get
			{
				return new PdfRgbColor(186, 85, 211);
			}
		}

		/// <summary>
		/// Pdf MediumPurple color.
		/// </summary>
		public static PdfRgbColor MediumPurple
		{
			get
			{
				return new PdfRgbColor(147, 112, 219);
			}
		}

		/// <summary>
		/// Pdf MediumSeaGreen color.
		/// </summary>
		public static PdfRgbColor MediumSeaGreen
		{
			get
			{
				return new PdfRgbColor(60, 179, 113);
			}
		}

		/// <summary>
		/// Pdf MediumSlateBlue color.
		/// </summary>
		public static PdfRgbColor MediumSlateBlue
		{
			get
			{
				return new PdfRgbColor(123, 104, 238);
			}
		}

		/// <summary>
		/// Pdf MediumSpringGreen color.
		/// </summary>
		public static PdfRgbColor MediumSpringGreen
		{
			get
			{
				return new PdfRgbColor(0, 250, 154);
			}
		}

		/// <summary>
		/// Pdf MediumTurquoise color.
		/// </summary>
		public static PdfRgbColor MediumTurquoise
		{
			get
			{
				return new PdfRgbColor(72, 209, 204);
			}
		}

		/// <summary>
		/// Pdf MediumVioletRed color.
		/// </summary>
		public static PdfRgbColor MediumVioletRed
		{
			get
			{
				return new PdfRgbColor(199, 21, 133);
			}
		}

		/// <summary>
		/// Pdf MidnightBlue color.
		/// </summary>
		public static PdfRgbColor MidnightBlue
		{
			get
			{
				return new PdfRgbColor(25, 25, 112);
			}
		}

		/// <summary>
		/// Pdf MintCream color.
		/// </summary>
		public static PdfRgbColor MintCream
		{
			get
			{
				return new PdfRgbColor(245, 255, 250);
			}
		}

		/// <summary>
		/// Pdf MistyRose color.
		/// </summary>
		public static PdfRgbColor MistyRose
		{
			get
			{
				return new PdfRgbColor(255, 228, 225);
			}
		}

		/// <summary>
		/// Pdf Moccasin color.
		/// </summary>
		public static PdfRgbColor Moccasin
		{
			get
			{
				return new PdfRgbColor(255, 228, 181);
			}
		}

		/// <summary>
		/// Pdf NavajoWhite color.
		/// </summary>
		public static PdfRgbColor NavajoWhite
		{
			get
			{
				return new PdfRgbColor(255, 222, 173);
			}
		}

		/// <summary>
		/// Pdf Navy color.
		/// </summary>
		public static PdfRgbColor Navy
		{
			get
			{
				return new PdfRgbColor(0, 0, 128);
			}
		}

		/// <summary>
		/// Pdf OldLace color.
		/// </summary>
		public static PdfRgbColor OldLace
		{
			get
			{
				return new PdfRgbColor(253, 245, 230);
			}
		}

		/// <summary>
		/// Pdf Olive color.
		/// </summary>
		public static PdfRgbColor Olive
		{
			get
			{
				return new PdfRgbColor(128, 128, 0);
			}
		}

		/// <summary>
		/// Pdf OliveDrab color.
		/// </summary>
		public static PdfRgbColor OliveDrab
		{
			get
			{
				return new PdfRgbColor(107, 142, 35);
			}
		}

		/// <summary>
		/// Pdf Orange color.
		/// </summary>
		public static PdfRgbColor Orange
		{
			get
			{
				return new PdfRgbColor(255, 165, 0);
			}
		}

		/// <summary>
		/// Pdf OrangeRed color.
		/// </summary>
		public static PdfRgbColor OrangeRed
		{
			get
			{
				return new PdfRgbColor(255, 69, 0);
			}
		}

		/// <summary>
		/// Pdf Orchid color.
		/// </summary>
		public static PdfRgbColor Orchid
		{
			get
			{
				return new PdfRgbColor(218, 112, 214);
			}
		}

		/// <summary>
		/// Pdf PaleGoldenrod color.
		/// </summary>
		public static PdfRgbColor PaleGoldenrod
		{
			get
			{
				return new PdfRgbColor(238, 232, 170);
			}
		}

		/// <summary>
		/// Pdf PaleGreen color.
		/// </summary>
		public static PdfRgbColor PaleGreen
		{
			get
			{
				return new PdfRgbColor(152, 251, 152);
			}
		}

		/// <summary>
		/// Pdf PaleTurquoise color.
		/// </summary>
		public static PdfRgbColor PaleTurquoise
		{
			get
			{
				return new PdfRgbColor(175, 238, 238);
			}
		}

		/// <summary>
		/// Pdf PaleVioletRed color.
		/// </summary>
		public static PdfRgbColor PaleVioletRed
		{
			get
			{
				return new PdfRgbColor(219, 112, 147);
			}
		}

		/// <summary>
		/// Pdf PapayaWhip color.
		/// </summary>
		public static PdfRgbColor PapayaWhip
		{
			get
			{
				return new PdfRgbColor(255, 239, 213);
			}
		}

		/// <summary>
		/// Pdf PeachPuff color.
		/// </summary>
		public static PdfRgbColor PeachPuff
		{
			get
			{
				return new PdfRgbColor(255, 218, 185);
			}
		}

		/// <summary>
		/// Pdf Peru color.
		/// </summary>
		public static PdfRgbColor Peru
		{
			get
			{
				return new PdfRgbColor(205, 133, 63);
			}
		}

		/// <summary>
		/// Pdf Pink color.
		/// </summary>
		public static PdfRgbColor Pink
		{
			get
			{
				return new PdfRgbColor(255, 192, 203);
			}
		}

		/// <summary>
		/// Pdf Plum color.
		/// </summary>
		public static PdfRgbColor Plum
		{
			get
			{
				return new PdfRgbColor(221, 160, 221);
			}
		}

		/// <summary>
		/// Pdf PowderBlue color.
		/// </summary>
		public static PdfRgbColor PowderBlue
		{
			get
			{
				return new PdfRgbColor(176, 224, 230);
			}
		}

		/// <summary>
		/// Pdf Purple color.
		/// </summary>
		public static PdfRgbColor Purple
		{
			get
			{
				return new PdfRgbColor(128, 0, 128);
			}
		}

		/// <summary>
		/// Pdf Red color.
		/// </summary>
		public static PdfRgbColor Red
		{
			get
			{
				// Pure channel colors such as Red, Lime and Blue map to exactly 1 and 0 in
				// GetComponents.
				return new PdfRgbColor(255, 0, 0);
			}
		}

		/// <summary>
		/// Pdf RosyBrown color.
		/// </summary>
		public static PdfRgbColor RosyBrown
		{
			get
			{
				return new PdfRgbColor(188, 143, 143);
			}
		}

		/// <summary>
		/// Pdf RoyalBlue color.
		/// </summary>
		public static PdfRgbColor RoyalBlue
		{
			get
			{
				return new PdfRgbColor(65, 105, 225);
			}
		}

		/// <summary>
		/// Pdf SaddleBrown color.
		/// </summary>
		public static PdfRgbColor SaddleBrown
		{
			get
			{
				return new PdfRgbColor(139, 69, 19);
			}
		}

		/// <summary>
		/// Pdf Salmon color.
		/// </summary>
		public static PdfRgbColor Salmon
		{
			get
			{
				return new PdfRgbColor(250, 128, 114);
			}
		}

		/// <summary>
		/// Pdf SandyBrown color.
		/// </summary>
		public static PdfRgbColor SandyBrown
		{
			get
			{
				return new PdfRgbColor(244, 164, 96);
			}
		}

		/// <summary>
		/// Pdf SeaGreen color.
		/// </summary>
		public static PdfRgbColor SeaGreen
		{
			get
			{
				return new PdfRgbColor(46, 139, 87);
			}
		}

		/// <summary>
		/// Pdf SeaShell color.
		/// </summary>
		public static PdfRgbColor SeaShell
		{
			get
			{
				return new PdfRgbColor(255, 245, 238);
			}
		}

		/// <summary>
		/// Pdf Sienna color.
		/// </summary>
		public static PdfRgbColor Sienna
		{
			get
			{
				return new PdfRgbColor(160, 82, 45);
			}
		}

		/// <summary>
		/// Pdf Silver color.
		/// </summary>
		public static PdfRgbColor Silver
		{
			get
			{
				return new PdfRgbColor(192, 192, 192);
			}
		}

		/// <summary>
		/// Pdf SkyBlue color.
		/// </summary>
		public static PdfRgbColor SkyBlue
		{
			get
			{
				return new PdfRgbColor(135, 206, 235);
			}
		}

		/// <summary>
		/// Pdf SlateBlue color.
		/// </summary>
		public static PdfRgbColor SlateBlue
		{
			get
			{
				return new PdfRgbColor(106, 90, 205);
			}
		}

		/// <summary>
		/// Pdf SlateGray color.
		/// </summary>
		public static PdfRgbColor SlateGray
		{
			get
			{
				return new PdfRgbColor(112, 128, 144);
			}
		}

		/// <summary>
		/// Pdf Snow color.
		/// </summary>
		public static PdfRgbColor Snow
		{
			get
			{
				return new PdfRgbColor(255, 250, 250);
			}
		}

		/// <summary>
		/// Pdf SpringGreen color.
		/// </summary>
		public static PdfRgbColor SpringGreen
		{
			get
			{
				return new PdfRgbColor(0, 255, 127);
			}
		}

		/// <summary>
		/// Pdf SteelBlue color.
		/// </summary>
		public static PdfRgbColor SteelBlue
		{
			get
			{
				return new PdfRgbColor(70, 130, 180);
			}
		}

		/// <summary>
		/// Pdf Tan color.
		/// </summary>
		public static PdfRgbColor Tan
		{
			get
			{
				return new PdfRgbColor(210, 180, 140);
			}
		}

		/// <summary>
		/// Pdf Teal color.
		/// </summary>
		public static PdfRgbColor Teal
		{
			get
			{
				return new PdfRgbColor(0, 128, 128);
			}
		}

		/// <summary>
		/// Pdf Thistle color.
		/// </summary>
		public static PdfRgbColor Thistle
		{
			get
			{
				return new PdfRgbColor(216, 191, 216);
			}
		}

		/// <summary>
		/// Pdf Tomato color.
		/// </summary>
		public static PdfRgbColor Tomato
		{
			get
			{
				return new PdfRgbColor(255, 99, 71);
			}
		}

		/// <summary>
		/// Pdf Turquoise color.
		/// </summary>
		public static PdfRgbColor Turquoise
		{
			get
			{
				return new PdfRgbColor(64, 224, 208);
			}
		}

		/// <summary>
		/// Pdf Violet color.
		/// </summary>
		public static PdfRgbColor Violet
		{
			get
			{
				return new PdfRgbColor(238, 130, 238);
			}
		}

		/// <summary>
		/// Pdf Wheat color.
		/// </summary>
		public static PdfRgbColor Wheat
		{
			get
			{
				return new PdfRgbColor(245, 222, 179);
			}
		}

		/// <summary>
		/// Pdf White color.
		/// </summary>
		public static PdfRgbColor White
		{
			get
			{
				// White maps to (1, 1, 1) and Black maps to (0, 0, 0) in GetComponents.
				return new PdfRgbColor(255, 255, 255);
			}
		}

		/// <summary>
		/// Pdf WhiteSmoke color.
		/// </summary>
		public static PdfRgbColor WhiteSmoke
		{
			get
			{
				return new PdfRgbColor(245, 245, 245);
			}
		}

		/// <summary>
		/// Pdf Yellow color.
		/// </summary>
		public static PdfRgbColor Yellow
		{
			get
			{
				return new PdfRgbColor(255, 255, 0);
			}
		}

		/// <summary>
		/// Pdf YellowGreen color.
		/// </summary>
		public static PdfRgbColor YellowGreen
		{
			get
			{
				return new PdfRgbColor(154, 205, 50);
			}
		}
	}
}
