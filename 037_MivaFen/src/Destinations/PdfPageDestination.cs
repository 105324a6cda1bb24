/*
 * Exposes the zoom mode and position values of a PDF page destination array, laid out as [page,
 * /Mode, parameters...], as typed properties. ZoomMode reads the name at index 1, and each
 * coordinate property uses ZoomMode to choose which index, if any, holds its value. Modes without
 * that value read 0 and ignore writes. Changing ZoomMode rewrites the name and calls AnalyzeArray
 * to pad or trim the array to the length the new mode needs.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public abstract class PdfPageDestination : PdfDestination
    {
        public PdfPageDestination()
            : base()
        {
        }

        public PdfDestinationZoomMode ZoomMode
        {
            get
            {
                // A missing or unrecognised mode name is read as XYZ.
                PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;
                PdfCosName name = dataArray[1] as PdfCosName;
                if (name != null)
                {
                    string modeName = name.Value;
                    if (modeName == XYZ)
                        zoomMode = PdfDestinationZoomMode.XYZ;
                    else if (modeName == Fit)
                        zoomMode = PdfDestinationZoomMode.Fit;
                    else if (modeName == FitH)
                        zoomMode = PdfDestinationZoomMode.FitH;
                    else if (modeName == FitV)
                        zoomMode = PdfDestinationZoomMode.FitV;
                    else if (modeName == FitB)
                        zoomMode = PdfDestinationZoomMode.FitB;
                    else if (modeName == FitR)
                        zoomMode = PdfDestinationZoomMode.FitR;
                    else if (modeName == FitBH)
                        zoomMode = PdfDestinationZoomMode.FitBH;
                    else if (modeName == FitBV)
                        zoomMode = PdfDestinationZoomMode.FitBV;
                }

                return zoomMode;
            }
            set
            {
                // Setting the current mode does nothing, so its parameters are kept.
                if (value != ZoomMode)
                {
                    // The stored name is zoomModePrefix followed by the enum member's name.
                    dataArray[1] = new PdfCosName(zoomModePrefix + value.ToString());
                    this.AnalyzeArray();
                }
            }
        }

        public virtual double Top
        {
            get
            {
                double top = 0;

                // Top sits at index 3 in [page /XYZ left top zoom], at index 2 in [page /FitH top]
                // and [page /FitBH top], and at index 5 in [page /FitR left bottom right top];
                // other modes have no top.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        top = dataArray.GetElementAsNumber(3); ;
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        top = dataArray.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        top = dataArray.GetElementAsNumber(5);
                        break;
                    default:
                        break;
                }

                return top;
            }
            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        dataArray[3] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        dataArray[2] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        dataArray[5] = new PdfCosNumber(value);
                        break;
                    default:
                        break;
                }
            }
        }

        public double Left
        {
            get
            {
                double left = 0;

                // Left sits at index 2 for XYZ, FitV, FitBV and FitR; Fit, FitB, FitH and FitBH
                // have none, so this returns 0.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        left = dataArray.GetElementAsNumber(2); ;
                        break;
                    default:
                        break;
                }

                return left;
            }
            set
            {
                // Writes are dropped in modes without a left value.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        dataArray[2] = new PdfCosNumber(value);
                        break;
                    default:
                        break;
                }
            }
        }

        public double Bottom
        {
            get
            {
                double bottom = 0;
                // Only FitR carries a bottom edge, at index 3.
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                    bottom = dataArray.GetElementAsNumber(3);
                return bottom;
            }
            set
            {
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                    dataArray[3] = new PdfCosNumber(value);
            }
        }

        public double Right
        {
            get
            {
                double right = 0;
                // Right is index 4 of a FitR array.
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                    right = dataArray.GetElementAsNumber(4);
                return right;
            }
            set
            {
                if (ZoomMode == PdfDestinationZoomMode.FitR)
                    dataArray[4] = new PdfCosNumber(value);
            }
        }

        public double Zoom
        {
            get
            {
                double zoom = 0;
                if (ZoomMode == PdfDestinationZoomMode.XYZ)
                    zoom = dataArray.GetElementAsNumber(4);
                // The array stores a scale factor and the property shows a percentage: a stored
                // 1.5 reads as 150, and any mode other than XYZ reads 0.
                return zoom * 100.0;
            }
            set
            {
                // Negative percentages are clamped to 0, and 150 is stored as 1.5; the write is
                // ignored outside XYZ.
                if (value < 0)
                    value = 0;
                if (ZoomMode == PdfDestinationZoomMode.XYZ)
                    dataArray[4] = new PdfCosNumber(value / 100.0);
            }
        }

        /// <summary>
        /// Resizes the array to the mode's length by appending zeros or dropping trailing elements:
        /// XYZ 5, Fit and FitB 2, FitH, FitV, FitBH and FitBV 3. Existing values keep their
        /// positions, so switching from FitR to FitH keeps index 2, the old left, as the new top.
        /// </summary>
        private void AnalyzeArray()
        {
            switch (ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    {
                        while (dataArray.Length > 5)
                            dataArray.RemoveAt(dataArray.Length - 1);
                        while (dataArray.Length < 5)
                            dataArray.Add(new PdfCosNumber(0));

                        break;
                    }
                case PdfDestinationZoomMode.Fit:
                case PdfDestinationZoomMode.FitB:
                    {
                        while (dataArray.Length > 2)
                            dataArray.RemoveAt(dataArray.Length - 1);
                        break;
                    }
                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBH:
                case PdfDestinationZoomMode.FitBV:
                    {
                        while (dataArray.Length > 3)
                            dataArray.RemoveAt(dataArray.Length - 1);
                        while (dataArray.Length < 3)
                            dataArray.Add(new PdfCosNumber(0));
                        break;
                    }
                case PdfDestinationZoomMode.FitR:
                    {
                        // FitR is only padded to 6, never trimmed.
                        while (dataArray.Length < 6)
                            dataArray.Add(new PdfCosNumber(0));
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
