/*
 * Holds one colour in a DeviceN space as a component array whose length must equal the number of
 * colorant names. It copies components out for conversion, compares them exactly, and duplicates
 * them into a new colour.
 */
namespace MivaFen.Graphics
{
	using System;

	public class PdfDeviceNColor : PdfColor
	{
		private double[] _data;

		public PdfDeviceNColor(PdfDeviceNColorSpace colorSpace) : base(colorSpace)
		{
			if (colorSpace == null)
			{
				throw new ArgumentNullException("colorSpace", @"colorSpace cannot be null");
			}

			// Starts with one component, whatever the colorant count.
			_data = new double[1];
		}

		public double[] ColorComponents
		{
			// Returns the stored array itself, so changes made through it change this colour.
			get { return _data; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("ColorComponents", @"ColorComponents cannot be null.");
				}

				var deviceNColorSpace = ColorSpace as PdfDeviceNColorSpace;
				// Requires one value per colorant name of the space.
				if (value.Length != deviceNColorSpace.ColorantNames.Count)
				{
					throw new ArgumentOutOfRangeException("ColorComponents", @"ColorComponents length must be equal to the number of DeviceN colorant names.");
				}

				_data = value;
			}
		}

		public override bool Equals(object obj)
		{
			var pdfDeviceNColor = obj as PdfDeviceNColor;
			if (pdfDeviceNColor == null)
			{
				return false;
			}

			// Colours match only when their spaces are equal, the lengths match and every value is
			// exactly equal.
			if (!ColorSpace.Equals(pdfDeviceNColor.ColorSpace))
			{
				return false;
			}

			if (ColorComponents.Length != pdfDeviceNColor.ColorComponents.Length)
			{
				return false;
			}

			var result = true;
			for (var i = 0; i < ColorComponents.Length; i++)
			{
				if (ColorComponents[i] != pdfDeviceNColor.ColorComponents[i])
				{
					result = false;
					break;
				}
			}

			return result;
		}

		public override int GetHashCode()
		{
			// Weights components 1, 10, 100 and so on, so that equal arrays give equal hashes.
			var i = 1;
			double r = 0;
			for (var c = 0; c < _data.Length; c++)
			{
				r += _data[c]*i;
				i *= 10;
			}

			return r.GetHashCode();
		}

		/// <summary>
		/// Copies every component at lastData and returns how many it wrote.
		/// </summary>
		internal override int UncheckAssembly(double[] versionID, int lastData)
		{
			var num = _data.Length;
			Array.Copy(_data, 0, versionID, lastData, num);
			return num;
		}

		public override PdfColor Copy()
		{
			var pdfDeviceNColor = new PdfDeviceNColor(ColorSpace as PdfDeviceNColorSpace);
			// Set the field directly so the copy keeps the same component count as this colour.
			pdfDeviceNColor._data = new double[_data.Length];
			Array.Copy(_data, pdfDeviceNColor._data, _data.Length);
			return pdfDeviceNColor;
		}
	}
}
