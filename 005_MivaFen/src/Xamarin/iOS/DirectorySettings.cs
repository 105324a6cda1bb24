/*
 * Base type with overridable byte-array methods that by default ignore the data and return null or
 * Int32.MaxValue.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using UIKit;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
	class DirectorySettings
	{
		public  DirectorySettings()
		{
		}

		internal virtual byte[] BatchBuildLine (byte[] data)
		{

			return null;
		}

		internal virtual int NavigateProcess (byte[] data)
		{

			return Int32.MaxValue;
		}
	}
}
