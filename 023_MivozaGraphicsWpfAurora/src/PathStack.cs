using System;
using System.IO;
using System.Text;
using MivaFen.Graphics;
using System.Reflection;
using System.Security;
namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class PathStack
	{
		private const string shortVersion = "15.0.0";
		internal const string keywordsDisposed = "15.0.0.0";
		internal const string filterID = "15.0.0";
		public PathStack()
		{
		}
	}
	/// <summary>
	/// Owns one native handle. The disposed flag makes release happen at most once, whether it
	/// comes from Dispose or the finalizer. The same pattern is repeated in the wrapper classes
	/// below.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class StreamAttribute : IDisposable
	{
		internal IntPtr activeName;

		private bool disposed;
		internal StreamAttribute(MethodInfo source)
		{
			this.activeName = TemplateToken.PublishActivity(source.activeName);
			// A zero handle from the native call is reported as out of memory, with the message
			// taken from the string table.
			if (this.activeName == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(1));
			}
		}
		protected virtual void CloseAssistant(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeName != IntPtr.Zero)
				{
					TemplateToken.EditDockingPane(this.activeName);
				}
				disposed = true;
			}
		}
		~StreamAttribute()
		{
			CloseAssistant(false);
		}
		public void Dispose()
		{
			CloseAssistant(true);
			// Once the handle is released, the finalizer is no longer needed.
			GC.SuppressFinalize(this);
		}
		internal void LoadImage(double value1, double value2, double value3, double value4)
		{
			TemplateToken.AllocatePath(this.activeName, value1, value2, value3, value4);
		}
		internal void ResolveNode(NodeSettings settings)
		{
			// Only the settings' handle is passed on, so the settings object must stay undisposed
			// for this call.
			TemplateToken.ChangeAddin(this.activeName, settings.activeName);
		}
	}
	internal class ResourceType
	{
		private static readonly Assembly embeddedAssembly;
		/// <summary>
		/// Both resolve handlers are registered before Assembly.Load below. That load, and any
		/// later one, can then be satisfied from the embedded resource through OnAssemblyResolve.
		/// </summary>
		static ResourceType()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly assembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(assembly);
			ResourceType.embeddedAssembly = Assembly.Load(resourceName);
		}
		public ResourceType()
		{
		}
		internal static void EnableMenuItem()
		{
		}
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string resourceName = GetResourceName(executingAssembly);
			// The prefix test matches the requested display name, which is followed by version and
			// culture parts.
			if (args.Name.StartsWith(resourceName))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName);
				byte[] rawAssembly = ActivatorOptions.FormatAssistant(97L, manifestResourceStream);
				return Assembly.Load(rawAssembly);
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
			return string.Concat(text, '\u0026');
		}
		/// <summary>
		/// A resource request is answered by the embedded assembly only when it lists a manifest
		/// resource with exactly that name.
		/// </summary>
		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (ResourceType.embeddedAssembly != null)
			{
				string[] manifestResourceNames = ResourceType.embeddedAssembly.GetManifestResourceNames();
				foreach (string resourceName in manifestResourceNames)
				{
					if (resourceName == args.Name)
					{
						return ResourceType.embeddedAssembly;
					}
				}
				return null;
			}
			return ResourceType.embeddedAssembly;
		}
	}
	[SuppressUnmanagedCodeSecurity]
	internal class DirectoryDictionary : IDisposable
	{
		internal IntPtr activeName;

		private bool disposed;
		internal DirectoryDictionary(int value1, int value2)
		{
			this.activeName = TemplateToken.ReduceCommand(value1, value2);
			if (this.activeName == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(194));
			}
		}
		protected virtual void CloseAssistant(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeName != IntPtr.Zero)
				{
					TemplateToken.InsertBitmap(this.activeName);
				}
				disposed = true;
			}
		}
		~DirectoryDictionary()
		{
			CloseAssistant(false);
		}
		public void Dispose()
		{
			CloseAssistant(true);
			GC.SuppressFinalize(this);
		}
		internal void LoadImage(double x, double y)
		{
			TemplateToken.FindPackage(this.activeName, x, y);
		}
		internal void ResolveNode(double x, double y)
		{
			TemplateToken.DisposeOutline(this.activeName, x, y);
		}
		internal void ProcessReference(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			TemplateToken.CopyView(this.activeName, x1, y1, x2, y2, x3, y3);
		}
		internal void RebuildStore()
		{
			TemplateToken.ListStub(activeName);
		}
		internal void ExtractReference(byte[] types, double[] points)
		{
			TemplateToken.NavigateDatabase(this.activeName, types, types.Length, points, points.Length);
		}
	}
	[SuppressUnmanagedCodeSecurity]
	internal class NodeSettings : IDisposable
	{
		internal IntPtr activeName;

		private bool disposed;
		internal NodeSettings(GroupQueue buffer, double value1, double value2, double value3, double value4, double value5, double value6, double value7, double value8, double value9, double value10, double value11, double value12, int mode)
		{
			this.activeName = TemplateToken.JoinDatabase(buffer.keywordsDisposed, value1, value2, value3, value4, value5, value6, value7, value8, value9, value10, value11, value12, mode);
			if (this.activeName == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(255));
			}
		}
		protected virtual void CloseAssistant(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeName != IntPtr.Zero)
				{
					TemplateToken.SaveOptions(this.activeName);
				}
				disposed = true;
			}
		}
		~NodeSettings()
		{
			CloseAssistant(false);
		}
		public void Dispose()
		{
			CloseAssistant(true);
			GC.SuppressFinalize(this);
		}
	}
	[SuppressUnmanagedCodeSecurity]
	internal class ClientScope : IDisposable
	{
		internal IntPtr activeName;

		private bool disposed;
		internal ClientScope(MethodInfo source, double value)
		{
			this.activeName = TemplateToken.FormatQueue(source.activeName, value);
			if (this.activeName == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(322));
			}
		}
		protected virtual void CloseAssistant(bool disposing)
		{
			if (!disposed)
			{
				if (this.activeName != IntPtr.Zero)
				{
					TemplateToken.ShowIcon(this.activeName);
				}
				disposed = true;
			}
		}
		~ClientScope()
		{
			CloseAssistant(false);
		}
		public void Dispose()
		{
			CloseAssistant(true);
			GC.SuppressFinalize(this);
		}
		internal void LoadImage(double value1, double value2, double value3, double value4)
		{
			TemplateToken.LoadSolution(this.activeName, value1, value2, value3, value4);
		}
		internal void ResolveNode(double value1, double value2, double value3, double value4, double value5, double value6, double[] values, int option1, int option2, double value7)
		{
			// A null array is passed with a count of 0, so callers may omit it.
			int num = (values != null) ? values.Length : 0;
			TemplateToken.CloneResource(this.activeName, value1, value2, value3, value4, value5, value6, values, num, option1, option2, value7);
		}
		internal void ProcessReference(NodeSettings settings)
		{
			TemplateToken.OrderLine(this.activeName, settings.activeName);
		}
	}
	/// <summary>
	/// Native pixel buffer. Width and height are always right - left and bottom - top. The colored
	/// constructors use 4 bytes per pixel and the rest use 1.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal class GroupQueue : IDisposable
	{
		private int bytesPerPixel;

		internal IntPtr keywordsDisposed;

		internal int filterID;

		internal int cancelCollection;

		private bool disposed;
		internal GroupQueue(int left, int top, int right, int bottom)
			: this(left, top, right, bottom, true)
		{
		}
		internal GroupQueue(int left, int top, int right, int bottom, bool colored)
		{
			this.filterID = right - left;
			this.cancelCollection = bottom - top;
			if (colored)
			{
				this.bytesPerPixel = 4;
				this.keywordsDisposed = TemplateToken.AttachBuilder(left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.keywordsDisposed = TemplateToken.SavePath(left, top, right, bottom);
			}
			if (this.keywordsDisposed == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(381));
			}
		}
		internal GroupQueue(IntPtr source, int left, int top, int right, int bottom, bool colored)
		{
			this.filterID = right - left;
			this.cancelCollection = bottom - top;
			if (colored)
			{
				this.bytesPerPixel = 4;
				this.keywordsDisposed = TemplateToken.ExtractControl(source, left, top, right, bottom);
			}
			else
			{
				this.bytesPerPixel = 1;
				this.keywordsDisposed = TemplateToken.SavePath(left, top, right, bottom);
			}
			if (this.keywordsDisposed == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(381));
			}
		}
		/// <summary>
		/// A sub-region of an existing buffer keeps the source's pixel format.
		/// </summary>
		internal GroupQueue(GroupQueue source, int left, int top, int right, int bottom)
		{
			this.bytesPerPixel = source.bytesPerPixel;
			this.filterID = right - left;
			this.cancelCollection = bottom - top;
			this.keywordsDisposed = TemplateToken.ReducePlugin(source.keywordsDisposed, left, top, right, bottom);
			if (this.keywordsDisposed == IntPtr.Zero)
			{
				throw new OutOfMemoryException(EditorSite.EnableMenuItem(381));
			}
		}
		protected virtual void RebuildStore(bool disposing)
		{
			if (!disposed)
			{
				if (keywordsDisposed != IntPtr.Zero)
				{
					TemplateToken.CloneDrive(keywordsDisposed);
				}
				disposed = true;
			}
		}
		~GroupQueue()
		{
			RebuildStore(false);
		}
		public void Dispose()
		{
			RebuildStore(true);
			GC.SuppressFinalize(this);
		}
		internal void ExtractReference(int x, int y)
		{
			// Uses the full buffer size stored at construction.
			TemplateToken.InsertTemplate(this.keywordsDisposed, x, y, filterID, cancelCollection);
		}
		internal void ProcessMemory(int x, int y, int width, int height)
		{
			TemplateToken.InsertTemplate(this.keywordsDisposed, x, y, width, height);
		}
		internal void EnableQueue(byte[] data)
		{
			TemplateToken.ProcessFile(keywordsDisposed, data);
		}
		internal void FormatAssistant(byte[] data)
		{
			TemplateToken.TestControl(keywordsDisposed, data);
		}
	}
	internal class IconHelper
	{
		internal double activeName;

		internal double keywordsDisposed;

		internal double filterID;

		internal double cancelCollection;

		internal double handlerCollection;
		public IconHelper()
		{
		}
	}
	internal class EditorSite
	{
		internal readonly static byte[] activeName;
		/// <summary>
		/// Loads the whole string table once, before any EnableMenuItem call. It uses the same
		/// ActivatorOptions.FormatAssistant call and argument as the embedded assembly.
		/// </summary>
		static EditorSite()
		{
			if (EditorSite.activeName == null)
			{
				string name = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
				byte[] bytes = Convert.FromBase64String(name);
				name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
				EditorSite.activeName = ActivatorOptions.FormatAssistant(97L, manifestResourceStream);
			}
		}
		public EditorSite()
		{
		}
		/// <summary>
		/// Reads a length-prefixed UTF-16 entry from the string table at the given byte offset. The
		/// prefix width follows from its first byte: top bit clear means one byte, bits 10 mean two
		/// bytes, and bits 11 mean four bytes. The length counts bytes, not characters.
		/// </summary>
		internal static string EnableMenuItem(int offset)
		{
			int length = 0;
			// With a one-byte prefix, a first byte of 0x06 gives 6 bytes, which is 3 characters.
			if ((EditorSite.activeName[offset] & 128) == 0)
			{
				length = EditorSite.activeName[offset];
				offset++;
			}
			else if ((EditorSite.activeName[offset] & 64) == 0)
			{
				// Masking with -129 clears bit 7, so the prefix 0x81 0x02 gives (0x01 << 8) | 0x02
				// = 258 bytes.
				length = (EditorSite.activeName[offset] & -129) << 8;
				length |= EditorSite.activeName[offset + 1];
				offset += 2;
			}
			else
			{
				// Masking with -193 clears bits 7 and 6, leaving 30 bits for the length.
				length = (EditorSite.activeName[offset] & -193) << 24;
				length |= EditorSite.activeName[offset + 1] << 16;
				length |= EditorSite.activeName[offset + 2] << 8;
				length |= EditorSite.activeName[offset + 3];
				offset += 4;
			}
			// A zero length returns the shared empty string without touching the bytes after the
			// prefix.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(EditorSite.activeName, offset, length);
			// Interning makes repeated lookups of the same offset return one shared instance.
			return string.Intern(text);
		}
	}
	/// <summary>
	/// Decodes vertex data of mesh shadings from a packed bit stream. Each vertex is stored as an
	/// optional flag, then x and y, then the colour components, padded to the next byte.
	/// </summary>
	internal class DeploymentTree
	{
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int componentCount;

		private int coordinateRange;

		private int componentRange;

		private double xMin;

		private double xMax;

		private double yMin;

		private double yMax;

		private double[] componentMin;

		private double[] componentMax;

		private PdfColorSpace colorSpace;

		private MivaFen.PdfFunctions.PdfFunction[] functions;

		private MivaFen.Core.BitStreamReader reader;
		internal DeploymentTree()
		{
		}
		internal bool CloneOptions
		{
			get
			{
				return reader.NoMoreData;
			}
		}
		/// <summary>
		/// Returns false, leaving the reader unset, when the shading is not a stream, when
		/// BitsPerCoordinate or BitsPerComponent is zero, when there are more than 8 colour
		/// components, or when Decode has the wrong length.
		/// </summary>
		internal bool GenerateResource(MivaFen.Rendering.Core.GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream pdfCosStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor collects components into a fixed array of 8, so larger colour spaces are
			// rejected here.
			if (componentCount > 8)
			{
				return false;
			}
			// With shading functions present, each vertex carries a single parametric value
			// instead of full colour.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			coordinateRange = (((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : (-1)));
			// For example, 8 bits give 255. A raw 128 with Decode 0..1 then maps to 128/255, about
			// 0.502.
			componentRange = (1 << bitsPerComponent) - 1;
			MivaFen.Core.Cos.PdfCosArray pdfCosArray = pdfCosStream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// Decode holds xmin, xmax, ymin, ymax and then one min/max pair per component. Three
			// components need 4 + 3*2 = 10 entries.
			if (pdfCosArray == null || pdfCosArray.Length != 4 + componentCount * 2)
			{
				return false;
			}
			xMin = pdfCosArray.GetElementAsNumber(0);
			xMax = pdfCosArray.GetElementAsNumber(1);
			yMin = pdfCosArray.GetElementAsNumber(2);
			yMax = pdfCosArray.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			// The reader is created last, so a failed setup never leaves a reader over a partly
			// read dictionary.
			reader = new MivaFen.Core.BitStreamReader(pdfCosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}
		private int ReadFlag()
		{
			// Only the low two bits count, so flag values are always 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}
		private void ReadCoordinates(ref double x, ref double y)
		{
			// A raw value is scaled linearly across the Decode range. With 16 bits and x in
			// 0..1000, a raw 65535 gives 1000.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)coordinateRange;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)coordinateRange;
		}
		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int num = 0;
			double[] array = new double[8];
			for (num = 0; num < componentCount; num++)
			{
				array[num] = componentMin[num] + (double)reader.ReadBits(bitsPerComponent) * (componentMax[num] - componentMin[num]) / (double)componentRange;
			}
			byte[] array2 = new byte[3];
			if (functions.Length == 1)
			{
				array = functions[0].Calculate(array);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = array;
				array = new double[functions.Length];
				for (num = 0; num < functions.Length; num++)
				{
					array[num] = functions[num].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(array, 0, array2, 0, count);
			// Channels are returned in the 0..1 range.
			red = (double)(int)array2[0] / 255.0;
			green = (double)(int)array2[1] / 255.0;
			blue = (double)(int)array2[2] / 255.0;
		}
		/// <summary>
		/// Reads one flagged vertex. It returns the flag and stores the transformed position and
		/// the RGB colour in the vertex.
		/// </summary>
		internal int JoinPage(IconHelper vertex, PdfMatrix matrix, int count)
		{
			int result = ReadFlag();
			ReadCoordinates(ref vertex.activeName, ref vertex.keywordsDisposed);
			matrix.TransformPoint(ref vertex.activeName, ref vertex.keywordsDisposed);
			ReadColor(ref vertex.filterID, ref vertex.cancelCollection, ref vertex.handlerCollection, count);
			// Every vertex starts on a byte boundary, so the padding bits are skipped here.
			reader.ByteAlign();
			return result;
		}
		/// <summary>
		/// Fills vertices[start] to vertices[start + length - 1] without flags. It returns false if
		/// the data ends first, leaving the earlier entries filled. Every slot in that range must
		/// already hold an instance.
		/// </summary>
		internal bool ListPane(IconHelper[] vertices, int start, int length, PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].activeName, ref vertices[i].keywordsDisposed);
				matrix.TransformPoint(ref vertices[i].activeName, ref vertices[i].keywordsDisposed);
				ReadColor(ref vertices[i].filterID, ref vertices[i].cancelCollection, ref vertices[i].handlerCollection, count);
				reader.ByteAlign();
			}
			return true;
		}
	}
}
