using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Represents a CRC32 algorithm for calculating cyclic redundancy checksum value.
	/// </summary>
	internal class GroupService
	{
		/// <summary>
		/// Constructs the crc table.
		/// </summary>
		private void ReduceDialog()
		{
			// Each instance builds its own table from its polynomial and direction.
			lastPropStore = new uint[PaneManagerContextEditor.SaveLine(1075271)];

			// n is a byte, so its increment wraps within a byte's range; the loop test at the
			// bottom depends on that.
			byte n = (byte)PaneManagerContextEditor.SaveLine(1075275);

			do
			{
				uint c = n;

				for (byte k = (byte)PaneManagerContextEditor.SaveLine(1075279); k > PaneManagerContextEditor.SaveLine(1075303); k = (byte)((uint)k - PaneManagerContextEditor.SaveLine(1075299)))
				{
					if (((int)c & PaneManagerContextEditor.SaveLine(1075283)) == PaneManagerContextEditor.SaveLine(1075287))
					{
						c = (c >> PaneManagerContextEditor.SaveLine(1075291)) ^ lineAvailable;
					}
					else
					{
						c = (c >> PaneManagerContextEditor.SaveLine(1075295));
					}
				}
				// The table is always built with right shifts. For the left-shifting mode, the
				// index and entry are bit-reversed to give the table that mode needs.
				if (activeMessage)
				{
					lastPropStore[(int)GroupService.AttachNetwork(n)] = GroupService.AttachNetwork(c);
				}
				else
				{
					lastPropStore[n] = c;
				}

				n = (byte)(n + PaneManagerContextEditor.SaveLine(1075307));
			}
			while (n > (uint)PaneManagerContextEditor.SaveLine(1075311));
		}
		/// <summary>
		/// Multiplies a 32x32 matrix with 32x1 matrix and returns a calculated value.
		/// </summary>
		private uint JoinEmulator(uint[] lineAvailable, uint managerInitialized)
		{
			// Multiplication over GF(2): the result is the XOR of the matrix columns picked by the
			// set bits of the vector. Looping stops once no set bits remain.
			uint result = (uint)PaneManagerContextEditor.SaveLine(1075315);

			int i = PaneManagerContextEditor.SaveLine(1075319);

			while (managerInitialized > (uint)PaneManagerContextEditor.SaveLine(1075339))
			{
				if (((int)managerInitialized & PaneManagerContextEditor.SaveLine(1075323)) == PaneManagerContextEditor.SaveLine(1075327))
					result ^= lineAvailable[i];

				managerInitialized >>= PaneManagerContextEditor.SaveLine(1075331);

				i += PaneManagerContextEditor.SaveLine(1075335);
			}

			return result;
		}
		/// <summary>
		/// Generates a 32x32 matrix for crc message.
		/// </summary>
		private void CopyLine(uint[] lineAvailable, uint[] managerInitialized)
		{
			// Writes the square of the second matrix into the first; the two arrays must be
			// different.
			for (int i = PaneManagerContextEditor.SaveLine(1075343); i < PaneManagerContextEditor.SaveLine(1075351); i += PaneManagerContextEditor.SaveLine(1075347))
				lineAvailable[i] = JoinEmulator(managerInitialized, managerInitialized[i]);
		}
		internal void ReplaceTextFile(int lineAvailable, int managerInitialized)
		{
			uint[] p = new uint[PaneManagerContextEditor.SaveLine(1075355)];

			uint[] q = new uint[PaneManagerContextEditor.SaveLine(1075359)];

			if (managerInitialized == PaneManagerContextEditor.SaveLine(1075363)) return;

			// The register is stored complemented, as EditConfig shows, so it is restored before
			// combining and complemented again at the end.
			uint crc = ~messageCollection;

			uint length = (uint)lineAvailable;

			// q becomes the operator for one zero bit: the polynomial in the first column and
			// single shifted bits in the rest.
			q[PaneManagerContextEditor.SaveLine(1075367)] = this.lineAvailable;

			uint v = (uint)PaneManagerContextEditor.SaveLine(1075371);

			for (int i = PaneManagerContextEditor.SaveLine(1075375); i < PaneManagerContextEditor.SaveLine(1075387); i += PaneManagerContextEditor.SaveLine(1075383))
			{
				q[i] = v;

				v <<= PaneManagerContextEditor.SaveLine(1075379);
			}
			// p then covers two zero bits and q covers four; each squaring inside the loop doubles
			// the span.
			CopyLine(p, q);

			CopyLine(q, p);

			uint I = (uint)managerInitialized;

			// Each pass consumes one bit of the length and applies the operator for that power of
			// two of zero bytes. A length of 5 (binary 101) applies the operators for 1 and 4
			// bytes.
			do
			{
				CopyLine(p, q);

				if (((int)I & PaneManagerContextEditor.SaveLine(1075391)) == PaneManagerContextEditor.SaveLine(1075395)) crc = JoinEmulator(p, crc);

				I >>= PaneManagerContextEditor.SaveLine(1075399);

				if ((int)I == PaneManagerContextEditor.SaveLine(1075403))
				{
					break;
				}

				CopyLine(q, p);

				if (((int)I & PaneManagerContextEditor.SaveLine(1075407)) == PaneManagerContextEditor.SaveLine(1075411)) crc = JoinEmulator(q, crc);

				I >>= PaneManagerContextEditor.SaveLine(1075415);
			}
			while (I > (uint)PaneManagerContextEditor.SaveLine(1075419));

			// After the running value has been advanced past the second block's length, that
			// block's own checksum is folded in.
			crc ^= length;

			messageCollection = ~crc;
		}
		/// <summary>
		/// resets the algorithm.
		/// </summary>
		internal void HidePartition()
		{
			// Only the register is reset; the byte count behind ToggleDatabase keeps its value.
			messageCollection = (uint)PaneManagerContextEditor.SaveLine(1075423);
		}
		private const int childVariable = 8192;
		private uint lineAvailable;
		private long managerInitialized;
		private bool activeMessage;

		uint[] lastPropStore;

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupService"/> class.
		/// </summary>
		internal GroupService() : this(PaneManagerContextEditor.SaveLine(1075427) != 0)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupService"/> class.
		/// </summary>
		internal GroupService(bool lineAvailable) : this(PaneManagerContextEditor.SaveLine(1075431), lineAvailable)
		{
		}

		uint messageCollection = (uint)PaneManagerContextEditor.SaveLine(1075435);

		/// <summary>
		/// ReduceDialog reads the direction and the polynomial, so both must be set before it runs.
		/// </summary>
		internal GroupService(int lineAvailable, bool managerInitialized)
		{
			activeMessage = managerInitialized;

			this.lineAvailable = (uint)lineAvailable;

			ReduceDialog();
		}
		internal long ToggleDatabase
		{
			get { return managerInitialized; }
		}

		/// <summary>
		/// Gets the 32 bits crc value.
		/// </summary>
		internal int EditConfig
		{
			get { return ~(int)messageCollection; }
		}


		internal int RemoveProcess(int lineAvailable, byte managerInitialized)
		{
			return DisposeMethod((uint)lineAvailable, managerInitialized);
		}
		internal int DisposeMethod(uint lineAvailable, byte managerInitialized)
		{
			// Advances an external value by one byte without touching this instance's state. It
			// always uses the right-shifting form, whatever the direction.
			return (int)lastPropStore[((int)lineAvailable ^ managerInitialized) & PaneManagerContextEditor.SaveLine(1075087)] ^ (int)(lineAvailable >>
				PaneManagerContextEditor.SaveLine(1075091));
		}

		internal void ExitAssistant(byte[] lineAvailable, int managerInitialized, int activeMessage)
		{
			// A null buffer raises a plain Exception. An offset plus count beyond the buffer fails
			// at the array index.
			if (lineAvailable == null) throw new Exception(IconConverterContextEditor.NavigateXmlFile(50424));

			for (int i = PaneManagerContextEditor.SaveLine(1075095); i < activeMessage; i += PaneManagerContextEditor.SaveLine(1075115))
			{
				int index = managerInitialized + i;

				byte b = lineAvailable[index];

				if (this.activeMessage)
				{
					uint t = (uint)(messageCollection >> PaneManagerContextEditor.SaveLine(1075099)) ^ b;

					messageCollection = (uint)(messageCollection << PaneManagerContextEditor.SaveLine(1075103))
						^ lastPropStore[(int)t];
				}
				else
				{
					uint t = (messageCollection & (uint)PaneManagerContextEditor.SaveLine(1075107)) ^ b;

					messageCollection = (uint)(messageCollection >> PaneManagerContextEditor.SaveLine(1075111))
						^ lastPropStore[(int)t];
				}
			}
			// The count is added only after the loop completes, so a failure partway leaves the
			// register advanced but the count unchanged.
			this.managerInitialized += activeMessage;
		}

		internal void EditSymbol(byte lineAvailable)
		{
			if (activeMessage)
			{
				uint t = (uint)(messageCollection >> PaneManagerContextEditor.SaveLine(1075119)) ^ lineAvailable;

				messageCollection = (uint)(messageCollection << PaneManagerContextEditor.SaveLine(1075123))
					^ lastPropStore[(int)t];
			}
			else
			{
				uint t = (messageCollection & (uint)PaneManagerContextEditor.SaveLine(1075127)) ^ lineAvailable;

				messageCollection = (uint)(messageCollection >> PaneManagerContextEditor.SaveLine(1075131))
					^ lastPropStore[(int)t];
			}
		}
		internal void EditSymbol(byte lineAvailable, int managerInitialized)
		{
			// Feeds the same byte repeatedly; unlike ExitAssistant, it never adds to
			// ToggleDatabase.
			while (managerInitialized > PaneManagerContextEditor.SaveLine(1075171))
			{
				managerInitialized -= PaneManagerContextEditor.SaveLine(1075167);

				if (activeMessage)
				{
					uint t = (uint)(messageCollection >> PaneManagerContextEditor.SaveLine(1075135)) ^ lineAvailable;

					messageCollection = (uint)(messageCollection << PaneManagerContextEditor.SaveLine(1075139)) ^
						lastPropStore[t >= (uint)PaneManagerContextEditor.SaveLine(1075143) ? (int)t : (int)t + PaneManagerContextEditor.SaveLine(1075147)];
				}
				else
				{
					uint t = (messageCollection & (uint)PaneManagerContextEditor.SaveLine(1075151)) ^ lineAvailable;

					messageCollection = (uint)(messageCollection >> PaneManagerContextEditor.SaveLine(1075155)) ^
						lastPropStore[t >= (uint)PaneManagerContextEditor.SaveLine(1075159) ? (int)t : (int)t + PaneManagerContextEditor.SaveLine(1075163)];
				}
			}
		}


		/// <summary>
		/// Reverses the bit order of a 32-bit word. The first three steps swap ever larger bit
		/// groups, and the last reverses the bytes.
		/// </summary>
		private static uint AttachNetwork(uint lineAvailable)
		{
			uint v = lineAvailable;

			v = ((v & (uint)PaneManagerContextEditor.SaveLine(1075175)) << PaneManagerContextEditor.SaveLine(1075179)) | ((v >>
				PaneManagerContextEditor.SaveLine(1075183)) & (uint)PaneManagerContextEditor.SaveLine(1075187));

			v = ((v & (uint)PaneManagerContextEditor.SaveLine(1075191)) << PaneManagerContextEditor.SaveLine(1075195)) | 
				((v >> PaneManagerContextEditor.SaveLine(1075199)) & (uint)PaneManagerContextEditor.SaveLine(1075203));

			v = ((v & (uint)PaneManagerContextEditor.SaveLine(1075207)) << PaneManagerContextEditor.SaveLine(1075211)) | ((v >>
				PaneManagerContextEditor.SaveLine(1075215)) & (uint)PaneManagerContextEditor.SaveLine(1075219));

			v = (v << PaneManagerContextEditor.SaveLine(1075223)) | ((v & (uint)PaneManagerContextEditor.SaveLine(1075227)) << PaneManagerContextEditor.SaveLine(1075231)) |
				((v >> PaneManagerContextEditor.SaveLine(1075235)) & (uint)PaneManagerContextEditor.SaveLine(1075239)) | (v >> PaneManagerContextEditor.SaveLine(1075243));

			return v;
		}
		/// <summary>
		/// Byte-sized counterpart of the overload above, used for table indices.
		/// </summary>
		private static byte AttachNetwork(byte lineAvailable)
		{
			uint m = (uint)(lineAvailable * PaneManagerContextEditor.SaveLine(1075247));

			uint pa = (uint)PaneManagerContextEditor.SaveLine(1075251);

			uint l = m & pa;

			uint h = (m << PaneManagerContextEditor.SaveLine(1075255)) & (pa << PaneManagerContextEditor.SaveLine(1075259));

			return (byte)((uint)(PaneManagerContextEditor.SaveLine(1075263) * (int)(l + h)) >> PaneManagerContextEditor.SaveLine(1075267));
		}
	}
}
