/*
 * Declares three internal version-style string constants and no other members.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	class DeploymentEventArgs
	{
		internal const string firstId = "14.0.5";
		internal const string childManager = "14.0.5.0";
		const string shortVersion = "14.0.5";
	}
}
