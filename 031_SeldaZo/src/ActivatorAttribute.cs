using System;
using System.IO;
using System.Reflection;

namespace SeldaZo
{
	internal class ActivatorAttribute
	{
		private static readonly Assembly resourceAssembly;

		/// <summary>
		/// Handlers are hooked before the load so the load below can be resolved by
		/// OnAssemblyResolve.
		/// </summary>
		static ActivatorAttribute()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetResourceName(executingAssembly);
			resourceAssembly = Assembly.Load(text);
		}

		/// <summary>
		/// Empty body; calling it only forces the static constructor to run.
		/// </summary>
		internal static void CloneMenu()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string value = GetResourceName(executingAssembly);
			// Only names starting with this assembly's short name plus '&' are served; any other
			// request returns null so other resolvers can try.
			if (args.Name.StartsWith(value))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(value);
				byte[] rawAssembly = NetworkDesigner.ProcessBuilder(97L, manifestResourceStream);
				return Assembly.Load(rawAssembly);
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			// Example: "Foo, Version=..." becomes "Foo&".
			return fullName + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Returns the loaded assembly only when it holds a resource of exactly the requested
			// name.
			if (resourceAssembly != null)
			{
				string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
				foreach (string text in manifestResourceNames)
				{
					if (text == args.Name)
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
