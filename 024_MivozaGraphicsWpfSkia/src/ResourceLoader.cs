/*
 * Loads a companion assembly built from a manifest resource of this assembly and answers resource
 * lookups from it. The static constructor registers two AppDomain handlers and then loads the
 * assembly by its derived name. AssemblyResolve supplies the bytes from the embedded resource, and
 * ResourceResolve points resource requests at the loaded assembly. Calling
 * EnsureResourcesInitialized is enough to run this setup once.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
	internal class ResourceLoader
	{
		#region Private Static Fields

		/// <summary>
		/// Null until the load in the static constructor returns.
		/// </summary>
		private static readonly Assembly ResourceAssembly;

		#endregion

		#region Private Static Constructors

		static ResourceLoader()
		{
			// Handlers are added before the load below, so they are already in place to answer it.
			AppDomain.CurrentDomain.ResourceResolve += GetResourceAssemblyFromCurrentDomain;
			AppDomain.CurrentDomain.AssemblyResolve += CreateResourceAssemblyFromRawAssemblyResource;
			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceNameFromAssembly(currentAssembly);
			ResourceAssembly = Assembly.Load(resourceName);
		}
		
		#endregion

		#region Internal Static Methods

		/// <summary>
		/// Referencing any static member runs the static constructor first, so calling this
		/// triggers setup; later calls do nothing.
		/// </summary>
		internal static void EnsureResourcesInitialized()
		{
		}

		#endregion

		#region Private Static Methods

		private static Assembly CreateResourceAssemblyFromRawAssemblyResource(object sender, ResolveEventArgs args)
		{
			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceNameFromAssembly(currentAssembly);

			// A prefix match lets a full display name with version and culture still match; other
			// requests return null.
			if (args.Name.StartsWith(resourceName))
			{
				Stream resourceStream = currentAssembly.GetManifestResourceStream(resourceName);
				byte[] raw = EmulatorToken.OpenCondition(97L, resourceStream);
				return Assembly.Load(raw);
			}

			return null;
		}

		private static string GetResourceNameFromAssembly(Assembly assembly)
		{
			// Keeps the simple name before the first comma and appends '&': "Abc, Version=..."
			// gives "Abc&".
			string resourceName = assembly.FullName;
			int commaIndex = resourceName.IndexOf(',');

			if (commaIndex >= 0)
			{
				resourceName = resourceName.Substring(0, commaIndex);
			}

			return resourceName + '&';
		}

		private static Assembly GetResourceAssemblyFromCurrentDomain(object sender, ResolveEventArgs args)
		{
			// A resolve during the static constructor, before the load completes, finds no
			// assembly and gets null.
			if (ResourceAssembly == null)
			{
				return ResourceAssembly;
			}

			foreach (string resName in ResourceAssembly.GetManifestResourceNames())
			{
				// Names must match exactly, including case.
				if (resName == args.Name)
				{
					return ResourceAssembly;
				}
			}

			return null;
		}

		#endregion
	}
}
