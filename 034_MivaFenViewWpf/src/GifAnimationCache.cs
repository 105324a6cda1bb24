/*
 * Keeps two static tables keyed by image source: one maps a source to its AnimationInfo, the other
 * to the set of Image controls that use it. AddUsage and RemoveUsage keep the user sets, and
 * removing a source's last user drops both its user set and its AnimationInfo. Set, Get and Remove
 * work on the AnimationInfo table alone and leave the user sets as they are. Keys match sources by
 * resolved absolute URI, so two BitmapImage objects loaded from the same address share one entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Shares one AnimationInfo per image source among the images that show it, matched by source
    /// address rather than by object.
    /// </summary>
    internal static class GifAnimationCache
    {
        /// <summary>
        /// One AnimationInfo per source key; an entry stays until Remove is called or the key's
        /// last user goes away.
        /// </summary>
        private static readonly Dictionary<SourceKey, AnimationInfo> contexts = new Dictionary<SourceKey, AnimationInfo>();
        /// <summary>
        /// Image controls currently showing each source; a key exists here only while its set has
        /// at least one image.
        /// </summary>
        private static readonly Dictionary<SourceKey, HashSet<Image>> imageUsers = new Dictionary<SourceKey, HashSet<Image>>();

        public static void AddUsage(ImageSource source, Image image)
        {
            SourceKey key = new SourceKey(source);
            HashSet<Image> images;
            if (!GifAnimationCache.imageUsers.TryGetValue(key, out images))
                GifAnimationCache.imageUsers[key] = images = new HashSet<Image>();
            // A HashSet ignores a duplicate, so adding the same image twice still counts as one
            // usage and one RemoveUsage undoes it.
            bool flag = images.Add(image);
        }

        public static void RemoveUsage(ImageSource source, Image image)
        {
            SourceKey key = new SourceKey(source);
            HashSet<Image> images;
            // Nothing is dropped unless the image was registered and was the last one left for
            // this source.
            if (GifAnimationCache.imageUsers.TryGetValue(key, out images) && images.Remove(image) && images.Count == 0)
            {
                // The last user is gone, so the shared AnimationInfo is discarded along with the
                // empty user set.
                bool disableFile = GifAnimationCache.contexts.Remove(key);
                bool flag = GifAnimationCache.imageUsers.Remove(key);
            }
        }

        public static void Set(ImageSource source, AnimationInfo context)
        {
            SourceKey key = new SourceKey(source);
            // Overwrites any AnimationInfo already stored for an equal source.
            GifAnimationCache.contexts[key] = context;
        }

        public static void Remove(ImageSource source)
        {
            SourceKey key = new SourceKey(source);
            bool flag = GifAnimationCache.contexts.Remove(key);
        }

        public static AnimationInfo Get(ImageSource source)
        {
            SourceKey key = new SourceKey(source);
            AnimationInfo outlineContext;
            // When no entry exists, TryGetValue leaves the default AnimationInfo value, and that
            // is returned.
            GifAnimationCache.contexts.TryGetValue(key, out outlineContext);
            return outlineContext;
        }

        private struct SourceKey
        {
            private readonly ImageSource source;

            public SourceKey(ImageSource source)
            {
                this.source = source;
            }

            private bool EqualsKey(SourceKey other)
            {
                return GifAnimationCache.AreSourcesEqual(this.source, other.source);
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                if ((object)this == obj)
                    return true;
                // The type check means the cast below only runs when obj is a boxed SourceKey.
                if (obj.GetType() != ((object)this).GetType())
                    return false;
                else
                    return this.EqualsKey((SourceKey)obj);
            }

            public override int GetHashCode()
            {
                // Equal URIs give equal hashes. A null source, and any source without a resolvable
                // URI, all hash to 0.
                return GifAnimationCache.GetSourceHashCode(this.source);
            }
        }

        private static int GetSourceHashCode(ImageSource source)
        {
            if (source != null)
            {
                Uri uri = GifAnimationCache.GetUri(source);
                if (uri != (Uri)null)
                    return ((object)uri).GetHashCode();
            }
            return 0;
        }

        private static bool AreSourcesEqual(ImageSource first, ImageSource second)
        {
            if (object.Equals(first, second))
                return true;
            // True when exactly one of the two is null.
            if (first == null != (second == null))
                return false;
            if (first.GetType() != second.GetType())
                return false;
            Uri uri1 = GifAnimationCache.GetUri(first);
            Uri uri2 = GifAnimationCache.GetUri(second);
            // A source with no resolvable URI equals another only if object.Equals matched it
            // above.
            if (uri1 != (Uri)null)
                return uri1 == uri2;
            else
                return false;
        }

        private static Uri GetUri(ImageSource image)
        {
            BitmapImage bitmapImage = image as BitmapImage;
            if (bitmapImage != null && bitmapImage.UriSource != (Uri)null)
            {
                if (bitmapImage.UriSource.IsAbsoluteUri)
                    return bitmapImage.UriSource;
                if (bitmapImage.BaseUri != (Uri)null)
                    return new Uri(bitmapImage.BaseUri, bitmapImage.UriSource);
            }
            BitmapFrame bitmapFrame = image as BitmapFrame;
            if (bitmapFrame != null)
            {
                string originalString = ((object)bitmapFrame).ToString();
                // A ToString result equal to the type's full name is treated as meaning the frame
                // has no address.
                if (originalString != ((object)bitmapFrame).GetType().FullName)
                {
                    Uri result;
                    if (Uri.TryCreate(originalString, UriKind.RelativeOrAbsolute, out result))
                    {
                        if (result.IsAbsoluteUri)
                            return result;
                        if (bitmapFrame.BaseUri != (Uri)null)
                            return new Uri(bitmapFrame.BaseUri, result);
                    }
                }
            }
            return (Uri)null;
        }
    }
}
