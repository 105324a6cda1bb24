/*
 * Holds an integer handlerID and a DockingPaneSet reference as plain internal fields, with no
 * behavior.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using Dalvik.System;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent.Atomic;
using Org.Json;
using System.Xml.Serialization;

namespace MivaFen.Xamarin.Android
{
	internal class ControlSerializer
	{
		internal int handlerID;
		internal DockingPaneSet wrapperHandle;
	}
}
