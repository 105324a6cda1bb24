/*
 * Holds named numeric constants in one static class. The blend helpers read userDataLength (255)
 * as the full channel value and managerHandle (256) as the bit that marks a channel outside
 * 0..255.
 */
using System; using System.Runtime.CompilerServices;
namespace MivaFen.Render.Uwp { internal class ClientType {
internal const int activeCategory = -1048576; internal const int nextLine = 1048576; internal const double manager = 2.220446049250313e-16; internal const double idToken = 1.4142135623730951; internal const int userDataToken = 32; internal const float lastReason = 3.1415927f; internal const int captionMap = 17; internal const int idAvailable = 15; internal const int managerHandle = 256; internal const int generatorHeader = 8; internal const int lockToken = 256; internal const int userDataLength = 255; internal const int captionLength = 12; internal const int messageCount = 4096; internal const int childOutput = 4095; }
}
