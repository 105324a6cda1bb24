using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.NetCore
{
 internal class SaslPrep
 {
  public SaslPrep()
  {
  }

  /// <summary>
  /// Prepares a password by checking and normalizing it; the steps run in a fixed order because
  /// each check applies to the output of the step before it. A null argument throws rather than
  /// being treated as empty.
  /// </summary>
  internal static string Prepare(string text)
  {
   if (text == null)
    throw new NullReferenceException();

   // Normalize the password using the SASLprep profile of the stringprep algorithm (described in RFC 4013).
   StringBuilder password = new StringBuilder(text);

   // Unassigned code points are prohibited
   if (Contains(password, StringPrepTables.Unassigned))
    throw new ArgumentException("Password contains unassigned codepoints.");

   // Characters from "Table B.1:Commonly mapped to nothing" MUST be mapped to nothing
   RemoveAll(password, StringPrepTables.MappedToNothing);

   // Characters from "Table C.1.2:Non-ASCII space characters" MUST be mapped to space U+0x20
   for (int i = 0; i < password.Length; i++)
   {
    // Spaces are substituted before normalization so the normalized form sees plain spaces.
    if (Array.IndexOf(StringPrepTables.NonAsciiSpaces, password[i]) != -1)
     password[i] = ' ';
   }

   // Normalize the string to prepare for SASLprep
   password = new StringBuilder(NfkcNormalizer.Normalize(password.ToString()));

   // Check for prohibited output
   if (Contains(password, StringPrepTables.NonAsciiSpaces)
    || Contains(password, StringPrepTables.AsciiControls)
    || Contains(password, StringPrepTables.NonAsciiControls)
    || Contains(password, StringPrepTables.PrivateUse)
    || Contains(password, StringPrepTables.NonCharacters)
    || Contains(password, StringPrepTables.Surrogates)
    || Contains(password, StringPrepTables.InappropriateForPlainText)
    || Contains(password, StringPrepTables.InappropriateForCanonical)
    || Contains(password, StringPrepTables.DisplayPropertyChanges))
    throw new ArgumentException("Password contains prohibited characters.");

   // Check bidirectional rules
   bool rtl = Contains(password, StringPrepTables.RandALCat);
   bool ltr = Contains(password, StringPrepTables.LCat);

   // A password may hold left-to-right or right-to-left characters but never both.
   if (ltr && rtl)
    throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
   else if (rtl)
   {
    // A password with right-to-left characters must both start and end with one. An empty password
    // never reaches here, since it holds no such character.
    if (!(Contains(password[0], StringPrepTables.RandALCat) && Contains(password[password.Length - 1], StringPrepTables.RandALCat)))
     throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
   }

   return password.ToString();
  }

  private static bool Contains(StringBuilder text, char[] table)
  {
   for (int j = 0; j < table.Length; j++)
   {
    char ch = table[j]; for (int i = 0; i < text.Length; i++)
     if (ch == text[i])
      return true;
   }

   return false;
  }

  /// <summary>
  /// Each table entry is either a single character (length 1) or an inclusive range given as low
  /// and high (length 2). Entries of any other length are ignored.
  /// </summary>
  private static bool Contains(StringBuilder text, char[][] table)
  {
   for (int j = 0; j < table.Length; j++)
   {
    char[] chArr = table[j];
    if (1 == chArr.Length)
    {
     char ch = chArr[0];
     for (int i = 0; i < text.Length; i++)
      if (ch == text[i])
       return true;
    }
    else if (2 == chArr.Length)
    {
     char chLower = chArr[0];
     char chUpper = chArr[1];
     for (int i = 0; i < text.Length; i++)
      if (chLower <= text[i] && chUpper >= text[i])
       return true;
    }
   }

   return false;
  }

  private static bool Contains(char ch, char[][] table)
  {
   for (int j = 0; j < table.Length; j++)
   {
    char[] chArr = table[j];
    if (1 == chArr.Length)
    {
     if (ch == chArr[0])
      return true;
    }
    else if (2 == chArr.Length)
    {
     char chUpper = chArr[1];
     char chLower = chArr[0];
     if (chLower <= ch && chUpper >= ch)
      return true;
    }
   }

   return false;
  }

  private static void RemoveAll(StringBuilder text, char[] table)
  {
   for (int j = 0; j < table.Length; j++)
   {
    char ch = table[j];
    // The index only advances when nothing is removed, so adjacent matches are all dropped without
    // skipping one.
    for (int i = 0; i < text.Length; )
    {
     if (ch == text[i])
      text.Remove(i, 1);
     else
      i++;
    }
   }
  }

  private static void RemoveAll(StringBuilder text, char[][] table)
  {
   for (int j = 0; j < table.Length; j++)
   {
    char[] chArr = table[j];
    if (1 == chArr.Length)
    {
     char ch = chArr[0];
     for (int i = 0; i < text.Length; )
     {
      if (ch == text[i])
       text.Remove(i, 1);
      else
       i++;
     }
    }
    else if (2 == chArr.Length)
    {
     char chLower = chArr[0];
     char chUpper = chArr[1];
     for (int i = 0; i < text.Length; )
     {
      if (chLower <= text[i] && chUpper >= text[i])
       text.Remove(i, 1);
      else
       i++;
     }
    }
   }
  }

  /// <summary>
  /// Replaces each occurrence of table[j] with replacements[j], or removes it when that entry is
  /// null. Both arrays are read by the same index, so replacements must be at least as long as
  /// table.
  /// </summary>
  private static void ReplaceAll(StringBuilder text, char[] table, string[] replacements)
  {
   for (int j = 0; j < table.Length; j++)
   {
    char ch = table[j];
    for (int i = 0; i < text.Length; )
    {
     if (ch == text[i])
     {
      text.Remove(i, 1);      if (replacements[j] != null)
      {
       text.Insert(i, replacements[j]);
       // Moves past the inserted text so it is never matched again. A one-character replacement
       // leaves i unchanged, so that case only ends if the replacement differs from ch.
       i += replacements[j].Length - 1;
      }
     }
     else
      i++;
    }
   }
  }
 }
}
