using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    internal partial class OidFriendlyNames
    {
        private static string[] oids;
        private static string[] friendlyNames;
        /// <summary>
        /// Returns the entry of friendlyNames at the position where token occurs in oids, or an
        /// empty string when the token is absent or has no matching entry.
        /// </summary>
        internal static string GetFriendlyName(string token)
        {
            string selection = "";

            int selectionIndex = Array.IndexOf(OidFriendlyNames.oids, token);

            if (selectionIndex >= 0 && selectionIndex < OidFriendlyNames.friendlyNames.Length)
            {
                selection = OidFriendlyNames.friendlyNames[selectionIndex];
            }

            return selection;
        }
    }
}
