/*
 * Holds a string, a TreeNodeStack and a blend mode that defaults to Normal. Copying builds a new
 * TreeNodeStack from the other's stack and copies the mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class ClientDictionary
	{
		internal string firstWindow;

		internal TreeNodeStack currentSession;

		internal PdfBlendMode valuesMap;

		internal ClientDictionary()
		{
			this.valuesMap = PdfBlendMode.Normal;
		}

		internal ClientDictionary(ClientDictionary other)
		{
			this.currentSession = new TreeNodeStack(other.currentSession);
			this.valuesMap = other.valuesMap;
		}
	}
}
