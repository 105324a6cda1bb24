using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
   /// <summary>
   /// Provides properties to represent the appearance of a Bates number.
   /// </summary>
   public class PdfBatesNumberAppearance
   {
      /// <summary>
      /// Each value always holds a non-null object, because the constructor sets defaults and the
      /// setters reject null.
      /// </summary>
      private PdfFont font;
      private PdfBrush brush;
      private PdfPoint location;
      private PdfStringHorizontalAlign horizontalAlign;
      private PdfStringVerticalAlign verticalAlign;

      /// <summary>
      /// Initializes a new instance of the PdfBatesNumberAppearance class.
      /// </summary>
      public PdfBatesNumberAppearance()
      {
         // The default stamp is 8-point Helvetica in a default-constructed RGB colour placed at
         // the origin.
         this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
         this.brush = new PdfBrush(new PdfRgbColor());
         this.location = new PdfPoint(0, 0);
      }

      /// <summary>
      ///    Gets or sets the font used to declare the Bates number properties.
      ///    
      ///    <remarks>
      ///    The default value is PdfStandardFont(PdfStandardFontFace.Helvetica, 8)
      ///    </remarks>
      /// </summary>
      public PdfFont Font
      {
         get { return font; }
         set
         {
            if (value == null)
            {
               throw new ArgumentNullException("value");
            }

            font = value;
         }
      }

      /// <summary>
      ///    Gets or sets the <see cref="PdfBrush"/> used to draw the Bates numbers.
      ///    
      ///    <remarks>
      ///    The default value is new PdfBrush(new PdfRgbColor()).
      ///    </remarks>
      /// </summary>
      public PdfBrush Brush
      {
         get
         {
            return brush;
         }

         set
         {
            if (value == null)
            {
               throw new ArgumentNullException("value");
            }

            brush = value;
         }
      }

      /// <summary>
      ///    Gets or sets the <see cref="PdfPoint"/> that indicates the X and Y coordinates of the location of the Bates numbers.
      ///    
      ///    <remarks>
      ///    The default value is PdfPoint(0, 0).
      ///    </remarks>
      /// </summary>
      public PdfPoint Location
      {
         get
         {
            return location;
         }

         set
         {
            // The null check matters only if the point type is a reference type.
            if (value == null)
            {
               throw new ArgumentNullException("value");
            }

            location = value;
         }
      }

      /// <summary>
      ///    Gets or sets the horizontal alignment of a text in relation to the starting point.
      /// </summary>
      public PdfStringHorizontalAlign HorizontalAlign
      {
         // With no value set, both alignments keep their enum default.
         get
         {
            return horizontalAlign;
         }

         set
         {
            horizontalAlign = value;
         }
      }

      /// <summary>
      ///    Gets or sets the vertical alignment of a text in relation to the starting point.
      /// </summary>
      public PdfStringVerticalAlign VerticalAlign
      {
         get
         {
            return verticalAlign;
         }

         set
         {
            verticalAlign = value;
         }
      }
   }
}
