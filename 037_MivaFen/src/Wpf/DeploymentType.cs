/*
 * Bit-flag constants: single bits 1, 2, 4, 8 and 16, the combined mask 14 (2|4|8), and the wider
 * masks 224 and 0xFF00.
 */
namespace MivaFen.Wpf
{
	internal class DeploymentType
	{
		internal const int handlerHeader = 1;
		internal const int timerID = 2;
		internal const int uriMap = 4;
		internal const int reasonHeader = 8;
		internal const int messageToken = (timerID | uriMap) | reasonHeader;
		internal const int firstVersion = 16;
		internal const int outputInstance = 32 + 64 + 128;
		internal const int variableInstance = 256 + 512 + 1024 + 2048 + 4096 + 8192 + 16384 + 32768;
	}
}
