/*
 * Builds a DPI-matched bitmap icon from raw pixel resources and keeps a usage-counted cache of
 * values per image source. Convert picks a folder and bitmap DPI from the screen DPI ratio. It
 * reads the width and height from the resource's first two lines and copies the remaining bytes as
 * BGRA32 pixels into a WriteableBitmap. ImageSourceCache keys both of its dictionaries by image
 * source, resolved to a URI where possible. Removing the last image registered for a source also
 * drops that source's cached value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Resources;
using System.Runtime.InteropServices;

namespace MivaFen.View.Wpf
{
	class DpiIconConverter : System.Windows.Data.IValueConverter
	{
		public DpiIconConverter() { }
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value yields null; a non-null value of another type throws on the cast.
			PagesViewModelBase tracker = (PagesViewModelBase)value;
			if (tracker != null)
			{
                // The ratio is measured against 96 DPI. For example, 120 DPI gives 1.25, which
                // selects the "144dpi" folder at 144 pixels per inch; ratios above 2.0 keep the
                // initial values.
                double screenDpi = tracker.PagesView.ScreenDpi / 96;
				string folder = "96dpi";
				int pixelSize = 192;
				if (screenDpi <= 1.0)
				{
					folder = "96dpi";
					pixelSize = 96;
				}
				else if (screenDpi <= 1.5)
				{
					folder = "144dpi";
					pixelSize = 144;
				}
				else if (screenDpi <= 2.0)
				{
					folder = "96dpi";
					pixelSize = 192;
				}
                // The parameter fills in the icon name. The first read of the resource parses only
                // the two header lines, and the second read loads the whole file as bytes.
                StreamReader reader = new StreamReader(Application.GetResourceStream(new System.Uri(String.Format("sources/icons/{1}/db-state-{0}.png.data", parameter, folder))).Stream);
				int width = int.Parse(reader.ReadLine());
				int height = int.Parse(reader.ReadLine());
				StreamResourceInfo info = Application.GetResourceStream(new System.Uri(String.Format("sources/icons/{1}/db-state-{0}.png.data", parameter, folder)));
				byte[] buffer = new byte[info.Stream.Length];
				int count = info.Stream.Read(buffer, 0, buffer.Length);
				// The offset is moved past the second newline so that only pixel bytes are copied;
				// a header of "16\n16\n" gives offset 6.
				int offset = 0;
				for (int lines = 0; lines < 2 && offset < count; offset++)
					if (buffer[offset] == (byte)'\n') lines++;
				try
				{
					WriteableBitmap bitmap = new WriteableBitmap(width, height, pixelSize, pixelSize, PixelFormats.Bgra32, null);
					bitmap.Lock();
					// At most one full back buffer is copied; a shorter file leaves the remaining
					// pixels unfilled.
					Marshal.Copy(buffer, offset, bitmap.BackBuffer, Math.Min(count - offset, bitmap.BackBufferStride * height));
					bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
					bitmap.Unlock();
					return bitmap;
				}
				catch { }
			}
			return null;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	static class ImageSourceCache
	{
		private static readonly Dictionary<ImageSourceKey, VectorConverter> Values = new Dictionary<ImageSourceKey, VectorConverter>();
		private static readonly Dictionary<ImageSourceKey, HashSet<Image>> Usages = new Dictionary<ImageSourceKey, HashSet<Image>>();

		public static void AddUsage(ImageSource source, Image image)
		{
			var imageKey = new ImageSourceKey(source);

			HashSet<Image> images;
			if (!Usages.TryGetValue(imageKey, out images))
				Usages[imageKey] = images = new HashSet<Image>();

			// Registering a usage leaves Values untouched; values are added only through Set.
			bool added = images.Add(image);
		}
		
		public static void RemoveUsage(ImageSource source, Image image)
		{
			var imageKey = new ImageSourceKey(source);

			HashSet<Image> images;
			if (Usages.TryGetValue(imageKey, out images))
			{
				// A cached value is dropped only when the last registered image for its source is
				// removed.
				if (images.Remove(image))
				{
					if (images.Count == 0)
					{
						bool removed = Values.Remove(imageKey);
						bool removedCache = Usages.Remove(imageKey);
					}
				}
			}
		}

		public static void Set(ImageSource source, VectorConverter value)
		{
			var imageKey = new ImageSourceKey(source);
			Values[imageKey] = value;
		}
		
		public static void Remove(ImageSource source)
		{
			var imageKey = new ImageSourceKey(source);
			bool removed = Values.Remove(imageKey);
		}

		public static VectorConverter Get(ImageSource source)
		{
			var key = new ImageSourceKey(source);
			VectorConverter value;
			bool success = Values.TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// Two keys are equal when their sources are the same object or resolve to the same URI.
		/// Sources without a URI all hash to 0 and match only themselves.
		/// </summary>
		private struct ImageSourceKey
		{
			private readonly ImageSource _source;

			public ImageSourceKey(ImageSource source)
			{
				_source = source;
			}

			private bool EqualsKey(ImageSourceKey other)
			{
				return SourcesEqual(_source, other._source);
			}

			public override bool Equals(object obj)
			{
				if (obj == null)
					return false;

				if (ReferenceEquals(this, obj))
					return true;

				if (obj.GetType() != GetType())
					return false;

				return EqualsKey((ImageSourceKey)obj);
			}

			public override int GetHashCode()
			{
				return GetSourceHashCode(_source);
			}

			private static int GetSourceHashCode(ImageSource source)
			{
				if (source != null)
				{
					Uri uri = GetUri(source);
					if (uri != null)
						return uri.GetHashCode();
				}

				return 0;
			}

			private static bool SourcesEqual(ImageSource x, ImageSource y)
			{
				if (Equals(x, y))
					return true;

				if ((x == null) != (y == null))
					return false;

				if (x.GetType() != y.GetType())
					return false;

				var xUri = GetUri(x);
				var yUri = GetUri(y);
				if (xUri != null)
					return xUri == yUri;

				return false;
			}

			private static Uri GetUri(ImageSource image)
			{
				// Relative URIs are resolved against BaseUri. Without a base they give no URI, so
				// the source is then compared by instance only.
				var bitmapImage = image as BitmapImage;
				if (bitmapImage != null)
				{
					if (bitmapImage.UriSource != null)
					{
						if (bitmapImage.UriSource.IsAbsoluteUri)
							return bitmapImage.UriSource;

						if (bitmapImage.BaseUri != null)
							return new Uri(bitmapImage.BaseUri, bitmapImage.UriSource);
					}
				}

				var bitmapFrame = image as BitmapFrame;
				if (bitmapFrame != null)
				{
					// A ToString equal to the type's full name is taken as a frame with no source.
					var source = bitmapFrame.ToString();
					Uri uri;
					if ((source != bitmapFrame.GetType().FullName) && Uri.TryCreate(source, UriKind.RelativeOrAbsolute, out uri))
					{
						if (uri.IsAbsoluteUri)
							return uri;

						if (bitmapFrame.BaseUri != null)
							return new Uri(bitmapFrame.BaseUri, uri);
					}
				}

				return null;
			}
		}
	}
}
