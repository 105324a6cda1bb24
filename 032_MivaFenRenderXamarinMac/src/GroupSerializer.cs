/*
 * Base for the image samplers: it holds the image, the transform that yields source positions, the
 * constant alpha and the half-pixel offsets. Subclasses set the bytes per source pixel and
 * override LoadFunction to fill a span of packed ARGB values, while the base versions here do
 * nothing.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class GroupSerializer
{
	protected const int valuesEnabled = 256;

	protected const int namesToken = 8;

	protected const int containerPosition = 255;

	protected ImageToken lineMap;

	protected MivaFen.Content.PdfVisualImage currentHandler;

	protected int timerList;

	protected int fontList;

	protected double variableLength;

	protected double nodeList;

	/// <summary>
	/// Bytes per source pixel in the strip, which the subclasses set to 1, 3 or 4.
	/// </summary>
	protected int nextKeywords;

	protected byte nextId;

	internal ImageToken CloseDevice
	{
		get
		{
			return lineMap;
		}
		set
		{
			lineMap = value;
		}
	}

	internal MivaFen.Content.PdfVisualImage SplitPath => currentHandler;

	internal GroupSerializer(MivaFen.Content.PdfVisualImage image, ImageToken transform, byte alpha)
	{
		currentHandler = image;
		lineMap = transform;
		nextId = alpha;
		variableLength = (nodeList = 0.5);
		timerList = (fontList = 128);
	}

	internal virtual void AttachDevice()
	{
	}

	internal virtual void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
	}
}
