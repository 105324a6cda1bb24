/*
 * Halves a byte array by merging input byte pairs into single bytes, padding the input first when
 * its length fails a modulus test. Each input byte is range-checked, and a Resource exception
 * reports the position of the first byte out of range. Null input gives null.
 */
using System;

namespace MivaFen.Inspector
{
	internal class OutlineCollection : XmlFileResolver
	{
		/// <summary>
		/// Internal constructor
		/// </summary>
		internal OutlineCollection()
		{
		}

		internal override byte[] OrderPartition(byte[] lineAvailable)
		{
			if (lineAvailable == null)
			{
				return null;
			}

			// Uses the caller's array unless padding is needed; neither path modifies the caller's
			// array.
			byte[] newData = lineAvailable;
			if (newData.Length % PaneManagerContextEditor.SaveLine(1237337) == PaneManagerContextEditor.SaveLine(1237341) )
			{
				// The padded copy sets one byte at a SaveLine position and places the input at a
				// SaveLine offset.
				newData = new byte[lineAvailable.Length + PaneManagerContextEditor.SaveLine(1237345)];
				newData[PaneManagerContextEditor.SaveLine(1237349)] = (byte)PaneManagerContextEditor.SaveLine(1237353);
				Array.Copy(lineAvailable, PaneManagerContextEditor.SaveLine(1237357), newData, PaneManagerContextEditor.SaveLine(1237361), lineAvailable.Length);
			}

			// Integer division drops any trailing byte that does not complete a pair.
			byte[] m = new byte[newData.Length / PaneManagerContextEditor.SaveLine(1237365)];

			for (int i = PaneManagerContextEditor.SaveLine(1237369); i < m.Length; i += PaneManagerContextEditor.SaveLine(1237461))
			{
				if ((newData[PaneManagerContextEditor.SaveLine(1237373) * i] < PaneManagerContextEditor.SaveLine(1237377) ? PaneManagerContextEditor.SaveLine(1237389) : (newData[PaneManagerContextEditor.SaveLine(1237381) * i] > PaneManagerContextEditor.SaveLine(1237385) ? 1 : 0)) != 0)
				{
					// The reported position indexes newData, which may be the padded copy, so it
					// can differ from the caller's index.
					throw new Resource(IconConverterContextEditor.NavigateXmlFile(51499) + (PaneManagerContextEditor.SaveLine(1237393) * i).ToString());
				}

				if ((newData[PaneManagerContextEditor.SaveLine(1237397)* i + PaneManagerContextEditor.SaveLine(1237401)] < PaneManagerContextEditor.SaveLine(1237405) ? PaneManagerContextEditor.SaveLine(1237421)
					: (newData[PaneManagerContextEditor.SaveLine(1237409) * i + PaneManagerContextEditor.SaveLine(1237413)] > PaneManagerContextEditor.SaveLine(1237417) ? 1 : 0)) != 0)
				{
					throw new Resource(IconConverterContextEditor.NavigateXmlFile(51499) + (PaneManagerContextEditor.SaveLine(1237425) * i + PaneManagerContextEditor.SaveLine(1237429)).ToString());
				}

				// Merges the pair as (first - offset) * multiplier + (second - offset) + base; the
				// byte cast keeps only the low eight bits.
				m[i] = (byte)((newData[PaneManagerContextEditor.SaveLine(1237433) * i] - PaneManagerContextEditor.SaveLine(1237437)) * PaneManagerContextEditor.SaveLine(1237441) + 
					(newData[PaneManagerContextEditor.SaveLine(1237445) * i + PaneManagerContextEditor.SaveLine(1237449)] - PaneManagerContextEditor.SaveLine(1237453)) + PaneManagerContextEditor.SaveLine(1237457));
			}
			return m;
		}
	}
}
