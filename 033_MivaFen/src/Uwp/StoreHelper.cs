/*
 * Holds one directory entry as filled by ActivatorOptions.ReadEntry: tag, field type, value count,
 * and the raw value or offset. A ratio is computed into JoinToolbox only for the idToken field
 * type; every other entry keeps 0 there.
 */
namespace MivaFen.Uwp;

internal class StoreHelper
{
	private StreamSet tag;

	private VectorDictionary fieldType;

	private uint valueOffset;

	private double rationalValue;

	private int valueCount;

	internal StoreHelper()
	{
	}

	internal StreamSet DeleteNetwork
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

	internal VectorDictionary NavigateEditor
	{
		get
		{
			return fieldType;
		}
		set
		{
			fieldType = value;
		}
	}

	/// <summary>
	/// Holds the value itself for a single nextLine-type value, and otherwise the four-byte value
	/// field.
	/// </summary>
	internal uint FreeQueue
	{
		get
		{
			return valueOffset;
		}
		set
		{
			valueOffset = value;
		}
	}

	internal double JoinToolbox
	{
		get
		{
			return rationalValue;
		}
		set
		{
			rationalValue = value;
		}
	}

	internal int CopyImage
	{
		get
		{
			return valueCount;
		}
		set
		{
			valueCount = value;
		}
	}
}
