using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class ActivityTree
	{
		private static readonly Assembly resourceAssembly;

		static ActivityTree()
		{
			// Handlers are registered before the load below so the runtime can satisfy it through
			// OnAssemblyResolve.
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string str = ActivityTree.GetEmbeddedName(executingAssembly);
			ActivityTree.resourceAssembly = Assembly.Load(str);
		}

		/// <summary>
		/// Calling this forces the static constructor, and so the handler registration, to run.
		/// </summary>
		internal static void OrderProcess()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string str = ActivityTree.GetEmbeddedName(executingAssembly);
			// Only requests for the embedded companion name are answered; others fall through to
			// normal probing.
			if (!args.Name.StartsWith(str))
			{
				return null;
			}
			Stream stream = executingAssembly.GetManifestResourceStream(str);
			// The resource stream is converted into assembly bytes before loading.
			byte[] numArray = PageToken.InsertXmlFile(97L, stream);
			return Assembly.Load(numArray);
		}

		private static string GetEmbeddedName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			// The companion name is the simple assembly name with an ampersand appended.
			return string.Concat(fullName, '&');
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			Assembly assembly;
			if (ActivityTree.resourceAssembly == null)
			{
				return ActivityTree.resourceAssembly;
			}
			string[] manifestResourceNames = ActivityTree.resourceAssembly.GetManifestResourceNames();
			int num = 0;
			while (true)
			{
				if (num < (int)manifestResourceNames.Length)
				{
					// A manifest resource request is served only if the companion assembly
					// contains that exact name.
					if (!(manifestResourceNames[num] == args.Name))
					{
						num++;
					}
					else
					{
						assembly = ActivityTree.resourceAssembly;
						break;
					}
				}
				else
				{
					return null;
				}
			}
			return assembly;
		}
	}
}
