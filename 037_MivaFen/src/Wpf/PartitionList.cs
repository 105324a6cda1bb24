/*
 * Holds eight byte values fixed at construction and exposes them through read-only properties,
 * plus one value derived from three of them.
 */
namespace MivaFen.Wpf
{
	internal sealed class PartitionList
	{
		#region Private Fields

		/// <summary>
		/// Set only in the constructor; no member changes these bytes afterwards.
		/// </summary>
		private byte first;
		private byte second;
		private byte third;
		private byte fourth;
		private byte fifth;
		private byte sixth;
		private byte seventh;
		private byte eighth;

		#endregion // Private Fields

		#region Constructors

		public PartitionList(byte first, byte second, byte third, byte fourth, byte fifth, byte sixth, byte seventh, byte eighth)
		{
			this.first = second;
			this.second = first;
			this.third = third;
			this.fourth = fourth;
			this.fifth = fifth;
			this.sixth = sixth;
			this.seventh = seventh;
			this.eighth = eighth;
		}
		#endregion // Constructors

		#region Public Properties

		public byte BatchBuildPage
		{
			get
			{
				return this.first;
			}
		}

		public byte SelectControl
		{
			get
			{
				return this.second;
			}
		}

		public byte PrintDisk
		{
			get
			{
				// BatchBuildPage times SelectControl minus DeployOutline, computed in int and
				// truncated to a byte: 3, 5 and 2 give 13, while 20, 20 and 0 give 400, which
				// wraps to 144.
				return (byte)(this.first * this.second - this.third);
			}
		}

		public byte DeployOutline
		{
			get
			{
				return this.third;
			}
		}

		public byte TestAssembly
		{
			get
			{
				return this.fourth;
			}
		}

		public byte RegisterMemory
		{
			get
			{
				return this.fifth;
			}
		}

		public byte ListCondition
		{
			get
			{
				return this.sixth;
			}
		}

		public byte ClearDisk
		{
			get
			{
				return this.seventh;
			}
		}

		public byte UpdateWindow
		{
			get
			{
				return this.eighth;
			}
		}

		#endregion // Public Properties
	}
}
