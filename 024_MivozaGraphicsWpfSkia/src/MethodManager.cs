/*
 * Reads vertex data for a PDF mesh shading stream that packs an optional flag, coordinates and
 * color components at configurable bit widths. UncheckSelection must succeed first: it reads the
 * bit widths and the Decode ranges from the shading dictionary and opens a bit reader over the
 * decoded stream. ToggleAction and DisconnectReference then pull vertices from that shared reader,
 * scaling raw integers into Decode ranges, transforming points by the given matrix and turning
 * colors into 0..1 RGB. RemoveNode tells callers when the reader has run dry.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class MethodManager
	{
		private int m_bitsPerCoordinate;
		private int m_bitsPerComponent;
		private int m_bitsPerFlag;
		private int m_componentCount;
		private int m_maxCoordinateValue;
		private int m_maxComponentValue;
		private double m_minX;
		private double m_maxX;
		private double m_minY;
		private double m_maxY;
		private double[] m_componentMin;
		private double[] m_componentMax;

		private PdfColorSpace m_colorSpace;
		private PdfFunction[] m_functions;
		private BitStreamReader m_reader;

		internal MethodManager ()
		{
		}

		/// <summary>
		/// Polled between vertex reads to stop when the bit stream is exhausted.
		/// </summary>
		internal bool RemoveNode
		{
			get
			{
				return m_reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false without touching the reader when the shading is not a stream, a coordinate
		/// or component width is zero, there are more than 8 components, or Decode has the wrong
		/// length.
		/// </summary>
		internal bool UncheckSelection (GraphicShading shading)
		{
			var shadingStream = shading.CosShading as PdfCosStream;
			if (shadingStream == null)
			{
				return false;
			}

			// read bits per coordinate
			m_bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber (PdfNames.BitsPerCoordinate, 0);

			// read bits per component
			m_bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber (PdfNames.BitsPerComponent, 10);

			// read bits per flag
			m_bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber (PdfNames.BitsPerFlag, 1);

			// either coordinate or component size is wrong, return
			if (m_bitsPerCoordinate == 0 || m_bitsPerComponent == 0)
			{
				return false;
			}

			// read comp count and return if more then 8
			m_componentCount = shading.ColorSpace.ColorComponentCount;

			if (m_componentCount > 8)
			{
				return false;
			}

			// With functions present, each vertex carries a single parametric value, so only one
			// Decode pair is expected: an RGB shading needs 4 + 3*2 = 10 Decode numbers without
			// functions but 6 with them.
			if (shading.Functions.Length != 0)
			{
				m_componentCount = 1;
			}

			// calc max possible variable value
			m_maxCoordinateValue = m_bitsPerCoordinate == 32 ? -1 : (1 << m_bitsPerCoordinate) - 1;

			// calc max possible comp value
			m_maxComponentValue = (1 << m_bitsPerComponent) - 1;

			var shadingDecode = shadingStream [PdfNames.Decode] as PdfCosArray;
			if (shadingDecode == null || shadingDecode.Length != 4 + m_componentCount * 2)
			{
				return false;
			}

			// read decode array
			m_minX = shadingDecode.GetElementAsNumber (0);
			m_maxX = shadingDecode.GetElementAsNumber (1);
			m_minY = shadingDecode.GetElementAsNumber (2);
			m_maxY = shadingDecode.GetElementAsNumber (3);

			// resolve colors ranges
			m_componentMin = new double [m_componentCount];
			m_componentMax = new double [m_componentCount];

			for (int i = 0 ; i < m_componentCount ; ++i)
			{
				m_componentMin [i] = shadingDecode.GetElementAsNumber (i * 2 + 4);
				m_componentMax [i] = shadingDecode.GetElementAsNumber (i * 2 + 5);
			}

			// decode reader
			m_reader = new BitStreamReader (shadingStream.DecodedStream);
			m_reader.Init ();

			m_colorSpace = shading.ColorSpace;
			m_functions = shading.Functions;

			return true;
		}

		/// <summary>
		/// Only the low two bits are kept, so the result is always 0..3.
		/// </summary>
		private int ReadFlag ()
		{
			return m_reader.ReadBits (m_bitsPerFlag) & 3;
		}

		/// <summary>
		/// Each raw value is mapped linearly onto its Decode range, e.g. 8 bits, raw 128, range
		/// 0..100 gives 128*100/255 ≈ 50.2.
		/// </summary>
		private void ReadCoordinates (ref double x, ref double y)
		{
			x = m_minX + (((uint)m_reader.ReadBits (m_bitsPerCoordinate) * (m_maxX - m_minX)) / (uint)m_maxCoordinateValue);
			y = m_minY + (((uint)m_reader.ReadBits (m_bitsPerCoordinate) * (m_maxY - m_minY)) / (uint)m_maxCoordinateValue);
		}

		private void ReadColor (ref double red, ref double green, ref double blue, int outputComponentCount)
		{
			int i;
			// Sized 8 to match the component cap enforced in UncheckSelection.
			var values = new double [8];
			for (i = 0 ; i < m_componentCount ; ++i)
			{
				values [i] = m_componentMin [i] + (m_reader.ReadBits (m_bitsPerComponent) * (m_componentMax [i] - m_componentMin [i]) / m_maxComponentValue);
			}

			var color = new byte [3];

			// One function maps the whole input vector to all outputs; several functions each take
			// the same input and contribute only their first output.
			if (m_functions.Length == 1)
			{
				values = m_functions [0].Calculate (values);
			}
			else if (m_functions.Length != 0)
			{
				// An array of functions gives one component each.
				var input = values;
				values = new double [8];
				for (i = 0 ; i < m_functions.Length ; ++i)
				{
					values [i] = m_functions [i].Calculate (input) [0];
				}
			}

			// ConvertToRgb fills three bytes, which are scaled to 0..1 below.
			m_colorSpace.ConvertToRgb (values, 0, color, 0, outputComponentCount);

			red = color [0] / 255.0;
			green = color [1] / 255.0;
			blue = color [2] / 255.0;
		}

		/// <summary>
		/// Reads one flagged vertex record and returns its flag; ByteAlign afterwards skips padding
		/// so the next vertex starts on a byte boundary.
		/// </summary>
		internal int ToggleAction (AssemblyAttribute vertex, PdfMatrix matrix, int outputComponentCount)
		{
			int falgs = ReadFlag ();
			ReadCoordinates (ref vertex.cancelList, ref vertex.wrapperID);
			matrix.TransformPoint (ref vertex.cancelList, ref vertex.wrapperID);
			ReadColor (ref vertex.addressList, ref vertex.activeLog, ref vertex.firstFont, outputComponentCount);
			m_reader.ByteAlign ();

			return falgs;
		}

		/// <summary>
		/// Reads count unflagged vertices into consecutive slots from start; returns false as soon
		/// as data runs out, leaving later slots as they were.
		/// </summary>
		internal bool DisconnectReference (AssemblyAttribute [] vertices, int start, int count, PdfMatrix matrix, int outputComponentCount)
		{
			for (int i = start ; i < start + count ; i++)
			{
				if (m_reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates (ref vertices [i].cancelList, ref vertices [i].wrapperID);
				matrix.TransformPoint (ref vertices [i].cancelList, ref vertices [i].wrapperID);
				ReadColor (ref vertices [i].addressList, ref vertices [i].activeLog, ref vertices [i].firstFont, outputComponentCount);
				m_reader.ByteAlign ();
			}
			return true;
		}
	}

	/// <summary>
	/// Filled by MethodManager: the first two fields get the transformed x and y, the last three
	/// red, green and blue in 0..1.
	/// </summary>
	internal class AssemblyAttribute
	{
		internal double cancelList;
		internal double wrapperID;
		internal double addressList;
		internal double activeLog;
		internal double firstFont;

		public AssemblyAttribute ()
		{
		}
	}
}
