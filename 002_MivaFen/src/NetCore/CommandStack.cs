using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.NetCore
{
 internal class CommandStack
 {
  public CommandStack()
  {
  }

  /// <summary>
  /// Prepares a password by checking and normalizing it; the steps run in a fixed order because
  /// each check applies to the output of the step before it. A null argument throws rather than
  /// being treated as empty.
  /// </summary>
  internal static string ReducePage(string syncObjectToken)
  {
   if (syncObjectToken == null)
    throw new NullReferenceException();

   // Normalize the password using the SASLprep profile of the stringprep algorithm (described in RFC 4013).
   StringBuilder password = new StringBuilder(syncObjectToken);

   // Unassigned code points are prohibited
   if (OpenDomain(password, TreeNodeService.syncObjectToken))
    throw new ArgumentException("Password contains unassigned codepoints.");

   // Characters from "Table B.1:Commonly mapped to nothing" MUST be mapped to nothing
   ListSelection(password, TreeNodeService.optionsList);

   // Characters from "Table C.1.2:Non-ASCII space characters" MUST be mapped to space U+0x20
   for (int i = 0; i < password.Length; i++)
   {
    // Spaces are substituted before normalization so the normalized form sees plain spaces.
    if (Array.IndexOf(TreeNodeService.nodeToken, password[i]) != -1)
     password[i] = ' ';
   }

   // Normalize the string to prepare for SASLprep
   password = new StringBuilder(PathDesigner.ViewAddin(password.ToString()));

   // Check for prohibited output
   if (OpenDomain(password, TreeNodeService.nodeToken)
    || OpenDomain(password, TreeNodeService.previousColor)
    || OpenDomain(password, TreeNodeService.valuesInstance)
    || OpenDomain(password, TreeNodeService.childMessage)
    || OpenDomain(password, TreeNodeService.activeGenerator)
    || OpenDomain(password, TreeNodeService.filterCollection)
    || OpenDomain(password, TreeNodeService.currentPath)
    || OpenDomain(password, TreeNodeService.propStoreSet)
    || OpenDomain(password, TreeNodeService.parentSyncObject))
    throw new ArgumentException("Password contains prohibited characters.");

   // Check bidirectional rules
   bool rtl = OpenDomain(password, TreeNodeService.reasonPosition);
   bool ltr = OpenDomain(password, TreeNodeService.syncObjectID);

   // A password may hold left-to-right or right-to-left characters but never both.
   if (ltr && rtl)
    throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
   else if (rtl)
   {
    // A password with right-to-left characters must both start and end with one. An empty password
    // never reaches here, since it holds no such character.
    if (!(OpenDomain(password[0], TreeNodeService.reasonPosition) && OpenDomain(password[password.Length - 1], TreeNodeService.reasonPosition)))
     throw new ArgumentException("Password contains an invalid combination or LTR and RTL characters.");
   }

   return password.ToString();
  }

  private static bool OpenDomain(StringBuilder syncObjectToken, char[] optionsList)
  {
   for (int j = 0; j < optionsList.Length; j++)
   {
    char ch = optionsList[j]; for (int i = 0; i < syncObjectToken.Length; i++)
     if (ch == syncObjectToken[i])
      return true;
   }

   return false;
  }

  /// <summary>
  /// Each table entry is either a single character (length 1) or an inclusive range given as low
  /// and high (length 2). Entries of any other length are ignored.
  /// </summary>
  private static bool OpenDomain(StringBuilder syncObjectToken, char[][] optionsList)
  {
   for (int j = 0; j < optionsList.Length; j++)
   {
    char[] chArr = optionsList[j];
    if (1 == chArr.Length)
    {
     char ch = chArr[0];
     for (int i = 0; i < syncObjectToken.Length; i++)
      if (ch == syncObjectToken[i])
       return true;
    }
    else if (2 == chArr.Length)
    {
     char chLower = chArr[0];
     char chUpper = chArr[1];
     for (int i = 0; i < syncObjectToken.Length; i++)
      if (chLower <= syncObjectToken[i] && chUpper >= syncObjectToken[i])
       return true;
    }
   }

   return false;
  }

  private static bool OpenDomain(char syncObjectToken, char[][] optionsList)
  {
   for (int j = 0; j < optionsList.Length; j++)
   {
    char[] chArr = optionsList[j];
    if (1 == chArr.Length)
    {
     if (syncObjectToken == chArr[0])
      return true;
    }
    else if (2 == chArr.Length)
    {
     char chUpper = chArr[1];
     char chLower = chArr[0];
     if (chLower <= syncObjectToken && chUpper >= syncObjectToken)
      return true;
    }
   }

   return false;
  }

  private static void ListSelection(StringBuilder syncObjectToken, char[] optionsList)
  {
   for (int j = 0; j < optionsList.Length; j++)
   {
    char ch = optionsList[j];
    // The index only advances when nothing is removed, so adjacent matches are all dropped without
    // skipping one.
    for (int i = 0; i < syncObjectToken.Length; )
    {
     if (ch == syncObjectToken[i])
      syncObjectToken.Remove(i, 1);
     else
      i++;
    }
   }
  }

  private static void ListSelection(StringBuilder syncObjectToken, char[][] optionsList)
  {
   for (int j = 0; j < optionsList.Length; j++)
   {
    char[] chArr = optionsList[j];
    if (1 == chArr.Length)
    {
     char optionsList1 = chArr[0];
     for (int i = 0; i < syncObjectToken.Length; )
     {
      if (optionsList1 == syncObjectToken[i])
       syncObjectToken.Remove(i, 1);
      else
       i++;
     }
    }
    else if (2 == chArr.Length)
    {
     char optionsList1 = chArr[0];
     char chUpper = chArr[1];
     for (int i = 0; i < syncObjectToken.Length; )
     {
      if (optionsList1 <= syncObjectToken[i] && chUpper >= syncObjectToken[i])
       syncObjectToken.Remove(i, 1);
      else
       i++;
     }
    }
   }
  }

  /// <summary>
  /// Replaces each occurrence of optionsList[j] with lockToken[j], or removes it when that entry is
  /// null. Both arrays are read by the same index, so lockToken must be at least as long as
  /// optionsList.
  /// </summary>
  private static void SelectStore(StringBuilder syncObjectToken, char[] optionsList, string[] lockToken)
  {
   for (int j = 0; j < optionsList.Length; j++)
   {
    char ch = optionsList[j];
    for (int i = 0; i < syncObjectToken.Length; )
    {
     if (ch == syncObjectToken[i])
     {
      syncObjectToken.Remove(i, 1);      if (lockToken[j] != null)
      {
       syncObjectToken.Insert(i, lockToken[j]);
       // Moves past the inserted text so it is never matched again. A one-character replacement
       // leaves i unchanged, so that case only ends if the replacement differs from ch.
       i += lockToken[j].Length - 1;
      }
     }
     else
      i++;
    }
   }
  }
 }
}
