/*
 * Defines the value sets the annotation code uses for annotation kinds, for 3D, rich media, sound,
 * link and text markup settings, and for line end shapes. Each member has an explicit number, so
 * reordering members keeps stored or compared values intact, but renumbering a member changes
 * them. For each enum, default(T) is the member numbered 0, which is not always a neutral choice.
 */
namespace MivaFen.Annotations {

    /// <summary>
    /// A field of this type that is never set reads as Uninstantiated, because that member is 0.
    /// </summary>
    public enum Pdf3DDeactivationState {
        Uninstantiated = 0,
        Instantiated = 1,
        Live = 2,
    }

    public enum Pdf3DLightingStyle {
        Artwork = 0,
        None = 1,
        White = 2,
        Day = 3,
        Night = 4,
        Hard = 5,
        Primary = 6,
        Blue = 7,
        Red = 8,
        Cube = 9,
        CAD = 10,
        Headlamp = 11,
    }

    public enum Pdf3DProjectionClippingStyle {
        ExplicitNearFar = 0,
        AutomaticNearFar = 1,
    }

    public enum Pdf3DProjectionOrthoScaleStrategy {
        Width = 0,
        Height = 1,
        Min = 2,
        Max = 3,
        Absolute = 4,
    }

    public enum Pdf3DProjectionType {
        Orthographic = 0,
        Perspective = 1,
    }

    public enum Pdf3DRenderingMode {
        Solid = 0,
        SolidWireframe = 1,
        Transparent = 2,
        TransparentWireframe = 3,
        BoundingBox = 4,
        TransparentBoundingBox = 5,
        TransparentBoundingBoxOutline = 6,
        Wireframe = 7,
        ShadedWireframe = 8,
        HiddenWireframe = 9,
        Vertices = 10,
        ShadedVertices = 11,
        Illustration = 12,
        SolidOutline = 13,
        ShadedIllustration = 14,
    }

    /// <summary>
    /// Unknown is 0, so an unset format reads as Unknown rather than as either stream type.
    /// </summary>
    public enum Pdf3DStreamFormat {
        Unknown = 0,
        U3D = 1,
        PRC = 2,
    }

    public enum PdfAnnotationType {
        Unknown = 0,
        Text = 1,
        FreeText = 2,
        RubberStamp = 3,
        FileAttachment = 4,
        Square = 5,
        Circle = 6,
        Line = 7,
        Link = 8,
        Ink = 9,
        TextMarkup = 10,
        Widget = 11,
        /// <summary>
        /// A C# identifier cannot start with a digit, which is why the 3D member has a leading
        /// underscore.
        /// </summary>
        _3D = 12,
        Screen = 13,
        RichMedia = 14,
        Polyline = 15,
        Polygon = 16,
        Sound = 17,
        Redaction = 18,
        Popup = 19,
        CloudSquare = 20,
        CloudPolygon = 21,
    }

    /// <summary>
    /// An unset line end reads as Circle, the 0 member, not as None, which is 3.
    /// </summary>
    public enum PdfLineEndSymbol {
        Circle = 0,
        OpenArrow = 1,
        ClosedArrow = 2,
        None = 3,
        Square = 4,
        Diamond = 5,
    }

    public enum PdfLinkAnnotationHighlightStyle {
        None = 0,
        Invert = 1,
        Outline = 2,
        Push = 3,
    }

    public enum PdfRichMediaActivationCondition {
        ExplicitActivation = 0,
        PageOpen = 1,
        PageVisible = 2,
    }

    public enum PdfRichMediaDeactivationCondition {
        ExplicitDeactivation = 0,
        PageClose = 1,
        PageInvisible = 2,
    }

    /// <summary>
    /// Unknown is the last member (4), so an unset value reads as ThreeD, not Unknown.
    /// </summary>
    public enum PdfRichMediaType {
        ThreeD = 0,
        Flash = 1,
        Sound = 2,
        Video = 3,
        Unknown = 4,
    }

    public enum PdfSoundAnnotationDataEncoding {
        Raw = 0,
        Signed = 1,
        MuLaw = 2,
        ALaw = 3,
    }

    /// <summary>
    /// NoState (0) and None (7) are separate members with separate values, so a comparison against
    /// one never matches the other.
    /// </summary>
    public enum PdfTextAnnotationState {
        NoState = 0,
        Marked = 1,
        Unmarked = 2,
        Accepted = 3,
        Rejected = 4,
        Cancelled = 5,
        Completed = 6,
        None = 7,
    }

    public enum PdfTextMarkupAnnotationType {
        Highlight = 0,
        Underline = 1,
        Squiggly = 2,
        StrikeOut = 3,
    }
}
