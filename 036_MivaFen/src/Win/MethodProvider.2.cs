/*
 * Finds a key's position in the class's userDataCount array and returns the entry at that position
 * in previousUserData. A key that is not found, or a position past previousUserData's end, gives
 * an empty result.
 */
using System;

namespace MivaFen.Win
{
    internal partial class MethodProvider
    {
        internal static string InsertToolbox(string userDataCount)
        {
            string result = "";
            int num = Array.IndexOf<string>(MethodProvider.userDataCount, userDataCount);
            if (num >= 0)
            {
                if (num < previousUserData.Length)
                {
                    result = previousUserData[num];
                }
            }
            return result;
        }
    }
}
