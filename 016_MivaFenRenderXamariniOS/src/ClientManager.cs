/*
 * Holds a string, a ConditionType and a blend mode starting at Normal; copying rebuilds the
 * ConditionType and copies the mode, not parentReason.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ClientManager
	{
		internal string parentReason;
		internal ConditionType sessionEnabled;
		internal PdfBlendMode activeAddress = PdfBlendMode.Normal;

		internal ClientManager()
		{
		}

		internal ClientManager (ClientManager other)
		{
			sessionEnabled = new ConditionType(other.sessionEnabled);
			activeAddress = other.activeAddress;
		}
	}
}
