/*
 * Turns embedded raw pixel resources into bitmaps and manages animated image sources for WPF Image
 * controls. Template picks a resource variant and DPI from the screen scale and copies the raw
 * bytes into a WriteableBitmap. PartitionLoader is a static registry that maps image sources,
 * compared by resolved URI, to their animation settings and to the Image controls that show them.
 * When the last control for a source is unregistered, its settings are dropped too. ProjectOptions
 * drives one keyframe animation on an Image's Source property and keeps a user pause separate from
 * an external suspend.
 */
using System;
using System.Windows.Data;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using System.Linq.Expressions;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Value converter that expects an AddinHelper as its value and a resource name as its
	/// parameter, and returns a BGRA bitmap or null.
	/// </summary>
	internal class Template : IValueConverter
	{
		public Template()
		{
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var helper = (AddinHelper)value;
			if(helper != null)
			{
				// The scale is relative to 96 DPI. For example, a ScreenDpi of 144 gives 1.5,
				// which selects the second branch with dpi 144. Any scale above 2 keeps the
				// initial values, the same as the 2x case.
				var scale = helper.UncheckDatabase.ScreenDpi / 96.0;
				var suffix = DatabaseLayout.CloneMenu(6053);
				var dpi = 192;
				if(scale <= 1)
				{
					suffix = DatabaseLayout.CloneMenu(6058);
					dpi = 96;
				}
				else if( scale <= 1.5)
				{
					suffix = DatabaseLayout.CloneMenu(6063);
					dpi = 144;
				}
				else if( scale <= 2)
				{
					suffix = DatabaseLayout.CloneMenu(6053);
					dpi = 192;
				}

				// The first two lines of the first resource hold the width and the height. The
				// second resource holds the raw pixel bytes, and both URIs are built from the same
				// parameter and suffix.
				var reader = new System.IO.StreamReader(System.Windows.Application.GetResourceStream(new Uri(string.Format(DatabaseLayout.CloneMenu(6068), parameter, suffix))).Stream);
				var width = int.Parse(reader.ReadLine());
				var height = int.Parse(reader.ReadLine());
				var data = System.Windows.Application.GetResourceStream(new Uri(string.Format(DatabaseLayout.CloneMenu(6272), parameter, suffix)));
				var pixels = new byte[data.Stream.Length];
				data.Stream.Read(pixels, 0, pixels.Length);

				try
				{
					// The pixel data is assumed to be tightly packed Bgra32, 4 bytes per pixel.
					// Any failure while building the bitmap is swallowed, and the converter then
					// returns null.
					var bitmap = new System.Windows.Media.Imaging.WriteableBitmap(width, height, dpi, dpi, System.Windows.Media.PixelFormats.Bgra32, null);
					bitmap.Lock();
					System.Runtime.InteropServices.Marshal.Copy(pixels, 0, bitmap.BackBuffer, pixels.Length);
					bitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, width, height));
					bitmap.Unlock();
					return bitmap;
				}
				catch
				{
				}
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	internal static class PartitionLoader
	{
		/// <summary>
		/// Both dictionaries are keyed by ImageSourceKey. Distinct ImageSource objects that resolve
		/// to the same URI therefore share one entry.
		/// </summary>
		private static readonly Dictionary<ImageSourceKey, AspectSettings> animations = new Dictionary<ImageSourceKey, AspectSettings>();
		private static readonly Dictionary<ImageSourceKey, HashSet<Image>> imageControls = new Dictionary<ImageSourceKey, HashSet<Image>>();

		/// <summary>
		/// Registers an Image as showing the given source, creating the set on first use. Adding
		/// the same Image twice has no effect, because it is a HashSet.
		/// </summary>
		public static void BatchBuild(ImageSource source, Image image)
		{
			var key = new ImageSourceKey(source);
			HashSet<Image> images;
			if(!imageControls.TryGetValue(key, out images))
			{
				imageControls[key] = images = new HashSet<Image>();
			}

			images.Add(image);
		}

		/// <summary>
		/// Unregisters an Image. Settings are dropped only when this removal empties the set; an
		/// unknown source or image changes nothing.
		/// </summary>
		public static void SortOutline(ImageSource source, Image image)
		{
			var key = new ImageSourceKey(source);
			HashSet<Image> images;
			if(imageControls.TryGetValue(key, out images))
			{
				if(images.Remove(image))
				{
					if(images.Count == 0)
					{
						// No more views showing this animated image.
						animations.Remove(key);
						imageControls.Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// Stores or overwrites the animation settings for a source, without touching the set of
		/// controls.
		/// </summary>
		public static void FindView(ImageSource source, AspectSettings settings)
		{
			var key = new ImageSourceKey(source);
			animations[key] = settings;
		}

		public static void EnableNetwork(ImageSource source)
		{
			var key = new ImageSourceKey(source);
			animations.Remove(key);
		}

		/// <summary>
		/// Returns null when no settings are stored for the source.
		/// </summary>
		public static AspectSettings Get(ImageSource source)
		{
			var key = new ImageSourceKey(source);
			AspectSettings settings;
			animations.TryGetValue(key, out settings);
			return settings;
		}

		/// <summary>
		/// Dictionary key that gives an ImageSource URI-based equality. Sources with no resolvable
		/// URI all hash to 0 and match only when object.Equals holds.
		/// </summary>
		private struct ImageSourceKey
		{
			private readonly ImageSource source;

			public ImageSourceKey(ImageSource source)
			{
				this.source = source;
			}

			private bool EqualsKey(ImageSourceKey other)
			{
				return AreSourcesEqual(source, other.source);
			}

			public override bool Equals(object obj)
			{
				if(obj == null)
				{
					return false;
				}

				if(ReferenceEquals(this, obj))
				{
					return true;
				}

				if(obj.GetType() != GetType())
				{
					return false;
				}

				return EqualsKey((ImageSourceKey)obj);
			}

			public override int GetHashCode()
			{
				return GetSourceHashCode(source);
			}

			private static int GetSourceHashCode(ImageSource source)
			{
				if(source != null)
				{
					var uri = GetUri(source);
					if(uri != null)
					{
						return uri.GetHashCode();
					}
				}

				return 0;
			}

			/// <summary>
			/// Two sources match when object.Equals holds, including when both are null. Otherwise
			/// both must be non-null, of the same runtime type, and have equal non-null resolved
			/// URIs.
			/// </summary>
			private static bool AreSourcesEqual(ImageSource first, ImageSource second)
			{
				if(Equals(first, second))
				{
					return true;
				}

				if((first == null) != (second == null))
				{
					return false;
				}

				if(first.GetType() != second.GetType())
				{
					return false;
				}

				var firstUri = GetUri(first);
				var secondUri = GetUri(second);
				if(firstUri != null)
				{
					return firstUri == secondUri;
				}

				return false;
			}

			/// <summary>
			/// A relative UriSource is combined with BaseUri; without a BaseUri it yields no URI.
			/// For a BitmapFrame, ToString is used only when it returns something other than the
			/// type's full name, and only if that text parses as a URI.
			/// </summary>
			private static Uri GetUri(ImageSource image)
			{
				var bitmapImage = image as BitmapImage;
				if(bitmapImage != null)
				{
					if(bitmapImage.UriSource != null)
					{
						if(bitmapImage.UriSource.IsAbsoluteUri)
						{
							return bitmapImage.UriSource;
						}

						if(bitmapImage.BaseUri != null)
						{
							return new Uri(bitmapImage.BaseUri, bitmapImage.UriSource);
						}
					}
				}

				var frame = image as BitmapFrame;
				if(frame != null)
				{
					var text = frame.ToString();
					if(text != frame.GetType().FullName)
					{
						Uri frameUri;
						if(Uri.TryCreate(text, UriKind.RelativeOrAbsolute, out frameUri))
						{
							if(frameUri.IsAbsoluteUri)
							{
								return frameUri;
							}

							if(frame.BaseUri != null)
							{
								return new Uri(frame.BaseUri, frameUri);
							}
						}
					}
				}

				return null;
			}
		}
	}

	/// <summary>
	/// Immutable bundle of keyframes, total duration and a repeat count, as stored per source by
	/// PartitionLoader.
	/// </summary>
	internal class AspectSettings
	{
		readonly ObjectKeyFrameCollection keyFrames;
		readonly Duration duration;
		readonly int repeatCount;

		public AspectSettings(ObjectKeyFrameCollection keyFrames, Duration duration, int repeatCount)
		{
			this.keyFrames = keyFrames;
			this.duration = duration;
			this.repeatCount = repeatCount;
		}

		public ObjectKeyFrameCollection KeyFrames
		{
			get { return keyFrames; }
		}

		public Duration Duration
		{
			get { return duration; }
		}

		public int RepeatCountFromMetadata
		{
			get { return repeatCount; }
		}
	}

	internal class ProjectOptions : IDisposable
	{
		/// <summary>
		/// One descriptor is shared by all instances and is used to watch Image.Source changes on
		/// each instance's image.
		/// </summary>
		static readonly DependencyPropertyDescriptor sourceDescriptor;

		private readonly Image image;
		private readonly ObjectAnimationUsingKeyFrames animation;
		private readonly AnimationClock clock;
		private readonly ClockController clockController;

		private bool isPaused;
		private bool isSuspended;

		static ProjectOptions()
		{
			sourceDescriptor = DependencyPropertyDescriptor.FromProperty(Image.SourceProperty, typeof (Image));
		}

		/// <summary>
		/// The clock is paused before being applied so the animation does not start on its own. It
		/// is resumed only when autoStart is set, and IsPaused mirrors that choice.
		/// </summary>
		internal ProjectOptions(Image image, ObjectAnimationUsingKeyFrames animation, bool autoStart)
		{
			this.image = image;
			this.animation = animation;
			this.animation.Completed += AnimationOnCompleted;
			clock = this.animation.CreateClock();
			clockController = clock.Controller;

			sourceDescriptor.AddValueChanged(image, OnSourcePropertyChanged);
			clockController.Pause();
			this.image.ApplyAnimationClock(Image.SourceProperty, clock);
			IsPaused = !autoStart;
			if(autoStart)
			{
				clockController.Resume();
			}
		}

		/// <summary>
		/// Raises the routed event FunctionInvoker.wrapperSet on the image when the animation
		/// completes.
		/// </summary>
		void AnimationOnCompleted(object sender, EventArgs e)
		{
			image.RaiseEvent(new RoutedEventArgs(FunctionInvoker.wrapperSet, image));
		}

		/// <summary>
		/// The running clock replaces Image.Source at each keyframe, so every frame change raises
		/// urlMap.
		/// </summary>
		void OnSourcePropertyChanged(object sender, EventArgs e)
		{
			OnCurrentFrameChanged();
		}

		internal int OpenAddin
		{
			get { return animation.KeyFrames.Count; }
		}

		/// <summary>
		/// Returns zero when the duration is Automatic or Forever rather than a fixed span.
		/// </summary>
		internal TimeSpan EnableMethod
		{
			get
			{
				if(!animation.Duration.HasTimeSpan)
				{
					return TimeSpan.Zero;
				}

				return animation.Duration.TimeSpan;
			}
		}

		internal bool IsPaused
		{
			get { return isPaused; }
			private set { isPaused = value; }
		}

		/// <summary>
		/// True once the clock has passed its active period and is holding its final value.
		/// </summary>
		internal bool UncheckStore
		{
			get { return clock.CurrentState == ClockState.Filling; }
		}

		/// <summary>
		/// Seeks to the start time of the keyframe at the given index, measured from the beginning
		/// of the animation.
		/// </summary>
		internal void ReplaceForm(int index)
		{
			var keyFrame = animation.KeyFrames[index];
			clockController.Seek(keyFrame.KeyTime.TimeSpan, TimeSeekOrigin.BeginTime);
		}

		/// <summary>
		/// Index of the first keyframe whose time is at or after the current clock time. For
		/// example, with times 0, 100 and 200 ms at 150 ms it returns 2. It returns -1 when none
		/// qualifies or the clock has no current time.
		/// </summary>
		internal int InsertForm
		{
			get
			{
				var currentTime = clock.CurrentTime;
				var frame = animation.KeyFrames.Cast<ObjectKeyFrame>().Select((keyFrame, index) => new {Time = keyFrame.KeyTime.TimeSpan, Index = index}).FirstOrDefault(item => item.Time >= currentTime);

				return frame != null ? frame.Index : -1;
			}
		}

		internal void DisposePane()
		{
			IsPaused = true;
			clockController.Pause();
		}

		/// <summary>
		/// Clears the user pause, but the clock resumes only if it is not also suspended.
		/// </summary>
		internal void SortEditor()
		{
			IsPaused = false;
			if(!isSuspended)
			{
				clockController.Resume();
			}
		}

		/// <summary>
		/// Suspension is independent of IsPaused. Ending a suspension resumes playback only when
		/// the user has not paused, and repeating the current state does nothing.
		/// </summary>
		internal void PrintPage(bool suspend)
		{
			if(suspend == isSuspended) return;

			var wasSuspended = isSuspended;
			isSuspended = suspend;

			if (wasSuspended)
			{
				if(!IsPaused)
				{
					clockController.Resume();
				}
			}
			else
			{
				clockController.Pause();
			}
		}

		internal event EventHandler urlMap;

		void OnCurrentFrameChanged()
		{
			var handler = urlMap;
			if(handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		~ProjectOptions()
		{
			RegisterQueue(false);
		}

		public void Dispose()
		{
			RegisterQueue(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only an explicit Dispose detaches the animation, the event handlers and the Source. The
		/// finalizer path does nothing.
		/// </summary>
		protected virtual void RegisterQueue(bool disposing)
		{
			if(disposing)
			{
				image.BeginAnimation(Image.SourceProperty, null);
				animation.Completed -= AnimationOnCompleted;
				sourceDescriptor.RemoveValueChanged(image, OnSourcePropertyChanged);
				image.Source = null;
			}
		}
	}
}
