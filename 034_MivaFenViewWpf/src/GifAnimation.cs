using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Shows an animated GIF in an Image: the frames of the source are played in a loop, each for the
    /// delay its frame metadata gives (100 ms when it gives none). A source with one frame is shown as is.
    /// </summary>
    internal static class GifAnimation
    {
        internal static void SetAnimatedSource(Image image, BitmapImage source)
        {
            image.BeginAnimation(Image.SourceProperty, null);
            image.Source = source;
            if (source == null || source.UriSource == null)
            {
                return;
            }

            BitmapDecoder decoder = BitmapDecoder.Create(source.UriSource, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            if (decoder.Frames.Count < 2)
            {
                return;
            }

            ObjectAnimationUsingKeyFrames animation = new ObjectAnimationUsingKeyFrames();
            TimeSpan time = TimeSpan.Zero;
            foreach (BitmapFrame frame in decoder.Frames)
            {
                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                BitmapMetadata metadata = frame.Metadata as BitmapMetadata;
                object delay = metadata != null && metadata.ContainsQuery("/grctlext/Delay") ? metadata.GetQuery("/grctlext/Delay") : null;
                // The GIF delay is given in hundredths of a second.
                time += TimeSpan.FromMilliseconds(delay is ushort && (ushort)delay > 0 ? (ushort)delay * 10 : 100);
            }
            animation.Duration = time;
            animation.RepeatBehavior = RepeatBehavior.Forever;
            image.BeginAnimation(Image.SourceProperty, animation);
        }
    }
}
