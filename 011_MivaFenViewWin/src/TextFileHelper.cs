/*
 * A render request passed from the UI side to the render thread. It carries the
 * SynchronizationContext to post results through and the tile list, whose first tile identifies
 * the view. It also holds the bounds array, two scales, a state object, the render list and the
 * pixel array the render is written into. Only stamp, tag and flag can change after construction.
 */
using System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View.Win;

internal class TextFileHelper
{
	private SynchronizationContext syncContext;

	private System.Collections.Generic.List<ConditionProvider> tiles;

	private uint stamp;

	private int[] bounds;

	private LineSerializer state;

	private PdfRenderList renderList;

	private int[] pixels;

	private int tag;

	private bool flag;

	private double horizontalScale;

	private double verticalScale;

	internal SynchronizationContext ExitIcon => syncContext;

	internal System.Collections.Generic.List<ConditionProvider> ResolveConfig => tiles;

	internal uint RegisterStream
	{
		get
		{
			return stamp;
		}
		set
		{
			stamp = value;
		}
	}

	/// <summary>
	/// Read as [left, top, right, bottom], so width is bounds[2] minus bounds[0].
	/// </summary>
	internal int[] ConnectStore => bounds;

	internal LineSerializer DisableTextFile => state;

	internal PdfRenderList UncheckImage => renderList;

	internal int[] HideRegistry => pixels;

	internal int ReduceTemplate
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

	internal bool ExtractOptions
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

	internal double UpdateClient => horizontalScale;

	internal double HideConnection => verticalScale;

	internal TextFileHelper(SynchronizationContext syncContext, System.Collections.Generic.List<ConditionProvider> tiles, int[] bounds, double horizontalScale, double verticalScale, LineSerializer state, PdfRenderList renderList, int[] pixels)
	{
		this.syncContext = syncContext;
		this.tiles = tiles;
		this.bounds = bounds;
		this.horizontalScale = horizontalScale;
		this.verticalScale = verticalScale;
		this.state = state;
		this.renderList = renderList;
		this.pixels = pixels;
	}
}
