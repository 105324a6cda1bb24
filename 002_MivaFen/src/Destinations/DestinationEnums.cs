/*
 * Lists how a destination identifies its target page and which zoom modes it may use; an unset
 * zoom mode reads as XYZ.
 */
namespace MivaFen.Destinations {

    public enum PdfDestinationType {
        PageDestination = 0,
        PageNumberDestination = 1,
        NamedDestination = 2,
    }

    public enum PdfDestinationZoomMode {
        XYZ = 0,
        Fit = 1,
        FitH = 2,
        FitV = 3,
        FitR = 4,
        FitB = 5,
        FitBH = 6,
        FitBV = 7,
    }
}
