/*
 * Hooks AppDomain resolve events so that a companion assembly, named after this one with '&'
 * appended, is loaded from an embedded manifest resource. Resource lookups are then answered from
 * that assembly. The static constructor registers both handlers before it loads the companion, so
 * that Assembly.Load call already goes through OnAssemblyResolve.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class SolutionInfo
	{
		private static readonly Assembly resourceAssembly;

		static SolutionInfo()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetResourceName(executingAssembly);
			resourceAssembly = Assembly.Load(text);
		}

		internal static void ResolveXmlFile()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string value = GetResourceName(executingAssembly);
			// StartsWith also matches requests that carry version and culture details after the
			// name.
			if (args.Name.StartsWith(value))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(value);
				byte[] data = Drive.OpenCondition(97L, manifestResourceStream);
				return Assembly.Load(data);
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
			return text + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (resourceAssembly != null)
			{
				string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
				foreach (string text in manifestResourceNames)
				{
					// The companion is returned only when it actually holds the requested
					// resource; null lets other handlers try.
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
