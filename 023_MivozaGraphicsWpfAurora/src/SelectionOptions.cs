/*
 * Holds four doubles in a packed, sequential struct for passing to native code, and can pack them
 * into one 32-bit value.
 */
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class SelectionOptions
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct ClientStack
		{
			internal double colorAvailable;
			internal double outputCount;
			internal double session;
			internal double generatorHandle;
		}

		internal ClientStack colorAvailable;

		internal SelectionOptions(double colorAvailable, double outputCount, double session, double generatorHandle)
		{
			this.colorAvailable = new ClientStack();
			this.colorAvailable.colorAvailable = colorAvailable;
			this.colorAvailable.outputCount = outputCount;
			this.colorAvailable.session = session;
			this.colorAvailable.generatorHandle = generatorHandle;
		}

		/// <summary>
		/// Scales each component by 255 and rounds by adding 0.5, placing the first component in
		/// the top byte. For example, (1, 0, 0.5, 1) gives 0xFF0080FF, since 0.5*255+0.5 truncates
		/// to 128. Each component is expected to be in 0..1.
		/// </summary>
		internal uint DetachAction()
		{
			return ((uint)(colorAvailable.colorAvailable * 255 + 0.5) << 24) + ((uint)(colorAvailable.outputCount * 255 + 0.5) << 16) + ((uint)(colorAvailable.session * 255 + 0.5) << 8) + (uint)(colorAvailable.generatorHandle * 255 + 0.5);
		}
	}
}
