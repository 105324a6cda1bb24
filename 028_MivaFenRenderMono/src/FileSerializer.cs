/*
 * Declares the fields of this part of the FileSerializer partial class, which extends
 * BitmapDictionary, and holds no logic of its own. All but three fields are static, so their int
 * tables, byte-array tables, string-array tables and string-to-int maps are shared by every
 * FileSerializer object. No field has an initializer, so each holds null until assigned, and
 * reading one first would throw a NullReferenceException.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpaces;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Patterns;
using MivaFen.Graphics.Text;
using MivaFen.Internal;

namespace MivaFen.Render.Mono
{
	internal partial class FileSerializer : BitmapDictionary
	{
		/// <summary>
		/// Static, so there is a single copy, and a write to it is seen by every FileSerializer
		/// object.
		/// </summary>
		private static int[] pathHeader;
		private static Dictionary<string, int> handlerEnabled;
		private static byte[][] variableLength;
		private static byte[][] rootWindow;
		private static byte[][] previousVersion;
		private static Dictionary<string, int> generatorInitialized;
		private static int[] firstUrl;
		private static byte[][] userDataCache;
		private static Dictionary<string, int> managerInstance;
		private static byte[][] childCategory;
		private static int[] outputDisposed;
		private static byte[][] handlerPosition;
		private static Dictionary<string, int> propStoreHandle;
		private static byte[][] childSession;
		private static int[] activeCancel;
		private static int[] firstLine;
		private static byte[][] rootNode;
		private static byte[][] lastLog;
		private static Dictionary<string, int> generatorHandle;
		/// <summary>
		/// This is a jagged array: each outer entry is its own string array, which can differ in
		/// length or be null.
		/// </summary>
		private static string[][] fontCount;
		private static Dictionary<string, int> fontEnabled;
		private static byte[][] lockID;
		private static int[] previousPath;
		private static byte[][] captionLength;
		private static int[] rootSyncObject;
		private static int[] currentLog;
		private static int[] rootHandler;
		private static byte[][] optionsToken;
		private static Dictionary<string, int> nextColor;
		private static Dictionary<string, int> categoryInstance;
		private static Dictionary<string, int> userDataMap;
		private static int[] syncObjectToken;
		private static Dictionary<string, int> parentFont;
		private static Dictionary<string, int> syncObjectMap;
		private static int[] childNode;
		/// <summary>
		/// This field and the next two are instance fields, so each FileSerializer keeps its own
		/// copies.
		/// </summary>
		private Dictionary<string, int> uriLength;
		private byte[][] captionHeader;
		private OtfEncodingRecordTable[] versionPosition;
		/// <summary>
		/// Static again, like every declaration before uriLength.
		/// </summary>
		private static Dictionary<string, int> valuesInitialized;
		private static int[] nextAddress;
		private static byte[][] windowMap;
		private static byte[][] valuesCache;
		private static int[] idLength;
		private static Dictionary<string, int> timerCache;
		private static int[] nextNames;
		private static Dictionary<string, int> urlID;
	}
}
