/*
 * Decodes the packed vertices of a PDF mesh shading stream into transformed positions with RGB
 * colors. InsertMethod must succeed first: it reads the bit widths and Decode ranges, keeps the
 * color space and functions, and opens the bit reader that all later calls share. SearchNetwork
 * reads one vertex that starts with a flag, while ToggleDevice reads a run of vertices without
 * flags into a slice of an array.
 */
namespace Mivoza.Graphics.Wpf.Skia;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

internal class NodeManager
{
	private int activeVersion;
	private int currentUri;
	private int valuesLength;
	private int rootLine;
	/// <summary>
	/// These hold the largest raw coordinate and color values for the chosen bit widths, and they
	/// are the divisors that scale raw values into the Decode ranges.
	/// </summary>
	private int addressDisposed;
	private int childKeywords;
	private double uriLength;
	private double nextVersion;
	private double outputHeader;
	private double namesInstance;
	private double[] firstVariable;
	private double[] currentLock;
	private PdfColorSpace nodeInstance;
	private PdfFunction[] currentUserData;
	/// <summary>
	/// InsertMethod creates this reader, and ListDevice and the reading methods dereference it, so
	/// they need a successful InsertMethod first.
	/// </summary>
	private BitStreamReader dataEnabled;

	internal NodeManager()
	{
	}

	internal bool ListDevice => this.dataEnabled.NoMoreData;

	internal bool InsertMethod(GraphicShading activeVersion)
	{
		if (activeVersion.CosShading is not PdfCosStream dataLength)
		{
			return false;
		}

		// Mandatory keys

		// Number of bits used on a word to encode position values.
		this.activeVersion = (int)dataLength.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

		// Number of bits used on a word to encode color component values.
		// For indexed color space it is the number of bits to encode index (1, 2, 4 or 8).
		this.currentUri = (int)dataLength.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

		// Number of bits used on a word to encode flag value.
		this.valuesLength = (int)dataLength.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

		if (this.activeVersion == 0 || this.currentUri == 0)
		{
			return false;
		}

		this.rootLine = activeVersion.ColorSpace.ColorComponentCount;

		// can not exceed eight inputs
		if (this.rootLine > 8)
		{
			return false;
		}

		// with functions each color is a single value
		if (activeVersion.Functions.Length != 0)
		{
			this.rootLine = 1;
		}

		// maximum value of coordinate/component/flag which can be encoded
		this.addressDisposed = (this.activeVersion == 32) ? -1 : (1 << this.activeVersion) - 1;
		// Example: 8 coordinate bits give 255. 32 bits is special-cased to -1 because 1 << 32 is 1
		// in C#, and ListDeployment divides by that value cast to uint, 4294967295. Ten component
		// bits give childKeywords 1023.
		this.childKeywords = (1 << this.currentUri) - 1;

		// decode ranges: xmin, xmax, ymin, ymax, then min and max of each color component
		if (dataLength[PdfNames.Decode] is not PdfCosArray array || array.Length != 4 + (this.rootLine * 2))
		{
			return false;
		}

		this.uriLength = array.GetElementAsNumber(0);
		this.nextVersion = array.GetElementAsNumber(1);
		this.outputHeader = array.GetElementAsNumber(2);
		this.namesInstance = array.GetElementAsNumber(3);

		this.firstVariable = new double[this.rootLine];
		this.currentLock = new double[this.rootLine];

		for (var i = 0; i < this.rootLine; i++)
		{
			this.firstVariable[i] = array.GetElementAsNumber((i * 2) + 4);
			this.currentLock[i] = array.GetElementAsNumber((i * 2) + 5);
		}

		this.dataEnabled = new BitStreamReader(dataLength.DecodedStream);
		this.dataEnabled.Init();

		this.nodeInstance = activeVersion.ColorSpace;
		this.currentUserData = activeVersion.Functions;

		return true;
	}

	/// <summary>
	/// Reads BitsPerFlag bits and keeps only the low two, so the result is 0 to 3; an 8-bit flag of
	/// 6 gives 2.
	/// </summary>
	private int SelectDeployment()
	{
		return this.dataEnabled.ReadBits(this.valuesLength) & 3;
	}

