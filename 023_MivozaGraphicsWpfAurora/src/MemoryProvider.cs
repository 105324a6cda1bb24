#pragma warning disable 1574, 1587

namespace Mivoza.Graphics.Wpf.Aurora {
	using System;
	using System.Reflection;
	using System.IO;

	internal class MemoryProvider {

		private static readonly Assembly resourceAssembly;

		static MemoryProvider() {
			// Handlers are attached before the Assembly.Load below, because that load is itself
			// answered by OnAssemblyResolve.
			AppDomain.CurrentDomain.ResourceResolve	+= new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve	+= new ResolveEventHandler(OnAssemblyResolve);

			var assembly = Assembly.GetExecutingAssembly();
			var	key		 = GetEmbeddedName(assembly);

			resourceAssembly   = Assembly.Load(key);
		}

		internal static void ExtractEditor() {
			//just call this function and force static constructor to initialize
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {

			var containingAssembly = Assembly.GetExecutingAssembly();
			var assemblyName = GetEmbeddedName(containingAssembly);
			// Prefix match, so a requested full name carrying version and culture after the simple
			// name still matches.
			if (args.Name.StartsWith(assemblyName)) {

				Stream  enc = containingAssembly.GetManifestResourceStream(assemblyName);
				byte[]  dec = ContextResolver.LoadSolution(97, enc);

				return Assembly.Load(dec);
			}
			return null;
		}

		private static string GetEmbeddedName(Assembly assembly) {
			string	s = assembly.FullName;

			int	p = s.IndexOf(',');
			if (p >= 0) {
				s = s.Substring(0, p);
			}
			return s + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
			if (MemoryProvider.resourceAssembly != null) {
				foreach (string r in MemoryProvider.resourceAssembly.GetManifestResourceNames()) {
					if (r == args.Name) {
						return MemoryProvider.resourceAssembly;
					}
				}
				return null;
			}
			// Reached only while resourceAssembly is still null, so this returns null.
			return MemoryProvider.resourceAssembly;
		}
	}
}
