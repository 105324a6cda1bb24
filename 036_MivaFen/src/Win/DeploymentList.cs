/*
 * Loads an embedded resource once into a shared byte table and reads length-prefixed UTF-16
 * strings out of it by byte offset. The static constructor fills namesList before any lookup, and
 * DeleteControl decodes the entry at whatever offset a caller passes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Win
{
	internal class DeploymentList
	{
    internal static readonly byte[] namesList;
    static DeploymentList()
    {
      if (namesList == null)
      {
        string dataString = "WGZpbml1bS5QZGYuV2luJA==";
        byte[] dataBytes = Convert.FromBase64String(dataString);
        dataString = Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);
        Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(dataString);

        namesList = DatabaseLayout.CloseTextFile(97L, resourceStream);
      }
    }

    public DeploymentList()
    {
    }

    /// <summary>
    /// Reads a big-endian length prefix at offset: top bit clear gives a one-byte length up to 127,
    /// bits 10 give a 14-bit length in two bytes, and bits 11 give a 30-bit length in four. The
    /// length counts bytes, not characters, so prefix 0x81 0x04 gives (1 &lt;&lt; 8) | 4 = 260
    /// bytes, which decode as 130 UTF-16 characters. A zero length yields an empty string, and
    /// results are interned so repeated lookups share one instance.
    /// </summary>
    internal static string DeleteControl(int offset)
    {
      int stringLenth = 0;

      if ((DeploymentList.namesList[offset] & 0x80) == 0)
      {
        stringLenth = DeploymentList.namesList[offset];
        offset = (offset + 1);
      }
      else if ((DeploymentList.namesList[offset] & 0x40) == 0)
      {
        stringLenth = ((DeploymentList.namesList[offset] & ~0x80) << 8);
        stringLenth |= DeploymentList.namesList[offset + 1];
        offset = offset + 2;
      }
      else
      {
        stringLenth = ((DeploymentList.namesList[offset] & ~0xC0) << 24);
        stringLenth |= DeploymentList.namesList[offset + 1] << 16;
        stringLenth |= DeploymentList.namesList[offset + 2] << 8;
        stringLenth |= DeploymentList.namesList[offset + 3];
        offset = offset + 4;
      }

      if (stringLenth < 1)
      {
        return string.Empty;
      }

      string reteurnString = Encoding.Unicode.GetString(DeploymentList.namesList, offset, stringLenth);
      return string.Intern(reteurnString);
    }
	}
}
