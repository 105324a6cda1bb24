using MivaFen.Content;



namespace MivaFen.Render.Uwp;

/// <summary>
/// Base class for image processing on scaled images.
/// </summary>
/// <remarks>
/// This is the base class for transformation filters that result in image scaling. The filter implements a bounding box transformation algorithm.
/// </remarks>
internal class ProcessAttribute : OutlineLayout
{
	/// <summary>
	/// Construtor of base class for image processing on scaled images.
  /// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="pathAvailable">The filter window.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal ProcessAttribute(PdfVisualImage paletteStream, FileScope context, WindowContext pathAvailable, byte bitsPerComponent)
	  : base(paletteStream, context, bitsPerComponent)
	{
		// The scale is capped at 200 so that one output pixel never sums more than a bounded
		// number of source pixels.
		this.pathInstance = 1;
		this.dataLength = this.firstLine = 1;
		this.messageEnabled = 200;
		this.wrapperAvailable = pathAvailable;
	}

	internal override void QuotePlugin()
	{
		double xScale = this.childPropStore.ExitAssembly.XScale;
		double yScale = this.childPropStore.ExitAssembly.YScale;

		// When the combined area passes the cap, both axes shrink to fit it. yScale is computed
		// from the xScale already reduced, so the y factor shrinks less than the x factor.
		if ((xScale*yScale) > this.messageEnabled)
		{
			xScale = xScale*this.messageEnabled/(xScale*yScale);
			yScale = yScale*this.messageEnabled/(xScale*yScale);
		}

		// A scale below 1 is raised to 1 so the box never gets narrower than one source pixel.
		if (xScale < 1)
			xScale = 1;

		if (yScale < 1)
			yScale = 1;

		if (xScale > this.messageEnabled)
			xScale = this.messageEnabled;

		if (yScale > this.messageEnabled)
			yScale = this.messageEnabled;

		xScale *= this.dataLength;
		yScale *= this.firstLine;

		if (xScale < 1)
			xScale = 1;

		if (yScale < 1)
			yScale = 1;

		// The results are 8.8 fixed point. A scale of 2 gives 512 for the step and 128 for its
		// reciprocal.
		this.childGenerator = (int)((xScale*256) + 0.5);
		this.optionsList = (int)(((1/xScale)*256) + 0.5);
		this.filterCollection = (int)((yScale*256) + 0.5);
		this.rootCategory = (int)(((1/yScale)*256) + 0.5);
	}

	protected WindowContext wrapperAvailable;
	protected int childGenerator;

	protected int filterCollection;
	protected int optionsList;
	protected int rootCategory;
	private double messageEnabled;

	private double dataLength;
	private double firstLine;
}
