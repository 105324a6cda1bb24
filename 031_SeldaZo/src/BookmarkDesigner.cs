using System;
using System.IO;
using System.Reflection;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.File;
using MivaFen.Core.Filters;
using MivaFen.Core.Encryption;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class BookmarkDesigner
	{
		private static readonly Assembly embeddedAssembly;

		/// <summary>
		/// Handlers are registered before the Load call so the resolve below can serve the embedded
		/// assembly.
		/// </summary>
		static BookmarkDesigner()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			// The embedded name is the simple assembly name plus "&", used both as the assembly
			// name and as the resource name.
			string name = GetEmbeddedName(executingAssembly);
			embeddedAssembly = Assembly.Load(name);
		}
		internal static void CopyFunction()
		{
		}
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetEmbeddedName(executingAssembly);
			Assembly result;
			// Only requests for the embedded name are answered; null lets other resolvers run.
			if (args.Name.StartsWith(text))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
				// The resource is decoded before loading; the 97 argument is passed to that
				// decoder unchanged.
				byte[] rawAssembly = XmlFileStream.DeployTextFile(97L, manifestResourceStream);
				result = Assembly.Load(rawAssembly);
			}
			else
			{
				result = null;
			}
			return result;
		}
		private static string GetEmbeddedName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}
			return text + "&";
		}
		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Before the static constructor finishes loading, no resource can be served.
			if (embeddedAssembly == null)
			{
				return embeddedAssembly;
			}
			string[] manifestResourceNames = embeddedAssembly.GetManifestResourceNames();
			foreach (var text in manifestResourceNames)
			{
				if (text == args.Name)
				{
					return embeddedAssembly;
				}
			}
			return null;
		}
	}
}
