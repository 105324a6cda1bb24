using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class PathCollection
	{
		private static readonly System.Reflection.Assembly resourceAssembly;
		/// <summary>
		/// Handlers are registered before Assembly.Load, so loading the '&amp;' name below can be
		/// served by OnAssemblyResolve.
		/// </summary>
		static PathCollection()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

			Assembly wpf = Assembly.GetExecutingAssembly();
			string wpfTag = GetResourceName(wpf);
			resourceAssembly = Assembly.Load(wpfTag);
		}
		/// <summary>
		/// Empty on purpose: calling it only makes the static constructor run first.
		/// </summary>
		internal static void JoinBuilder()
		{
		}
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly wpf = Assembly.GetExecutingAssembly();
			string wpfTag = GetResourceName(wpf);

			// Matches any request whose name starts with the '&' resource name, whatever version
			// or culture follows.
			if (args.Name.StartsWith(wpfTag))
			{
				Stream wpfStream = wpf.GetManifestResourceStream(wpfTag);
				byte[] data = ConfigAttribute.ChangeWindow(97, wpfStream);
				return Assembly.Load(data);
			}

			return null;
		}
		/// <summary>
		/// "Foo.Bar, Version=..., Culture=..." becomes "Foo.Bar&amp;"; a name without a comma just
		/// gets '&amp;' appended.
		/// </summary>
		private static string GetResourceName(Assembly assembly)
		{
			string wpf = assembly.FullName;
			int index = wpf.IndexOf(',');
			if (index >= 0)
				wpf = wpf.Substring(0, index);
			return wpf + '&';
		}
		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Returns null when resourceAssembly is not yet set, as during the static
			// constructor's own load.
			if (PathCollection.resourceAssembly != null)
			{
				foreach (string resource in PathCollection.resourceAssembly.GetManifestResourceNames())
				{
					if (resource == args.Name)
						return PathCollection.resourceAssembly;
				}

				return null;
			}

			return PathCollection.resourceAssembly;
		}
	}
}
