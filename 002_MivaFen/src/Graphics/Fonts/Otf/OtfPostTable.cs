using System;   
using System.ComponentModel;   
using System.IO;   
using System.Text;   
  
using System.Collections.Generic;   
  
namespace MivaFen.Graphics.Fonts.Otf   
{   
   /// <summary>
   /// Holds the fields of the OpenType 'post' table and one name per glyph. Names the font does not
   /// supply are left as empty strings, never null.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]   
   public class OtfPostTable : OtfTable   
   {   
      private uint version;   
      private double italicAngle;   
      private short underlinePosition;   
      private short underlineThickness;   
      private uint isFixedPitch;   
      private uint minMemType42;   
      private uint maxMemType42;   
      private uint minMemType1;   
      private uint maxMemType1;   
      private ushort numberOfGlyphs;   
      private ushort[] glyphNameIndex;   
      private string[] glyphNames;   
  
      internal OtfPostTable()
      {   
         tag = 1886352244;
      }   
  
      private static string[] standardGlyphNames = new string[]
      {
         ".notdef", ".null", "nonmarkingreturn", "space", "exclam", "quotedbl", "numbersign", "dollar", "percent", "ampersand",
         "quotesingle", "parenleft", "parenright", "asterisk", "plus", "comma", "hyphen", "period", "slash", "zero",
         "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "colon",
         "semicolon", "less", "equal", "greater", "question", "at", "A", "B", "C", "D",
         "E", "F", "G", "H", "I", "J", "K", "L", "M", "N",
         "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X",
         "Y", "Z", "bracketleft", "backslash", "bracketright", "asciicircum", "underscore", "grave", "a", "b",
         "c", "d", "e", "f", "g", "h", "i", "j", "k", "l",
         "m", "n", "o", "p", "q", "r", "s", "t", "u", "v",
         "w", "x", "y", "z", "braceleft", "bar", "braceright", "asciitilde", "Adieresis", "Aring",
         "Ccedilla", "Eacute", "Ntilde", "Odieresis", "Udieresis", "aacute", "agrave", "acircumflex", "adieresis", "atilde",
         "aring", "ccedilla", "eacute", "egrave", "ecircumflex", "edieresis", "iacute", "igrave", "icircumflex", "idieresis",
         "ntilde", "oacute", "ograve", "ocircumflex", "odieresis", "otilde", "uacute", "ugrave", "ucircumflex", "udieresis",
         "dagger", "degree", "cent", "sterling", "section", "bullet", "paragraph", "germandbls", "registered", "copyright",
         "trademark", "acute", "dieresis", "notequal", "AE", "Oslash", "infinity", "plusminus", "lessequal", "greaterequal",
         "yen", "mu", "partialdiff", "summation", "product", "pi", "integral", "ordfeminine", "ordmasculine", "Omega",
         "ae", "oslash", "questiondown", "exclamdown", "logicalnot", "radical", "florin", "approxequal", "Delta", "guillemotleft",
         "guillemotright", "ellipsis", "nonbreakingspace", "Agrave", "Atilde", "Otilde", "OE", "oe", "endash", "emdash",
         "quotedblleft", "quotedblright", "quoteleft", "quoteright", "divide", "lozenge", "ydieresis", "Ydieresis", "fraction", "currency",
         "guilsinglleft", "guilsinglright", "fi", "fl", "daggerdbl", "periodcentered", "quotesinglbase", "quotedblbase", "perthousand", "Acircumflex",
         "Ecircumflex", "Aacute", "Edieresis", "Egrave", "Iacute", "Icircumflex", "Idieresis", "Igrave", "Oacute", "Ocircumflex",
         "apple", "Ograve", "Uacute", "Ucircumflex", "Ugrave", "dotlessi", "circumflex", "tilde", "macron", "breve",
         "dotaccent", "ring", "cedilla", "hungarumlaut", "ogonek", "caron", "Lslash", "lslash", "Scaron", "scaron",
         "Zcaron", "zcaron", "brokenbar", "Eth", "eth", "Yacute", "yacute", "Thorn", "thorn", "minus",
         "multiply", "onesuperior", "twosuperior", "threesuperior", "onehalf", "onequarter", "threequarters", "franc", "Gbreve", "gbreve",
         "Idotaccent", "Scedilla", "scedilla", "Cacute", "cacute", "Ccaron", "ccaron", "dcroat"
      };   
  
      internal uint Version   
      {   
         get { return version; }   
         set { version = value; }   
      }   
  
      internal double ItalicAngle   
      {   
         get { return italicAngle; }   
         set { italicAngle = value; }   
      }   
  
      [EditorBrowsable(EditorBrowsableState.Never)]   
      public short UnderlinePosition   
      {   
         get { return underlinePosition; }   
         set { underlinePosition = value; }   
      }   
  
      [EditorBrowsable(EditorBrowsableState.Never)]   
      public short UnderlineThickness   
      {   
         get { return underlineThickness; }   
         set { underlineThickness = value; }   
      }   
  
      internal uint IsFixedPitch   
      {   
         get { return isFixedPitch; }   
         set { isFixedPitch = value; }   
      }   
  
      internal uint MinMemType42   
      {   
         get { return minMemType42; }   
         set { minMemType42 = value; }   
      }   
  
      internal uint MaxMemType42   
      {   
         get { return maxMemType42; }   
         set { maxMemType42 = value; }   
      }   
  
      internal uint MinMemType1   
      {   
         get { return minMemType1; }   
         set { minMemType1 = value; }   
      }   
  
      internal uint MaxMemType1   
      {   
         get { return maxMemType1; }   
         set { maxMemType1 = value; }   
      }   
  
