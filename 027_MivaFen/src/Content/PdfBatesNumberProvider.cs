using System.Globalization;

namespace MivaFen.Content
{
   /// <summary>
   /// Provides methods and properties to generate Bates numbers.
   /// </summary>
   public class PdfBatesNumberProvider
   {
      private int startNumber;
      private int numberOfDigits;
      private string prefix;
      private string suffix;

      /// <summary>
      /// Initializes a new instance of the PdfBatesNumberProvider class.
      /// </summary>
      public PdfBatesNumberProvider()
      {
         // Defaults give numbers like "000001" for the first page: start at 1, six digits, no
         // prefix or suffix.
         this.startNumber = 1;
         this.numberOfDigits = 6;
         this.prefix = "";
         this.suffix = "";
      }

      /// <summary>
      ///    Gets or sets the number to start from.
      /// </summary>
      public int StartNumber
      {
         get
         {
            return startNumber;
         }

         set
         {
            startNumber = value;
         }
      }

      /// <summary>
      ///    Gets or sets the number of digits the Bates numbers have.
      /// </summary>
      public int NumberOfDigits
      {
         get
         {
            return numberOfDigits;
         }

         set
         {
            numberOfDigits = value;
         }
      }

      /// <summary>
      ///    Gets or sets the prefix to be added before each Bates number.
      /// </summary>
      public string Prefix
      {
         get
         {
            return prefix;
         }

         set
         {
            prefix = value ?? "";
         }
      }

      /// <summary>
      ///    Gets or sets the suffix to be added after each Bates number.
      /// </summary>
      public string Suffix
      {
         get
         {
            return suffix;
         }

         set
         {
            suffix = value ?? "";
         }
      }

      /// <summary>
      ///    Creates and returns the outline string that describes the Bates numbers configuration.
      /// </summary>
      /// <returns>String representing the outline describing the Bates configuration.</returns>
      internal string AddOutline()
      {
         // The outline is stored in the page's piece information, so its field order is fixed:
         // start, digits, prefix, suffix, separated by semicolons.
         return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3}", startNumber, numberOfDigits, prefix, suffix);
      }

      /// <summary>
      ///    Calculates and returns the Bates number for the specified page.
      /// </summary>
      /// <param name="pageIndex">Index of the page.</param>
      /// <returns>The Bates number of the page.</returns>
      public virtual string GetBatesNumber(int pageIndex)
      {
         // The page index is added to the start number, so start 5 with six digits makes page
         // index 2 read "000007". Padding never cuts off digits, and a negative sum keeps its
         // minus sign in front of the zeros.
         string numberPart = string.Format(CultureInfo.InvariantCulture, "{0}", startNumber + pageIndex).PadLeft(numberOfDigits, '0');
         return prefix + numberPart + suffix;
      }
   }
}
