/*
 * Maps codes to text behind the PageHelper interface and decodes byte arrays that mix one-byte and
 * two-byte codes. CopyDevice fills the map and OpenToolbar reads it. HideDialog and ToggleQueue
 * walk a byte array and look up each code through OpenToolbar. Reverse lookups and encoding give
 * -1, null or 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;

namespace MivaFen.Wpf
{
  internal class ResourceOptions : PageHelper
  {
    internal ResourceOptions()
    {
      standardEncodingMap = new Dictionary<int, string>();
    }

    internal override void CopyDevice(int handlerHeader, string timerID)
    {
      standardEncodingMap[handlerHeader] = timerID;
    }

    internal override int OpenDevice(char handlerHeader)
    {
      return -1;
    }

    internal override char[] OpenToolbar(int handlerHeader)
    {
      string unicode = "";

      // A code with no entry gives an empty array rather than null.
      if (standardEncodingMap.TryGetValue(handlerHeader, out unicode) == false)
      {
        return "".ToCharArray();
      }

      return unicode.ToCharArray();
    }

    internal override byte[] SaveQueue(string handlerHeader)
    {
      return null;
    }

    internal override int SaveQueue(string handlerHeader, byte[] timerID, int uriMap)
    {
      return 0;
    }

    internal override string ToggleAspect(byte[] handlerHeader, int timerID, int uriMap)
    {
      return null;
    }

    internal virtual List<PdfTextGlyph> HideDialog(byte[] handlerHeader)
    {
      List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

      for (int i = 0; i < handlerHeader.Length; i++)
      {
        PdfTextGlyph glyph = new PdfTextGlyph();

        // A byte below 128 is a one-byte code. A higher byte joins the next byte big-endian, so
        // 0x81 0x40 gives 129*256+64 = 33088, and the glyph gets CloseConnection 2.
        if (handlerHeader[i] < 128)
        {
          glyph.SelectActivator = handlerHeader[i];
          glyph.Text = new string(OpenToolbar(handlerHeader[i]));
        }
        else
        {
          glyph.SelectActivator = (handlerHeader[i] * 256) + handlerHeader[i + 1];
          glyph.CloseConnection = 2;
          glyph.Text = new string(OpenToolbar(glyph.SelectActivator));
          // Skips the second byte, which is already used.
          i++;
        }

        glyphs.Add(glyph);
      }

      return glyphs;
    }

    internal virtual string ToggleQueue(byte[] handlerHeader)
    {
      StringBuilder sb = new StringBuilder();

      for (int i = 0; i < handlerHeader.Length; i++)
      {
        // Decodes the same way as HideDialog but keeps only the joined text.
        if (handlerHeader[i] < 128)
        {
          sb.Append(OpenToolbar(handlerHeader[i]));
        }
        else
        {
          sb.Append(OpenToolbar((handlerHeader[i] * 256) + handlerHeader[i + 1]));
          i++;
        }
      }

      return sb.ToString();
    }

    private Dictionary<int, string> standardEncodingMap;
  }
}
