/*
 * Bit-flag and mask constants for a 16-bit value. colorSet is the union of fontHeader, fontList
 * and lastHandler, dataCollection covers bits 5–7, and nodeDisposed covers the whole high byte.
 */
namespace MivaFen.Mono {
	internal class DeploymentDesigner {
		internal const int rootManager = 0x0001; //0000 0000 0000 0001

		internal const int fontHeader = 0x0002; //0000 0000 0000 0010

		internal const int fontList = 0x0004; //0000 0000 0000 0100

		internal const int lastHandler = 0x0008; //0000 0000 0000 1000

		/// <summary>
		/// Equals fontHeader | fontList | lastHandler, so ANDing with it extracts those three bits
		/// together.
		/// </summary>
		internal const int colorSet = 0x000E; //0000 0000 0000 1110

		internal const int activeTimer = 0x0010; //0000 0000 0001 0000

		internal const int dataCollection = 0x00E0; //0000 0000 1110 0000

		internal const int nodeDisposed = 0xFF00; //1111 1111 0000 0000
	}
}
