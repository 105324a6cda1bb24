/*
 * Reads and writes the fit mode and coordinates of a page destination array laid out as target,
 * mode name, then numbers that depend on the mode. Each coordinate property picks its array slot
 * from ZoomMode. In modes without that coordinate, it reads 0 and ignores a set value. Changing
 * ZoomMode rewrites element 1 and then resizes the array to suit the new mode.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public abstract class PdfPageDestination : PdfDestination
	{
		public PdfPageDestination()
		{
		}
	   
		public PdfDestinationZoomMode ZoomMode
		{
			get
			{
				// A missing, non-name or unknown mode name reads as XYZ.
				var mode = PdfDestinationZoomMode.XYZ;

				var n = this.CosArray[1] as PdfCosName;

				if (n != null)
				{
					string name = n.Value;

					if (name == "/XYZ") 
						mode = PdfDestinationZoomMode.XYZ;
					else if (name == "/Fit")
						mode = PdfDestinationZoomMode.Fit;
					else if (name == "/FitH")
						mode = PdfDestinationZoomMode.FitH;
					else if (name == "/FitV")
						mode = PdfDestinationZoomMode.FitV;
					else if (name == "/FitB")
						mode = PdfDestinationZoomMode.FitB;
					else if (name == "/FitR")
						mode = PdfDestinationZoomMode.FitR;
					else if (name == "/FitBH")
						mode = PdfDestinationZoomMode.FitBH;
					else if (name == "/FitBV")
						mode = PdfDestinationZoomMode.FitBV;
				}

				return mode;
			}

			set
			{
				if (value != this.ZoomMode)
				{
					// The enum name gets a leading slash, so FitH is written as /FitH, the same
					// form the getter compares against.
					this.CosArray[1] = new PdfCosName("/" + value.ToString());
					this.UpdateArray();
				}
			}
		}

		public virtual double Top
		{
			get
			{
				double v = 0;

				// Top is element 3 in XYZ, element 2 in FitH and FitBH, and element 5 in FitR.
				// Other modes read 0, and the setter does nothing for them.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						v = this.CosArray.GetElementAsNumber(3);
						break;

					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						v = this.CosArray.GetElementAsNumber(2);
						break;

					case PdfDestinationZoomMode.FitR:
						v = this.CosArray.GetElementAsNumber(5);
						break;
				}

				return v;
			}

			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						this.CosArray[3] = new PdfCosNumber(value);
						break;

					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						this.CosArray[2] = new PdfCosNumber(value);
						break;

					case PdfDestinationZoomMode.FitR:
						this.CosArray[5] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Left
		{
			get
			{
				double v = 0;

				// Left is element 2 in XYZ, FitV, FitR and FitBV.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitBV:
						v = this.CosArray.GetElementAsNumber(2);
						break;
				}

				return v;
			}

			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitBV:
						this.CosArray[2] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Bottom
		{
			get
			{
				double v = 0;

				// Bottom (element 3) and Right (element 4, below) exist only in FitR.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						v = this.CosArray.GetElementAsNumber(3);
						break; 
				}

				return v;
			}

			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						this.CosArray[3] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Right
		{
			get
			{
				double v = 0;

				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						v = this.CosArray.GetElementAsNumber(4);
						break;
				}

				return v;
			}

			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						this.CosArray[4] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Zoom
		{
			get 
			{
				double v = 0;

				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						v = this.CosArray.GetElementAsNumber(4);
						break;
				}

				// The stored factor is shown as a percent, so a stored 1.5 reads as 150.
				return v * 100;
			}

			set 
			{
				// Negative values become 0, and setting 150 stores 1.5.
				if (value < 0)
					value = 0;   
             
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						this.CosArray[4] = new PdfCosNumber(value / 100);
						break;
				}
			}
		}

		private void UpdateArray()
		{
			// Trims the array or pads it with zeros to the mode's length: 5 for XYZ, 2 for Fit and
			// FitB, and 3 for FitH, FitV, FitBH and FitBV. FitR is only padded, to at least 6.
			// Elements that stay keep their old values, so switching from XYZ to FitR leaves the
			// old left, top and zoom at elements 2 to 4.
			PdfCosArray cosarray = CosArray;

			switch (ZoomMode)
			{
				case PdfDestinationZoomMode.XYZ:
					while (cosarray.Length > 5)
						cosarray.RemoveAt(cosarray.Length - 1);
					while (cosarray.Length < 5)
						cosarray.Add(new PdfCosNumber(0));
					break;

				case PdfDestinationZoomMode.Fit:
				case PdfDestinationZoomMode.FitB:
					while (cosarray.Length > 2)
						cosarray.RemoveAt(cosarray.Length - 1);
					break;

				case PdfDestinationZoomMode.FitH:
				case PdfDestinationZoomMode.FitV:
				case PdfDestinationZoomMode.FitBH:
				case PdfDestinationZoomMode.FitBV:
					while (cosarray.Length > 3)
						cosarray.RemoveAt(cosarray.Length - 1);
					while (cosarray.Length < 3)
						cosarray.Add(new PdfCosNumber(0));
					break;

				case PdfDestinationZoomMode.FitR:
					while (cosarray.Length < 6)
						cosarray.Add(new PdfCosNumber(0));
					break;
			}
		}
	}
}
