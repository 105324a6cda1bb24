/*
 * Three consecutive small integer constants, numbered from zero.
 */
namespace MivaFen.Mono {
	internal class DeploymentInfo {
		internal const int rootManager = 0x00;

		internal const int fontHeader = 0x01;

		internal const int fontList = 0x02;
	}
}
