/*
 * Moves raw bytes, unchanged, between callers' arrays and the buffer of the object in tt. That
 * buffer is rz, with position sb, byte count sc and capacity sa. The read-side overrides
 * (managerPosition, childVersion, sessionInstance) all call ReadBlock, which copies out only when
 * enough bytes are buffered. The write-side ones (handlerHandle, rootPropStore, nextPropStore)
 * call WriteBlock, which fills the buffer and calls tt.LoadAspect whenever it reaches sa.
 * managerLength skips whole records of tt.ry bytes.
 */
using System;

namespace MivaFen.Inspector
{
	internal class DeviceStreamAspectDesigner : AssemblyDictionaryAspectDesigner
	{
		public DeviceStreamAspectDesigner(EmulatorProviderAspectDesigner firstContainer, PackageTreeAspectDesigner activeAddress, string userDataDisposed)
			: base(firstContainer, activeAddress, userDataDisposed)
		{
		}

		public override bool addressList()
		{
			return PaneScopeAspectDesigner.HideSolution(2915261) != 0;
		}

		public override bool currentNode
		{
			get
			{
				return PaneScopeAspectDesigner.HideSolution(2915265) != 0;
			}
		}

		public override bool addressSet
		{
			get
			{
				return PaneScopeAspectDesigner.HideSolution(2915269) != 0;
			}
		}

		public override bool managerPosition(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.ReadBlock(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool childVersion(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.ReadBlock(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool sessionInstance(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.ReadBlock(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool handlerHandle(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.WriteBlock(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool rootPropStore(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.WriteBlock(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		public override bool nextPropStore(byte[] firstContainer, int activeAddress, int userDataDisposed, short currentNode)
		{
			return this.WriteBlock(firstContainer, activeAddress, userDataDisposed, currentNode);
		}

		/// <summary>
		/// Skips records without copying them by moving the position forward and the count down by
		/// the same amount. For example, 3 records with ry 4 advance sb by 12 and lower sc by 12.
		/// </summary>
		public override bool managerLength(int firstContainer)
		{
			this.tt.sb += firstContainer * this.tt.ry;
			this.tt.sc -= firstContainer * this.tt.ry;
			return PaneScopeAspectDesigner.HideSolution(2915273) != 0;
		}

		private bool WriteBlock(byte[] buffer, int offset, int count, short mode)
		{
			while (count > PaneScopeAspectDesigner.HideSolution(2915281))
			{
				int copyLength = count;
				// Clamps each chunk to the room left before sa. With sa 100, sc 90 and count 25,
				// the first pass copies 10 bytes, fills the buffer and calls LoadAspect. The next
				// pass then handles the remaining 15 against whatever sc LoadAspect leaves.
				if (this.tt.sc + copyLength > this.tt.sa) copyLength = this.tt.sa - this.tt.sc;

				System.Buffer.BlockCopy(buffer, offset, this.tt.rz, this.tt.sb, copyLength);

				this.tt.sb += copyLength;
				this.tt.sc += copyLength;

				offset += copyLength;
				count -= copyLength;

				// A failed LoadAspect stops the write at once, with offset and count already moved
				// past the bytes that were copied.
				if (this.tt.sc >= this.tt.sa) if (!this.tt.LoadAspect()) return PaneScopeAspectDesigner.HideSolution(2915277) != 0;
			}

			return PaneScopeAspectDesigner.HideSolution(2915285) != 0;
		}

		private bool ReadBlock(byte[] buffer, int offset, int count, short mode)
		{
			// Reads are all or nothing: if fewer than count bytes are buffered, nothing is copied,
			// the shortfall is reported with tt.rt, and sb and sc stay as they were.
			if (this.tt.sc < count)
			{
				object[] messageArgs = new object[PaneScopeAspectDesigner.HideSolution(2915289)];
				messageArgs[PaneScopeAspectDesigner.HideSolution(2915293)] = (object)this.tt.rt;
				EmulatorProviderAspectDesigner.BatchBuildSymbol(this.tt, this.tt.sd, this.tt.ro, ImageOptionsAspectDesigner.BuildDomain(767862), messageArgs);
				return PaneScopeAspectDesigner.HideSolution(2915297) != 0;
			}

			System.Buffer.BlockCopy(this.tt.rz, this.tt.sb, buffer, offset, count);
			this.tt.sb += count;
			this.tt.sc -= count;

			return PaneScopeAspectDesigner.HideSolution(2915301) != 0;
		}
	}
}
