/*
 * Chain node with two doubles and an int stored in argument order; caption links the next node and
 * stays null until a pool sets it.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PageSettings
	{
		internal Double currentWindow;
		internal Double managerLength;
		internal Int32 currentMessage;
		internal PageSettings caption;

		internal PageSettings(Double currentWindow, Double managerLength, Int32 currentMessage)
		{
			this.currentWindow = currentWindow;
			this.managerLength = managerLength;
			this.currentMessage = currentMessage;
		}
	}
}
