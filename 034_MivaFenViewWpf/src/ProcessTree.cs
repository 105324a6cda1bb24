/*
 * Keeps two static maps keyed by image source: cached animation data (ProcessTree) and the set of
 * Image controls that use each source. Two sources count as the same key when both resolve to
 * equal absolute URIs. A source without a URI matches only itself, or null matches null. Images
 * are registered with EnableControl and released with ConnectStub. Once the last image for a
 * source is released, its cached data is dropped as well. ViewIcon stores data, Get reads it, and
 * TestCondition drops it directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace MivaFen.View.Wpf {
  internal static class ProjectTree {
    private static readonly Dictionary<SourceKey, ProcessTree> animationData = new Dictionary<SourceKey, ProcessTree>();
    private static readonly Dictionary<SourceKey, HashSet<Image>> imagesBySource = new Dictionary<SourceKey, HashSet<Image>>();

    /// <summary>
    /// Wraps a source so that dictionary lookups compare resolved URIs rather than object
    /// references.
    /// </summary>
    private struct SourceKey {
      private readonly ImageSource source;

      public SourceKey(ImageSource source) {
        this.source = source;
      }

      private bool EqualsKey(SourceKey other) {
        return AreSourcesEqual(this.source, other.source);
      }

      public override bool Equals(object obj) {
        if (obj == null) {
          return false;
        }
        if ((object)this == obj) {
          return true;
        }
        if (obj.GetType() != this.GetType()) {
          return false;
        }
        return EqualsKey((SourceKey)obj);
      }

      /// <summary>
      /// Every source without a resolvable URI hashes to 0, which agrees with AreSourcesEqual
      /// treating such sources as equal only by reference.
      /// </summary>
      public override int GetHashCode() {
        return GetSourceHashCode(source);
      }

      private static int GetSourceHashCode(ImageSource source) {
        if (source != null) {
          Uri uri = GetUri(source);
          if (uri != null) {
            return uri.GetHashCode();
          }
        }
        return 0;
      }

      private static bool AreSourcesEqual(ImageSource first, ImageSource second) {
        // This covers the same instance, and two nulls.
        if (object.Equals(first, second)) {
          return true;
        }
        // Exactly one side is null.
        if (first == null != (second == null)) {
          return false;
        }
        if (first.GetType() != second.GetType()) {
          return false;
        }
        Uri firstUri = GetUri(first);
        Uri secondUri = GetUri(second);
        // When the first source has no URI, the result is false even if the second also lacks one.
        // Such sources matched only through the reference check above.
        if (firstUri != null) {
          return firstUri == secondUri;
        }
        return false;
      }

      private static Uri GetUri(ImageSource image) {
        System.Windows.Media.Imaging.BitmapImage bitmap = image as System.Windows.Media.Imaging.BitmapImage;
        if (bitmap != null && bitmap.UriSource != null) {
          if (bitmap.UriSource.IsAbsoluteUri) {
            return bitmap.UriSource;
          }
          if (bitmap.BaseUri != null) {
            return new Uri(bitmap.BaseUri, bitmap.UriSource);
          }
        }
        System.Windows.Media.Imaging.BitmapFrame frame = image as System.Windows.Media.Imaging.BitmapFrame;
        if (frame != null) {
          string text = frame.ToString();
          // A ToString result equal to the type's full name is taken to mean the frame carries no
          // URI text.
          if (text != frame.GetType().FullName) {
            Uri uri;
            if (Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out uri)) {
              if (uri.IsAbsoluteUri) {
                return uri;
              }
              if (frame.BaseUri != null) {
                return new Uri(frame.BaseUri, uri);
              }
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// The set ignores an image that is already registered under this source.
    /// </summary>
    public static void EnableControl(ImageSource source, Image image) {
      SourceKey key = new SourceKey(source);
      HashSet<Image> images;
      if (!imagesBySource.TryGetValue(key, out images)) {
        imagesBySource[key] = images = new HashSet<Image>();
      }
      images.Add(image);
    }

    public static void ConnectStub(ImageSource source, Image image) {
      SourceKey key = new SourceKey(source);
      HashSet<Image> images;
      if (imagesBySource.TryGetValue(key, out images)) {
        // Cleanup runs only when the image was actually registered. Removing the empty set and the
        // cached data together ties the cache's lifetime to its users.
        if (images.Remove(image)) {
          if (images.Count == 0) {
            animationData.Remove(key);
            imagesBySource.Remove(key);
          }
        }
      }
    }

    /// <summary>
    /// Replaces any data already stored for an equal source. Data stored with no image registered
    /// stays until TestCondition removes it.
    /// </summary>
    public static void ViewIcon(ImageSource source, ProcessTree data) {
      SourceKey key = new SourceKey(source);
      animationData[key] = data;
    }

    public static void TestCondition(ImageSource source) {
      SourceKey key = new SourceKey(source);
      animationData.Remove(key);
    }

    /// <summary>
    /// Returns null when nothing is cached for the source.
    /// </summary>
    public static ProcessTree Get(ImageSource source) {
      SourceKey key = new SourceKey(source);
      ProcessTree data;
      animationData.TryGetValue(key, out data);
      return data;
    }
  }

  /// <summary>
  /// Holds the values given at construction. The collection is kept by reference, so changes made
  /// to it are visible here.
  /// </summary>
  internal class ProcessTree {
    private readonly System.Windows.Media.Animation.ObjectKeyFrameCollection keyFrames;
    private readonly System.Windows.Duration duration;
    private readonly int repeatCount;

    public ProcessTree(System.Windows.Media.Animation.ObjectKeyFrameCollection keyFrames, System.Windows.Duration duration, int repeatCount) {
      this.keyFrames = keyFrames;
      this.duration = duration;
      this.repeatCount = repeatCount;
    }

    public System.Windows.Media.Animation.ObjectKeyFrameCollection KeyFrames {
      get {
        return keyFrames;
      }
    }

    public System.Windows.Duration Duration {
      get {
        return duration;
      }
    }

    public int RepeatCountFromMetadata {
      get {
        return repeatCount;
      }
    }
  }
}
