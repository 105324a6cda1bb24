/*
 * Holds three flags, an integer and an eight-byte buffer as mutable fields, with no logic of its
 * own.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

namespace MivaFen.Xamarin.Android {
	internal class DeploymentList {
		internal bool firstWindow;
		internal int currentSession;
		internal bool valuesMap;
		internal bool valuesToken;
		/// <summary>
		/// Each instance gets its own zero-filled eight-byte array.
		/// </summary>
		internal byte[] queryInitialized=new byte[8];
	}
}
