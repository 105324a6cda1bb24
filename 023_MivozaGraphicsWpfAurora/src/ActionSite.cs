/*
 * Plain holder of five doubles that ControlStack fills with one vertex's transformed x, y and red,
 * green, blue values.
 */
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ActionSite
	{
		internal double nextPath;
		internal double userDataHeader;
		internal double variableHandle;
		internal double categoryAvailable;
		internal double currentPropStore;
	}
}
