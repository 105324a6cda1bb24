// Stand-in for the host's script runtime (Rhino.Runtime.Code): line helpers on strings.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Rhino.Runtime.Code.Text
{
  public static partial class TextExtensions
  {
    /// <summary>The lines of a text as they are read; keepEmpty false drops the empty ones.</summary>
    public static IEnumerable<string> ToLinesLazy(this string text, bool keepEmpty = true)
    {
      using (var reader = new StringReader(text ?? string.Empty))
      {
        string line;
        while ((line = reader.ReadLine()) != null)
          if (keepEmpty || line.Length > 0)
            yield return line;
      }
    }

    public static IEnumerable<string> ToLinesLazy(this TextContainer text, bool keepEmpty = true) => ToLinesLazy((string)text, keepEmpty);

    public static string[] ToLines(this string text, bool keepEmpty = true) => ToLinesLazy(text, keepEmpty).ToArray();

    /// <summary>The character at index, false when index is outside the text.</summary>
    public static bool TryGetCharacter(this string text, int index, out char character)
    {
      bool inside = text is object && index >= 0 && index < text.Length;
      character = inside ? text[index] : default;
      return inside;
    }
  }
}
