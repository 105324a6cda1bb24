/*
 * Wraps objects held as IntPtr handles and driven through ReferenceSettings calls, and reads
 * vertex data from PDF shading streams. PaneList declares operations that do nothing, and
 * ComponentInfo, built from an XmlFileLoader's handle, overrides each one. Each override forwards
 * its arguments and its own handle, plus any handles held by ConditionType, RegistryService,
 * MemoryToken or PackageContext. Each handle-owning class creates its handle in the constructor,
 * throws OutOfMemoryException when it comes back zero, and releases it at most once via Dispose or
 * the finalizer. FunctionQueue supplies those messages from a length-prefixed string table in an
 * embedded resource. TreeNodeSerializer reads shading vertices into FunctionContext objects.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
	/// <summary>
	/// Calls on a plain PaneList have no effect: every void operation has an empty body and the two
	/// matrix getters just return a new PdfMatrix. ComponentInfo overrides all of them.
	/// </summary>
	internal class PaneList
	{
		internal object windowToken;

		internal PaneList()
		{
		}

		public virtual void Dispose()
		{
		}

		internal virtual void ResolveView(double a, double b, double c, double d, double e, double f)
		{
		}

		internal virtual void AttachEditor(double a, double b, double c, double d, double e, double f)
		{
		}

		internal virtual void TestProject(double value1, double value2, double value3, double value4)
		{
		}

        internal virtual void DeleteNetwork(int value)
        {
        }

        internal virtual void DisableQueue(int value)
        {
        }

		internal virtual void ShowPane(int value)
		{
		}

		internal virtual void DisableToolbox(double a, double b, double c, double d, double e, double f)
		{
		}

		internal virtual PdfMatrix InsertResource()
		{
			return new PdfMatrix();
		}

		internal virtual PdfMatrix ToggleDrive()
		{
			return new PdfMatrix();
		}

		internal virtual void UnregisterDirectory(RegistryService registry, ConditionType condition)
		{
		}

		internal virtual void AllocateActivator(PackageContext context, ConditionType condition, int value1, int value2)
		{
		}

		internal virtual void UnregisterPackage(MemoryToken token, double value)
		{
		}

		internal virtual void JoinClient(ConditionType condition, RegistryService registry, byte value1, byte value2)
		{
		}

		internal virtual void LoadPackage(int x, int y, int width, int height)
		{
		}

		internal virtual void ListAssembly(XmlFileLoader loader)
		{
		}

		/// <summary>
		/// The base version zeroes width and height but leaves x and y exactly as the caller passed
		/// them.
		/// </summary>
		internal virtual void ExitIcon(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

		internal virtual void CheckDevice(XmlFileLoader loader, int x, int y)
		{
		}
        
        internal virtual void OrderMenuItem(byte[] data, uint width, uint height, int stride, double value)
		{
		}

		internal virtual void OrderMenuItem(IntPtr data, uint width, uint height, int stride, double value)
		{
		}

        internal virtual void EditTemplate(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void EditTemplate(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void ReduceSymbol(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void DeleteActivator(byte[] data, uint width, uint height, int stride, double value)
        {
        }

        internal virtual void DeleteActivator(IntPtr data, uint width, uint height, int stride, double value)
        {
        }

		internal virtual void UncheckEditor(byte[] data, uint width, uint height, int stride, byte[] secondData, uint secondValue, double value)
		{
		}

		internal virtual void UncheckEditor(IntPtr data, uint width, uint height, int stride, byte[] secondData, uint secondValue, double value)
		{
		}

		internal virtual void SplitStub(byte[] data, uint width, uint height, int stride, byte[] secondData, double value)
		{
		}

		internal virtual void SplitStub(IntPtr data, uint width, uint height, int stride, byte[] secondData, double value)
		{
		}

		internal virtual void CloseMemory(double value1, double value2, double value3, double value4, DomainSettings firstSettings, DomainSettings secondSettings, bool flag)
		{
		}

		internal virtual void UpdateSolution(XmlFileLoader loader, double value)
		{
		}
	}

    /// <summary>
    /// Owns one handle in childAddress, derived from an XmlFileLoader's handle. Each drawing
    /// override passes it as the first argument to a ReferenceSettings call, so those calls belong
    /// before Dispose releases it.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class ComponentInfo : PaneList, IDisposable
    {
        internal IntPtr childAddress;

        bool disposed;

        /// <summary>
        /// loader must be non-null because its handle is read directly. A zero result throws
        /// OutOfMemoryException whose text is read from the FunctionQueue table at offset 125.
        /// </summary>
        internal ComponentInfo(XmlFileLoader loader)
        {
            childAddress = ReferenceSettings.RemoveAspect(loader.childAddress);
            if (childAddress == IntPtr.Zero)
            {
                throw new OutOfMemoryException(FunctionQueue.DisposePane(125));
            }
        }

        /// <summary>
        /// The disposed flag makes the release run at most once, and a zero handle is skipped. The
        /// disposing argument is not read, so the finalizer and Dispose release the handle the same
        /// way.
        /// </summary>
        protected virtual void EnableImage(bool disposing)
        {
            if (!disposed)
            {
                if (childAddress != IntPtr.Zero)
                {
                    ReferenceSettings.BatchBuildTreeNode(childAddress);
                }

                disposed = true;
            }
        }

        ~ComponentInfo()
        {
            EnableImage(false);
        }

        public override void Dispose()
        {
            EnableImage(true);
            GC.SuppressFinalize(this);
        }

        internal override void ResolveView(double a, double b, double c, double d, double e, double f)
        {
            ReferenceSettings.CloseGroup(this.childAddress, a, b, c, d, e, f);
        }

        internal override void AttachEditor(double a, double b, double c, double d, double e, double f)
        {
            ReferenceSettings.FreeStub(this.childAddress, a, b, c, d, e, f);
        }

        internal override void TestProject(double value1, double value2, double value3, double value4)
        {
            ReferenceSettings.ResolveResource(this.childAddress, value1, value2, value3, value4);
        }

        internal override void DeleteNetwork(int value)
        {
            // A nonzero status from the call counts as failure and is raised as
            // InvalidOperationException, with the message at table offset 64.
            if (ReferenceSettings.CloneNode(childAddress, value) != 0)
            {
                throw new InvalidOperationException(FunctionQueue.DisposePane(64));
            }
        }

        internal override void DisableQueue(int value)
        {
            ReferenceSettings.ChangeEditor(childAddress, value);
        }

        internal override void ShowPane(int value)
        {
            ReferenceSettings.GenerateCommand(childAddress, value);
        }

        internal override void DisableToolbox(double a, double b, double c, double d, double e, double f)
        {
            ReferenceSettings.SortAddin(this.childAddress, a, b, c, d, e, f);
        }

        internal override PdfMatrix InsertResource()
        {
            // The six values start as the identity matrix (a = d = 1, the rest 0), so any entry
            // the call leaves unwritten keeps its identity value in the returned PdfMatrix.
            double a, b, c, d, e, f;
            a = 1;
            b = 0;
            c = 0;
            d = 1;
            e = 0;
            f = 0;

            ReferenceSettings.SaveXmlFile(this.childAddress, ref a, ref b, ref c, ref d, ref e, ref f);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        internal override PdfMatrix ToggleDrive()
        {
            // Same identity start as InsertResource, but the values are filled by
            // DetachDeployment.
            double a, b, c, d, e, f;
            a = 1;
            b = 0;
            c  = 0;
            d = 1;
            e = 0;
            f = 0;

            ReferenceSettings.DetachDeployment(this.childAddress, ref a, ref b, ref c, ref d, ref e, ref f);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        internal override void UnregisterDirectory(RegistryService registry, ConditionType condition)
        {
            // Both registry and condition must be non-null; only their windowToken handles cross
            // the call.
            ReferenceSettings.EnableControl(this.childAddress, registry.windowToken, condition.windowToken);
        }

        internal override void AllocateActivator(PackageContext context, ConditionType condition, int value1, int value2)
        {
            ReferenceSettings.UpdateProcess(this.childAddress, context.windowToken, condition.windowToken, value1, value2);
        }

        internal override void UnregisterPackage(MemoryToken token, double value)
        {
            ReferenceSettings.RemoveCondition(this.childAddress, token.windowToken, value);
        }

        internal override void JoinClient(ConditionType condition, RegistryService registry, byte value1, byte value2)
        {
            // registry is optional here, and null sends IntPtr.Zero. condition must still be
            // non-null.
            var registryHandle = registry != null ? registry.windowToken : IntPtr.Zero;
            ReferenceSettings.ToggleCondition(this.childAddress, condition.windowToken, registryHandle, value1, value2);
        }

        internal override void LoadPackage(int x, int y, int width, int height)
        {
            // The call takes edges rather than a size, so x = 5, y = 10, width = 20, height = 30
            // sends 5, 10, 25, 40.
            ReferenceSettings.SplitPlugin(this.childAddress, x, y, x + width, y + height);
        }

        internal override void ListAssembly(XmlFileLoader loader)
        {
            // A null loader is sent as IntPtr.Zero instead of throwing.
            if (loader != null)
            {
                ReferenceSettings.BatchBuildDialog(childAddress, loader.childAddress);
            }
            else
            {
                ReferenceSettings.BatchBuildDialog(childAddress, IntPtr.Zero);
            }
        }

        internal override void ExitIcon(ref int x, ref int y, ref int width, ref int height)
        {
            int right = 0;
            int bottom = 0;

            // The call fills x, y and the right and bottom edges, and the size is then taken as
            // differences. So x = 10 and right = 110 gives width 100, and a right edge left of x
            // would give a negative width.
            ReferenceSettings.Uncheck(this.childAddress, ref x, ref y, ref right, ref bottom);

            width = right - x;
            height = bottom - y;
        }

        internal override void CheckDevice(XmlFileLoader loader, int x, int y)
        {
            ReferenceSettings.UncheckReference(this.childAddress, loader.childAddress, x, y);
        }

        /// <summary>
        /// Each pixel operation has a byte[] form and an IntPtr form, and the two forms go to
        /// different ReferenceSettings calls. Width, height and stride are passed on without
        /// checks.
        /// </summary>
        internal override void OrderMenuItem(byte[] data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.FreeDirectory(this.childAddress, data, width, height, stride, value);
        }

        internal override void OrderMenuItem(IntPtr data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.EditAssistant(this.childAddress, data, width, height, stride, value);
        }

        internal override void EditTemplate(byte[] data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.CloseForm(this.childAddress, data, width, height, stride, value);
        }

        internal override void EditTemplate(IntPtr data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.ViewToolbox(this.childAddress, data, width, height, stride, value);
        }

        internal override void ReduceSymbol(IntPtr data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.RegisterContext(this.childAddress, data, width, height, stride, value);
        }

        internal override void DeleteActivator(byte[] data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.HideDockingPane(this.childAddress, data, width, height, stride, value);
        }

        internal override void DeleteActivator(IntPtr data, uint width, uint height, int stride, double value)
        {
            ReferenceSettings.FormatMenuItem(this.childAddress, data, width, height, stride, value);
        }

        internal override void UncheckEditor(byte[] data, uint width, uint height, int stride, byte[] secondData, uint secondValue, double value)
        {
            ReferenceSettings.UpdateBuilder(this.childAddress, data, width, height, stride, secondData, secondValue, value);
        }

        internal override void UncheckEditor(IntPtr data, uint width, uint height, int stride, byte[] secondData, uint secondValue, double value)
        {
            ReferenceSettings.ClearConnection(this.childAddress, data, width, height, stride, secondData, secondValue, value);
        }

        internal override void SplitStub(byte[] data, uint width, uint height, int stride, byte[] secondData, double value)
        {
            ReferenceSettings.ChangeDeployment(this.childAddress, data, width, height, stride, secondData, value);
        }

        internal override void SplitStub(IntPtr data, uint width, uint height, int stride, byte[] secondData, double value)
        {
            ReferenceSettings.UnregisterQueue(this.childAddress, data, width, height, stride, secondData, value);
        }

        internal override void CloseMemory(double value1, double value2, double value3, double value4, DomainSettings firstSettings, DomainSettings secondSettings, bool flag)
        {
            // Both DomainSettings must be non-null since DisposePane is called on each. The bool
            // crosses the call as 1 or 0.
            ReferenceSettings.UnregisterComponent(this.childAddress, value1, value2, value3, value4, firstSettings.DisposePane(), secondSettings.DisposePane(), flag ? 1 : 0);
        }

        internal override void UpdateSolution(XmlFileLoader loader, double value)
        {
            ReferenceSettings.ResolveDevice(this.childAddress, loader.childAddress, value);
        }
    }

	/// <summary>
	/// Owns one handle created from two integers; ComponentInfo passes it on as
	/// condition.windowToken, and its own methods forward it with their arguments.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class ConditionType : IDisposable
	{
		internal IntPtr windowToken;

        bool disposed;

		internal ConditionType(int value1, int value2)
		{
			this.windowToken = ReferenceSettings.SplitAspect(value1, value2);

			if (this.windowToken == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(194));
			}
		}

		/// <summary>
		/// Releases through ConnectEmulator at most once, guarded by disposed; the disposing
		/// argument is not read.
		/// </summary>
		protected virtual void ShowPage(bool disposing)
		{
			if (!disposed)
			{
                if (this.windowToken != IntPtr.Zero)
				{
                    ReferenceSettings.ConnectEmulator(this.windowToken);
				}

                disposed = true;
			}
		}

		~ConditionType()
		{
            ShowPage(false);
		}

		public void Dispose()
		{
            ShowPage(true);
			GC.SuppressFinalize(this);
		}

        internal void ResolveView(double x, double y)
        {
            ReferenceSettings.DisconnectTextFile(this.windowToken, x, y);
        }

        internal void AttachEditor(double x, double y)
        {
            ReferenceSettings.SplitFunction(this.windowToken, x, y);
        }

		internal void TestProject(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			ReferenceSettings.CloseMenu(this.windowToken, x1, y1, x2, y2, x3, y3);
		}

		internal void DeleteNetwork()
		{
			ReferenceSettings.DisconnectPackage(windowToken);
		}

		internal void DisableQueue(byte[] bytes, double[] values)
		{
			// Both arrays must be non-null, since their lengths are read here and sent alongside
			// them.
			ReferenceSettings.UncheckDialog(this.windowToken, bytes, bytes.Length, values, values.Length);
		}
	}

	/// <summary>
	/// Owns one handle built from an XmlFileLoader's handle, twelve doubles and a mode.
	/// ComponentInfo.UnregisterPackage, RegistryService.TestProject and PackageContext.AttachEditor
	/// hand that handle on.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class MemoryToken : IDisposable
	{
		internal IntPtr windowToken;

		bool disposed;

		internal MemoryToken(XmlFileLoader loader, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
		{
			// loader must be non-null. A zero handle throws OutOfMemoryException with the message
			// at table offset 255.
			this.windowToken = ReferenceSettings.RegisterTeltanex(loader.childAddress, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
			if (this.windowToken == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(255));
			}
		}

		protected virtual void ShowPage(bool disposing)
		{
			if (!disposed)
			{
                if (this.windowToken != IntPtr.Zero)
				{
					ReferenceSettings.FindToolbar(this.windowToken);
				}

				disposed = true;
			}
		}

		~MemoryToken()
		{
			ShowPage(false);
		}

		public void Dispose()
		{
			ShowPage(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Owns one handle created from a DomainSettings handle and a double;
	/// ComponentInfo.UnregisterDirectory and JoinClient pass it along.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class RegistryService : IDisposable
	{
		internal IntPtr windowToken;

		bool disposed;

		internal RegistryService(DomainSettings settings, double value)
		{
            this.windowToken = ReferenceSettings.ResolveRegistry(settings.windowToken, value);
			if (this.windowToken == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(322));
			}
		}

		protected virtual void ShowPage(bool disposing)
		{
			if (!disposed)
			{
                if (this.windowToken != IntPtr.Zero)
				{
					ReferenceSettings.JoinPath(this.windowToken);
				}

				disposed = true;
			}
		}

		~RegistryService()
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
            ReferenceSettings.SaveProject(this.windowToken, value1, value2, value3, value4);
		}

		internal void AttachEditor(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int mode1, int mode2, double value7)
		{
			// values may be null, in which case it is sent with a count of 0; otherwise it goes
			// with its length.
			int valueCount = values != null ? values.Length : 0;
			ReferenceSettings.ConnectPackage(this.windowToken, value1, value2, value3, value4, value5, value6, values, valueCount, mode1, mode2, value7);
		}

		internal void TestProject(MemoryToken token)
		{
			ReferenceSettings.Change(this.windowToken, token.windowToken);
		}
	}
	
	/// <summary>
	/// Owns one handle in childAddress for a rectangle of pixels, keeping its width in nodeList and
	/// its height in lockCollection. The ComponentInfo and MemoryToken constructors read that
	/// handle.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class XmlFileLoader : IDisposable
	{
		int bytesPerPixel;

		internal IntPtr childAddress;

		internal int nodeList;

		internal int lockCollection;

		bool disposed;

		internal XmlFileLoader(int left, int top, int right, int bottom)
			: this(left, top, right, bottom, true)
		{
		}

		internal XmlFileLoader(int left, int top, int right, int bottom, bool fullColor)
		{
			// The size comes from edge differences, so left = 10, right = 110, top = 0, bottom =
			// 50 stores 100 by 50.
			this.nodeList = right - left;
			this.lockCollection = bottom - top;

			// fullColor selects four bytes per pixel and ListReference; otherwise it is one byte
			// per pixel and JoinGroup. Either way, a zero handle throws OutOfMemoryException with
			// the message at table offset 381.
			if (fullColor)
			{
				this.bytesPerPixel = 4;
                this.childAddress = ReferenceSettings.ListReference(left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
                this.childAddress = ReferenceSettings.JoinGroup(left, top, right, bottom);
			}

            if (this.childAddress == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(381));
			}
		}

		internal XmlFileLoader(IntPtr data, int left, int top, int right, int bottom, bool fullColor)
		{
			this.nodeList = right - left;
			this.lockCollection = bottom - top;

			// Only the four-byte branch hands data to UnregisterDialog. The one-byte branch builds
			// its handle from the rectangle alone, as the plain constructor does.
			if (fullColor)
			{
				this.bytesPerPixel = 4;
                this.childAddress = ReferenceSettings.UnregisterDialog(data, left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
                this.childAddress = ReferenceSettings.JoinGroup(left, top, right, bottom);
			}

            if (this.childAddress == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(381));
			}
		}

		internal XmlFileLoader(XmlFileLoader source, int left, int top, int right, int bottom)
		{
			// source must be non-null. The new object inherits its bytes per pixel and gets its
			// handle from GenerateAction on the source handle and the given rectangle.
			this.bytesPerPixel = source.bytesPerPixel;
			this.nodeList = right - left;
			this.lockCollection = bottom - top;

            this.childAddress = ReferenceSettings.GenerateAction(source.childAddress, left, top, right, bottom);

            if (this.childAddress == IntPtr.Zero)
			{
				throw new OutOfMemoryException(FunctionQueue.DisposePane(381));
			}
		}

		protected virtual void TestProject(bool disposing)
		{
			if (!disposed)
			{
                if (childAddress != IntPtr.Zero)
				{
					ReferenceSettings.UncheckPartition(childAddress);
				}

				disposed = true;
			}
		}

		~XmlFileLoader()
		{
			TestProject(false);
		}

		public void Dispose()
		{
			TestProject(true);
			GC.SuppressFinalize(this);
		}

		internal void DeleteNetwork(int x, int y)
		{
            // Sends the stored width and height with (x, y); DisableQueue below makes the same
            // call with an explicit size.
            ReferenceSettings.ToggleFile(this.childAddress, x, y, nodeList, lockCollection);
		}

        internal void DisableQueue(int x, int y, int width, int height)
        {
            ReferenceSettings.ToggleFile(this.childAddress, x, y, width, height);
        }

		internal void ShowPane(byte[] data)
		{
			ReferenceSettings.FormatAddin(childAddress, data);
		}

		internal void DisableToolbox(byte[] data)
		{
			ReferenceSettings.EnableMemory(childAddress, data);
		}
	}

	/// <summary>
	/// TreeNodeSerializer fills one of these per vertex. windowToken and childAddress hold the
	/// transformed x and y; nodeList, lockCollection and versionAvailable hold red, green and blue
	/// from 0 to 1.
	/// </summary>
	internal class FunctionContext
	{
		internal double windowToken;
		internal double childAddress;
		internal double nodeList;
		internal double lockCollection;
		internal double versionAvailable;
	}
	
	/// <summary>
	/// Holds the byte table that exception messages across this code are read from, loaded once by
	/// the static constructor.
	/// </summary>
	internal class FunctionQueue
	{
		internal static readonly byte[] windowToken;

		static FunctionQueue()
		{
			if (windowToken == null)
			{
                // The manifest resource name is stored as Base64 and turned back into UTF-8 text
                // before the lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

				Assembly assembly = Assembly.GetExecutingAssembly();
				Stream stream = assembly.GetManifestResourceStream(resourceName);

                // AssistantManager.DisableToolbox turns the resource stream into the byte table,
                // and every DisposePane call indexes into that result.
                FunctionQueue.windowToken = AssistantManager.DisableToolbox((long) 0x61, stream);
			}
		}

		/// <summary>
		/// Reads one string at a byte offset. A big-endian length prefix of 1, 2 or 4 bytes, chosen
		/// by the top bits of its first byte, gives the byte count of the UTF-16 text that follows.
		/// The result is interned, so repeated lookups share one instance.
		/// </summary>
		internal static string DisposePane(int offset)
		{
			int length = 0;

			// Top bit clear means the byte itself is the length, 0 to 127; for example 0x0A gives
			// 10 bytes, which is 5 characters.
			if ((FunctionQueue.windowToken[offset] & 0x80) == 0)
			{
				length = FunctionQueue.windowToken[offset++];
			}
			else if ((FunctionQueue.windowToken[offset] & 0x40) == 0)
			{
				// Top bits 10 mean the low 6 bits and the next byte form a 14-bit length; for
				// example 0x81 0x02 gives (1 << 8) | 2 = 258 bytes, or 129 characters.
				length = (FunctionQueue.windowToken[offset] & (~0x80)) << 8;
				length = length | FunctionQueue.windowToken[offset + 1];
				offset += 2;
			}
			else
			{
				// Top bits 11 mean the low 6 bits and the next three bytes form a 30-bit length.
				length = (FunctionQueue.windowToken[offset] & (~0xc0)) << 24;
				length = length | (FunctionQueue.windowToken[offset + 1] << 16);
				length = length | (FunctionQueue.windowToken[offset + 2] << 8);
				length = length | FunctionQueue.windowToken[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			// Encoding.Unicode is UTF-16 little-endian, so length counts bytes, two per character.
			string text = Encoding.Unicode.GetString(FunctionQueue.windowToken, offset, length);

			return string.Intern(text);
		}
	}

	/// <summary>
	/// Reads vertices from a PDF shading stream. ListAssembly must succeed first, since it sets the
	/// bit widths, decode ranges, colour space, functions and the reader that every other member
	/// uses. EditTemplate then reads one flagged vertex, and ReduceSymbol reads a run of unflagged
	/// ones.
	/// </summary>
	internal class TreeNodeSerializer
	{
		int bitsPerCoordinate;

		int bitsPerComponent;

		int bitsPerFlag;

		int componentCount;

		int coordinateMax;

		int componentMax;

		double xMin;

		double xMax;

		double yMin;

		double yMax;

		double[] decodeMin;

		double[] decodeMax;

		PdfColorSpace colorSpace;

		PdfFunction[] functions;

		BitStreamReader reader;

		internal TreeNodeSerializer()
		{
		}

		/// <summary>
		/// reader stays null until ListAssembly succeeds, so reading this property before then
		/// throws NullReferenceException.
		/// </summary>
		internal bool LoadPackage
		{
			get { return reader.NoMoreData; }
		}

		internal bool ListAssembly(GraphicShading shading)
		{
			// Only a stream-backed shading carries vertex data, so any other kind returns false.
			PdfCosStream cosStream = shading.CosShading as PdfCosStream;

			if (cosStream == null)
			{
				return false;
			}

			// Missing keys fall back to 0 coordinate bits, 10 component bits and 1 flag bit; a
			// zero width for coordinates or components then returns false.
			bitsPerCoordinate = (int) ((PdfCosDictionary) cosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int) ((PdfCosDictionary) cosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int) ((PdfCosDictionary) cosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;
			// More than eight components is rejected because ReadColor decodes into a fixed
			// eight-slot array.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries one input value that the functions map to
			// colour, so only one component is decoded.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// Gives the largest raw value for each width; for example, 8 bits gives 255. The -1
			// case is needed because C# masks an int shift count to five bits, so 1 << 32 would be
			// 1 and the maximum 0. As -1, it reads as 4294967295 once cast to uint in
			// ReadCoordinates.
			coordinateMax = (bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1);
			componentMax = (1 << bitsPerComponent) - 1;

			PdfCosArray cosArray = ((PdfCosDictionary) cosStream)[PdfNames.Decode] as PdfCosArray;

			// Decode must hold the x range, the y range, then a min and max per component: 10
			// entries for three components without functions, 6 with functions.
			if ((cosArray == null) || (cosArray.Length != (4 + (componentCount*2))))
			{
				return false;
			}

			xMin = cosArray.GetElementAsNumber(0);
			xMax = cosArray.GetElementAsNumber(1);
			yMin = cosArray.GetElementAsNumber(2);
			yMax = cosArray.GetElementAsNumber(3);

			decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];

			for (int i = 0; i < componentCount; i++)
			{
				decodeMin[i] = cosArray.GetElementAsNumber((i*2) + 4);
				decodeMax[i] = cosArray.GetElementAsNumber((i*2) + 5);
			}

			reader = new BitStreamReader(cosStream.DecodedStream);
			reader.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3 whatever bitsPerFlag is.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw value linearly onto the decode range; with 16 bits and an x range of 0
			// to 100, raw 32768 gives about 50.0008. The uint casts keep 32-bit raw values and the
			// -1 maximum positive.
			x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate)*(xMax - xMin)/(uint)coordinateMax);
			y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate)*(yMax - yMin)/(uint)coordinateMax);
		}

		void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			double[] components = new double[8];

			for (int i = 0; i < componentCount; i++)
			{
				// For example, 8 bits with raw 51 and range 0 to 1 gives 51 / 255 = 0.2.
				components[i] = decodeMin[i] + (reader.ReadBits(bitsPerComponent)*(decodeMax[i] - decodeMin[i])/componentMax);
			}

			byte[] colorComponents = new byte[3];

			// A single function receives the decoded values, and its output replaces them as the
			// colour-space input.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// Each function in the array gives one colour component.
				double[] results = new double[functions.Length];
				for (int i = 0; i < functions.Length; i++)
				{
					results[i] = functions[i].Calculate(components)[0];
				}
				components = results;
			}

			// count is passed on unchanged. The colour space writes three bytes, and each is
			// scaled to the range 0 to 1, so 255 becomes 1.0.
			colorSpace.ConvertToRgb(components, 0, colorComponents, 0, count);

			red = colorComponents[0]/255.0;
			green = colorComponents[1]/255.0;
			blue = colorComponents[2]/255.0;
		}

		/// <summary>
		/// Reads the flag, then one vertex into vertex with its point transformed by matrix, and
		/// returns the flag (0 to 3) for the caller to act on.
		/// </summary>
		internal int EditTemplate(FunctionContext vertex, PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref vertex.windowToken, ref vertex.childAddress);
			matrix.TransformPoint(ref vertex.windowToken, ref vertex.childAddress);

			ReadColor(ref vertex.nodeList, ref vertex.lockCollection, ref vertex.versionAvailable, count);

			// Skips to the next byte boundary, so each vertex starts on a whole byte whatever bit
			// widths were used.
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + length - 1], which must already exist,
		/// without reading flags. Returns false as soon as the stream runs out, leaving the later
		/// entries unchanged.
		/// </summary>
		internal bool ReduceSymbol(FunctionContext[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].windowToken, ref vertices[i].childAddress);
				matrix.TransformPoint(ref vertices[i].windowToken, ref vertices[i].childAddress);

				ReadColor(ref vertices[i].nodeList, ref vertices[i].lockCollection, ref vertices[i].versionAvailable, count);

				reader.ByteAlign();
			}

			return true;
		}
	}
}
