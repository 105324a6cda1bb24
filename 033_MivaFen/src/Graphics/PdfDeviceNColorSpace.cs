/*
 * Models a DeviceN color space as a view over its COS array, keeping the typed fields and the
 * array entries in step. The colorant name collection mirrors every edit into the names sub-array,
 * and each property setter writes its new object back into a fixed array slot. Color conversion
 * runs the tint function to get alternate-space components, then lets the alternate space produce
 * RGB. Results are cached: single-component colors in a per-thread dictionary, and image samples
 * in a dictionary that PrepareForImageColorConversion must create before ConvertImageSamplesToRgb
 * is called.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using MivaFen.Uwp;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a collection of separation color names used by a DeviceN color space instance.
	/// </summary>
	public class PdfDeviceNColorantNameCollection : Collection<string>
	{
		#region Fields

		/// <summary>
		/// The COS names array this collection stays in step with; each overridden mutator applies
		/// the same index-based change to it after updating the base list.
		/// </summary>
		PdfCosArray array;

		#endregion

		#region Constructors and Destructors

		internal PdfDeviceNColorantNameCollection(PdfCosArray array)
		{
			this.array = array;

			// Only name entries are loaded, and index counts loaded names, not array positions.
			int index = 0;

			for (int i = 0; i < array.Length; i ++)
			{
				PdfCosName entryName = array.QuoteMenuItem(i) as PdfCosName;
				if (entryName != null)
				{
					// Substring(1) drops the leading slash of the stored name before
					// TeltanexQueue.RebuildActivity converts it; InsertItem writes the reverse
					// form back with the slash restored.
					string entryValue = TeltanexQueue.RebuildActivity(entryName.Value.Substring(1));
					// Calls base.InsertItem directly so the overridden InsertItem does not add
					// each loaded name to the array a second time.
					base.InsertItem(index, entryValue);
					index++;
				}
			}
		}

		#endregion

		#region Methods

		#region protected


		protected override void InsertItem(int index, string newItem)
		{
			base.InsertItem(index, newItem);
			// Stores the name as a leading slash plus the TeltanexQueue.HideRegistry form of the
			// item, the reverse of the conversion done when loading.
			array.Insert(index, new PdfCosName("/" + TeltanexQueue.HideRegistry(newItem)));
		}

		protected override void SetItem(int index, string newItem)
		{
			base.SetItem(index, newItem);
			array[index] = new PdfCosName("/" + TeltanexQueue.HideRegistry(newItem));
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			array.RemoveAt(index);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			array.Clear();
		}

		#endregion	

		#endregion
	}

	/// <summary>
	/// Represents a PDF DeviceN color space. In a DeviceN colour space, one colour component corresponds to each
	/// colorant for the device. The component values shall be interpreted as tint components, with the conventional
	/// interpretation that 0.0 indicates zero amount of colorant and 1.0 the maximum amount.
	/// </summary>
	public class PdfDeviceNColorSpace : PdfColorSpace
	{
		#region Fields

		PdfFunction tintFunction;
		PdfDeviceNColorantNameCollection colorantNames;
		PdfColorSpace alternateColorSpace;
		PdfDeviceNAttributes attributes;
		Dictionary<double, byte[]>[] conversionCache;

		Dictionary<long, byte[]> imageCache;
		double[] imageColorArray;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Reads the array slots in fixed order: 1 colorant names, 2 alternate space, 3 tint
		/// function dictionary, and an optional 4 attributes. maxThreads sets how many per-thread
		/// conversion caches exist, and ConvertToRgb's threadID must be below it.
		/// </summary>
		internal PdfDeviceNColorSpace(PdfCosArray backingArray, int maxThreads) : base(backingArray)
		{
			this.type = PdfColorSpaceType.DeviceN;
			this.strokeOperator = "SCN";
			this.fillOperator = "scn";

			PdfCosArray cosColorantNames = this.BackingArray[1] as PdfCosArray;

			this.colorantNames = new PdfDeviceNColorantNameCollection(cosColorantNames);

			PdfCosObject colorSpace = this.BackingArray.QuoteMenuItem(2);
			this.alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);

			PdfCosDictionary functionDictionary = this.BackingArray[3] as PdfCosDictionary;

			// If slot 3 is not a dictionary, tintFunction stays null.
			if (functionDictionary != null)
			{
				this.tintFunction = PdfFunction.CreateFromCosFunction(functionDictionary);
			}

			// Attributes are read only when a fifth entry exists and is a dictionary; otherwise
			// attributes stays null.
			if (this.BackingArray.Length > 4)
			{
				PdfCosDictionary attributesDictionary = this.BackingArray[4] as PdfCosDictionary;
				if (attributesDictionary != null)
				{
					this.attributes = new PdfDeviceNAttributes(attributesDictionary);
				}
			}

			this.conversionCache = new Dictionary<double, byte[]>[maxThreads];
			for (int i = 0; i < maxThreads; i ++)
			{
				this.conversionCache[i] = new Dictionary<double, byte[]>();
			}
		}

		/// <summary>
		/// Initializes a new instance of the PdfDeviceNColorSpace class.
		/// </summary>
		public PdfDeviceNColorSpace() : base(new PdfCosArray())
		{
			// Entries are added in slot order so the index-based setters later find them: name,
			// colorant names, alternate space, tint function.
			this.BackingArray.Add(new PdfCosName("/DeviceN"));

			PdfCosArray cosColorantNames = new  PdfCosArray();
			this.BackingArray.Add(cosColorantNames);
			this.colorantNames = new PdfDeviceNColorantNameCollection(cosColorantNames);
			this.alternateColorSpace = PdfCmykColorSpace.Instance;
			this.BackingArray.Add(this.alternateColorSpace.DisconnectBookmark);

			this.tintFunction = new PdfPostScriptFunction();
			//set default functions
			this.tintFunction.Domain = new double[] {0.0, 1.0};
			// Eight values give four output ranges of 0 to 1, one per component of the CMYK
			// alternate set above.
			this.tintFunction.Range = new double[] {0.0, 1.0, 0.0, 1.0, 0.0, 1.0, 0.0, 1.0};
			(this.tintFunction as PdfPostScriptFunction).PostScript = new byte[] {0x7b, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x20, 0x64, 0x75, 0x70, 0x7d};

			this.BackingArray.Add(this.tintFunction.RegisterView);

			this.type = PdfColorSpaceType.DeviceN;
			this.strokeOperator = "SCN";
			this.fillOperator = "scn";

			// Only one cache is created here, so ConvertToRgb on an instance built by this
			// constructor works only with threadID 0.
			this.conversionCache = new Dictionary<double, byte[]>[1];
			this.conversionCache[0] = new Dictionary<double, byte[]>();
		}
		#endregion

		#region Properties

		internal PdfCosArray BackingArray
		{
			get
			{
				PdfCosArray colorSpaceBackingArray = this.DisconnectBookmark as PdfCosArray;
				return colorSpaceBackingArray;
			}
		}

		/// <summary>
		/// Gets or sets a tint transform function for this color space.
		/// </summary>
		public PdfFunction TintTransform
		{
			get
			{
				return this.tintFunction;
			}

			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("TintTransform", "TintTransform cannot be null");
				}

				this.tintFunction = value;
				// Slot 3 holds the tint function, so the array must be updated along with the
				// field.
				this.BackingArray[3] = this.tintFunction.RegisterView;
			}
		}

		/// <summary>
		/// Gets a collection of separation color names for this colorspace.
		/// </summary>
		public PdfDeviceNColorantNameCollection ColorantNames
		{
			get
			{
				return this.colorantNames;
			}
		}

		/// <summary>
		/// Gets or sets a color space to use when alternate representation of a color is needed.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return this.alternateColorSpace;
			}

			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("AlternateColorSpace", "AlternateColorSpace cannot be null");
				}

				this.alternateColorSpace = value;
				this.BackingArray[2] = this.alternateColorSpace.DisconnectBookmark;
			}
		}

		/// <summary>
		/// Gets or sets a dictionary containing additional information about the components of the color space.
		/// </summary>
		public PdfDeviceNAttributes Attributes
		{
			get
			{
				return this.attributes;
			}

			set
			{
				if(value == null)
				{
					// Clearing attributes removes slot 4 only when the array has exactly five
					// entries.
					if (BackingArray.Length == 5)
					{
						BackingArray.RemoveAt(4);
					}
				}

				this.attributes = value;

				if (attributes != null)
				{
					// Overwrites slot 4 when it exists, otherwise appends it.
					if (BackingArray.Length > 4)
					{
						this.BackingArray[4] = attributes.UnregisterClient;
					}
					else
					{
						this.BackingArray.Add(attributes.UnregisterClient);
					}
				}
			}
		}

		/// <summary>
		/// Gets number of color components defined for this colorspace.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				// The count follows the number of colorant names, so editing ColorantNames changes
				// it.
				return this.colorantNames.Count;
			}
		}

		internal override PdfColorSpaceType SortImage
		{
			get
			{
				// Reports the alternate space's type, since converted colors come from that space.
				return this.alternateColorSpace.SortImage;
			}
		}

		#endregion

		#region Methods
		#region public

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			// Multi-component colors are converted on every call without caching, because the
			// cache key is a single double.
			if (color.Length > 1)
			{
				double[] alternateColors = this.tintFunction.Calculate(color);
				this.alternateColorSpace.ConvertToRgb(alternateColors, 0, rgb, rgbOffset);
				return;
			}

			// On a cache hit the three stored RGB bytes are copied out. Each threadID has its own
			// dictionary.
			if(conversionCache[threadID].ContainsKey(color[0]))
			{
				byte[] cachedRgb = conversionCache[threadID][color[0]];

				for(int i = 0; i < 3; i ++)
				{
					rgb[rgbOffset + i] = cachedRgb[i];
				}

				return;
			}

			double[] alternateColors1 = this.tintFunction.Calculate(color);
			this.alternateColorSpace.ConvertToRgb(alternateColors1, 0, rgb, rgbOffset);

			// A new three-byte array is stored, so later writes to rgb do not change the cached
			// entry.
			byte[] rgbCache = new byte[3];

			for(int i = 0; i < 3; i ++)
			{
				rgbCache[i] = rgb[rgbOffset + i];
			}

			conversionCache[threadID][color[0]] = rgbCache;
		}

		internal override void UncheckAssembly(double[] color, int colorOffset, double[] alternateColor, int alternateColorOffset)
		{
			double[] alternateColors = this.tintFunction.Calculate(color);
			this.alternateColorSpace.UncheckAssembly(alternateColors, 0, alternateColor, alternateColorOffset);
		}

		internal override PdfColor RebuildAssembly(double[] versionID)
		{
			PdfDeviceNColor color = new PdfDeviceNColor(this);
			// Component count is taken from the colorant names; versionID must hold at least that
			// many values.
			color.ColorComponents = new double[this.ColorComponentCount];
			Array.Copy(versionID, color.ColorComponents, color.ColorComponents.Length);
			return color;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void PrepareForImageColorConversion()
		{
			// Replaces any earlier cache, discarding results from a previous image.
			// imageColorArray holds up to eight normalized components.
			imageCache = new Dictionary<long, byte[]>();
			imageColorArray = new double[8];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ConvertImageSamplesToRgb(byte[] color, int colorOffset, int ccc, byte[] rgb, int rgbOffset)
		{
			// The packed key below holds eight bytes at most.
			if(ccc > 8)
			{
				throw new ArgumentOutOfRangeException("Only 8 channels are supported for images.");	
			}

			byte[] rgbCache;

			for(int i = 0; i < ccc; i ++)
			{
				// Each sample byte is scaled into 0 to 1: 255 gives 1.0 and 51 gives 0.2.
				imageColorArray[i] = (color[i + colorOffset]) / 255.0;
			}

			long id = 0;

			// Packs the ccc sample bytes into one key, first byte highest. For bytes 0x12 and 0x34
			// the loop gives 0x12, shifts it to 0x1200, then ORs to get 0x1234.
			for (int i = 0; i < ccc; i++)
			{
				id = id | color[i + colorOffset];
				if (i + 1 < ccc)
				{
					id = id << 8;
				}
			}

			if(imageCache.ContainsKey(id))
			{
				rgbCache = imageCache[id];
				rgb[rgbOffset] = rgbCache[0];
				rgb[rgbOffset + 1] = rgbCache[1];
				rgb[rgbOffset + 2] = rgbCache[2];
				return;
			}

			// On a cache miss the tint function maps the normalized samples to alternate-space
			// values, which are converted to RGB and cached under the packed key.
			double[] alternateColors1 = this.tintFunction.Calculate(imageColorArray);

			this.alternateColorSpace.ConvertToRgb(alternateColors1, 0, rgb, rgbOffset);

			rgbCache = new byte[3];
			rgbCache[0] = rgb[rgbOffset];
			rgbCache[1] = rgb[rgbOffset + 1];
			rgbCache[2] = rgb[rgbOffset + 2];
			imageCache[id] = rgbCache;
		}


		#endregion	

		#endregion
	}
}
