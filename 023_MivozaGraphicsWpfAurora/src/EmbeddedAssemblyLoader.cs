/*
 * Installs ResourceResolve and AssemblyResolve handlers on the current AppDomain and then loads an
 * assembly under the name GetResourceName builds. That load is answered by OnAssemblyResolve,
 * which reads the manifest resource of the same name from this assembly, passes its stream through
 * WindowStream.UncheckBookmark and loads the returned bytes. From then on, OnResourceResolve
 * directs resource lookups to the loaded assembly. Initialize has an empty body, so calling it
 * only makes the runtime run the static constructor first.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class EmbeddedAssemblyLoader
	{
		private static readonly Assembly resourceAssembly;

		static EmbeddedAssemblyLoader()
		{
			// Both handlers must be registered before Assembly.Load runs, because that load can
			// only succeed through OnAssemblyResolve.
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			EmbeddedAssemblyLoader.resourceAssembly = Assembly.Load(resourceName);
		}

		internal static void Initialize()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetResourceName(executingAssembly);
			// The request carries a full display name, so a prefix match on the simple-name-based
			// string is used rather than equality.
			if (args.Name.StartsWith(text))
			{
				Stream stream = executingAssembly.GetManifestResourceStream(text);
				byte[] array = WindowStream.UncheckBookmark(97L, stream);
				return Assembly.Load(array);
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}
			// The result is the text of FullName before the first comma, followed by one fixed
			// character. If FullName has no comma, the whole name is kept.
			return string.Concat(text, char.ConvertFromUtf32(38));
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (EmbeddedAssemblyLoader.resourceAssembly != null)
			{
				string[] manifestResourceNames = EmbeddedAssemblyLoader.resourceAssembly.GetManifestResourceNames();
				string[] array = manifestResourceNames;
				foreach (string value in array)
				{
					if (value == args.Name)
					{
						return EmbeddedAssemblyLoader.resourceAssembly;
					}
				}
				// Returning null when no manifest name matches lets the runtime continue its
				// normal failure handling for that resource.
				return null;
			}
			return EmbeddedAssemblyLoader.resourceAssembly;
		}
	}
}
