/*
 * Walks the ToolboxScope array of a FunctionDesigner in consecutive ranges whose ends come from
 * ListTextFile. In each range it tags the first entry whose ShowFunction returns true. The method
 * always returns false.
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
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class ImageHelper : FunctionDictionary
	{
		public bool ReplaceVector (Client handlerID, OtfFont wrapperHandle, FunctionDesigner previousReason)
		{
			ToolboxScope[] localHandlerID = previousReason.BatchBuildProject;
			int registerHandler = previousReason.EnableSymbol;

			int v = 0;

			int c = (registerHandler != 0) ? previousReason.ListTextFile (0) : 0;

			// Each pass covers indices v up to c, then c becomes the next start. For example, with
			// EnableSymbol 5, ListTextFile(0)=2 and ListTextFile(2)=5, the ranges are 0–1 and 2–4.
			// The walk moves forward only while ListTextFile returns an index above v.
			while (v < registerHandler)
			{
				for (int i = v; i < c; i++)
				{
					if (localHandlerID [i].ShowFunction ())
					{
						localHandlerID [i].BatchBuildProject = 22;
						break;
					}
				}

				v = c;
				c = previousReason.ListTextFile (v);
			}

			return false;
		}
	}
}