      internal ushort NumberOfGlyphs   
      {   
         get { return numberOfGlyphs; }   
         set { numberOfGlyphs = value; }   
      }   
  
      internal ushort[] GlyphNameIndex   
      {   
         get { return glyphNameIndex; }   
         set { glyphNameIndex = value; }   
      }   
  
      [EditorBrowsable(EditorBrowsableState.Never)]   
      public string[] GlyphNames   
      {   
         get { return glyphNames; }   
         set { glyphNames = value; }   
      }   
  
      /// <summary>
      /// Reads the table starting at the stream's current position. glyphCount sets the length of
      /// GlyphNames, whatever count the table itself stores.
      /// </summary>
      internal static OtfPostTable Read(Stream stream, uint tableLength, int glyphCount)   
      {   
         long startPosition = stream.Position;   
         OtfPostTable table = new OtfPostTable();   
         if (tableLength > 0)   
         {   
            // A zero tableLength skips this bounds check, so the table end is never compared with
            // the stream length.
            table.IsValid = (startPosition + tableLength <= stream.Length);   
         }   
         // These reads follow the field order of the table header. Reordering or dropping one
         // shifts every later value.
         table.version = ReadUInt32(stream, ref table.isValid);   
         table.italicAngle = ReadFixed(stream, ref table.isValid);   
         table.underlinePosition = ReadInt16(stream, ref table.isValid);   
         table.underlineThickness = ReadInt16(stream, ref table.isValid);   
         table.isFixedPitch = ReadUInt32(stream, ref table.isValid);   
         table.minMemType42 = ReadUInt32(stream, ref table.isValid);   
         table.maxMemType42 = ReadUInt32(stream, ref table.isValid);   
         table.minMemType1 = ReadUInt32(stream, ref table.isValid);   
         table.maxMemType1 = ReadUInt32(stream, ref table.isValid);   
  
         // Every glyph gets an empty name first. Glyphs past the stored count, and indexes that
         // are rejected, then read as "" rather than null.
         table.GlyphNames = new string[glyphCount];   
         for (int i = 0; i < table.GlyphNames.Length; i++)   
         {   
            table.GlyphNames[i] = "";   
         }   
  
         int count = 0;   
         switch (table.version)   
         {   
            case 0x00010000:   
               {   
                  // Only the first 258 glyphs get standard names, so the index stays within
                  // 0..257. With 300 glyphs, names 0..257 are set and 258..299 stay "".
                  if (glyphCount > 258)   
                  {   
                     glyphCount = 258;   
                  }   
                  for (int i = 0; i < glyphCount; i++)   
                  {   
                     table.GlyphNames[i] = standardGlyphNames[i];   
                  }   
  
                  break;   
               }   
            case 0x00020000:   
               {   
                  count = ReadUInt16(stream, ref table.isValid);   
                  // Clamping to glyphCount keeps each write inside GlyphNames.
                  if (count > glyphCount)   
                  {   
                     count = glyphCount;   
                  }   
                  // Maps a slot in the stored name list to the glyph that uses it. If two glyphs
                  // point at the same slot, the later one replaces the earlier, so only that glyph
                  // gets the name.
                  Dictionary<int, int> customNameGlyphs = new Dictionary<int, int>();   
                  for (int i = 0; i < count; i++)   
                  {   
                     int nameIndex = ReadUInt16(stream, ref table.isValid);   
                     // Indexes 0..257 pick a standard name. Larger ones refer to the names stored
                     // after the index array; for example, 260 means stored name 2.
                     if ((nameIndex >= 0) && (nameIndex <= 257))   
                     {   
                        table.GlyphNames[i] = standardGlyphNames[nameIndex];   
                     }   
                     if (nameIndex > 257)   
                     {   
                        customNameGlyphs[nameIndex - 258] = i;   
                     }   
                  }   
  
                  List<string> customNames = new List<string>();   
                  byte[] buffer = WorkBuffer;   
                  // Stored names are read one after another until the table end is reached or a
                  // read clears isValid.
                  while (table.isValid && (tableLength == 0 || stream.Position < startPosition + tableLength))   
                  {   
                     int nameLength = ReadByte(stream, ref table.isValid);   
                     ReadBytes(stream, buffer, 0, nameLength, ref table.isValid);   
                     // Each name becomes a new string before the next read overwrites the shared
                     // buffer.
                     customNames.Add(Encoding.ASCII.GetString(buffer, 0, nameLength));   
                  }   
                  foreach (KeyValuePair<int, int> entry in customNameGlyphs)   
                  {   
                     // A slot beyond the names actually read leaves that glyph's name as "".
                     if (entry.Key < customNames.Count)   
                     {   
                        table.glyphNames[entry.Value] = customNames[entry.Key];   
                     }   
                  }   
  
                  break;   
               }   
            case 0x00025000:   
               {   
                  count = ReadUInt16(stream, ref table.isValid);   
                  if (count > glyphCount)   
                  {   
                     count = glyphCount;   
                  }   
                  for (int i = 0; i < count; i++)   
                  {   
                     // The stored value is added to the glyph's own index. Glyph 3 with a stored
                     // value of 5 takes standard name 8.
                     int offset = ReadByte(stream, ref table.isValid) + i;   
                     // Results outside 1..257 are skipped, and that glyph keeps "".
                     if ((offset > 0) && (offset <= 257))   
                     {   
                        table.GlyphNames[i] = standardGlyphNames[offset];   
                     }   
                  }   
  
                  break;   
               }   
            case 0x00030000:   
               {   
                  // This version stores no names, so every glyph keeps "". Any version not listed
                  // falls through the switch the same way.
                  break;   
               }   
         }   
  
         return table;   
      }   
   }   
}   
