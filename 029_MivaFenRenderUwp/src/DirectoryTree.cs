namespace MivaFen.Render.Uwp
{
    internal partial class DirectoryTree : ReferenceScope
	{
		/// <summary>
		/// The static fields below are shared by every DirectoryTree instance and have no
		/// initializer here, so each stays null until something assigns it.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> timerLength;
		private static global::System.Int32[] addressLength;
		/// <summary>
		/// This is a jagged array, so each inner byte array is a separate object that can have its
		/// own length or be null.
		/// </summary>
		private static global::System.Byte[][] childPath;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> messageLength;
		private static global::System.Int32[] captionCount;
		private static global::System.Byte[][] wrapperDisposed;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> uriPosition;
		private static global::System.Int32[] userDataHandle;
		private static global::System.Byte[][] namesDisposed;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> reasonPosition;
		private static global::System.Int32[] previousWindow;
		private static global::System.Byte[][] containerInstance;
		/// <summary>
		/// Unlike its neighbours, this holds arrays of strings rather than a dictionary, a number
		/// list or byte sequences.
		/// </summary>
		private static global::System.String[][] nextLock;
		/// <summary>
		/// Unlike the static tables around them, these three fields belong to each instance, so
		/// every DirectoryTree has its own copies and changing one leaves other instances
		/// untouched.
		/// </summary>
		private global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> fontLength;
		private global::System.Byte[][] rootReason;
		private global::MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] currentGenerator;
		/// <summary>
		/// The static dictionary, number list and byte-sequence pattern resumes here.
		/// </summary>
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> keywords;
		private static global::System.Int32[] keywordsCollection;
		private static global::System.Byte[][] childNames;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> variableLength;
		private static global::System.Int32[] urlPosition;
		private static global::System.Byte[][] filterHandle;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> pathHeader;
		private static global::System.Int32[] rootSyncObject;
		private static global::System.Byte[][] pathSet;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> outputInitialized;
		private static global::System.Int32[] windowCache;
		private static global::System.Byte[][] keywordsDisposed;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> addressPosition;
		private static global::System.Int32[] userDataInitialized;
		private static global::System.Byte[][] parentUri;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> firstValues;
		private static global::System.Int32[] previousData;
		private static global::System.Byte[][] userDataCache;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> currentQuery;
		private static global::System.Int32[] currentVersion;
		private static global::System.Byte[][] activeNode;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> valuesInitialized;
		private static global::System.Int32[] lastPath;
		private static global::System.Byte[][] logCount;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> messageCollection;
		private static global::System.Int32[] syncObjectHeader;
		private static global::System.Byte[][] cancelCollection;
		private static global::System.Collections.Generic.Dictionary<global::System.String, global::System.Int32> managerInitialized;
		private static global::System.Int32[] dataHandle;
		private static global::System.Byte[][] previousColor;
	}
}
