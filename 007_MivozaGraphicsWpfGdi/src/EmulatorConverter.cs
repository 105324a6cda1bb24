/*
 * Loads an assembly embedded as a manifest resource and routes resource and assembly lookups to
 * it. The static constructor hooks both AppDomain resolve events before loading by name, so that
 * load falls through to OnAssemblyResolve, which reads the resource and loads its bytes.
 */
using System;
using System.IO;
using System.Reflection;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Gdi
{
	class EmulatorConverter
	{
		static readonly Assembly embeddedAssembly;

		static EmulatorConverter()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			string embeddedAssemblyName = GetEmbeddedAssemblyName(currentAssembly);
			embeddedAssembly = Assembly.Load(embeddedAssemblyName);
		}

		/// <summary>
		/// Empty; calling it forces the static constructor to run.
		/// </summary>
		internal static void Initialize()
		{ }

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			string embeddedAssemblyName = GetEmbeddedAssemblyName(currentAssembly);

			if (args.Name.StartsWith(embeddedAssemblyName))
			{
				Stream myStream = currentAssembly.GetManifestResourceStream(embeddedAssemblyName);

				// The resource stream goes through BuilderDesigner.HideCommand to produce the
				// bytes that are loaded.
				byte[] buffer = BuilderDesigner.HideCommand(97L, myStream);

				return Assembly.Load(buffer);
			}
			return null;
		}

		private static string GetEmbeddedAssemblyName(Assembly assembly)
		{
			string assemblyName = assembly.FullName;
			int commaIndex = assemblyName.IndexOf(',');

			if (commaIndex >= 0)
			{
				assemblyName = assemblyName.Substring(0, commaIndex);
			}

			return assemblyName + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Only resources that the embedded assembly lists are claimed; any other name returns
			// null.
			if (EmulatorConverter.embeddedAssembly != null)
			{
				foreach (string resourceName in EmulatorConverter.embeddedAssembly.GetManifestResourceNames())
				{
					if (resourceName == args.Name)
					{
						return EmulatorConverter.embeddedAssembly;
					}
				}
				return null;
			}

			return EmulatorConverter.embeddedAssembly;
		}
	}
}
