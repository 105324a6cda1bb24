/*
 * Looks up a key in the static syncObjectHandle array and returns the firstNode entry at the same
 * index. It returns an empty string when the key is absent or firstNode is too short.
 */
using System;

namespace MivaFen.Mono
{
    internal partial class DatabaseAttribute
    {
        internal static string Register(string key)
        {
            string result = "";
            int index = Array.IndexOf<string>(DatabaseAttribute.syncObjectHandle, key);
            if (index >= 0)
            {
                if (index < DatabaseAttribute.firstNode.Length)
                {
                    result = DatabaseAttribute.firstNode[index];
                }
            }
            return result;
        }
    }
}
