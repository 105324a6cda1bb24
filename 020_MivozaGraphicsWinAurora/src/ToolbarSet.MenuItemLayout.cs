/*
 * Declares the managed signatures for the native drawing calls, one delegate type per call shape.
 * Each type is marked Cdecl, so calls use the C convention, in which the caller cleans up the
 * arguments. ToolbarSet's static constructor turns a native function into an instance of one of
 * these types and stores it in a field, and the Imports methods invoke that field. Parameter types
 * decide the marshalling: IntPtr handles pass through untouched, [In] arrays are declared input
 * only, [In][Out] arrays also ask for the contents to come back, and ref parameters let the callee
 * write into the caller's variables.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Mivoza.Graphics.Win.Aurora
{
	internal partial class ToolbarSet
	{
		/// <summary>
		/// Contains only delegate declarations and no code that runs.
		/// </summary>
		private class MenuItemLayout
		{
			/// <summary>
			/// ActivatorResolver and BookmarkSite have the same shape, but delegate types are never
			/// assignable to one another, so each field must keep the exact type it was bound with.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ActivatorResolver(IntPtr path, double x, double y);

			/// <summary>
			/// Image data arrives as a raw pointer; width and height are uint, while stride is a
			/// signed int.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BitmapToken(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkList(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BookmarkSite(IntPtr path, double x, double y);

			/// <summary>
			/// Takes four coordinates and no handle, and returns a pointer from the native side.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr BuilderInvoker(int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void BuilderSite(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Byte-array counterpart of BuilderSite; [In] on imageData marks the pixels as input.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClientLoader(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ClientStack(IntPtr graphics, int id);

			/// <summary>
			/// Same parameters as ConditionQueue, except that this one returns a pointer.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ConditionAttribute(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionQueue(IntPtr surface, int x1, int y1, int x2, int y2);

			/// <summary>
			/// The six matrix entries come in the order m11, m12, m21, m22, tx, ty. DeviceInfo,
			/// ReferenceLoader, PaneEventArgs, ViewCollection and ResourceSite use the same order.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConditionTree(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigResolver(IntPtr path);

			/// <summary>
			/// The four ref ints let the native function write a rectangle back into the caller's
			/// variables.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConfigSerializer(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void Connection(IntPtr graphics, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ConnectionToken(IntPtr graphics);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ContextDesigner(IntPtr brush);

			/// <summary>
			/// Alpha comes first here, whereas ViewFactory takes it last after r, g and b.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ControlDictionary(IntPtr brush, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseList(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DatabaseSerializer(IntPtr graphics, IntPtr softMask);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeploymentAttribute(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Adds a palette array and a uint bits value after the stride, with alpha still last.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceAttribute(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceInfo(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			/// <summary>
			/// fillMode and isTextPath are single bytes here, while OutlineDictionary takes
			/// fillMode as an int.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DeviceScope(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DialogConverter(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// [In][Out] on dest asks the marshaler to bring native writes back. OptionsLayout has
			/// the same shape with dest marked [In] only.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DirectoryProvider(IntPtr surface, [In][Out] byte[] dest);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DiskContext(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DomainToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void DriveTree(IntPtr brush, IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr FormScope(IntPtr surface, int x1, int y1, int x2, int y2);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void FunctionToken(IntPtr pen, double a, double r, double g, double b);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void GroupToken(IntPtr graphics, IntPtr surface, int x, int y);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ImageStack(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NodeStack(IntPtr graphics, IntPtr pen, IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OptionsLayout(IntPtr surface, [In] byte[] dest);

			/// <summary>
			/// The only delegate that returns an int.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate int OptionsManager(IntPtr graphics, int id);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void OutlineDictionary(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

			/// <summary>
			/// All six matrix entries are ref, so the callee can hand a matrix back; ViewCollection
			/// has the same shape.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void PaneEventArgs(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr PaneSite(IntPtr surface);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProcessStack(IntPtr graphics, IntPtr pattern, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectLayout(IntPtr graphics, IntPtr surface, double alpha);

			/// <summary>
			/// dashPattern has no marshalling attribute, so as an array it goes in as input, and
			/// its length travels separately in dashPatternCount.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ProjectScope(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceInfo(IntPtr path);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceLoader(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceResolver(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ReferenceScope(IntPtr pen);

			/// <summary>
			/// The two end points come first, then the uint start and end colors, then extend as an
			/// int.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void RegistryAttribute(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ResourceEditor(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// The widest signature, with fourteen arguments: a pattern bitmap, its steps, bounding
			/// box and matrix, and an int fill color. It returns a pointer.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ResourceSite(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

			/// <summary>
			/// color is an ActivatorConverter.NodeDesigner rather than a handle, so the marshaler
			/// converts it according to that type's own definition.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr SelectionInvoker(ActivatorConverter.NodeDesigner color, double width);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ServerProvider(ActivatorConverter.NodeDesigner color);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SolutionSet(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StreamAttribute(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

			/// <summary>
			/// Byte-array counterpart of DeviceAttribute, with both the image and the palette
			/// marked [In].
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void StubDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void SymbolSettings(IntPtr graphics, int blendMode);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ToolbarDesigner(IntPtr pattern);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void TreeNodeToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewCollection(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void ViewFactory(IntPtr graphics, double r, double g, double b, double a);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ViewOptions(int x1, int y1, int x2, int y2);

			/// <summary>
			/// Returns a pointer built from two counts, with no handle passed in.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate IntPtr ViewProvider(int operatorCount, int operandCount);

			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowCollection(IntPtr pen, IntPtr pattern);

			/// <summary>
			/// Takes three points after the path handle.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowEventArgs(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

			/// <summary>
			/// Operators and operands are [In][Out] arrays whose sizes are passed as separate ints.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void WindowTable(IntPtr path, [In][Out] byte[] operators, int operatorCount, [In][Out] double[] operands, int operandCount);
		}
	}
}
