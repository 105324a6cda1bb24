/*
 * Adds viewing parameters to a page destination by reading and writing the inherited array in
 * place. Element 1 holds the zoom mode as a name, and the meaning of the numbers after it depends
 * on that mode: XYZ is [page, mode, left, top, zoom], FitH and FitBH end with top, FitV and FitBV
 * end with left, and FitR is [page, mode, left, bottom, right, top]. Each coordinate property
 * finds its slot for the current mode and returns 0, or ignores writes, where the mode has none.
 * Changing ZoomMode resizes the array, so set it before the coordinates it enables.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{

    /// <summary>
    /// Represents abstract page destination.
    /// </summary>
    public abstract class PdfPageDestination : PdfDestination
    {

        /// <summary>
        /// PdfPageDestination constructor
        /// </summary>
        public PdfPageDestination()
        {
        }

        /// <summary>
        /// Gets or sets zoom mode of page destination.
        /// </summary>
        public PdfDestinationZoomMode ZoomMode
        {
            get
            {
                PdfDestinationZoomMode mode = PdfDestinationZoomMode.XYZ;

                // Anything in slot 1 that is not a name, or a name not listed here, reads as XYZ.
                PdfCosName modeName = RebuildActivity[1] as PdfCosName;

                if (modeName != null)
                {
                    string element = modeName.Value;

                    switch (element)
                    {
                        // Stored name values carry a leading slash, so each case compares with a
                        // slash plus the enum name, such as "/FitH".
                        case ("/" + nameof(PdfDestinationZoomMode.XYZ)):
                            mode = PdfDestinationZoomMode.XYZ;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.Fit)):
                            mode = PdfDestinationZoomMode.Fit;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.FitH)):
                            mode = PdfDestinationZoomMode.FitH;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.FitV)):
                            mode = PdfDestinationZoomMode.FitV;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.FitB)):
                            mode = PdfDestinationZoomMode.FitB;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.FitR)):
                            mode = PdfDestinationZoomMode.FitR;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.FitBH)):
                            mode = PdfDestinationZoomMode.FitBH;
                            break;
                        case ("/" + nameof(PdfDestinationZoomMode.FitBV)):
                            mode = PdfDestinationZoomMode.FitBV;
                            break;

                    }
                }

                return mode;

            }

            set
            {

                // An unchanged mode leaves the array untouched. A changed mode keeps whatever
                // numbers remain in the slots it keeps.
                if (value != ZoomMode)
                {
                    RebuildActivity[1] = new PdfCosName("/" + value.ToString());
                    // Example: the default [page, /XYZ, 0, 792, 1] changed to FitR becomes [page,
                    // /FitR, 0, 792, 1, 0], so Left reads 0, Bottom 792, Right 1 and Top 0.
                    // Changed to Fit, the same array becomes [page, /Fit].
                    AdjustArrayLength();
                }

            }

        }

        /// <summary>
        /// Location of upper border on the destination page.
        /// </summary>
        public virtual double Top
        {

            get
            {
                double top = 0;

                // XYZ keeps top in slot 3, FitH and FitBH in slot 2, and FitR in slot 5. Other
                // modes have no top and read 0.
                switch (ZoomMode)
                {

                    case PdfDestinationZoomMode.XYZ:
                        top = RebuildActivity.GetElementAsNumber(3);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        top = RebuildActivity.GetElementAsNumber(2);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        top = RebuildActivity.GetElementAsNumber(5);
                        break;
                }

                return top;

            }

            set
            {
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        RebuildActivity[3] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitH:
                    case PdfDestinationZoomMode.FitBH:
                        RebuildActivity[2] = new PdfCosNumber(value);
                        break;
                    case PdfDestinationZoomMode.FitR:
                        RebuildActivity[5] = new PdfCosNumber(value);
                        break;
                }

            }

        }

        /// <summary>
        /// Location of left border on the destination page.
        /// </summary>
        public double Left
        {

            get
            {
                double left = 0;

                // Slot 2 holds the left coordinate in XYZ, FitV, FitR and FitBV.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                    case PdfDestinationZoomMode.FitV:
                    case PdfDestinationZoomMode.FitR:
                    case PdfDestinationZoomMode.FitBV:
                        left = RebuildActivity.GetElementAsNumber(2);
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
                        RebuildActivity[2] = new PdfCosNumber(value);
                        break;

                }

            }

        }

        /// <summary>
        /// Location of lower border on the destination page.
        /// </summary>
        public double Bottom
        {

            get
            {
                double bottom = 0;

                // Only FitR has a bottom, in slot 3. Right likewise exists only in FitR, in slot
                // 4.
                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        bottom = RebuildActivity.GetElementAsNumber(3);
                        break;
                }

                return bottom;

            }

            set
            {

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        RebuildActivity[3] = new PdfCosNumber(value);
                        break;
                }

            }

        }

        /// <summary>
        /// Location of right border on the destination page.
        /// </summary>
        public double Right
        {

            get
            {
                double right = 0;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        right = RebuildActivity.GetElementAsNumber(4);
                        break;
                }

                return right;

            }

            set
            {

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.FitR:
                        RebuildActivity[4] = new PdfCosNumber(value);
                        break;
                }

            }

        }

        /// <summary>
        /// Zoom percentage on the destination page.
        /// </summary>
        public double Zoom
        {

            get
            {
                double zoom = 0;

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        zoom = RebuildActivity.GetElementAsNumber(4);
                        break;
                }

                // The array holds a scale factor and the property a percentage: a stored 1 reads
                // as 100.
                return (zoom * 100);

            }

            set
            {

                // Negative percentages are clamped to 0, and setting 150 stores 1.5. Modes other
                // than XYZ have no zoom slot and ignore the value.
                if (value < 0)
                {
                    value = 0;
                }

                switch (ZoomMode)
                {
                    case PdfDestinationZoomMode.XYZ:
                        RebuildActivity[4] = new PdfCosNumber((value / 100));
                        break;
                }

            }

        }

        /// <summary>
        /// Brings the array to the length the current mode uses: exactly 5 for XYZ, at most 2 for
        /// Fit and FitB, exactly 3 for the horizontal and vertical fit modes, and at least 6 for
        /// FitR. Padding appends zeros, and trimming drops elements from the end.
        /// </summary>
        void AdjustArrayLength()
        {
            switch (ZoomMode)
            {

                case PdfDestinationZoomMode.XYZ:
                    {

                        while (RebuildActivity.Length > 5)
                        {
                            RebuildActivity.RemoveAt(RebuildActivity.Length - 1);
                        }

                        while (RebuildActivity.Length < 5)
                        {
                            RebuildActivity.Add(new PdfCosNumber(0));
                        }

                        break;
                    }
                case PdfDestinationZoomMode.Fit:
                case PdfDestinationZoomMode.FitB:
                    {

                        // Slot 1 was just written, so the array already has at least two elements
                        // and needs no padding.
                        while (RebuildActivity.Length > 2)
                        {
                            RebuildActivity.RemoveAt(RebuildActivity.Length - 1);
                        }
                        break;
                    }

                case PdfDestinationZoomMode.FitH:
                case PdfDestinationZoomMode.FitV:
                case PdfDestinationZoomMode.FitBH:
                case PdfDestinationZoomMode.FitBV:
                    {

                        while (RebuildActivity.Length > 3)
                        {
                            RebuildActivity.RemoveAt(RebuildActivity.Length - 1);
                        }

                        while (RebuildActivity.Length < 3)
                        {
                            RebuildActivity.Add(new PdfCosNumber(0));
                        }

                        break;
                    }

                case PdfDestinationZoomMode.FitR:
                    {

                        // FitR only pads, so an array already longer than 6 keeps its extra
                        // elements.
                        while (RebuildActivity.Length < 6)
                        {
                            RebuildActivity.Add(new PdfCosNumber(0));
                        }

                        break;
                    }

            }

        }

    }

}
