/*
 * Plays a key-frame object animation on an Image's Source through an AnimationClock and its
 * ClockController. The constructor builds the clock, attaches it to Image.Source while paused, and
 * resumes it only when autoStart is set. Two flags decide whether the clock runs: the caller's
 * pause (IsPaused, set by SortStub and ChangePage) and an outside suspension (SaveSolution). The
 * clock advances only when neither is set. Each Source change raises wrapperMap, and completion
 * raises a routed event on the image. Dispose detaches the clock and both handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MivaFen.View.Wpf {
  internal class ProcessList : IDisposable {
    /// <summary>
    /// Created once for every instance and used to subscribe to Source changes on each wrapped
    /// image.
    /// </summary>
    private static readonly DependencyPropertyDescriptor sourceDescriptor;
    private readonly Image image;
    private readonly ObjectAnimationUsingKeyFrames animation;
    private readonly AnimationClock clock;
    private readonly ClockController controller;
    private bool isPaused;
    /// <summary>
    /// Kept apart from isPaused so that lifting a suspension does not restart an animation the
    /// caller paused.
    /// </summary>
    private bool isSuspended;

    static ProcessList() {
      sourceDescriptor = DependencyPropertyDescriptor.FromProperty(Image.SourceProperty, typeof(Image));
    }

    internal ProcessList(Image image, ObjectAnimationUsingKeyFrames animation, bool autoStart) {
      this.image = image;
      this.animation = animation;
      this.animation.Completed += new EventHandler(OnAnimationCompleted);
      clock = this.animation.CreateClock();
      controller = clock.Controller;
      sourceDescriptor.AddValueChanged(image, new EventHandler(OnSourceChanged));
      // The clock is paused before it is attached, so it starts advancing only after the autoStart
      // check below.
      controller.Pause();
      this.image.ApplyAnimationClock(Image.SourceProperty, clock);
      IsPaused = !autoStart;
      if (autoStart) {
        controller.Resume();
      }
    }

    private void OnAnimationCompleted(object sender, EventArgs e) {
      this.image.RaiseEvent(new RoutedEventArgs(ServerSet.queryInitialized, this.image));
    }

    private void OnSourceChanged(object sender, EventArgs e) {
      RaiseFrameChanged();
    }

    internal int CopyNetwork {
      get {
        return animation.KeyFrames.Count;
      }
    }

    internal TimeSpan ReplacePlugin {
      get {
        // An Automatic or Forever duration has no TimeSpan, so zero is returned for those.
        if (!animation.Duration.HasTimeSpan) {
          return TimeSpan.Zero;
        }
        return animation.Duration.TimeSpan;
      }
    }

    internal bool IsPaused {
      get {
        return isPaused;
      }
      private set {
        isPaused = value;
      }
    }

    internal bool ShowConnection {
      get {
        // Filling means the active period has ended and the last frame's value is being held.
        return clock.CurrentState == ClockState.Filling;
      }
    }

    /// <summary>
    /// The index must lie within KeyFrames, and the frame's KeyTime must be a TimeSpan. The seek is
    /// measured from the clock's begin time.
    /// </summary>
    internal void SortMenuItem(int index) {
      ObjectKeyFrame frame = animation.KeyFrames[index];
      controller.Seek(frame.KeyTime.TimeSpan, TimeSeekOrigin.BeginTime);
    }

    /// <summary>
    /// Index of the first key frame whose time is at or after the current time. With frames at 0,
    /// 100 and 200 ms and a current time of 150 ms, this gives 2. It gives -1 past the last frame,
    /// or when CurrentTime is null, because a lifted comparison with null is false.
    /// </summary>
    internal int ShowOptions {
      get {
        TimeSpan? currentTime = clock.CurrentTime;
        BitmapOptions<TimeSpan, int> frame = animation.KeyFrames.Cast<ObjectKeyFrame>()
          .Select((keyFrame, index) => new BitmapOptions<TimeSpan, int>(keyFrame.KeyTime.TimeSpan, index))
          .FirstOrDefault(item => item.Time >= currentTime);
        if (frame != null) {
          return frame.Index;
        }
        return -1;
      }
    }

    internal void SortStub() {
      IsPaused = true;
      controller.Pause();
    }

    internal void ChangePage() {
      IsPaused = false;
      if (!isSuspended) {
        controller.Resume();
      }
    }

    /// <summary>
    /// A repeated value is ignored. Entering suspension pauses the clock. Leaving it resumes the
    /// clock only if the caller has not paused it.
    /// </summary>
    internal void SaveSolution(bool suspended) {
      if (suspended == isSuspended) {
        return;
      }
      bool wasSuspended = isSuspended;
      isSuspended = suspended;
      if (wasSuspended) {
        if (!IsPaused) {
          controller.Resume();
          return;
        }
      } else {
        controller.Pause();
      }
    }

    internal event EventHandler wrapperMap;

    private void RaiseFrameChanged() {
      EventHandler handler = wrapperMap;
      if (handler != null) {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// The finalizer passes false, so no WPF object is touched from it.
    /// </summary>
    ~ProcessList() {
      LoadEditor(false);
    }

    public void Dispose() {
      LoadEditor(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void LoadEditor(bool disposing) {
      if (disposing) {
        // Passing null removes the attached clock from Source.
        image.BeginAnimation(Image.SourceProperty, null);
        animation.Completed -= new EventHandler(OnAnimationCompleted);
        // The new delegate has the same target and method, so it compares equal to the one added
        // and removal succeeds.
        sourceDescriptor.RemoveValueChanged(image, new EventHandler(OnSourceChanged));
        image.Source = null;
      }
    }
  }
}
