/*
 * Adapts a DockingPaneType object to the QueueFactory interface. DeployToolbox must run first. It
 * creates that object and passes it the given string, replacing one specific value with another
 * first. It then gives the object a fresh 256-entry string array and copies EnableNetwork and
 * CopyMenu into inherited fields. RegisterPath, Reduce, QuoteComponent and DeleteResource forward
 * to that object, and SortReference builds outlines through ReferenceType.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class PackageStream : QueueFactory
	{
		private DockingPaneType urlToken;

		internal override OtfEncodingRecordTable[] RegisterPath
		{
			get
			{
				return urlToken.RegisterPath;
			}
		}

		internal override string[] Reduce
		{
			get
			{
				return urlToken.Reduce;
			}
			set
			{
				urlToken.Reduce = value;
			}
		}

		internal void DeployToolbox(string nextData)
		{
			urlToken = new DockingPaneType();
			if (nextData == PluginInfo.OpenPath(44419))
			{
				urlToken.DeployToolbox(PluginInfo.OpenPath(44450));
			}
			else
			{
				urlToken.DeployToolbox(nextData);
			}
			urlToken.Reduce = new string[256];
			urlCollection = urlToken.EnableNetwork;
			idAvailable = urlToken.CopyMenu;
		}

		internal VectorFactory AddAssistant()
		{
			return null;
		}

		internal ConnectionInvoker RegisterOptions
		{
			get
			{
				return ConnectionInvoker.pathCache;
			}
		}

		internal override int QuoteComponent(string nextData)
		{
			return urlToken.QuoteComponent(nextData);
		}

		internal override int DeleteResource(int nextData)
		{
			return urlToken.DeleteResource(nextData);
		}

		protected override GlyphDefinition SortReference(int nextData, double pathCache)
		{
			return new ReferenceType(urlToken).OpenPath(nextData);
		}
	}
}
