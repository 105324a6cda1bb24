/*
 * Declares version-string constants: one private and two internal, in four-part and three-part
 * form.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
    class MenuDictionary
    {
		private const string shortVersion = "14.0.2";
        
		internal const string queryList = "14.0.2.0";
		internal const string lastReason = "14.0.2";

    }
}
