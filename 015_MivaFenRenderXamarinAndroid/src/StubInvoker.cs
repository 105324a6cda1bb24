/*
 * Chain node whose constructor puts its third argument in currentWindow, its first in
 * managerLength and its second in currentMessage.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class StubInvoker
	{
		internal Int32 currentWindow;
		internal Double managerLength;
		internal Double currentMessage;
		internal StubInvoker caption;

		internal StubInvoker(Double currentWindow, Double managerLength, Int32 currentMessage)
		{
			this.currentWindow = currentMessage;
			this.managerLength = currentWindow;
			this.currentMessage = managerLength;
		}
	}
}
