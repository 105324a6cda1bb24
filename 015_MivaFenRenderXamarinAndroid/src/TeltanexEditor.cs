/*
 * Declares part of a class derived from OptionsScope whose state is laid out as repeating groups
 * of a string-to-int dictionary, an int array and a jagged byte array, almost all of them static.
 * No field has an initializer, so every one starts as null.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;
using Android.Content.Res;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class TeltanexEditor : OptionsScope
    {
        /// <summary>
        /// Each group of three begins with a Dictionary&lt;string, int&gt;, followed by an int[]
        /// and then a byte[][].
        /// </summary>
        private static Dictionary<string, int> childTimer;
		private static int[] propStoreList;
		private static byte[][] previousValues;
		private static Dictionary<string, int> outputMap;
		private static int[] generator;
		private static byte[][] handlerInitialized;
		private static Dictionary<string, int> dataPosition;
		private static int[] previousVariable;
		private static byte[][] userDataAvailable;
		private static Dictionary<string, int> optionsID;
		private static int[] messageSet;
		private static byte[][] wrapperList;
		/// <summary>
		/// This string[][] breaks the three-field rhythm and stands alone.
		/// </summary>
		private static string[][] dataToken;
		/// <summary>
		/// These three fields are per instance. Every other field is static and shared by all
		/// TeltanexEditor objects, so changes to the static ones affect every instance.
		/// </summary>
		private Dictionary<string, int> rootData;
		private byte[][] fontCount;
		/// <summary>
		/// Unlike the static groups, this instance group pairs its dictionary and jagged byte array
		/// with an array of OtfEncodingRecordTable, the type brought in by the
		/// MivaFen.Graphics.Fonts.Otf import.
		/// </summary>
		private OtfEncodingRecordTable[] handlerList;
		/// <summary>
		/// From here the static groups of dictionary, int array and jagged byte array resume until
		/// the class ends.
		/// </summary>
		private static Dictionary<string, int> valuesMap;
		private static int[] lastWrapper;
		private static byte[][] sessionList;
		private static Dictionary<string, int> rootHandler;
		private static int[] urlToken;
		private static byte[][] nextMessage;
		private static Dictionary<string, int> urlSet;
		private static int[] outputList;
		private static byte[][] containerAvailable;
		private static Dictionary<string, int> nextVariable;
		private static int[] namesPosition;
		private static byte[][] generatorAvailable;
		private static Dictionary<string, int> reason;
		private static int[] queryID;
		private static byte[][] previousData;
		private static Dictionary<string, int> queryInstance;
		private static int[] lineSet;
		private static byte[][] filterID;
		private static Dictionary<string, int> sessionEnabled;
		private static int[] lastValues;
		private static byte[][] valuesEnabled;
		private static Dictionary<string, int> queryToken;
		private static int[] addressDisposed;
		private static byte[][] previousAddress;
		private static Dictionary<string, int> containerInitialized;
		private static int[] lineID;
		private static byte[][] nextTimer;
		private static Dictionary<string, int> reasonCollection;
		private static int[] urlHeader;
		private static byte[][] firstWindow;
    }
}
