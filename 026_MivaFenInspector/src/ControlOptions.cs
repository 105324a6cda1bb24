/*
 * Turns a byte array into a longer array: a header that records the input length, followed by a
 * copy of the input, with bytes then altered according to their position. OrderPartition builds
 * the buffer and fills the header, and NavigateXmlFile changes one byte at a time. The two methods
 * share no state.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Defines control options.
	/// </summary>
	internal class ControlOptions : XmlFileResolver
	{
		/// <summary>
		/// initializes a new instance of the ControlOptions.
		/// </summary>
		internal ControlOptions()
		{
		}

		/// <summary>
		/// Shifts a single byte by an offset derived from its position.
		/// </summary>
		/// <param name="screenRectangle">The byte value.</param>
		/// <param name="managerInitialized">The position of the byte.</param>
		/// <returns></returns>
		private byte NavigateXmlFile(Int32 screenRectangle, Int32 managerInitialized)
		{
			// The offset depends only on the position: it is scaled, reduced by a modulus and
			// raised by a base value, so equal bytes at different positions come out different.
			Int32 m = PaneManagerContextEditor.SaveLine(1236521) * (managerInitialized + PaneManagerContextEditor.SaveLine(1236525)) % PaneManagerContextEditor.SaveLine(1236529) + PaneManagerContextEditor.SaveLine(1236533);
			Int32 d = screenRectangle + m;
			// The sum may pass a byte's range; one branch casts it as is, and the other subtracts
			// a constant first.
			if ((d > PaneManagerContextEditor.SaveLine(1236537) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1236541))
			{
				return (byte)(d);
			}
			else
			{
				return (byte)(d - PaneManagerContextEditor.SaveLine(1236545));
			}
		}

		/// <summary>
		/// Scrambles the protected data.
		/// </summary>
		/// <param name="screenRectangle"></param>
		/// <returns></returns>
		internal override byte[] OrderPartition(byte[] screenRectangle)
		{
			if (screenRectangle == null)
			{
				return null;
			}

			// The header grows when the input is longer than a threshold, because the length is
			// then stored in two bytes instead of one.
			Int32 headerLength = PaneManagerContextEditor.SaveLine(1236549);
			if (screenRectangle.Length > PaneManagerContextEditor.SaveLine(1236553))
			{
				headerLength += PaneManagerContextEditor.SaveLine(1236557);
			}

			byte[] scrambledData = new Byte[PaneManagerContextEditor.SaveLine(1236561) + headerLength + screenRectangle.Length];

			scrambledData[PaneManagerContextEditor.SaveLine(1236565)] = (byte)PaneManagerContextEditor.SaveLine(1236569);
			if ((screenRectangle.Length > PaneManagerContextEditor.SaveLine(1236573) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1236577))
			{
				scrambledData[PaneManagerContextEditor.SaveLine(1236581)] = (byte)(screenRectangle.Length);
			}
			else
			{
				// Long inputs store the length as a quotient, plus an offset, and a remainder, so
				// it can be rebuilt from two bytes.
				scrambledData[PaneManagerContextEditor.SaveLine(1236585)] = (byte)((screenRectangle.Length / PaneManagerContextEditor.SaveLine(1236589)) + PaneManagerContextEditor.SaveLine(1236593));
				scrambledData[PaneManagerContextEditor.SaveLine(1236597)] = (byte)(screenRectangle.Length % PaneManagerContextEditor.SaveLine(1236601));
			}

			// Original data.
			Array.Copy(screenRectangle, PaneManagerContextEditor.SaveLine(1236605), scrambledData, PaneManagerContextEditor.SaveLine(1236609) + headerLength, screenRectangle.Length);

			// Bytes are changed in place using their index in the whole buffer, not their index in
			// the input.
			for (Int32 i = PaneManagerContextEditor.SaveLine(1236613); i < scrambledData.Length; i += PaneManagerContextEditor.SaveLine(1236617))
			{
				scrambledData[i] = NavigateXmlFile(scrambledData[i], i);
			}

			return scrambledData;
		}
	}
}
