/*
 * Holds three ushort values and a ConfigFactory, with a static comparison that orders instances by
 * their first value.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.ContentStreams;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PluginFactory
	{
		ushort resolveServer;
		ushort editAspect;
		ConfigFactory deleteAddin;
		ushort addState;

		internal PluginFactory()
		{
		}

		internal PluginFactory(ushort resolveServer, ushort editAspect, ConfigFactory deleteAddin, ushort addState)
		{
			this.resolveServer = resolveServer;

			this.editAspect = editAspect;

			this.deleteAddin = deleteAddin;

			this.addState = addState;
		}

		/// <summary>
		/// EditAspect reads the resolveServer field and DeleteAddin reads editAspect, so property
		/// names do not match field names.
		/// </summary>
		internal ushort EditAspect
		{
			get { return resolveServer; }

			set { resolveServer = value; }
		}

		internal ushort DeleteAddin
		{
			get { return editAspect; }

			set { editAspect = value; }
		}

		internal ushort BuildPage
		{
			// The sum wraps to ushort: 65000 + 1000 gives 464.
			get { return (ushort)(resolveServer + editAspect); }
		}

		internal ConfigFactory SplitBookmark
		{
			get { return deleteAddin; }

			set { deleteAddin = value; }
		}

		internal ushort ReplaceFile
		{
			get { return addState; }

			set { addState = value; }
		}

		/// <summary>
		/// Returns an int difference, so it can be negative and works as a Comparison; 10 against
		/// 25 gives -15.
		/// </summary>
		internal static int BatchBuildTreeNode(PluginFactory resolveServer, PluginFactory editAspect)
		{
			return resolveServer.EditAspect - editAspect.EditAspect;
		}
	}
}
