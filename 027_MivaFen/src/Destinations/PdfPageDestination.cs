/*
 * Gives typed access to a page destination's COS array, laid out as [page, /Mode, parameters...],
 * where the mode name in slot 1 decides which slots hold left, top, right, bottom and zoom. Each
 * coordinate property first reads ZoomMode and then reads or writes its slot for that mode; for
 * modes that don't use the value, the getter returns 0 and the setter ignores the write. Changing
 * ZoomMode rewrites slot 1, and AdjustParameters then trims or pads the array to that mode's
 * length, keeping whatever earlier parameters still fit.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    /// <summary>
    /// An abstract page destination.
    /// </summary>
    public abstract class PdfPageDestination : PdfDestination
    {
        #region Constructors

        public PdfPageDestination()
        {
        }

        #endregion

        #region Properties

        public PdfDestinationZoomMode ZoomMode
        {
            get
            {
                PdfDestinationZoomMode mode = PdfDestinationZoomMode.XYZ;
                // A slot value that isn't a name, or a name that isn't recognised, falls back to
                // XYZ instead of failing.
                PdfCosName name = ListPage[1] as PdfCosName;
                if (name != null)
                {
                    string value = name.Value;
                    if (value == "XYZ")
                    {
                        mode = PdfDestinationZoomMode.XYZ;
                    }
                    else if (value == "Fit")
                    {
                        mode = PdfDestinationZoomMode.Fit;
                    }
                    else if (value == "FitH")
                    {
                        mode = PdfDestinationZoomMode.FitH;
                    }
                    else if (value == "FitV")
                    {
                        mode = PdfDestinationZoomMode.FitV;
                    }
                    else if (value == "FitB")
                    {
                        mode = PdfDestinationZoomMode.FitB;
                    }
                    else if (value == "FitR")
                    {
                        mode = PdfDestinationZoomMode.FitR;
                    }
                    else if (value == "FitBH")
                    {
                        mode = PdfDestinationZoomMode.FitBH;
                    }
                    else if (value == "FitBV")
                    {
                        mode = PdfDestinationZoomMode.FitBV;
                    }
                }
                return mode;
            }
            set
            {
                // The name is rewritten and the array resized only when the mode actually changes,
                // so setting the same mode keeps all parameters.
                if (value != ZoomMode)
                {
                    // The enum member's name is prefixed with a slash to form the mode name; for
                    // example, FitH becomes /FitH.
                    ListPage[1] = new PdfCosName("/" + value.ToString());
                    AdjustParameters();
                }
            }
        }

        public virtual double Top
        {
            get
            {
                double top = 0;
                // Top is slot 3 in [page, /XYZ, left, top, zoom], slot 2 in [page, /FitH, top] and
                // slot 5 in [page, /FitR, left, bottom, right, top]. Fit, FitB, FitV and FitBV
                // have no top and read as 0.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        top = ListPage.GetElementAsNumber(3);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        top = ListPage.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        top = ListPage.GetElementAsNumber(5);
                        break;
                }
                return top;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        ListPage[3] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        ListPage[2] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        ListPage[5] = new PdfCosNumber(value);
                        break;
                }
            }
        }

        public double Left
        {
            get
            {
                double left = 0;
                // Left is slot 2 in every mode that has one. Fit, FitH, FitB and FitBH carry no
                // left, so the value stays 0.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitBV:
                        left = ListPage.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.Fit:
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitB:
                    case PdfDestinationZoomMode.FitBH:
                        break;
                }
                return left;
            }
            set
            {
                // Writes for modes without a left coordinate are dropped.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitBV:
                        ListPage[2] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.Fit:
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitB:
                    case PdfDestinationZoomMode.FitBH:
                        break;
                }
            }
        }

        public double Bottom
        {
            get
            {
                double bottom = 0;
                // Bottom and Right exist only in FitR, at slots 3 and 4; in other modes they read
                // as 0 and writes are ignored.
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    bottom = ListPage.GetElementAsNumber(3);
                }
                return bottom;
            }
            set
            {
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    ListPage[3] = new PdfCosNumber(value);
                }
            }
        }

        public double Right
        {
            get
            {
                double right = 0;
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    right = ListPage.GetElementAsNumber(4);
                }
                return right;
            }
            set
            {
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    ListPage[4] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor to use on the destination page. The value is a percentage.
        /// </summary>
        public double Zoom
        {
            get
            {
                double zoom = 0;
                // Slot 4 holds the zoom as a factor and it is returned as a percentage, so a
                // stored 1.5 reads as 150. Modes other than XYZ read as 0.
                if (ZoomMode == PdfDestinationZoomMode.XYZ)
                {
                    zoom = ListPage.GetElementAsNumber(4);
                }
                return zoom * 100;
            }
            set
            {
                // Negative percentages are clamped to 0 and the value is then stored as a factor,
                // so 150 is written as 1.5.
                if (value < 0)
                {
                    value = 0;
                }
                if (ZoomMode == PdfDestinationZoomMode.XYZ)
                {
                    ListPage[4] = new PdfCosNumber(value / 100);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resizes the array to the length the current mode needs by dropping or appending trailing
        /// entries, so the old values that remain are reused. For example, switching [p, /XYZ, 10,
        /// 20, 1] to FitH leaves [p, /FitH, 10], and Top then reads 10.
        /// </summary>
        private void AdjustParameters()
        {
            switch (ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    while (ListPage.Length > 5)
                    {
                        ListPage.RemoveAt(ListPage.Length - 1);
                    }
                    // New slots are filled with 0.
                    while (ListPage.Length < 5)
                    {
                        ListPage.Add(new PdfCosNumber(0));
                    }
                    break;
                case PdfDestinationZoomMode.Fit:
                case PdfDestinationZoomMode.FitB:
                    // Fit and FitB take only the page and the mode, so any extra entries are
                    // removed.
                    while (ListPage.Length > 2)
                    {
                        ListPage.RemoveAt(ListPage.Length - 1);
                    }
                    break;
                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBV:
                case PdfDestinationZoomMode.FitBH:
                    while (ListPage.Length > 3)
                    {
                        ListPage.RemoveAt(ListPage.Length - 1);
                    }
                    while (ListPage.Length < 3)
                    {
                        ListPage.Add(new PdfCosNumber(0));
                    }
                    break;
                case PdfDestinationZoomMode.FitR:
                    // FitR is padded up to six entries, but a longer array isn't trimmed.
                    while (ListPage.Length < 6)
                    {
                        ListPage.Add(new PdfCosNumber(0));
                    }
                    break;
            }
        }

        #endregion
    }
}
