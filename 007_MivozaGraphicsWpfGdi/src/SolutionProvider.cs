/*
 * Loads a companion assembly at type initialization from a manifest resource embedded in this
 * assembly. The static constructor hooks ResourceResolve and AssemblyResolve, then loads the
 * companion by a name derived from this assembly's simple name. AssemblyResolve answers that load
 * by turning the embedded stream into raw assembly bytes. ResourceResolve then points resource
 * lookups at the companion when it contains the requested name.
 */
using System;
using System.IO;
using System.Reflection;
using MivaFen;

namespace Mivoza.Graphics.Wpf.Gdi
{
	class SolutionProvider
	{
		static readonly Assembly resourceAssembly;
		/// <summary>
		/// The handlers are attached before Assembly.Load, so the load of the derived name can be
		/// satisfied by ResolveAssembly.
		/// </summary>
		static SolutionProvider()
		{
			AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
			AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			resourceAssembly = Assembly.Load(resourceName);
		}

		internal static void JoinBuilder()
		{
		}

		static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			// Prefix match, so a full display name beginning with the derived name also matches.
			if (args.Name.StartsWith(resourceName))
			{
				Stream stream = executingAssembly.GetManifestResourceStream(resourceName);
				byte[] rawAssembly = DirectoryLayout.ChangeWindow(97L, stream);
				return Assembly.Load(rawAssembly);
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string name = assembly.FullName;
			int commaIndex = name.IndexOf(',');
			if (commaIndex >= 0)
				name = name.Substring(0, commaIndex);
			// For example, "Foo, Version=..." becomes "Foo&".
			return name + '&';
		}

		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
		{
			if (SolutionProvider.resourceAssembly != null)
			{
				foreach (string resourceName in SolutionProvider.resourceAssembly.GetManifestResourceNames())
				{
					if (resourceName == args.Name)
						return SolutionProvider.resourceAssembly;
				}
				return null;
			}
			// Reached only while resourceAssembly is null, so this returns null.
			return SolutionProvider.resourceAssembly;
		}
	}
}
