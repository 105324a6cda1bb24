/*
 * Drives an Image's Source through a key-frame object animation on its own clock, offering pause,
 * resume, seek and frame queries. The clock runs only when it is neither paused by JoinToolbar nor
 * hidden through InsertToolbox, and each resume path checks the other flag first. Every change of
 * the image's Source raises Loaded, and completion of the animation raises a routed event on the
 * image. Dispose detaches the clock, both handlers and the Source.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MivaFen.View.Wpf
{
    internal class TeltanexTable : IDisposable
    {
        /// <summary>
        /// Shared by all instances; AddValueChanged keeps a reference to each image and handler
        /// until RemoveValueChanged runs in Dispose.
        /// </summary>
        private static readonly DependencyPropertyDescriptor sourceDescriptor; 
        private readonly Image image;
        private readonly ObjectAnimationUsingKeyFrames animation;
        private readonly AnimationClock clock;
        private readonly ClockController controller;
        private bool isPaused;
        private bool isHidden;

        static TeltanexTable()
        {
            sourceDescriptor = DependencyPropertyDescriptor.FromProperty(Image.SourceProperty , typeof(Image));
        }

        internal TeltanexTable(Image image, ObjectAnimationUsingKeyFrames animation, bool play)
        {
            this.image = image;
            this.animation = animation;
            this.animation.Completed += new EventHandler(animation_Completed);

            clock = this.animation.CreateClock();

            controller = clock.Controller;

            sourceDescriptor.AddValueChanged(image, image_SourceChanged);

            // Pausing before the clock is attached stops it advancing when play is false; it is
            // resumed only after IsPaused has been set.
            controller.Pause();
            this.image.ApplyAnimationClock(Image.SourceProperty, clock);
            this.IsPaused = !play;
            if (play)
                controller.Resume();
        }

        private void animation_Completed(object sender, EventArgs e)
        {
            image.RaiseEvent(new RoutedEventArgs(StreamManager.currentNames, image));
        }

        private void image_SourceChanged(object sender, EventArgs e)
        {
            OnLoaded();
        }

        internal int IncreaseFile
        {
            get { return this.animation.KeyFrames.Count; }
        }

        internal TimeSpan CloneView
        {
            get
            {
                // Automatic or Forever durations carry no TimeSpan, so they report zero.
                if (animation.Duration.HasTimeSpan)
                {
                    return animation.Duration.TimeSpan;
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }
        }

        internal bool IsPaused
        {
            get { return isPaused; }
            private set { isPaused = value; }
        }

        internal bool UncheckPage
        {
            get 
            {
                // True once the active period has ended and the clock is holding its value.
                return (clock.CurrentState == ClockState.Filling); 
            }
        }

        internal void UnregisterActivator(int index)
        {
            // Needs an index inside KeyFrames and a frame whose KeyTime holds a TimeSpan; the seek
            // is measured from the animation's begin time.
            ObjectKeyFrame frame = animation.KeyFrames[index];
            controller.Seek(frame.KeyTime.TimeSpan, TimeSeekOrigin.BeginTime);
        }

        internal int UnregisterMethod
        {
            get
            {
                // Index of the first frame at or after the clock's current time, or -1 when there
                // is none or CurrentTime is null, since a null makes every comparison false. With
                // frames at 0, 100 and 200 ms and a current time of 150 ms, the result is 2.
                var list = from frame in animation.KeyFrames.Cast<ObjectKeyFrame>().Select((p, i) => new {KeyTime = p.KeyTime.TimeSpan, Index = i})
                           where frame.KeyTime >= clock.CurrentTime
                           select frame;

                var first = list.FirstOrDefault();
                return first != null ? first.Index : -1;
            }
        }

        internal void JoinToolbar()
        {
            this.IsPaused = true;
            controller.Pause();
        }

        internal void UnregisterTemplate()
        {
            this.IsPaused = false;

            // While hidden the clock stays paused; InsertToolbox resumes it later if IsPaused is
            // still false.
            if (!isHidden)
            {
                controller.Resume();
            }
        }

        internal void InsertToolbox(bool isVisible)
        {
            // The argument becomes the new isHidden value: true pauses the clock, false resumes it
            // unless IsPaused is set, and repeating the current value does nothing.
            if (isVisible == isHidden)
            {
                return;
            }

            bool oldValue = isHidden;
            isHidden = isVisible;
            if (oldValue)
            {
                if (!IsPaused)
                {
                    controller.Resume();
                }
            }
            else
            {
                controller.Pause();
            }
        }

        internal event EventHandler Loaded;

        private void OnLoaded()
        {
            // Copying to a local means a handler removed between the check and the call cannot
            // cause a null invocation.
            EventHandler handler = this.Loaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        ~TeltanexTable()
        {
            // Passing false releases nothing; all cleanup happens only on the explicit Dispose
            // path.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the animation first restores the base Source value, which is then
                // cleared.
                this.image.BeginAnimation(Image.SourceProperty, null);
                // A new delegate for the same instance method compares equal, so this removes the
                // handler added in the constructor.
                this.animation.Completed -= new EventHandler(animation_Completed);
                sourceDescriptor.RemoveValueChanged(this.image, image_SourceChanged);
                this.image.Source = null;
            }
        }
    }
}
