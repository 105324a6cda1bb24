/*
 * Provides empty virtual hooks for subclasses: CopyForm, OpenAssistant and EnableDatabase do
 * nothing here, and ReplaceVector returns 0 without changing its ref arguments.
 */
using CoreGraphics;
using UIKit;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Paths;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class RegistryEventArgs
	{
		public RegistryEventArgs()
		{
		}

		internal virtual void CopyForm(double wrapperHeader, double syncObjectCollection, int urlCount)
		{
		}

		internal virtual void OpenAssistant(int wrapperHeader)
		{
		}

		internal virtual int ReplaceVector(ref double wrapperHeader, ref double syncObjectCollection)
		{
			return 0;
		}

		internal virtual void EnableDatabase()
		{
		}
	}
}
