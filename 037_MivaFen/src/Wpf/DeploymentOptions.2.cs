/*
 * Maps an image MIME type to a file extension by position: the type's index in the first array
 * selects the entry at the same index in the second. Both "image/x-png" and "image/png" map to
 * ".png". The match is exact and case-sensitive, and any unknown type returns an empty string.
 */
using System;

namespace MivaFen.Wpf
{
    internal partial class DeploymentOptions
    {
        static string[] handlerHeader = new string[] {

			"image/gif", 
			"image/jpeg", 
			"image/x-png", 
			"image/png", 
		};

        static string[] timerID = new string[] {

            ".gif", 
            ".jpg", 
            ".png", 
            ".png"
        };

        internal static string GenerateIcon(string handlerHeader)
        {
            string extension = "";
            int index = Array.IndexOf<string>(DeploymentOptions.handlerHeader, handlerHeader);

            if (index >= 0 && index < timerID.Length)
            {
                extension = timerID[index];
            }

            return extension;
        }
    }
}
