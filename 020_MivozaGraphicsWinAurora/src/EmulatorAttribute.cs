/*
 * Holds four double components in a sequential struct and can pack them into one 32-bit value.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Represents a color with four components.
	/// </summary>
	internal class EmulatorAttribute 
	{
		#region internal members

		internal FormInfo queryEnabled;

		#endregion

		#region internal constructors

		internal EmulatorAttribute(double queryEnabled, double optionsInitialized, double windowHandle, double lockLength)
		{
			this.queryEnabled = new FormInfo();
			this.queryEnabled.queryEnabled = queryEnabled;
			this.queryEnabled.optionsInitialized = optionsInitialized;
			this.queryEnabled.windowHandle = windowHandle;
			this.queryEnabled.lockLength = lockLength;
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Each component is scaled by 255, rounded by adding 0.5 before truncation, and shifted so
		/// that queryEnabled lands in the top byte and lockLength in the bottom byte. For example,
		/// (1, 0.5, 0, 1) gives 255, 128, 0, 255, which is 0xFF8000FF. Components are meant to lie
		/// in 0..1; because the parts are added, a larger value such as 2.0 (510) spills into the
		/// next byte up.
		/// </summary>
		internal UInt32 CloseCondition()
		{
			return 
				((UInt32)(this.queryEnabled.queryEnabled * byte.MaxValue + 0.5) << 24) +
				((UInt32)(this.queryEnabled.optionsInitialized * byte.MaxValue + 0.5) << 16) +
				((UInt32)(this.queryEnabled.windowHandle * byte.MaxValue + 0.5) << 8) +
				(UInt32)(this.queryEnabled.lockLength * byte.MaxValue + 0.5);
		}
		#endregion

		#region internal structures

		/// <summary>
		/// Sequential layout with Pack = 1 keeps the four doubles in declared order with no
		/// padding, 32 bytes in all. BuilderConverter and TeltanexInvoker hand this struct to
		/// PackageStream.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct FormInfo
		{
			internal double queryEnabled;
			internal double optionsInitialized;
			internal double windowHandle;
			internal double lockLength;
		}
		#endregion
	}
}
