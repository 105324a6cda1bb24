/*
 * Derives from DialogScope and gives each of its operations a real effect. Each override hands
 * this object's native handle, made in the constructor by ConditionHelper.OpenDisk from a
 * ConfigEditor's handle, to a matching ConditionHelper call. Wrapper arguments such as
 * SolutionStream, ActivatorResolver, DialogStack, CommandInvoker and ConfigEditor are unwrapped to
 * one of their fields first, and SelectionOptions values are packed into integers. Some overrides
 * convert between coordinate forms or check a native status code. The handle is freed once through
 * ConditionHelper.GenerateActivity, from Dispose or from the finalizer.
 */
using MivaFen.Graphics;
using System;
#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class WindowCollection : DialogScope, IDisposable
	{
		/// <summary>
		/// Native handle passed as the first argument to every ConditionHelper call below.
		/// </summary>
		internal IntPtr outputCount;
		/// <summary>
		/// Becomes true after the first release pass, so the handle is freed at most once.
		/// </summary>
		bool session;


		internal WindowCollection(ConfigEditor colorAvailable)
		{
			outputCount = ConditionHelper.OpenDisk(colorAvailable.outputCount);
			// A zero handle means native creation failed; throwing here stops any override from
			// running without a handle.
			if (outputCount == IntPtr.Zero)
				throw new OutOfMemoryException(DomainFactory.DetachAction(125));
		}

		protected virtual void PublishPlugin(bool colorAvailable)
		{
			// The release runs the same way whether it is called from Dispose or from the
			// finalizer.
			if (!session)
			{
				if (outputCount != IntPtr.Zero)
					ConditionHelper.GenerateActivity(outputCount);
				session = true;
			}
		}

		~WindowCollection()
		{
			PublishPlugin(false);
		}

		/// <summary>
		/// Replaces the base no-op. Suppressing finalization afterwards stops the finalizer from
		/// running the release pass again.
		/// </summary>
		public override void Dispose()
		{
			PublishPlugin(true);
			GC.SuppressFinalize(this);
		}

		internal override void ListStub(double colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter)
		{
			ConditionHelper.ConnectNetwork(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		internal override void DisconnectServer(double colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter)
		{
			ConditionHelper.ExtractWindow(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		internal override void QuoteServer(double colorAvailable, double outputCount, double session, double generatorHandle)
		{
			ConditionHelper.OpenRegistry(this.outputCount, colorAvailable, outputCount, session, generatorHandle);
		}

		internal override void ReduceMemory(int colorAvailable)
		{
			// Unlike most forwards, this one checks the native result and turns any nonzero value
			// into an InvalidOperationException.
			if (ConditionHelper.ExitToolbar(outputCount, colorAvailable) != 0)
				throw new InvalidOperationException(DomainFactory.DetachAction(64));
		}

		internal override void ListImage(int colorAvailable)
		{
			ConditionHelper.UncheckAddin(outputCount, colorAvailable);
		}

		internal override void ListDrive(int colorAvailable)
		{
			ConditionHelper.HideProcess(outputCount, colorAvailable);
		}

		internal override void HideResource(double colorAvailable, double outputCount, double session, double generatorHandle, double fontToken, double rootFilter)
		{
			ConditionHelper.DeleteSymbol(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		internal override PdfMatrix InsertMenu()
		{
			// Six values start as 1, 0, 0, 1, 0, 0 and are passed by ref, so any value the native
			// call leaves untouched keeps its start value in the returned PdfMatrix.
			double Width = 1.0;
			double colorAvailable = 0;
			double outputCount = 0;
			double Height = 1.0;
			double X = 0;
			double Y = 0;
			ConditionHelper.AttachAddin(this.outputCount, ref Width, ref colorAvailable, ref outputCount, ref Height, ref X, ref Y);
			return new PdfMatrix(Width, colorAvailable, outputCount, Height, X, Y);
		}

		internal override PdfMatrix SearchToolbar()
		{
			// Uses the same start values as InsertMenu, but ConditionHelper.CloseFile fills them
			// in instead of AttachAddin.
			double Width = 1.0;
			double colorAvailable = 0;
			double outputCount = 0;
			double Height = 1.0;
			double X = 0;
			double Y = 0;
			ConditionHelper.CloseFile(this.outputCount, ref Width, ref colorAvailable, ref outputCount, ref Height, ref X, ref Y);
			return new PdfMatrix(Width, colorAvailable, outputCount, Height, X, Y);
		}

		internal override void CloneDialog(DialogStack colorAvailable, CommandInvoker outputCount)
		{
			// Both wrapper arguments are unwrapped to their fields, so neither may be null.
			ConditionHelper.QuoteRegistry(this.outputCount, colorAvailable.colorAvailable, outputCount.colorAvailable);
		}

		internal override void CheckView(SolutionStream colorAvailable, CommandInvoker outputCount, int session, int generatorHandle)
		{
			ConditionHelper.ProcessStream(this.outputCount, colorAvailable.colorAvailable, outputCount.colorAvailable, session, generatorHandle);
		}

		internal override void UncheckDomain(ActivatorResolver colorAvailable, double outputCount)
		{
			ConditionHelper.UnregisterQueue(this.outputCount, colorAvailable.colorAvailable, outputCount);
		}

		internal override void FindProcess(CommandInvoker colorAvailable, DialogStack outputCount, byte session, byte generatorHandle)
		{
			// The DialogStack is optional and null is sent as IntPtr.Zero, while the
			// CommandInvoker is dereferenced and must not be null.
			IntPtr InteropUpdateArea = outputCount != null ? outputCount.colorAvailable : IntPtr.Zero;
			ConditionHelper.SelectAspect(this.outputCount, colorAvailable.colorAvailable, InteropUpdateArea, session, generatorHandle);
		}

		internal override void Disconnect(int colorAvailable, int outputCount, int session, int generatorHandle)
		{
			// The third and fourth arguments are sent as end positions rather than sizes, so (10,
			// 20, 30, 40) reaches native code as 10, 20, 40, 60.
			ConditionHelper.ChangeMenu(this.outputCount, colorAvailable, outputCount, colorAvailable + session, outputCount + generatorHandle);
		}

		internal override void ShowDockingPane(ConfigEditor colorAvailable)
		{
			// A null ConfigEditor is allowed and is sent as IntPtr.Zero.
			if (colorAvailable != null)
				ConditionHelper.BatchBuildAssembly(outputCount, colorAvailable.outputCount);
			else
				ConditionHelper.BatchBuildAssembly(outputCount, IntPtr.Zero);
		}

		internal override void PrintActivity(ref int colorAvailable, ref int outputCount, ref int session, ref int generatorHandle)
		{
			int Width = 0;
			int colorAvailableSingle = 0;
			// ListStore fills the first two refs and two end positions, and these are turned back
			// into sizes. Native values 10, 20, 40, 60 come back as 10, 20, 30, 40, the inverse of
			// Disconnect.
			ConditionHelper.ListStore(this.outputCount, ref colorAvailable, ref outputCount, ref Width, ref colorAvailableSingle);
			session = Width - colorAvailable;
			generatorHandle = colorAvailableSingle - outputCount;
		}

		internal override void PublishStub(ConfigEditor colorAvailable, int outputCount, int session)
		{
			// The ConfigEditor must not be null here, since its handle is read directly.
			ConditionHelper.ResolveServer(this.outputCount, colorAvailable.outputCount, outputCount, session);
		}

		/// <summary>
		/// The byte[] and IntPtr overloads of each buffer operation go to different native entry
		/// points, so a managed array and a raw pointer each reach a call declared for that type.
		/// </summary>
		internal override void FormatDisk(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.ConnectXmlFile(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void FormatDisk(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.RebuildVector(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void CleanSymbol(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.CheckTextFile(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void CleanSymbol(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.GenerateVector(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void FreeContext(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.OpenAspect(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void DeleteForm(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.TestBitmap(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void DeleteForm(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, double fontToken)
		{
			ConditionHelper.IncreaseFunction(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken);
		}

		internal override void ToggleConfig(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, uint rootFilter, double wrapperPosition)
		{
			ConditionHelper.CheckGroup(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		internal override void ToggleConfig(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, uint rootFilter, double wrapperPosition)
		{
			ConditionHelper.SplitControl(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter, wrapperPosition);
		}

		internal override void DisableQueue(byte[] colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, double rootFilter)
		{
			ConditionHelper.ViewImage(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		internal override void DisableQueue(IntPtr colorAvailable, uint outputCount, uint session, int generatorHandle, byte[] fontToken, double rootFilter)
		{
			ConditionHelper.OrderNode(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken, rootFilter);
		}

		internal override void DisposeNode(double colorAvailable, double outputCount, double session, double generatorHandle, SelectionOptions fontToken, SelectionOptions rootFilter, bool wrapperPosition)
		{
			// Both SelectionOptions are packed to 32-bit values with DetachAction and the flag is
			// sent as 1 or 0, so neither options object may be null.
			ConditionHelper.CopyPlugin(this.outputCount, colorAvailable, outputCount, session, generatorHandle, fontToken.DetachAction(), rootFilter.DetachAction(), wrapperPosition ? 1 : 0);
		}

		internal override void GenerateFile(ConfigEditor colorAvailable, double outputCount)
		{
			// Sends the ConfigEditor's handle, so the editor must not be null.
			ConditionHelper.RegisterFile(this.outputCount, colorAvailable.outputCount, outputCount);
		}
	}
}
