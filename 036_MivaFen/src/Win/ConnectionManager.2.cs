/*
 * Maps a connection name to a URI by position: the name's index in the static namesList array
 * picks the nextUri entry at that index.
 */
using System;

namespace MivaFen.Win
{
    internal partial class ConnectionManager
    {
        internal static string SelectConnection(string namesList)
        {
            string s_uri = "";
            int remainderOfDivision = Array.IndexOf(ConnectionManager.namesList,namesList);

            if(remainderOfDivision >= 0)
            {
                // An index past the end of nextUri gives the empty string instead of throwing.
                if ( remainderOfDivision < nextUri.Length)
                {
                    s_uri = nextUri[remainderOfDivision];
                }
            }

            return s_uri;
        }
    }
}
