/*
 * Gives typed access to a page destination's array, whose layout depends on the mode name at
 * element 1. ZoomMode reads that name and, when changed, rewrites it and resizes the array through
 * AdjustParameterCount; Top, Left, Bottom, Right and Zoom then read or write the element the
 * current mode assigns to them. Reading a value the current mode lacks returns 0, and writing one
 * is ignored. Layouts by element: XYZ left 2, top 3, zoom 4; FitH and FitBH top 2; FitV and FitBV
 * left 2; FitR left 2, bottom 3, right 4, top 5; Fit and FitB none.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Xamarin.Mac;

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
                // A missing or non-name element 1, or a name matching none of the known strings,
                // reads as XYZ.
                PdfDestinationZoomMode result = PdfDestinationZoomMode.XYZ;
                PdfCosName pdfCosName = base.CosArray[1] as PdfCosName;
                if (pdfCosName != null)
                {
                    string value = pdfCosName.Value;
                    if (value == FileCollection.DetachQueue(449095))
                    {
                        result = PdfDestinationZoomMode.XYZ;
                    }
                    else if (value == FileCollection.DetachQueue(449104))
                    {
                        result = PdfDestinationZoomMode.Fit;
                    }
                    else if (value == FileCollection.DetachQueue(449113))
                    {
                        result = PdfDestinationZoomMode.FitH;
                    }
                    else if (value == FileCollection.DetachQueue(449124))
                    {
                        result = PdfDestinationZoomMode.FitV;
                    }
                    else if (value == FileCollection.DetachQueue(449135))
                    {
                        result = PdfDestinationZoomMode.FitB;
                    }
                    else if (value == FileCollection.DetachQueue(449146))
                    {
                        result = PdfDestinationZoomMode.FitR;
                    }
                    else if (value == FileCollection.DetachQueue(449157))
                    {
                        result = PdfDestinationZoomMode.FitBH;
                    }
                    else if (value == FileCollection.DetachQueue(449170))
                    {
                        result = PdfDestinationZoomMode.FitBV;
                    }
                }
                return result;
            }
            set
            {
                // Setting the current mode again does nothing, so its parameters are kept.
                if (value != this.ZoomMode)
                {
                    // The new name is a fixed prefix followed by the enum member's name, e.g. the
                    // member FitH gives that prefix plus "FitH".
                    base.CosArray[1] = new PdfCosName(FileCollection.DetachQueue(131) + value.ToString());
                    // Existing numbers stay at their positions, so after XYZ to FitH the array is
                    // cut to three entries and the old Left at element 2 becomes Top.
                    this.AdjustParameterCount();
                }
            }
        }

        public virtual double Top
        {
            get
            {
                // Fit, FitB, FitV and FitBV carry no top and yield 0.
                double result = 0.0;
                switch (this.ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        result = base.CosArray.GetElementAsNumber(3);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        result = base.CosArray.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        result = base.CosArray.GetElementAsNumber(5);
                        break;
                }
                return result;
            }
            set
            {
                switch (this.ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        {
                            // Each write replaces the element with a new number object rather than
                            // editing the old one.
                            base.CosArray[3] = new PdfCosNumber(value);
                            break;
                        }
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        {
                            base.CosArray[2] = new PdfCosNumber(value);
                            break;
                        }
                    case PdfDestinationZoomMode.FitR:
                        {
                            base.CosArray[5] = new PdfCosNumber(value);
                            break;
                        }
                }
            }
        }

        public double Left
        {
            get
            {
                double result = 0.0;
                // Only modes that carry a left edge, all at element 2, return it.
                switch (this.ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        
                        result = base.CosArray.GetElementAsNumber(2);
                        break;
                }
                return result;
            }
            set
            {
                switch (this.ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        
                        base.CosArray[2] = new PdfCosNumber(value);
                        break;
                }
            }
        }

        public double Bottom
        {
            get
            {
                double result = 0.0;
                if (this.ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    result = base.CosArray.GetElementAsNumber(3);
                }
                return result;
            }
            set
            {
                if (this.ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    base.CosArray[3] = new PdfCosNumber(value);
                }
            }
        }

        public double Right
        {
            get
            {
                double result = 0.0;
                if (this.ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    result = base.CosArray.GetElementAsNumber(4);
                }
                return result;
            }
            set
            {
                if (this.ZoomMode == PdfDestinationZoomMode.FitR)
                {
                    base.CosArray[4] = new PdfCosNumber(value);
                }
            }
        }

        public double Zoom
        {
            get
            {
                double num = 0.0;
                if (this.ZoomMode == PdfDestinationZoomMode.XYZ)
                {
                    // The array stores a scale factor and the property exposes a percentage: a
                    // stored 1.5 reads as 150.
                    num = base.CosArray.GetElementAsNumber(4);
                }
                return num * 100.0;
            }
            set
            {
                // Negative zooms are clamped to 0, and outside XYZ the value is dropped; e.g.
                // setting 250 stores 2.5.
                if (value < 0.0)
                {
                    value = 0.0;
                }
                if (this.ZoomMode == PdfDestinationZoomMode.XYZ)
                {
                    base.CosArray[4] = new PdfCosNumber(value / 100.0);
                }
            }
        }

        private void AdjustParameterCount()
        {
            // Runs after element 1 already holds the new name, so this.ZoomMode reports the new
            // mode.
            switch (this.ZoomMode)
            {
                case PdfDestinationZoomMode.XYZ:
                    {
                        // XYZ is trimmed or padded with zeros to exactly five entries: page, mode,
                        // left, top, zoom.
                        while (base.CosArray.Length > 5)
                        {
                            base.CosArray.RemoveAt(base.CosArray.Length - 1);
                        }
                        while (base.CosArray.Length < 5)
                        {
                            base.CosArray.Add(new PdfCosNumber(0.0));
                        }
                        break;
                    }
                case PdfDestinationZoomMode.Fit:
                case PdfDestinationZoomMode.FitB:
                    {
                        // Fit and FitB keep only page and mode; an array shorter than two is not
                        // padded.
                        while (base.CosArray.Length > 2)
                        {
                            base.CosArray.RemoveAt(base.CosArray.Length - 1);
                        }
                        break;
                    }
                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBH:
                case PdfDestinationZoomMode.FitBV:
                    {
                        // Modes with one coordinate are brought to exactly three entries.
                        while (base.CosArray.Length > 3)
                        {
                            base.CosArray.RemoveAt(base.CosArray.Length - 1);
                        }
                        while (base.CosArray.Length < 3)
                        {
                            base.CosArray.Add(new PdfCosNumber(0.0));
                        }
                        break;
                    }
                case PdfDestinationZoomMode.FitR:
                    {
                        // FitR is only padded to six entries and never trimmed; e.g. a five-entry
                        // XYZ array gains one zero, and its old Left, Top and Zoom become Left,
                        // Bottom and Right.
                        while (base.CosArray.Length < 6)
                        {
                            base.CosArray.Add(new PdfCosNumber(0.0));
                        }
                        break;
                    }
            }
        }
    }
}
