/*
 * Plain data holder: each property reads or writes one private field with no checks or side
 * effects. Property names don't match the fields, so identify each property by the field it
 * returns.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android;
internal class WindowContext
{
	private BoundingBox bounds;
	private PdfRenderingSurface surface;
	private PdfRenderingSurface secondSurface;
	private PdfBlendMode blendMode;
	private int level;
	private double opacity;
	private PdfMatrix transform;
	private double offsetX;
	private double offsetY;
	private bool flag;
	private object tag;

	/// <summary>
	/// Sets nothing, so until they are assigned, the references are null, the numbers are zero and
	/// the flag is false.
	/// </summary>
	internal WindowContext()
	{
	}

	internal BoundingBox InsertSolution
	{
		get
		{
			return bounds;
		}
		set
		{
			bounds = value;
		}
	}

	internal PdfRenderingSurface DisposeResource
	{
		get
		{
			return surface;
		}
		set
		{
			surface = value;
		}
	}

	/// <summary>
	/// UnregisterDockingPane holds a second surface, kept separate from the one behind
	/// DisposeResource.
	/// </summary>
	internal PdfRenderingSurface UnregisterDockingPane
	{
		get
		{
			return secondSurface;
		}
		set
		{
			secondSurface = value;
		}
	}

	internal PdfBlendMode ChangeStore
	{
		get
		{
			return blendMode;
		}
		set
		{
			blendMode = value;
		}
	}

	internal int ViewDatabase
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
		}
	}

	internal double SplitStream
	{
		get
		{
			return opacity;
		}
		set
		{
			opacity = value;
		}
	}

	internal PdfMatrix CloseWindow
	{
		get
		{
			return transform;
		}
		set
		{
			transform = value;
		}
	}

	/// <summary>
	/// ClearDevice and RebuildSymbol hold the x and y offsets respectively.
	/// </summary>
	internal double ClearDevice
	{
		get
		{
			return offsetX;
		}
		set
		{
			offsetX = value;
		}
	}

	internal double RebuildSymbol
	{
		get
		{
			return offsetY;
		}
		set
		{
			offsetY = value;
		}
	}

	internal bool ResolveOutline
	{
		get
		{
			return flag;
		}
		set
		{
			flag = value;
		}
	}

	internal object QuoteNode
	{
		get
		{
			return tag;
		}
		set
		{
			tag = value;
		}
	}
}
