using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class DomainLayout
	{
		static readonly Assembly resourceAssembly;

		/// <summary>
		/// Handlers are registered before loading the container so the Assembly.Load below can be
		/// satisfied by OnAssemblyResolve.
		/// </summary>
		static DomainLayout()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string containerName = GetContainerName(executingAssembly);
			resourceAssembly = Assembly.Load(containerName);
		}

		static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string containerName = GetContainerName(executingAssembly);
			if (args.Name.StartsWith(containerName))
			{
				// The manifest resource carrying the packed assembly has the same name as the
				// requested assembly.
				Stream requestedByID = executingAssembly.GetManifestResourceStream(containerName);
				byte[] data = DockingPaneList.FormatAssistant(97L, requestedByID);
				return Assembly.Load(data);
			}

			return null;
		}

		private static string GetContainerName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}

			// Appends '&' to the simple name, so "Lib, Version=..." becomes "Lib&".
			return text + '&';
		}

		static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Answers only for resource names the container actually holds; other requests fall
			// through with null.
			if (DomainLayout.resourceAssembly != null)
			{
				string[] manifestResourceNames = DomainLayout.resourceAssembly.GetManifestResourceNames();

				foreach (string text in manifestResourceNames)
				{
					if (text == args.Name)
					{
						return DomainLayout.resourceAssembly;
					}
				}

				return null;
			}

			return DomainLayout.resourceAssembly;
		}

		internal static void EnableMenuItem()
		{
		}
	}
}
