/*
 * PackageContext owns one handle made from a DomainSettings handle and passes it, with its
 * arguments or a MemoryToken's handle, to ReferenceSettings calls. BuilderContext's static
 * constructor registers AssemblyResolve and ResourceResolve handlers before loading an assembly
 * named after the executing one plus '&'. That load can then be answered from the executing
 * assembly's manifest resource, and later resource lookups are served from the loaded assembly.
 */
using System;
using System.IO;
using System.Reflection;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class VectorQueue
	{
		const string shortVersion = "13.2.4";
	    internal const string childAddress = "13.2.4.0";
	    internal const string nodeList = "13.2.4";
	}

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class PackageContext : IDisposable
	{
		internal IntPtr windowToken;

		bool disposed;

		/// <summary>
		/// settings must be non-null. A zero handle throws OutOfMemoryException with the message at
		/// table offset 1.
		/// </summary>
		internal PackageContext(DomainSettings settings)
		{
			this.windowToken = ReferenceSettings.ChangeClient(settings.windowToken);

			if (this.windowToken == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(1));
			}
		}

		protected virtual void ShowPage(bool disposing)
		{
			if (!disposed)
			{
				if (this.windowToken != IntPtr.Zero)
				{
					ReferenceSettings.SelectBitmap(this.windowToken);
				}

				disposed = true;
			}
		}

		~PackageContext()
		{
			ShowPage(false);
		}

		public void Dispose()
		{
			ShowPage(true);
			GC.SuppressFinalize(this);
		}

		internal void ResolveView(double value1, double value2, double value3, double value4)
		{
			ReferenceSettings.JoinImage(this.windowToken, value1, value2, value3, value4);
		}

		internal void AttachEditor(MemoryToken token)
		{
			ReferenceSettings.ToggleEmulator(this.windowToken, token.windowToken);
		}
	}

	internal class BuilderContext
	{
		static readonly Assembly resourceAssembly;

		static BuilderContext()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			BuilderContext.resourceAssembly = Assembly.Load(resourceName);
		}

		/// <summary>
		/// Calling this empty method forces the static constructor to run if it has not run
		/// already.
		/// </summary>
		internal static void DisposePane()
		{
		}

		static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();

			string resourceName = GetResourceName(executingAssembly);
			// Answers only names that begin with the simple assembly name plus '&'; others get
			// null, so normal resolution continues.
			if (args.Name.StartsWith(resourceName))
			{
				Stream stream = executingAssembly.GetManifestResourceStream(resourceName);
				byte[] data = AssistantManager.DisableToolbox((long) 0x61, stream);

				return Assembly.Load(data);
			}

			return null;
		}

		/// <summary>
		/// Keeps the text before the first comma and appends '&amp;', so "Sample, Culture=neutral"
		/// becomes "Sample&amp;".
		/// </summary>
		static string GetResourceName(Assembly assembly)
		{
			string name = assembly.FullName;
			int commaIndex = name.IndexOf(',');

			if (commaIndex >= 0)
			{
				name = name.Substring(0, commaIndex);
			}
			name += '&';

			return name;
		}

		static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Returns the loaded assembly only when it has a manifest resource whose name exactly
			// matches the request; otherwise, or when nothing was loaded, the result is null.
			if (BuilderContext.resourceAssembly != null)
			{
				foreach (string name in BuilderContext.resourceAssembly.GetManifestResourceNames())
				{
					if (name == args.Name)
					{
						return BuilderContext.resourceAssembly;
					}
				}

				return null;
			}

			return BuilderContext.resourceAssembly;
		}
	}
}