	/// <summary>
	/// Maps each raw coordinate linearly into its Decode range as min + raw * (max - min) / maxRaw,
	/// reading x before y. Example: 8 bits, raw 128 and range 0..100 give about 50.2.
	/// </summary>
	private void ListDeployment(ref double activeVersion, ref double currentUri)
	{
		activeVersion = this.uriLength + ((double)(uint)this.dataEnabled.ReadBits(this.activeVersion) * (this.nextVersion - this.uriLength) / (uint)this.addressDisposed);
		currentUri = this.outputHeader + ((double)(uint)this.dataEnabled.ReadBits(this.activeVersion) * (this.namesInstance - this.outputHeader) / (uint)this.addressDisposed);
	}

	/// <summary>
	/// Scales rootLine raw color values into their Decode ranges (8 bits, raw 255 and range 0..1
	/// give 1.0), passes them through the functions if there are any, and converts the result to
	/// RGB in 0..1. The buffer has 8 slots because InsertMethod rejects more than 8 components, and
	/// the int parameter goes only to ConvertToRgb.
	/// </summary>
	private void RebuildPlugin(ref double activeVersion, ref double currentUri, ref double valuesLength, int rootLine)
	{
		var i = 0;

		var inRange = new double[8];

		for (i = 0; i < this.rootLine; i++)
		{
			inRange[i] = this.firstVariable[i] + ((double)this.dataEnabled.ReadBits(this.currentUri) * (this.currentLock[i] - this.firstVariable[i]) / this.childKeywords);
		}

		var rgbColor = new byte[3];

		if (this.currentUserData.Length == 1)
		{
			// A single function yields all colour components.
			inRange = this.currentUserData[0].Calculate(inRange);
		}
		else if (this.currentUserData.Length > 1)
		{
			// An array holds one single-output function per colour component.
			var outputs = new double[this.currentUserData.Length];
			for (var j = 0; j < outputs.Length; j++)
			{
				outputs[j] = this.currentUserData[j].Calculate(inRange)[0];
			}

			inRange = outputs;
		}

		this.nodeInstance.ConvertToRgb(inRange, 0, rgbColor, 0, rootLine);

		activeVersion = rgbColor[0] / 255.0;
		currentUri = rgbColor[1] / 255.0;
		valuesLength = rgbColor[2] / 255.0;
	}

	/// <summary>
	/// Reads the flag, then the position, then the color, moves the position by the matrix, and
	/// byte-aligns so the next vertex starts on a byte boundary.
	/// </summary>
	internal int SearchNetwork(AssemblyConverter activeVersion, PdfMatrix currentUri, int valuesLength)
	{
		var nearestLine = this.SelectDeployment();

		this.ListDeployment(ref activeVersion.activeVersion, ref activeVersion.currentUri);
		currentUri.TransformPoint(ref activeVersion.activeVersion, ref activeVersion.currentUri);

		this.RebuildPlugin(ref activeVersion.valuesLength, ref activeVersion.rootLine, ref activeVersion.addressDisposed, valuesLength);
		this.dataEnabled.ByteAlign();

		return nearestLine;
	}

	/// <summary>
	/// Fills activeVersion[currentUri] through activeVersion[currentUri + valuesLength - 1]. It
	/// returns false once the reader has no data, which leaves the remaining entries unchanged.
	/// </summary>
	internal bool ToggleDevice(AssemblyConverter[] activeVersion, int currentUri, int valuesLength, PdfMatrix rootLine, int addressDisposed)
	{
		for (var i = currentUri; i < currentUri + valuesLength; i++)
		{
			if (this.dataEnabled.NoMoreData)
			{
				return false;
			}

			this.ListDeployment(ref activeVersion[i].activeVersion, ref activeVersion[i].currentUri);
			rootLine.TransformPoint(ref activeVersion[i].activeVersion, ref activeVersion[i].currentUri);

			this.RebuildPlugin(ref activeVersion[i].valuesLength, ref activeVersion[i].rootLine, ref activeVersion[i].addressDisposed, addressDisposed);
			this.dataEnabled.ByteAlign();
		}

		return true;
	}
}
