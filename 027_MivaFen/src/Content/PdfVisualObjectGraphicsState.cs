namespace MivaFen.Content
{
   /// <summary>
   /// Encapsulates properties of the graphics state.
   /// </summary>
   public class PdfVisualObjectGraphicsState
   {
      /// <summary>
      /// The setters are internal, so callers can only read these values.
      /// </summary>
      private double fillAlpha;
      private double strokeAlpha;
      private PdfPathVisualObject clippingPath;
      private bool strokeOverprint;
      private bool fillOverprint;
      private int overprintMode;
      private string fontDisconnect;

      /// <summary>
      /// Initializes a new instance of the PdfVisualObjectGraphicsState class.
      /// </summary>
      internal PdfVisualObjectGraphicsState()
      {}

      /// <summary>
      /// Gets the constant alpha value, in the range 0 to 1, to use in nonstroking operations (interacts with the coloring operators); specifying 0.0 indicates full transparency; specifying 1.0 indicates full opacity.
      /// </summary>
      public double FillAlpha
      {
         // The value is meant to lie between 0 and 1, but the setter does not enforce this range.
         get { return fillAlpha; }
         internal set { fillAlpha = value; }
      }

      /// <summary>
      /// Gets the constant alpha value, in the range 0 to 1, to use for shapes, images, and text when stroking; specifying 0.0 indicates full transparency; specifying 1.0 indicates full opacity.
      /// </summary>
      public double StrokeAlpha
      {
         get { return strokeAlpha; }
         internal set { strokeAlpha = value; }
      }

      /// <summary>
      /// Gets the clipping path of the object.
      /// </summary>
      public PdfPathVisualObject ClippingPath
      {
         get { return clippingPath; }
         internal set { clippingPath = value; }
      }

      /// <summary>
      /// Gets a value which indicates if stroking operations automatically simulate overprinting.
      /// </summary>
      public bool StrokeOverprint
      {
         get { return strokeOverprint; }
         internal set { strokeOverprint = value; }
      }
      
      /// <summary>
      /// Gets a value which indicates if nonstroking operations automatically simulate overprinting.
      /// </summary>
      public bool FillOverprint
      {
         get { return fillOverprint; }
         internal set { fillOverprint = value; }
      }

      /// <summary>
      /// Gets an interger that indicates the behavior of the color space used in processing page graphics.
      /// </summary>
      public int OverprintMode
      {
         // The value is stored as given, so its meaning depends on the code that fills it in.
         get { return overprintMode; }
         internal set { overprintMode = value; }
      }

      internal string DisconnectFile
      {
         get { return fontDisconnect; }
         set { fontDisconnect = value; }
      }
   }
}
