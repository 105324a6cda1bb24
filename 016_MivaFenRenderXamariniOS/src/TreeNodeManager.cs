/*
 * Looks up one value per pixel: ReplaceVector clamps x to generatorCollection and y to
 * currentValues, then reads generatorID row by row, using lineHandle.Width as the row length.
 */
using System.Runtime.CompilerServices;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TreeNodeManager : ContextList
	{
		internal TreeNodeManager(PdfVisualImage wrapperHeader, AddinFactory syncObjectCollection, EditorDesigner urlCount, byte rootQuery)
			: base(wrapperHeader, syncObjectCollection, urlCount, wrapperHeader.Palette, rootQuery)
		{
			firstUserData = 1;
		}

		internal override int ReplaceVector(int wrapperHeader, int syncObjectCollection)
		{
			if (wrapperHeader < 0)
			{
				wrapperHeader = 0;
			}

			if (wrapperHeader >= generatorCollection)
			{
				wrapperHeader = generatorCollection - 1;
			}

			if (syncObjectCollection < 0)
			{
				syncObjectCollection = 0;
			}

			if (syncObjectCollection >= currentValues)
			{
				syncObjectCollection = currentValues - 1;
			}

			// For example, with width 10, x 3 and y 2 read entry 23; an x of 15 with
			// generatorCollection 10 is first clamped to 9.
			return generatorID[syncObjectCollection * lineHandle.Width + wrapperHeader];
		}
	}
}
