/*
 * Wraps a PDF colour-space object, as a name or an array, and holds the operator names and
 * resource name used with it. Subclasses override the component count and the conversion methods.
 * CreateFromCosColorSpace maps a name or array to a singleton or a new subclass instance, using a
 * lookup cache that lasts for one call only.
 */
namespace MivaFen.Graphics
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using MivaFen.Core.Cos;

	public class PdfColorSpace
	{
		/// <summary>
		/// Eight-byte buffer that CleanServer fills with RGB output.
		/// </summary>
		protected byte[] workBuffer;
		protected string strokeOperator;
		protected string fillOperator;
		private PdfCosObject _cosObject;
		protected string name;
		protected PdfColorSpaceType type;

		internal PdfColorSpace(PdfCosObject versionID)
		{
			_cosObject = versionID;
			type = PdfColorSpaceType.Unknown;
			// Gives each space a unique resource name, /CS_ followed by 32 uppercase hex digits.
			name = @"/CS_" + Guid.NewGuid().ToString("N").ToUpper();
			strokeOperator = "SC";
			fillOperator = "sc";
			workBuffer = new byte[8];
		}

		internal string EnableXmlFile
		{
			get { return strokeOperator; }
		}

		internal string EditToolbar
		{
			get { return fillOperator; }
		}

		internal PdfCosObject DisconnectBookmark
		{
			get { return _cosObject; }
			set { _cosObject = value; }
		}

		public PdfCosObject CosObject
		{
			get { return _cosObject; }
		}

		internal virtual string ShowPlugin
		{
			get { return name; }
			set { name = value; }
		}

		public PdfColorSpaceType Type
		{
			get { return type; }
		}

		public virtual int ColorComponentCount
		{
			get { return 1; }
		}

		internal virtual PdfColorSpaceType SortImage
		{
			get { return PdfColorSpaceType.Gray; }
		}

		internal virtual PdfRgbColor CleanServer(double[] versionID)
		{
			// Converts into the shared work buffer, then copies out its first three bytes, so the
			// returned colour does not depend on later calls.
			ConvertToRgb(versionID, 0, workBuffer, 0);
			return new PdfRgbColor(workBuffer[0], workBuffer[1], workBuffer[2]);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// Passes thread ID 0.
			ConvertToRgb(color, colorOffset, rgb, rgbOffset, 0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
		}

		internal virtual void UncheckAssembly(double[] versionID, int lastData, double[] colorInitialized, int reasonHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void Init()
		{
		}

		internal virtual PdfColor RebuildAssembly(double[] versionID)
		{
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace)
		{
			return CreateFromCosColorSpace(cosColorSpace, 1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfColorSpace CreateFromCosColorSpace(PdfCosObject cosColorSpace, int threadCount)
		{
			// The cache is created and cleared within this call, so entries are shared only inside
			// one recursive build.
			var cache = new Dictionary<PdfCosObject, PdfColorSpace>();
			var result = CreateFromCosColorSpaceRecursive(cosColorSpace, threadCount, cache);
			cache.Clear();
			return result;
		}

		protected static PdfColorSpace CreateFromCosColorSpaceRecursive(PdfCosObject cosColorSpace, int threadCount, Dictionary<PdfCosObject, PdfColorSpace> cache)
		{
			var result = default(PdfColorSpace);
			var name = cosColorSpace as PdfCosName;
			if (name != null)
			{
				// Both the full names and the abbreviated names map to the shared singletons. Any
				// other name, including /CalRGB, leaves the result null.
				if (name.Value == "/DeviceRGB" || name.Value == "/RGB")
				{
					result = PdfRgbColorSpace.Instance;
				}
				else if (name.Value == "/DeviceCMYK" || name.Value == "/CMYK")
				{
					result = PdfCmykColorSpace.Instance;
				}
				else if (name.Value == "/DeviceGray" || name.Value == "/G")
				{
					result = PdfGrayColorSpace.Instance;
				}
				else if (name.Value == "/Pattern")
				{
					// A bare /Pattern name gives a pattern space with no pattern.
					result = new PdfPatternColorSpace((PdfPattern) null);
				}
			}
			else
			{
				var array = cosColorSpace as PdfCosArray;
				// An empty array, or an object that is neither a name nor an array, gives null.
				if ((array != null) && array.Length > 0)
				{
					// The first element chooses the subclass; /Separation, /Indexed and /ICCBased
					// also receive the cache.
					var str = array.GetElementAsString(0);
					if ((str != null))
					{
						switch (str)
						{
							case "/DeviceCMYK":
								result = PdfCmykColorSpace.Instance;
								break;
							case "/DeviceGray":
								result = PdfGrayColorSpace.Instance;
								break;
							case "/Separation":
								result = PdfSeparationColorSpace.Deploy(array, threadCount, cache);
								break;
							case "/CalGray":
								result = new PdfCalGrayColorSpace(array);
								break;
							case "/DeviceN":
								result = new PdfDeviceNColorSpace(array, threadCount);
								break;
							case "/Indexed":
							case "/I":
								result = PdfIndexedColorSpace.Deploy(array, threadCount, cache);
								break;
							case "/Pattern":
								result = new PdfPatternColorSpace(array);
								break;
							case "/DeviceRGB":
								result = PdfRgbColorSpace.Instance;
								break;
							case "/ICCBased":
								result = PdfIccColorSpace.Deploy(array, threadCount, cache);
								break;
							case "/Lab":
								result = new PdfLabColorSpace(array);
								break;
							case "/CalRGB":
								result = new PdfCalRgbColorSpace(array);
								break;
							default:
								// Unrecognised families are wrapped in a plain PdfColorSpace with
								// Type Unknown and one component.
								result = new PdfColorSpace(array);
								break;
						}
					}
				}
			}

			return result;
		}
	}
}
