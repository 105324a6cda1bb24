/*
 * A mutable vertex record holding two transformed coordinates and three colour channels.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	class LineSerializer
	{
		internal double previousWindow;
		internal double childManager;

		internal double firstId;
		internal double categoryToken;
		internal double activeFont;
	}
}
