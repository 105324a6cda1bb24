/*
 * Loads a companion assembly whose bytes are embedded as a manifest resource of this assembly, and
 * answers resource lookups from it. The static constructor hooks both AppDomain resolve events
 * before calling Assembly.Load with the name built by GetEmbeddedAssemblyName. That load is then
 * served by OnAssemblyResolve from the resource stream.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class EmbeddedAssemblyLoader
	{
		private static readonly Assembly resourceAssembly;

		static EmbeddedAssemblyLoader()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string aName = GetEmbeddedAssemblyName(executingAssembly);
			resourceAssembly = Assembly.Load(aName);
		}

		/// <summary>
		/// Has no body, but any call still runs the static constructor first, which installs the
		/// handlers and loads the assembly.
		/// </summary>
		internal static void Initialize()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string embeddedName = GetEmbeddedAssemblyName(executingAssembly);
			if (args.Name.StartsWith(embeddedName))
			{
				Stream stream = executingAssembly.GetManifestResourceStream(embeddedName);
				byte[] rawAssembly = LineOptions.FormatResource(97L, stream);
				return Assembly.Load(rawAssembly);
			}
			return null;
		}

		private static string GetEmbeddedAssemblyName(Assembly assembly)
		{
			string name = assembly.FullName;
			int commaIndex = name.IndexOf(',');
			if (commaIndex >= 0)
			{
				name = name.Substring(0, commaIndex);
			}
			return name + "&";
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (resourceAssembly != null)
			{
				string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
				foreach (string resourceName in manifestResourceNames)
				{
					if (resourceName == args.Name)
					{
						return resourceAssembly;
					}
				}
				return null;
			}
			return resourceAssembly;
		}
	}
}
