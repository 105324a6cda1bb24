/*
 * Holds three string constants and no behaviour; timerHandle adds a fourth dotted part to the
 * value the other two share.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using SkiaSharp;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class TreeNodeTree
	{
		internal const String timerHandle = "13.2.4.0";
		internal const String handlerLength = "13.2.4";
		private const String shortVersion = "13.2.4";
	}
}
