/*
 * Base type whose virtual methods do nothing, except two that return a new PdfMatrix and one that
 * zeroes two ref arguments. WindowCollection derives from it and overrides every one of these
 * methods, mostly to forward the call with its native handle to ConditionHelper. Code holding a
 * DialogScope can call any of these operations without checking which kind it has. On the base
 * type the calls have no effect.
 */
using System;
using MivaFen.Graphics;

#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class DialogScope
	{
		internal object colorAvailable;

		internal DialogScope()
		{

		}

		/// <summary>
		/// WindowCollection overrides this to release its native handle, but the base type holds
		/// nothing to release.
		/// </summary>
		public virtual void Dispose()
		{
		}

		internal virtual void ListStub(double colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter)
		{
		}

		internal virtual void DisconnectServer(double colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter)
		{
		}

		internal virtual void QuoteServer(double colorAvailable, double outputCount, double session, double generatorHandle)
		{
		}

		internal virtual void ReduceMemory(int colorAvailable)
		{
		}

		internal virtual void ListImage(int colorAvailable)
		{
		}

		internal virtual void ListDrive(int colorAvailable)
		{
		}

		internal virtual void HideResource(double colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter)
		{
		}

		/// <summary>
		/// Returns a default-constructed PdfMatrix, where WindowCollection instead returns six
		/// values read from native code.
		/// </summary>
		internal virtual PdfMatrix InsertMenu()
		{
			return new PdfMatrix();
		}

		/// <summary>
		/// Returns the same default as InsertMenu; the override reads its values through a
		/// different native call.
		/// </summary>
		internal virtual PdfMatrix SearchToolbar()
		{
			return new PdfMatrix();
		}

		internal virtual void CloneDialog(DialogStack colorAvailable, CommandInvoker outputCount)
		{
		}

		internal virtual void CheckView(SolutionStream colorAvailable, CommandInvoker outputCount, int session, int generatorHandle)
		{
		}

		internal virtual void UncheckDomain(ActivatorResolver colorAvailable, double outputCount)
		{
		}

		internal virtual void FindProcess(CommandInvoker colorAvailable, DialogStack outputCount, byte session, byte generatorHandle)
		{
		}

		internal virtual void Disconnect(int colorAvailable, int outputCount, int session, int generatorHandle)
		{
		}

		internal virtual void ShowDockingPane(ConfigEditor colorAvailable)
		{
		}

		/// <summary>
		/// Only the last two ref arguments are reset to 0, and the first two keep whatever the
		/// caller passed in. This matches the override, which reports the last pair as sizes
		/// measured from the first pair.
		/// </summary>
		internal virtual void PrintActivity(ref int colorAvailable, ref int outputCount, ref int session, ref int generatorHandle)
		{
			session = 0;
			generatorHandle = 0;
		}

		internal virtual void PublishStub(ConfigEditor colorAvailable, int outputCount, int session)
		{
		}

		/// <summary>
		/// Each data-taking operation has a byte[] overload and an IntPtr overload, so callers can
		/// pass managed or unmanaged buffers. The override routes each overload to a different
		/// native entry point.
		/// </summary>
		internal virtual void FormatDisk(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void FormatDisk(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void CleanSymbol(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void CleanSymbol(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void FreeContext(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void DeleteForm(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void DeleteForm(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
		}

		internal virtual void ToggleConfig(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, uint rootFilter, double wrapperPosition)
		{
		}

		internal virtual void ToggleConfig(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, uint rootFilter, double wrapperPosition)
		{
		}

		internal virtual void DisableQueue(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, double rootFilter)
		{
		}

		internal virtual void DisableQueue(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, double rootFilter)
		{
		}

		/// <summary>
		/// The override packs the two SelectionOptions arguments into integers. Here they are
		/// ignored, so null does not fail on the base type.
		/// </summary>
		internal virtual void DisposeNode(double colorAvailable, double outputCount, double session, double generatorHandle, SelectionOptions fontToken, SelectionOptions rootFilter, bool wrapperPosition)
		{
		}

		internal virtual void GenerateFile(ConfigEditor colorAvailable, double outputCount)
		{
		}
	}
}
