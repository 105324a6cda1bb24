/*
 * Caches one VectorSet per image source and tracks which Image elements use each source. Keys
 * compare sources so that separate bitmap objects resolving to the same absolute URI share one
 * entry. UncheckActivity registers an element, and BatchBuildTemplate unregisters it. When the
 * last element for a source goes, BatchBuildTemplate drops both the cached vector and the usage
 * set. CloneSelection stores or replaces a vector, NavigateMemory drops only the vector, and Get
 * returns it or null. All state is static and shared, with no locking.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
	internal static class LineTree
	{
		private static readonly Dictionary<ImageSourceKey, VectorSet> vectors = new Dictionary<ImageSourceKey, VectorSet>();

		private static readonly Dictionary<ImageSourceKey, HashSet<Image>> usages = new Dictionary<ImageSourceKey, HashSet<Image>>();

		public static void UncheckActivity(ImageSource source, Image element)
		{
			ImageSourceKey key = new ImageSourceKey(source);
			if (!usages.TryGetValue(key, out HashSet<Image> value))
			{
				// The set is created on the first registration for a source; adding the same
				// element again has no effect.
				usages[key] = (value = new HashSet<Image>());
			}
			value.Add(element);
		}

		public static void BatchBuildTemplate(ImageSource source, Image element)
		{
			ImageSourceKey key = new ImageSourceKey(source);
			// Nothing changes unless the element was registered; the cached vector is dropped only
			// when its removal empties the set.
			if (usages.TryGetValue(key, out HashSet<Image> value) && value.Remove(element) && value.Count == 0)
			{
				vectors.Remove(key);
				usages.Remove(key);
			}
		}

		public static void CloneSelection(ImageSource source, VectorSet vector)
		{
			ImageSourceKey key = new ImageSourceKey(source);
			vectors[key] = vector;
		}

		public static void NavigateMemory(ImageSource source)
		{
			ImageSourceKey key = new ImageSourceKey(source);
			// Usages stay, so elements registered earlier still count towards a later
			// BatchBuildTemplate.
			vectors.Remove(key);
		}

		public static VectorSet Get(ImageSource source)
		{
			ImageSourceKey key = new ImageSourceKey(source);
			return vectors.TryGetValue(key, out VectorSet value) ? value : null;
		}

		private struct ImageSourceKey
		{
			private readonly ImageSource source;

			public ImageSourceKey(ImageSource source)
			{
				this.source = source;
			}

			private bool EqualsKey(ImageSourceKey other)
			{
				return SourcesEqual(source, other.source);
			}

			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}
				if (obj.GetType() != GetType())
				{
					return false;
				}
				return EqualsKey((ImageSourceKey)obj);
			}

			public override int GetHashCode()
			{
				// Hashes agree with SourcesEqual: equal URIs give equal hashes, and every source
				// without a URI hashes to 0 but can still match by reference.
				return GetSourceHashCode(source);
			}

			private static int GetSourceHashCode(ImageSource source)
			{
				if (source != null)
				{
					Uri uri = GetUri(source);
					if (uri != null)
					{
						return uri.GetHashCode();
					}
				}
				return 0;
			}

			private static bool SourcesEqual(ImageSource first, ImageSource second)
			{
				// Covers the same instance and both null.
				if (object.Equals(first, second))
				{
					return true;
				}
				if ((first == null) != (second == null))
				{
					return false;
				}
				if (first.GetType() != second.GetType())
				{
					return false;
				}
				Uri firstUri = GetUri(first);
				Uri secondUri = GetUri(second);
				if (firstUri != null)
				{
					// Uri equality compares values, so two distinct bitmaps match only when their
					// resolved URIs are equal; without a URI on the first, distinct objects never
					// match.
					return firstUri == secondUri;
				}
				return false;
			}

			private static Uri GetUri(ImageSource image)
			{
				BitmapImage bitmapImage = image as BitmapImage;
				if (bitmapImage != null && bitmapImage.UriSource != null)
				{
					if (bitmapImage.UriSource.IsAbsoluteUri)
					{
						return bitmapImage.UriSource;
					}
					// A relative UriSource is only usable when resolved against BaseUri; with
					// neither absolute nor resolvable, the bitmap has no URI.
					if (bitmapImage.BaseUri != null)
					{
						return new Uri(bitmapImage.BaseUri, bitmapImage.UriSource);
					}
				}
				BitmapFrame bitmapFrame = image as BitmapFrame;
				if (bitmapFrame != null)
				{
					string text = bitmapFrame.ToString();
					// The comparison with the type's full name skips frames whose ToString gives
					// no source text, leaving them without a URI.
					if (text != bitmapFrame.GetType().FullName && Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out Uri uri))
					{
						if (uri.IsAbsoluteUri)
						{
							return uri;
						}
						if (bitmapFrame.BaseUri != null)
						{
							return new Uri(bitmapFrame.BaseUri, uri);
						}
					}
				}
				return null;
			}
		}
	}
}
