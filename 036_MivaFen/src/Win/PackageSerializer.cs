/*
 * Parses command-line style tokens into a string-to-string dictionary and reads entries back as
 * switches, ints or floats, with an optional parent dictionary for fallback lookups. JoinToolbox
 * fills the dictionary, and NavigateView looks a name up here and then in the parent. JoinImage,
 * FormatStream and InsertStream convert the looked-up text and throw ArgumentException for a
 * missing name. The FreeTextFile overloads then check that names with chosen leading characters
 * appear in an allowed list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Win
{
  internal enum ConfigStack
  {
    queryEnabled = 0,
    optionsInitialized = 1,
    windowHandle = 2,
    lockLength = 3,
    filterAvailable = 4,
    generatorToken = 5,
    nodePosition = 6,
    filterMap = 7,
    previousManager = 8,
    parentVariable = 9,
    addressToken = 10,
    handler = 11,
    messageCollection = 12,
    activeLine = 13,
    childLine = 14,
    nodeID = 15,
    rootVersion = 16,
    cancelInstance = 17,
    activeAddress = 18,
    cancelID = 19,
    lockSet = 20
  }

  internal class PackageSerializer : Dictionary<string, string>
  {
    /// <summary>
    /// Parent consulted by NavigateView when a name is absent here; it is null when the
    /// parameterless constructor is used.
    /// </summary>
    private readonly PackageSerializer queryEnabled = null;

    internal PackageSerializer()
    {
    }

    internal PackageSerializer(PackageSerializer queryEnabled)
    {
      this.queryEnabled = queryEnabled;
    }

    internal virtual PackageSerializer CloseCondition => queryEnabled;

    /// <summary>
    /// Leading empty tokens are skipped, and the first remaining token must be '-' or '+' followed
    /// by a non-digit. Each option token needs at least two characters and is stored without its
    /// sign, so "-o" and "+o" share key "o" and the later one wins. A token like "-5" counts as a
    /// value. Example: {"-o","a","b","+v","-n","-5"} gives o = "a b", v = the '+' marker and n =
    /// "-5".
    /// </summary>
    internal virtual void JoinToolbox(string[] queryEnabled)
    {
      int i = -1;
      int len;
      do
      {
        i++;
        if (i >= queryEnabled.Length)
        {
          return;
        }

        len = queryEnabled[i].Length;
      } while (len <= 0);
      char c = queryEnabled[i][0];
      if (((c != '-') && (c != '+')))
      {
        throw new Exception();
      }

      if (queryEnabled[i].Length >= 2)
      {
        if (char.IsDigit(queryEnabled[i][1]))
        {
          throw new Exception();
        }
      }

      var sb = new StringBuilder();
      while ((i < queryEnabled.Length))
      {
        if ((queryEnabled[i].Length <= 1))
        {
          throw new Exception();
        }

        c = queryEnabled[i][0];
        string key = queryEnabled[i++];
        sb.Length = 0;
        // If this is the last token, or the next token is another option, the option is a switch
        // and stores the marker for its sign.
        if ((i >= queryEnabled.Length))
        {
          sb.Append((c == '-') ? NetworkType.CloseCondition(471252) : NetworkType.CloseCondition(100474));
        }
        else
        {
          char nc = queryEnabled[i][0];
          if (((nc == '-') || nc == '+'))
          {
            if ((queryEnabled[i].Length <= 1))
            {
              throw new Exception();
            }

            if ((!char.IsDigit(queryEnabled[i][1])))
            {
              sb.Append((c == '-') ? NetworkType.CloseCondition(471252) : NetworkType.CloseCondition(100474));
            }
          }

          if ((sb.Length == 0))
          {
            // Only '-' options may carry values, so "+x" followed by a value throws.
            if (c == '+')
            {
              throw new Exception();
            }

            sb.Append(queryEnabled[i++]);
            // Value tokens are joined with single spaces up to the next option. Empty tokens are
            // skipped here, but an empty token where an option is expected throws above.
            while ((i < queryEnabled.Length))
            {
              if ((queryEnabled[i].Length == 0))
              {
                i++;
                continue;
              }

              c = queryEnabled[i][0];
              if (((c == '-') || c == '+'))
              {
                if ((queryEnabled[i].Length <= 1))
                {
                  throw new Exception();
                }

                if ((!char.IsDigit(queryEnabled[i][1])))
                {
                  break;
                }
              }

              sb.Append(' ');
              sb.Append(queryEnabled[i++]);
            }
          }
        }

        base[key.Substring(1)] = sb.ToString();
      }
    }

    /// <summary>
    /// The fallback reads only the parent's own entries through Dictionary.TryGetValue, so a
    /// grandparent is never consulted. A stored null value also falls through to the parent.
    /// </summary>
    internal virtual string NavigateView(string queryEnabled)
    {
      string retVal = null;
      bool keyExists = TryGetValue(queryEnabled, out retVal);
      if (retVal == null)
      {
        if (this.queryEnabled != null)
        {
          keyExists = this.queryEnabled.TryGetValue(queryEnabled, out retVal);
        }
      }

      return retVal;
    }

    /// <summary>
    /// Returns true for the '-' switch marker and false for the '+' marker; any other text throws.
    /// </summary>
    internal virtual bool JoinImage(string queryEnabled)
    {
      string value = NavigateView(queryEnabled);
      if (value == null)
      {
        throw new ArgumentException(NetworkType.CloseCondition(472588) + queryEnabled);
      }

      if (value.Equals(NetworkType.CloseCondition(471252)))
      {
        return true;
      }

      if (value.Equals(NetworkType.CloseCondition(100474)))
      {
        return false;
      }

      throw new Exception();
    }

    /// <summary>
    /// int.Parse uses the current culture. A parse failure is rethrown as a plain Exception whose
    /// message includes the name and the original message.
    /// </summary>
    internal virtual int FormatStream(string queryEnabled)
    {
      string s = NavigateView(queryEnabled);
      if ((s == null))
      {
        throw new ArgumentException(NetworkType.CloseCondition(472588) + queryEnabled);
      }

      try
      {
        return int.Parse(s);
      }
      catch (Exception ex)
      {
        throw new Exception(((NetworkType.CloseCondition(472635) + queryEnabled) + NetworkType.CloseCondition(472658)) + ex.Message);
      }
    }

    /// <summary>
    /// The text is parsed as a float, so the returned double has only single precision.
    /// </summary>
    internal virtual double InsertStream(string queryEnabled)
    {
      string s = NavigateView(queryEnabled);
      if ((s == null))
      {
        throw new ArgumentException(NetworkType.CloseCondition(472588) + queryEnabled);
      }

      try
      {
        return float.Parse(s);
      }
      catch (Exception ex)
      {
        throw new Exception(((NetworkType.CloseCondition(472635) + queryEnabled) + NetworkType.CloseCondition(472695)) + ex.Message);
      }
    }

    /// <summary>
    /// Checks only this dictionary's own keys: each key starting with the given character must
    /// equal an entry of the allowed list, or an ArgumentException naming it is thrown. A null list
    /// fails every such key.
    /// </summary>
    internal virtual void FreeTextFile(char queryEnabled, string[] optionsInitialized)
    {
      IEnumerator e = Keys.GetEnumerator();
      while (e.MoveNext())
      {
        string n = (string)e.Current;
        if ((n.Length > 0))
        {
          if ((n[0] == queryEnabled))
          {
            bool f = false;
            if ((optionsInitialized != null))
            {
              for (int i = (optionsInitialized.Length - 1); (i >= 0); i--)
              {
                if (n.Equals(optionsInitialized[i]))
                {
                  f = true;
                  break;
                }
              }
            }

            if ((!f))
            {
              throw new ArgumentException(((NetworkType.CloseCondition(472748) + n) + NetworkType.CloseCondition(472765)));
            }
          }
        }
      }
    }

    /// <summary>
    /// Inverse selection: keys whose first character is not in the set must be allowed. Example:
    /// with set {'a'} and list {"bx"}, "ab" and "bx" pass but "c" throws.
    /// </summary>
    internal virtual void FreeTextFile(char[] queryEnabled, string[] optionsInitialized)
    {
      IEnumerator e = Keys.GetEnumerator();
      string variablesString = new string(queryEnabled);
      while (e.MoveNext())
      {
        string n = (string)e.Current;
        if ((n.Length > 0))
        {
          if ((variablesString.IndexOf(n[0]) == -1))
          {
            bool f = false;
            if ((optionsInitialized != null))
            {
              for (int i = (optionsInitialized.Length - 1); (i >= 0); i--)
              {
                if (n.Equals(optionsInitialized[i]))
                {
                  f = true;
                  break;
                }
              }
            }

            if ((!f))
            {
              throw new ArgumentException(((NetworkType.CloseCondition(472748) + n) + NetworkType.CloseCondition(472765)));
            }
          }
        }
      }
    }

    /// <summary>
    /// Takes the first element of each inner array, keeping the order. A null outer array gives
    /// null, and every inner array needs at least one element.
    /// </summary>
    internal static string[] CheckLine(string[][] queryEnabled)
    {
      if ((queryEnabled == null))
      {
        return null;
      }

      var keys = new string[queryEnabled.Length];
      for (int i = (queryEnabled.Length - 1); (i >= 0); i--)
      {
        keys[i] = queryEnabled[i][0];
      }

      return keys;
    }
  }
}
