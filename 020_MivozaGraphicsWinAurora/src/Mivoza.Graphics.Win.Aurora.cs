/*
 * Wraps handles obtained from PluginService in managed classes that free them when disposed or
 * finalized. Each of the six handle classes (AssemblySerializer, PathStack, ActionLoader,
 * ReferenceLoader, IconType and FunctionInfo) creates its handle in its constructor and throws
 * OutOfMemoryException when the handle is IntPtr.Zero. Each releases the handle at most once,
 * guarded by a bool flag, from either Dispose or the finalizer. Most other methods forward their
 * arguments plus the stored handle to a PluginService call. Objects passed as arguments lend their
 * handle fields, for example a FunctionInfo handle to create a PathStack, so the lending object
 * must not be disposed before the call that reads it.
 */
using System;
using System.Runtime;
using System.Security;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Holds only three string constants, and its constructor does nothing.
	/// </summary>
	internal class EmulatorProvider
	{
		private const string versionAvailable = "15.3.1";

		internal const string generator = "15.3.1.0";

		internal const string parentCaption = "15.3.1";

		public EmulatorProvider()
		{
		}
	}
	/// <summary>
	/// The attribute affects only calls into unmanaged code made from this class; it turns off the
	/// runtime's security stack walk for those calls.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class AssemblySerializer : IDisposable
	{
		/// <summary>
		/// Handle read by other classes, such as PathStack.ClearEditor. Releasing it does not reset
		/// the field, so after Dispose it still holds the old value.
		/// </summary>
		internal IntPtr versionAvailable;

		/// <summary>
		/// Set once the release step has run, so a second Dispose, or the finalizer after Dispose,
		/// does nothing.
		/// </summary>
		private bool generator;

		internal AssemblySerializer(ViewConverter viewConverter)
		{
			// The new handle is built from the ViewConverter's own handle, so that converter must
			// still be valid here.
			versionAvailable = PluginService.SplitTextFile(viewConverter.versionAvailable);
			if (versionAvailable == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(1));
			}
		}

		/// <summary>
		/// Shared release path for Dispose and the finalizer. The argument is not read, so both
		/// paths do the same work.
		/// </summary>
		protected virtual void SplitDockingPane(bool urlGeneration)
		{
			if (!generator)
			{
				// The zero check matters when the constructor throws: the finalizer still runs on
				// that object, and the field is then IntPtr.Zero.
				if (versionAvailable != IntPtr.Zero)
				{
					PluginService.OrderPath(versionAvailable);
				}
				generator = true;
			}
		}

		~AssemblySerializer()
		{
			SplitDockingPane(false);
		}

		public void Dispose()
		{
			SplitDockingPane(true);
			// Called after the release so the finalizer will not run the release path again for
			// this object.
			GC.SuppressFinalize(this);
		}

		internal void IncreaseXmlFile(double horizontal2, double p, double semiMajor, double semiMinor)
		{
			PluginService.OpenProcess(versionAvailable, horizontal2, p, semiMajor, semiMinor);
		}

		/// <summary>
		/// Passes the ReferenceLoader's handle as read at this moment, so that loader should not be
		/// disposed first.
		/// </summary>
		internal void NavigateSelection(ReferenceLoader vector)
		{
			PluginService.CheckMemory(versionAvailable, vector.versionAvailable);
		}
	}
	/// <summary>
	/// Base for PathStack. Every virtual member here does nothing, except SaveNode and
	/// DeployAction, which return a new PdfMatrix, and QuoteNode, which sets its size outputs to
	/// zero. Code that holds an OptionsProvider can call any method without checking the concrete
	/// type.
	/// </summary>
	internal class OptionsProvider
	{
		internal object versionAvailable;

		internal OptionsProvider()
		{
		}

		public virtual void Dispose()
		{
		}

		internal virtual void IncreaseXmlFile(double ef, double p, double semiMajor, double semiMinor, double f, double inverseFlattening)
		{
		}

		internal virtual void NavigateSelection(double p, double zP, double zD, double z0, double f, double inverseFlattening)
		{
		}

		internal virtual void GenerateTreeNode(double p, double zP, double zD, double z0)
		{
		}

		/// <summary>
		/// The no-op default never throws. The PathStack override can throw when the PluginService
		/// call reports a failure.
		/// </summary>
		internal virtual void OrderStub(int handler)
		{
		}

		internal virtual void HideBuilder(int handler)
		{
		}

		internal virtual void ListProject(int handler)
		{
		}

		internal virtual void FormatBookmark(double p, double iPP2, double iPP1, double iPP0, double f, double inverseFlattening)
		{
		}

		internal virtual PdfMatrix SaveNode()
		{
			return new PdfMatrix();
		}

		internal virtual PdfMatrix DeployAction()
		{
			return new PdfMatrix();
		}

		internal virtual void TestEmulator(IconType iconType, ActionLoader listCodes)
		{
		}

		internal virtual void ClearEditor(AssemblySerializer assemblySerializer, ActionLoader listCodes, int zP, int zD)
		{
		}

		internal virtual void JoinActivity(ReferenceLoader vector, double viewMode)
		{
		}

		internal virtual void BuildTextFile(ActionLoader listCodes, IconType iconType, byte dataArray, byte specialColors)
		{
		}

		internal virtual void JoinSelection(int evenCount, int oddCount, int zP, int zD)
		{
		}

		internal virtual void OrderView(FunctionInfo functionInfo)
		{
		}

		/// <summary>
		/// z0 and rn are left as the caller passed them. Only the two size outputs become 0.
		/// </summary>
		internal virtual void QuoteNode(ref int z0, ref int rn, ref int zP, ref int zD)
		{
			zP = 0;
			zD = 0;
		}

		internal virtual void NavigateAspect(FunctionInfo functionInfo, int interlaced, int minvalue)
		{
		}

		internal virtual void OrderImage(byte[] clampBitmap, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void OrderImage(IntPtr visibleArea, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void ShowDevice(byte[] textLabel, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void ShowDevice(IntPtr visibleCoordMax, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void ViewView(IntPtr tbColor, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void DisconnectOutline(byte[] associationState, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void DisconnectOutline(IntPtr rremb, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
		}

		internal virtual void DeployTeltanex(byte[] msgData, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, uint tabSizePerOTLanguage, double progress)
		{
		}

		internal virtual void DeployTeltanex(IntPtr msgData, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, uint tabSizePerOTLanguage, double progress)
		{
		}

		internal virtual void SaveMenu(byte[] selectedColor, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, double tabSizePerOTLanguage)
		{
		}

		internal virtual void SaveMenu(IntPtr lineTspecView, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, double tabSizePerOTLanguage)
		{
		}

		internal virtual void CheckTeltanex(double horzCoordDevice, double centerCoordDevice, double convertByte1, double convertByte2, ViewConverter startLine, ViewConverter endLine, bool progress)
		{
		}

		internal virtual void TogglePartition(FunctionInfo tInfo, double threshold)
		{
		}
	}
	/// <summary>
	/// Overrides every OptionsProvider member to forward to PluginService with the handle in
	/// generator. It also adds the same create-and-release-once lifetime as the other handle
	/// classes, through FormatConfig.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class PathStack : OptionsProvider, IDisposable
	{
		internal IntPtr generator;

		private bool parentCaption;

		internal PathStack(FunctionInfo functionInfo)
		{
			// The handle is derived from the FunctionInfo's handle, so the FunctionInfo must be
			// created first and must not be disposed before this call.
			generator = PluginService.BuildMenuItem(functionInfo.generator);
			if (generator == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(125));
			}
		}

		protected virtual void FormatConfig(bool modified)
		{
			if (!parentCaption)
			{
				if (generator != IntPtr.Zero)
				{
					PluginService.CopyRegistry(generator);
				}
				parentCaption = true;
			}
		}

		~PathStack()
		{
			FormatConfig(false);
		}

		/// <summary>
		/// Overrides the base class's empty Dispose, so disposing through an OptionsProvider
		/// reference also releases the handle.
		/// </summary>
		public override void Dispose()
		{
			FormatConfig(true);
			GC.SuppressFinalize(this);
		}

		internal override void IncreaseXmlFile(double ef, double p, double semiMajor, double semiMinor, double f, double inverseFlattening)
		{
			PluginService.BuildGroup(generator, ef, p, semiMajor, semiMinor, f, inverseFlattening);
		}

		internal override void NavigateSelection(double p, double zP, double zD, double z0, double f, double inverseFlattening)
		{
			PluginService.TestTeltanex(generator, p, zP, zD, z0, f, inverseFlattening);
		}

		internal override void GenerateTreeNode(double p, double zP, double zD, double z0)
		{
			PluginService.CloneMemory(generator, p, zP, zD, z0);
		}

		internal override void OrderStub(int handler)
		{
			// Any nonzero result from UpdateXmlFile is turned into InvalidOperationException. No
			// other forwarding method in this class checks a result.
			if (PluginService.UpdateXmlFile(generator, handler) != 0)
			{
				throw new InvalidOperationException(ServerManager.DeployAspect(64));
			}
		}

		internal override void HideBuilder(int handler)
		{
			PluginService.EditAspect(generator, handler);
		}

		internal override void ListProject(int handler)
		{
			PluginService.UnregisterConfig(generator, handler);
		}

		internal override void FormatBookmark(double p, double p2, double iPP1, double iPP0, double f, double inverseFlattening)
		{
			PluginService.SortStub(generator, p, p2, iPP1, iPP0, f, inverseFlattening);
		}

		internal override PdfMatrix SaveNode()
		{
			// Seeds the six values with 1, 0, 0, 1, 0, 0, so that any value the PluginService call
			// does not write reaches the PdfMatrix with these defaults.
			double m = 1.0;
			double m2 = 0.0;
			double m3 = 0.0;
			double m4 = 1.0;
			double h2 = 0.0;
			double v2 = 0.0;
			PluginService.GenerateStub(generator, ref m, ref m2, ref m3, ref m4, ref h2, ref v2);
			return new PdfMatrix(m, m2, m3, m4, h2, v2);
		}

		/// <summary>
		/// Uses the same default seeding as SaveNode, but reads the values through
		/// DisconnectBuilder instead of GenerateStub.
		/// </summary>
		internal override PdfMatrix DeployAction()
		{
			double m = 1.0;
			double m2 = 0.0;
			double m3 = 0.0;
			double m4 = 1.0;
			double h2 = 0.0;
			double v2 = 0.0;
			PluginService.DisconnectBuilder(generator, ref m, ref m2, ref m3, ref m4, ref h2, ref v2);
			return new PdfMatrix(m, m2, m3, m4, h2, v2);
		}

		internal override void TestEmulator(IconType iconType, ActionLoader listCodes)
		{
			PluginService.ToggleConnection(generator, iconType.versionAvailable, listCodes.versionAvailable);
		}

		internal override void ClearEditor(AssemblySerializer assemblySerializer, ActionLoader listCodes, int zP, int zD)
		{
			PluginService.SortPath(generator, assemblySerializer.versionAvailable, listCodes.versionAvailable, zP, zD);
		}

		internal override void JoinActivity(ReferenceLoader vector, double viewMode)
		{
			PluginService.BuildSymbol(generator, vector.versionAvailable, viewMode);
		}

		internal override void BuildTextFile(ActionLoader listCodes, IconType iconType, byte dataArray, byte specialColors)
		{
			// A null IconType is sent as IntPtr.Zero. listCodes has no such check, so a null there
			// throws NullReferenceException.
			IntPtr listCodes2 = ((iconType != null) ? iconType.versionAvailable : IntPtr.Zero);
			PluginService.CloneAssistant(generator, listCodes.versionAvailable, listCodes2, dataArray, specialColors);
		}

		internal override void JoinSelection(int evenCount, int oddCount, int zP, int zD)
		{
			// Turns a start point and a size into start and end points. For example, 10, 20, 30,
			// 40 becomes 10, 20, 40, 60.
			PluginService.FindOutline(generator, evenCount, oddCount, evenCount + zP, oddCount + zD);
		}

		internal override void OrderView(FunctionInfo functionInfo)
		{
			// A null FunctionInfo is sent as IntPtr.Zero rather than throwing.
			if (functionInfo != null)
			{
				PluginService.ExtractProcess(generator, functionInfo.generator);
			}
			else
			{
				PluginService.ExtractProcess(generator, IntPtr.Zero);
			}
		}

		internal override void QuoteNode(ref int z0, ref int rn, ref int zP, ref int zD)
		{
			int ny = 0;
			int nx = 0;
			// z0 and rn go in and come back by reference. ny and nx receive end coordinates.
			PluginService.SearchBitmap(generator, ref z0, ref rn, ref ny, ref nx);
			// Converts end coordinates to sizes. For example, z0 = 10 and ny = 50 give zP = 40; rn
			// = 5 and nx = 25 give zD = 20.
			zP = ny - z0;
			zD = nx - rn;
		}

		internal override void NavigateAspect(FunctionInfo functionInfo, int interlaced, int minvalue)
		{
			PluginService.ExtractActivity(generator, functionInfo.generator, interlaced, minvalue);
		}

		internal override void OrderImage(byte[] clampBitmap, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.ReduceEditor(generator, clampBitmap, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void OrderImage(IntPtr visibleArea, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.JoinGroup(generator, visibleArea, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void ShowDevice(byte[] textLabel, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.OpenPane(generator, textLabel, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void ShowDevice(IntPtr visibleCoordMax, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.DetachCondition(generator, visibleCoordMax, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void ViewView(IntPtr tbColor, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.DisconnectPlugin(generator, tbColor, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void DisconnectOutline(byte[] associationState, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.PublishDevice(generator, associationState, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void DisconnectOutline(IntPtr rremb, uint animateBar, uint startBox, int SPACE_CODEPOINT, double textDisplayHeight)
		{
			PluginService.EditContext(generator, rremb, animateBar, startBox, SPACE_CODEPOINT, textDisplayHeight);
		}

		internal override void DeployTeltanex(byte[] msgData, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, uint tabSizePerOTLanguage, double progress)
		{
			PluginService.CleanDatabase(generator, msgData, animateBar, startBox, SPACE_CODEPOINT, bitmapImageData, tabSizePerOTLanguage, progress);
		}

		internal override void DeployTeltanex(IntPtr msgData, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, uint tabSizePerOTLanguage, double progress)
		{
			PluginService.RegisterToolbox(generator, msgData, animateBar, startBox, SPACE_CODEPOINT, bitmapImageData, tabSizePerOTLanguage, progress);
		}

		internal override void SaveMenu(byte[] selectedColor, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, double tabSizePerOTLanguage)
		{
			PluginService.HideWindow(generator, selectedColor, animateBar, startBox, SPACE_CODEPOINT, bitmapImageData, tabSizePerOTLanguage);
		}

		internal override void SaveMenu(IntPtr lineTspecView, uint animateBar, uint startBox, int SPACE_CODEPOINT, byte[] bitmapImageData, double tabSizePerOTLanguage)
		{
			PluginService.CleanMenuItem(generator, lineTspecView, animateBar, startBox, SPACE_CODEPOINT, bitmapImageData, tabSizePerOTLanguage);
		}

		internal override void CheckTeltanex(double horzCoordDevice, double centerCoordDevice, double convertByte1, double convertByte2, ViewConverter startLine, ViewConverter endLine, bool progress)
		{
			// The two ViewConverter values come from each converter's DeployAspect() call. The
			// bool is sent as the integer 1 or 0.
			PluginService.CopyOptions(generator, horzCoordDevice, centerCoordDevice, convertByte1, convertByte2, startLine.DeployAspect(), endLine.DeployAspect(), progress ? 1 : 0);
		}

		internal override void TogglePartition(FunctionInfo tInfo, double threshold)
		{
			PluginService.RebuildNetwork(generator, tInfo.generator, threshold);
		}
	}
	/// <summary>
	/// Owns a handle created from two integers. It forwards numeric and array data to
	/// PluginService, and other classes read its handle field.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class ActionLoader : IDisposable
	{
		internal IntPtr versionAvailable;

		private bool generator;

		/// <summary>
		/// A zero handle from QuoteTreeNode becomes OutOfMemoryException, and the object is then
		/// never usable.
		/// </summary>
		internal ActionLoader(int evenCount, int oddCount)
		{
			versionAvailable = PluginService.QuoteTreeNode(evenCount, oddCount);
			if (versionAvailable == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(194));
			}
		}

		protected virtual void SplitDockingPane(bool urlGeneration)
		{
			if (!generator)
			{
				if (versionAvailable != IntPtr.Zero)
				{
					PluginService.ViewMenuItem(versionAvailable);
				}
				generator = true;
			}
		}

		~ActionLoader()
		{
			SplitDockingPane(false);
		}

		public void Dispose()
		{
			SplitDockingPane(true);
			GC.SuppressFinalize(this);
		}

		internal void IncreaseXmlFile(double p, double viewMode)
		{
			PluginService.DetachWindow(versionAvailable, p, viewMode);
		}

		internal void NavigateSelection(double p, double viewMode)
		{
			PluginService.CloseActivity(versionAvailable, p, viewMode);
		}

		internal void GenerateTreeNode(double p, double zP, double zD, double z0, double alphaR, double alphaW)
		{
			PluginService.UncheckMemory(versionAvailable, p, zP, zD, z0, alphaR, alphaW);
		}

		internal void OrderStub()
		{
			PluginService.OpenDirectory(versionAvailable);
		}

		/// <summary>
		/// Sends each array with its length as a separate argument. A null array throws
		/// NullReferenceException at .Length, before the PluginService call is made.
		/// </summary>
		internal void HideBuilder(byte[] dataArray, double[] pdfArray)
		{
			int dataArrayLength = dataArray.Length;
			int pdfArrayLength = pdfArray.Length;
			PluginService.AttachGroup(versionAvailable, dataArray, dataArrayLength, pdfArray, pdfArrayLength);
		}
	}
	/// <summary>
	/// Owns a handle built from a FunctionInfo handle and thirteen numeric arguments. Besides
	/// creation and release it has no methods of its own; its handle field is read by PathStack,
	/// AssemblySerializer and IconType.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class ReferenceLoader : IDisposable
	{
		internal IntPtr versionAvailable;

		private bool generator;

		internal ReferenceLoader(FunctionInfo functionInfo, double p, double pB, double c0, double d0, double d1, double d2, double c1, double p3, double pDB, double p2, double d3, double d4, int primeIndex)
		{
			// All numeric arguments go through unchanged, and only the FunctionInfo's handle is
			// read.
			versionAvailable = PluginService.RemoveResource(functionInfo.generator, p, pB, c0, d0, d1, d2, c1, p3, pDB, p2, d3, d4, primeIndex);
			if (versionAvailable == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(255));
			}
		}

		protected virtual void SplitDockingPane(bool urlGeneration)
		{
			if (!generator)
			{
				if (versionAvailable != IntPtr.Zero)
				{
					PluginService.FormatDevice(versionAvailable);
				}
				generator = true;
			}
		}

		~ReferenceLoader()
		{
			SplitDockingPane(false);
		}

		public void Dispose()
		{
			SplitDockingPane(true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Owns a handle built from a ViewConverter handle and one double. Its field is read by
	/// PathStack.TestEmulator and BuildTextFile.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class IconType : IDisposable
	{
		internal IntPtr versionAvailable;

		private bool generator;

		internal IconType(ViewConverter viewConverter, double valueToExpectAfterZero)
		{
			versionAvailable = PluginService.OpenNode(viewConverter.versionAvailable, valueToExpectAfterZero);
			if (versionAvailable == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(322));
			}
		}

		protected virtual void SplitDockingPane(bool urlGeneration)
		{
			if (!generator)
			{
				if (versionAvailable != IntPtr.Zero)
				{
					PluginService.DeleteReference(versionAvailable);
				}
				generator = true;
			}
		}

		~IconType()
		{
			SplitDockingPane(false);
		}

		public void Dispose()
		{
			SplitDockingPane(true);
			GC.SuppressFinalize(this);
		}

		internal void IncreaseXmlFile(double semiMajor, double semiMinor, double thickness, double inverseFlattening)
		{
			PluginService.ReduceAction(versionAvailable, semiMajor, semiMinor, thickness, inverseFlattening);
		}

		internal void NavigateSelection(double tOTALDOWNLOADED, double pHTML2, double iPP2, double iPP1, double iPP0, double v3a, double[] kFactor, int firstAddress, int urlPosition, double nameCollection)
		{
			// A null kFactor is allowed and is sent with length 0, unlike
			// ActionLoader.HideBuilder, which requires both arrays.
			int kFactorLength = ((kFactor != null) ? kFactor.Length : 0);
			PluginService.AttachPane(versionAvailable, tOTALDOWNLOADED, pHTML2, iPP2, iPP1, iPP0, v3a, kFactor, kFactorLength, firstAddress, urlPosition, nameCollection);
		}

		internal void GenerateTreeNode(ReferenceLoader vector)
		{
			PluginService.ReduceDatabase(versionAvailable, vector.versionAvailable);
		}
	}
	/// <summary>
	/// Owns a handle created from four integers, or derived from another FunctionInfo's handle. It
	/// also stores the width and height the rectangle arguments imply. PathStack, ReferenceLoader
	/// and other FunctionInfo objects use its handle.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class FunctionInfo : IDisposable
	{
		/// <summary>
		/// Set to 4 or 1 from the constructor flag, or copied from the source FunctionInfo. Nothing
		/// shown reads it.
		/// </summary>
		private int versionAvailable;

		internal IntPtr generator;

		/// <summary>
		/// Width, computed as column00 minus column0. For example, 0, 0, 640, 480 gives 640 here
		/// and 480 in handlerEnabled. Negative results are not rejected.
		/// </summary>
		internal int parentCaption;

		internal int handlerEnabled;

		private bool urlInitialized;

		/// <summary>
		/// The four-int form passes true, so it takes the PublishTemplate branch of the next
		/// constructor.
		/// </summary>
		internal FunctionInfo(int column0, int row0, int column00, int row00)
			: this(column0, row0, column00, row00, true)
		{
		}

		internal FunctionInfo(int column0, int row0, int column00, int row00, bool pdfBasedVectorGraphics)
		{
			parentCaption = column00 - column0;
			handlerEnabled = row00 - row0;
			// The flag picks the PluginService creation call. The same OutOfMemoryException check
			// follows either branch.
			if (pdfBasedVectorGraphics)
			{
				versionAvailable = 4;
				generator = PluginService.PublishTemplate(column0, row0, column00, row00);
			}
			else
			{
				versionAvailable = 1;
				generator = PluginService.EditPackage(column0, row0, column00, row00);
			}
			if (generator == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(381));
			}
		}

		/// <summary>
		/// Like the previous constructor, but the true branch builds the handle from tBytes through
		/// ClosePane.
		/// </summary>
		internal FunctionInfo(IntPtr tBytes, int column0, int row0, int column00, int row00, bool pdfBasedVectorGraphics)
		{
			parentCaption = column00 - column0;
			handlerEnabled = row00 - row0;
			if (pdfBasedVectorGraphics)
			{
				versionAvailable = 4;
				generator = PluginService.ClosePane(tBytes, column0, row0, column00, row00);
			}
			else
			{
				// On this branch tBytes is not used, and the result matches the previous
				// constructor's false branch.
				versionAvailable = 1;
				generator = PluginService.EditPackage(column0, row0, column00, row00);
			}
			if (generator == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(381));
			}
		}

		internal FunctionInfo(FunctionInfo functionInfo, int column0, int row0, int column00, int row00)
		{
			// Copies only the int marker from the source object. The new handle comes from
			// PublishVector on the source's handle, and width and height come from the new
			// rectangle.
			versionAvailable = functionInfo.versionAvailable;
			parentCaption = column00 - column0;
			handlerEnabled = row00 - row0;
			generator = PluginService.PublishVector(functionInfo.generator, column0, row0, column00, row00);
			if (generator == IntPtr.Zero)
			{
				throw new OutOfMemoryException(ServerManager.DeployAspect(381));
			}
		}

		/// <summary>
		/// Same release-once pattern as the other handle classes, here calling SplitStream.
		/// </summary>
		protected virtual void GenerateTreeNode(bool urlGeneration)
		{
			if (!urlInitialized)
			{
				if (generator != IntPtr.Zero)
				{
					PluginService.SplitStream(generator);
				}
				urlInitialized = true;
			}
		}

		~FunctionInfo()
		{
			GenerateTreeNode(false);
		}

		public void Dispose()
		{
			GenerateTreeNode(true);
			GC.SuppressFinalize(this);
		}

		internal void OrderStub(int column0, int row0)
		{
			// The last two arguments are the stored width and height from construction, not
			// caller-supplied values.
			PluginService.CopyPartition(generator, column0, row0, parentCaption, handlerEnabled);
		}

		internal void HideBuilder(int column0, int row0, int column00, int row00)
		{
			// Sends all four caller values directly, leaving parentCaption and handlerEnabled
			// unused.
			PluginService.CopyPartition(generator, column0, row0, column00, row00);
		}

		internal void ListProject(byte[] clampBitmap)
		{
			PluginService.FormatDockingPane(generator, clampBitmap);
		}

		internal void FormatBookmark(byte[] clampBitmap)
		{
			PluginService.FindConnection(generator, clampBitmap);
		}
	}
}
