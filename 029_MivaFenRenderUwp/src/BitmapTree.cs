/*
 * Holds three version-number string constants, two of them visible within the assembly.
 */
using System.Security.Cryptography;

using MivaFen;

namespace MivaFen.Render.Uwp
{
	internal class BitmapTree
	{
        const string rootPath = "14.0.6";
        internal const string activeTimer = "14.0.6.0";
        internal const string wrapperMap = "14.0.6";
    }
}
