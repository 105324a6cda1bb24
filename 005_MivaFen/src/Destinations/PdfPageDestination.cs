namespace MivaFen.Destinations
{
	/// <summary>
	/// Provides base class for PdfPageDirectDestination, PdfPageNumberDestination.
	/// </summary>
	public abstract class PdfPageDestination : PdfDestination
	{
		/// <summary>
		/// Initialize new instance of PdfPageDestination.
		/// </summary>
		public PdfPageDestination()
		{ }

		/// <summary>
		/// Gets page view zoom value.
		/// </summary>
		public PdfDestinationZoomMode ZoomMode
		{
			get
			{
				var zoomMode = PdfDestinationZoomMode.XYZ;

				// Slot 1 holds the mode name; unknown or missing names read as XYZ.
				var destinationModeValue = PdfCosArray[1] as Core.Cos.PdfCosName;

				if (destinationModeValue != null)
					switch (destinationModeValue.Value)
					{
						case "/XYZ":
							zoomMode = PdfDestinationZoomMode.XYZ;
							break;
						case "/Fit":
							zoomMode = PdfDestinationZoomMode.Fit;
							break;
						case "/FitH":
							zoomMode = PdfDestinationZoomMode.FitH;
							break;
						case "/FitV":
							zoomMode = PdfDestinationZoomMode.FitV;
							break;
						case "/FitB":
							zoomMode = PdfDestinationZoomMode.FitB;
							break;
						case "/FitR":
							zoomMode = PdfDestinationZoomMode.FitR;
							break;
						case "/FitBH":
							zoomMode = PdfDestinationZoomMode.FitBH;
							break;
						case "/FitBV":
							zoomMode = PdfDestinationZoomMode.FitBV;
							break;
					}
				return zoomMode;
			}
			set
			{
				if (value != ZoomMode)
				{
					// The name is built from the enum text, so enum member names must match the
					// mode names.
					PdfCosArray[1] = new Core.Cos.PdfCosName("/" + value);
					// Resizes the array to the new mode's argument count so the index-based
					// properties stay in range.
					AdjustParameters();
				}
			}
		}

		/// <summary>
		/// Gets or sets vertical page view destination so that top edge of page is shown at window top edge.
		/// </summary>
		public virtual double Top
		{
			get
			{
				double top = 0;

				// Index of top depends on mode: XYZ uses 3, FitH and FitBH use 2, FitR uses 5;
				// other modes have no top and read as 0.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						top = PdfCosArray.GetElementAsNumber(3);
						break;
					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						top = PdfCosArray.GetElementAsNumber(2);
						break;
					case PdfDestinationZoomMode.FitR:
						top = PdfCosArray.GetElementAsNumber(5);
						break;
				}

				return top;
			}
			set
			{
				// Writes in modes without a top value are dropped.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						PdfCosArray[3] = new Core.Cos.PdfCosNumber(value);
						break;
					case PdfDestinationZoomMode.FitH:
					case PdfDestinationZoomMode.FitBH:
						PdfCosArray[2] = new Core.Cos.PdfCosNumber(value);
						break;
					case PdfDestinationZoomMode.FitR:
						PdfCosArray[5] = new Core.Cos.PdfCosNumber(value);
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets horizontal page view destination so that left edge of page is shown at window left edge.
		/// </summary>
		public double Left
		{
			get
			{
				double left = 0;

				// Left shares index 2 with Top in FitH and FitBH, so only the listed modes expose
				// it.
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitBV:
						left = PdfCosArray.GetElementAsNumber(2);
						break;
				}

				return left;
			}
			set
			{
				switch (ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
					case PdfDestinationZoomMode.FitV:
					case PdfDestinationZoomMode.FitR:
					case PdfDestinationZoomMode.FitBV:
						PdfCosArray[2] = new Core.Cos.PdfCosNumber(value);
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets bottom page view destination so that bottom edge of page is shown at bottom of window.
		/// </summary>
		public double Bottom
		{
			get
			{
				double vBottom = 0;

				if (ZoomMode == PdfDestinationZoomMode.FitR)
					vBottom = PdfCosArray.GetElementAsNumber(3);

				return vBottom;
			}
			set
			{
				if (ZoomMode == PdfDestinationZoomMode.FitR)
					PdfCosArray[3] = new Core.Cos.PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets right page view destination so that right edge of page is shown at window right edge.
		/// </summary>
		public double Right
		{
			get
			{
				double right = 0;

				if (ZoomMode == PdfDestinationZoomMode.FitR)
					right = PdfCosArray.GetElementAsNumber(4);

				return right;
			}
			set
			{
				if (ZoomMode == PdfDestinationZoomMode.FitR)
					PdfCosArray[4] = new Core.Cos.PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets zooming factor to be used on page. This is valid only when ZoomMode is associated with XYZ value.
		/// If factor is equal to null, current zoom factor is used on page..
		/// </summary>
		public double Zoom
		{
			get
			{
				double zoom = 0;

				if (ZoomMode == PdfDestinationZoomMode.XYZ)
					zoom = PdfCosArray.GetElementAsNumber(4);

				// The stored factor is a fraction; 1 in the array reads as 100.
				return zoom * 100;
			}
			set
			{
				// Negative zoom is clamped to 0 before being stored as a fraction, so 150 is
				// stored as 1.5.
				if (value < 0)
					value = 0;

				if (ZoomMode == PdfDestinationZoomMode.XYZ)
					PdfCosArray[4] = new Core.Cos.PdfCosNumber(value / 100);
			}
		}

		private void AdjustParameters()
		{
			// Create default zoom mode array
			switch (ZoomMode)
			{
				case PdfDestinationZoomMode.XYZ:

					while (PdfCosArray.Length > 5)
						PdfCosArray.RemoveAt(PdfCosArray.Length - 1);

					while (PdfCosArray.Length < 5)
						PdfCosArray.Add(new Core.Cos.PdfCosNumber(0));
					break;
				case PdfDestinationZoomMode.Fit:
				case PdfDestinationZoomMode.FitB:

					while (PdfCosArray.Length > 2)
						PdfCosArray.RemoveAt(PdfCosArray.Length - 1);
					break;

				case PdfDestinationZoomMode.FitH:
				case PdfDestinationZoomMode.FitV:
				case PdfDestinationZoomMode.FitBH:
				case PdfDestinationZoomMode.FitBV:

					while (PdfCosArray.Length > 3)
						PdfCosArray.RemoveAt(PdfCosArray.Length - 1);

					while (PdfCosArray.Length < 3)
						PdfCosArray.Add(new Core.Cos.PdfCosNumber(0));
					break;

				case PdfDestinationZoomMode.FitR:

					// FitR is only padded; excess elements are not trimmed.
					while (PdfCosArray.Length < 6)
						PdfCosArray.Add(new Core.Cos.PdfCosNumber(0));
					break;
			}
		}
	}
}
