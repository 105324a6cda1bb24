/*
 * Holds one shading vertex filled by RegistryDictionary: the first two fields get the transformed
 * x and y, and the last three get red, green and blue from 0 to 1.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class DialogResolver
	{
        internal double managerMap;
        internal double logCache;
        internal double optionsSet;
        internal double versionHeader;
        internal double logPosition;

        public DialogResolver()
		{
		}
	}
}
