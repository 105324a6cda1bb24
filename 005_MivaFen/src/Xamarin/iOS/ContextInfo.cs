/*
 * Passes a PdfCosDictionary through to the ActivatorLoader base and adds two separate boolean
 * flags. Each flag is false until a caller sets it through its property.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class ContextInfo : ActivatorLoader
	{
		private bool lastHandler;
		private bool wrapperCollection;

		internal ContextInfo(PdfCosDictionary previousOutput)
			: base(previousOutput)
		{
		}

		internal bool RemoveBitmap
		{
			get { return lastHandler; }
			set { lastHandler = value; }
		}

		internal bool DisconnectCondition
		{
			get { return wrapperCollection; }
			set { wrapperCollection = value; }
		}
	}
}
