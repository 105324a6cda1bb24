/*
 * Reads and writes a page destination stored in a COS array, where element 1 names the zoom mode
 * and the later elements hold coordinates and zoom. Each coordinate property first asks ZoomMode
 * which slot that mode uses, so the same index means different things in different modes. In a
 * mode that lacks a coordinate, the getter returns 0 and the setter does nothing. Changing
 * ZoomMode rewrites the name, then AdjustArrayLength pads with zeros or trims, so later coordinate
 * writes land in existing slots.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public abstract class PdfPageDestination: PdfDestination
	{
		public PdfPageDestination()
		{
		}

		public PdfDestinationZoomMode ZoomMode
		{
			get
			{
				// XYZ is the fallback when element 1 is not a name or is an unrecognized name.
				PdfDestinationZoomMode result = PdfDestinationZoomMode.XYZ;

				PdfCosName value = _destinationArray[1] as PdfCosName;
				if (value != null)
				{
					string modeName = value.Value;

					if (modeName == "/XYZ")
					{
						result = PdfDestinationZoomMode.XYZ;
					}
					else if (modeName == "/Fit")
					{
						result = PdfDestinationZoomMode.Fit;
					}
					else if (modeName == "/FitH")
					{
						result = PdfDestinationZoomMode.FitH;
					}
					else if (modeName == "/FitV")
					{
						result = PdfDestinationZoomMode.FitV;
					}
					else if (modeName == "/FitB")
					{
						result = PdfDestinationZoomMode.FitB;
					}
					else if (modeName == "/FitR")
					{
						result = PdfDestinationZoomMode.FitR;
					}
					else if (modeName == "/FitBH")
					{
						result = PdfDestinationZoomMode.FitBH;
					}
					else if (modeName == "/FitBV")
					{
						result = PdfDestinationZoomMode.FitBV;
					}
				}

				return result;
			}
			set
			{
				// Because a missing or unknown name already reads as XYZ, setting XYZ in that
				// state writes nothing and leaves the array length alone.
				if (value != this.ZoomMode)
				{
					// The name is the enum name with a leading slash, which matches what the
					// getter parses.
					_destinationArray[1] = new PdfCosName("/" + value.ToString());
					// Resizing after a mode change keeps values by position, not by meaning. For
					// example, [page, /XYZ, 10, 20, 1] switched to FitH becomes [page, /FitH, 10],
					// so the old left 10 now reads as Top.
					this.AdjustArrayLength();
				}
			}
		}

		public virtual double Top
		{
			get
			{
				double result = 0.0;

				// Top lives at index 3 for XYZ, 2 for FitH and FitBH, and 5 for FitR.
				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						result = _destinationArray.GetElementAsNumber(3);
						break;
					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						result = _destinationArray.GetElementAsNumber(2);
						break;
					case PdfDestinationZoomMode.FitR:
						result = _destinationArray.GetElementAsNumber(5);
						break;
				}

				return result;
			}
			set
			{
				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						_destinationArray[3] = new PdfCosNumber(value);
						break;
					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						_destinationArray[2] = new PdfCosNumber(value);
						break;
					case PdfDestinationZoomMode.FitR:
						_destinationArray[5] = new PdfCosNumber(value);
						break;
				}
			}
		}


		public double Left
		{
			get
			{
				double result = 0.0;

				// Left shares index 2 with FitH's Top, which is why FitH and FitBH are not listed
				// here.
				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitBV:
						result = _destinationArray.GetElementAsNumber(2);
						break;
				}

				return result;
			}
			set
			{
				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitBV:
						_destinationArray[2] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Bottom
		{
			get
			{
				double result = 0.0;

				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						result = _destinationArray.GetElementAsNumber(3);
						break;
				}

				return result;
			}
			set
			{
				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						_destinationArray[3] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Right
		{
			get
			{
				double result = 0.0;

				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						result = _destinationArray.GetElementAsNumber(4);
						break;
				}

				return result;
			}
			set
			{
				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.FitR:
						_destinationArray[4] = new PdfCosNumber(value);
						break;
				}
			}
		}

		public double Zoom
		{
			get
			{
				double result = 0.0;

				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						result = _destinationArray.GetElementAsNumber(4);
						break;
				}

				// The array stores a scale factor and the property exposes a percentage: a stored
				// 1.5 reads as 150.
				return result * 100.0;
			}
			set
			{
				// Negative zoom is clamped to 0 before dividing, so setting 150 stores 1.5 and
				// setting -20 stores 0.
				if (value < 0)
				{
					value = 0;
				}

				switch (this.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						_destinationArray[4] = new PdfCosNumber(value / 100.0);
						break;
				}
			}
		}

		private void AdjustArrayLength()
		{
			switch (this.ZoomMode)
			{
				case PdfDestinationZoomMode.XYZ:
					// XYZ needs exactly five elements: page, mode, left, top and zoom.
					while (_destinationArray.Length > 5)
					{
						_destinationArray.RemoveAt(_destinationArray.Length - 1);
					}

					while (_destinationArray.Length < 5)
					{
						_destinationArray.Add(new PdfCosNumber(0.0));
					}
					break;
				case PdfDestinationZoomMode.Fit:
				case PdfDestinationZoomMode.FitB:
					// Fit and FitB are only trimmed to two elements; a shorter array is not
					// padded.
					while (_destinationArray.Length > 2)
					{
						_destinationArray.RemoveAt(_destinationArray.Length - 1);
					}
					break;
				case PdfDestinationZoomMode.FitH:
				case PdfDestinationZoomMode.FitV:
				case PdfDestinationZoomMode.FitBH:
				case PdfDestinationZoomMode.FitBV:
					while (_destinationArray.Length > 3)
					{
						_destinationArray.RemoveAt(_destinationArray.Length - 1);
					}

					while (_destinationArray.Length < 3)
					{
						_destinationArray.Add(new PdfCosNumber(0.0));
					}
					break;
				case PdfDestinationZoomMode.FitR:
					// FitR is padded to at least six elements but never trimmed.
					while (_destinationArray.Length < 6)
					{
						_destinationArray.Add(new PdfCosNumber(0.0));
					}
					break;
			}
		}
	}
}
