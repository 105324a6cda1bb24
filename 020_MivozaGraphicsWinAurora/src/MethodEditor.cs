/*
 * Holds one vertex: position in previousWindow/childManager, then the RGB color.
 */
namespace Mivoza.Graphics.Win.Aurora

{
	internal class MethodEditor

	{

		internal double previousWindow;

		internal double childManager;

		internal double firstId;

		internal double categoryToken;

		internal double activeFont;

	}

}
