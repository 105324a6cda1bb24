/*
 * Loads a second assembly kept as a manifest resource of the executing assembly, and sends
 * resource lookups to it. The static constructor hooks both AppDomain resolve events before
 * calling Assembly.Load, so that load is answered by OnAssemblyResolve. OnAssemblyResolve reads
 * the resource stream, passes it through FormSet.SelectAssistant and loads the bytes it returns.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;

namespace Mivoza.Graphics.Wpf.Skia
{
	#region EmbeddedAssemblyLoader Class

	internal class EmbeddedAssemblyLoader
	{
		private static readonly Assembly embeddedAssembly;

		static EmbeddedAssemblyLoader()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

			var assembly = Assembly.GetExecutingAssembly();

			var dll = GetEmbeddedName(assembly);

			embeddedAssembly = Assembly.Load(dll);
		}

		/// <summary>
		/// An empty body is enough, because the first call runs the static constructor.
		/// </summary>
		internal static /*do not remove!*/ void Initialize()
		{
		}

		private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();

			string dll = GetEmbeddedName(assembly);

			if (args.Name.StartsWith(dll))
			{
				Stream stream = assembly.GetManifestResourceStream(dll);

				byte[] block = FormSet.SelectAssistant(97, stream);

				return Assembly.Load(block);
			}

			return null;
		}

		private static string GetEmbeddedName(Assembly assembly)
		{
			string name = assembly.FullName;

			int commaIndex = name.IndexOf(',');

			if (commaIndex >= 0)
			{
				name = name.Substring(0, commaIndex);
			}

			return name + '&';
		}

		private static Assembly OnResourceResolve(Object sender, ResolveEventArgs args)
		{
			// Returns the loaded assembly only when its manifest lists the requested resource
			// name, and null otherwise.
			if (EmbeddedAssemblyLoader.embeddedAssembly != null)
			{
				string[] resources = EmbeddedAssemblyLoader.embeddedAssembly.GetManifestResourceNames();

				foreach (string str in resources)
				{
					if (str == args.Name)
					{
						return EmbeddedAssemblyLoader.embeddedAssembly;
					}
				}

				return null;
			}

			return EmbeddedAssemblyLoader.embeddedAssembly;
		}
	}
	#endregion
}
