/*
 * Holds three string constants, one private and two internal, for other code.
 */
namespace Mivoza.Graphics.Win.Aurora
{
internal class Pane
{
	private const string filterHandle = "13.0.1";
	internal const string dataInstance = "13.0.1.0";
	internal const string rootSession = "13.0.1";}

}
