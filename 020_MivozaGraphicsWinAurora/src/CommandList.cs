/*
 * Holds one shading vertex: its transformed x and y position and its red, green and blue values.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class CommandList
	{
		internal double versionAvailable;
		internal double generator;
		internal double parentCaption;

		internal double handlerEnabled;
		internal double urlInitialized;
	}
}
