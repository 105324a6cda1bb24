using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class PathLayout
	{
		private static readonly Assembly fileRegistry;

		static PathLayout()
		{
			// Both handlers are hooked before Assembly.Load below, so that load can be resolved
			// through SearchTextFile.
			AppDomain.CurrentDomain.ResourceResolve += AddDatabase;
			AppDomain.CurrentDomain.AssemblyResolve += SearchTextFile;

			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string assemblyNameWithoutVersion = ExtractIcon(executingAssembly);

			fileRegistry = Assembly.Load(assemblyNameWithoutVersion);
		}

		/// <summary>
		/// Empty on purpose. Calling it runs the static constructor, which registers the handlers
		/// and loads the assembly.
		/// </summary>
		internal static void ViewDomain() { }

		private static Assembly SearchTextFile(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string assemblyNameWithoutVersion = ExtractIcon(executingAssembly);

			// Only requests for the embedded assembly's name are answered here. Returning null
			// lets the runtime keep searching for other names.
			if (args.Name.StartsWith(assemblyNameWithoutVersion))
			{
				System.IO.Stream tcStream = executingAssembly.GetManifestResourceStream(assemblyNameWithoutVersion);
				byte[] buff = ImageLayout.Build(97L, tcStream);
				return Assembly.Load(buff);
			}

			return null;
		}

		/// <summary>
		/// Takes the simple name before the first comma and appends '&amp;'. That string serves as
		/// both the resource name and the assembly name.
		/// </summary>
		private static string ExtractIcon(Assembly data)
		{
			var name = data.FullName;
			int commaIndex = name.IndexOf(',');
			if (commaIndex >= 0)
				name = name.Substring(0, commaIndex);

			return name + '&';
		}

		private static Assembly AddDatabase(object sender, ResolveEventArgs args)
		{
			// While the static constructor is still running, fileRegistry is null and no resource
			// request is answered.
			if (fileRegistry != null)
			{
				var resources = fileRegistry.GetManifestResourceNames();
				foreach (string resourceName in resources)
				{
					// Returns the loaded assembly only if it actually contains the requested
					// resource.
					if (resourceName == args.Name)
						return fileRegistry;
				}

				return null;
			}

			return fileRegistry;
		}
	}
}
