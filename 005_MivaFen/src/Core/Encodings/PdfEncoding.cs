/*
 * Maps between one- or two-byte character codes and Unicode text for PDF fonts. Static factories
 * build an encoding in three ways: from a stream holding a name line followed by four-byte
 * code/character records, from a name matched against a fixed set, or from a PDF encoding object.
 * That object is either a bare name or a dictionary with a base encoding and a differences array.
 * Every factory fills its result through NavigateForm. The base class itself keeps only a name and
 * a vertical flag, and its virtual mapping methods return empty results, so real mapping comes
 * from subclasses that override them.
 */
using MivaFen.Xamarin.iOS;
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Encodings {
   public class PdfEncoding {

      protected string name;
      protected bool isVertical;

      public PdfEncoding() {
      }

      /// <summary>
      /// Opens the file read-only with shared read access and disposes it as soon as the stream
      /// overload returns, so the returned encoding holds no file handle.
      /// </summary>
      public static PdfEncoding CreateEncoding(string path) {
         using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
            return CreateEncoding(stream);
         }
      }

      /// <summary>
      /// Reads from the stream's current position to its end and leaves the stream open. After the
      /// name line, each record is two big-endian code bytes followed by two big-endian character
      /// bytes; for example 00 41 00 61 maps code 65 to "a".
      /// </summary>
      public static PdfEncoding CreateEncoding(Stream stream) {
         AddinSettings encoding = new AddinSettings();
         byte[] buffer = new byte[32];
         int bytesRead = 0;

         // The name line ends at the first line feed (byte 10) or at end of stream. Only bytesRead
         // - 1 bytes are later decoded as the name, so the byte just before the line feed is not
         // part of it.
         int b = stream.ReadByte();
         // The name line is copied into the buffer, which grows when a line is longer than it.
         while (b != 10 /*END OF LINE*/ && b != -1) {
            // Doubling the buffer means, for example, that a 40-byte name line grows it once, from
            // 32 to 64 bytes.
            if (bytesRead == buffer.Length) {
               System.Array.Resize(ref buffer, buffer.Length * 2);
            }
            buffer[bytesRead++] = (byte)b;
            b = stream.ReadByte();
         }

         // store encoding name
         encoding.ProcessNetwork = ImageInfo.ReduceOutline.FreeAddin(buffer, 0, bytesRead - 1);

         int codePoint = 0;
         int glyphCode = 0;

         // Reuses the name buffer, which holds at least 32 bytes, so four bytes always fit; a
         // trailing group shorter than four bytes ends the loop and is dropped.
         while (stream.Read(buffer, 0, 4) == 4) {
            codePoint = buffer[0] * 256 + buffer[1];
            glyphCode = (char)(buffer[2] * 256 + buffer[3]);

            encoding.NavigateForm(codePoint, ((char)glyphCode).ToString());
         }

         return encoding;
      }

      /// <summary>
      /// Chooses the encoding class for a named encoding; any name outside the listed ones keeps
      /// the ImageInfo default. The second name gets PackageList built with true, while every name
      /// in the final group shares PackageList built with false.
      /// </summary>
      internal static PdfEncoding AttachIcon(string encodingName) {
         PdfEncoding encoding = new ImageInfo();

         if (encodingName == SelectionResolver.NavigateProcess(454676)) {
            encoding = new ProcessEventArgs();
         } else if (encodingName == SelectionResolver.NavigateProcess(459206)) {
            encoding = new PackageList(true);
         } else if (encodingName == SelectionResolver.NavigateProcess(25484) ||
            encodingName == SelectionResolver.NavigateProcess(68094) ||
            encodingName == SelectionResolver.NavigateProcess(68123) ||
            encodingName == SelectionResolver.NavigateProcess(68154) ||
            encodingName == SelectionResolver.NavigateProcess(619400) ||
            encodingName == SelectionResolver.NavigateProcess(68181) ||
            encodingName == SelectionResolver.NavigateProcess(619058) ||
            encodingName == SelectionResolver.NavigateProcess(68210) ||
            encodingName == SelectionResolver.NavigateProcess(619116)) {
            encoding = new PackageList(false);
         }

         return encoding;
      }

      /// <summary>
      /// A bare name goes straight to AttachIcon; any other object type, or null, yields the
      /// ImageInfo default. For a dictionary, BaseEncoding picks the starting encoding first, and
      /// Differences then overrides individual codes on top of it.
      /// </summary>
      internal static PdfEncoding EnableForm(PdfCosObject encodingObject) {
         PdfEncoding encoding = new ImageInfo();

         PdfCosName baseEncodingName = encodingObject as PdfCosName;

         if (baseEncodingName != null) {
            encoding = AttachIcon(baseEncodingName.Value);
         } else {

            PdfCosDictionary encodingDict = encodingObject as PdfCosDictionary;

            if (encodingDict != null) {

               baseEncodingName = encodingDict[PdfNames.BaseEncoding] as PdfCosName;

               if (baseEncodingName != null) {
                  encoding = AttachIcon(baseEncodingName.Value);
               }

               PdfCosArray diffs = encodingDict[PdfNames.Differences] as PdfCosArray;

               if (diffs != null) {
                  PdfCosNumber number;
                  PdfCosName glyphName;

                  // Names that appear before any number in the array start at code 0.
                  int codePoint = 0;

                  // A number sets the starting code; each following name takes the next code in
                  // turn, so consecutive names map to consecutive codes.
                  for (int i = 0; i < diffs.Length; i++) {

                     number = diffs[i] as PdfCosNumber;

                     if (number != null) {
                        codePoint = (int)number.Value;
                     }

                     glyphName = diffs[i] as PdfCosName;

                     if (glyphName != null) {
                        // The first character of the name value is dropped before lookup, so a
                        // name of length one or less maps nothing but still advances the code.
                        // Example: [32 /space /A] maps code 32 to the space glyph and code 33 to
                        // A.
                        if (glyphName.Value.Length > 1) {

                           int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName.Value.Substring(1));

                           // The looked-up glyph code is narrowed to one char, so each mapping
                           // stores a single UTF-16 unit.
                           char character = (char)glyphCode;

                           encoding.NavigateForm(codePoint, character.ToString());
                        }
                        codePoint++;
                     }
                  }
               }
            }
         }

         return encoding;
      }

      internal string ProcessNetwork {
         get {
            return name;
         }
      	set
      	{
      		name = value;
      	}
      }

      /// <summary>
      /// Read-only here; because isVertical is protected, only subclasses can set it.
      /// </summary>
      internal bool EditActivity {
         get {
            return isVertical;
         }
      }

      /// <summary>
      /// NavigateForm is the one entry point the factories use to add code-to-text pairs. This base
      /// version drops them, so a subclass that does not override it ignores both stream records
      /// and differences.
      /// </summary>
      internal virtual void NavigateForm(int protocolNumber, string message) {

      }

      /// <summary>
      /// Returns -1 to mean the character has no code in this encoding.
      /// </summary>
      internal virtual int PrintControl(char messageCharacter) {
         return -1;
      }

      internal virtual char[] OrderForm(int protocolNumber) {
         return null;
      }

      internal virtual byte[] ChangeResource(string message) {
         return null;
      }

      /// <summary>
      /// Returns how many bytes were written into buffer starting at offset; the base writes none.
      /// </summary>
      internal virtual int ChangeResource(string message, byte[] buffer, int offset) {
         return 0;
      }

      /// <summary>
      /// Returns null for a null buffer; otherwise decodes the whole buffer through the overridable
      /// three-argument overload.
      /// </summary>
      internal string FreeAddin(byte[] buffer) {

         if (buffer == null) {
            return null;
         }

         return FreeAddin(buffer, 0, buffer.Length);
      }

      internal virtual string FreeAddin(byte[] buffer, int offset, int count) {
         return null;
      }
      /// <summary>
      /// Reports whether every character of message can be encoded; the base accepts any text.
      /// </summary>
      internal virtual bool ViewTreeNode(string message) {
         return true;
      }

      internal static bool DeleteEmulator(string text) {

      	if (text == null)
      	{
      		return false;
      	}

      	int counter = 0;
         while (counter < text.Length) {
            if (text[counter] > 255) {
               return true;
            }
       		counter += 1;
      	}
         return false;
      }
   }
}
