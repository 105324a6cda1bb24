// Stand-in for Silverlight's application model (System.Windows.Application, Deployment, the dispatcher and
// package resources). There is no browser plug-in: Deployment.Start plays its part and raises Startup, and the
// folder of the application's assembly stands for its package (.xap).
using System;
using System.IO;
using System.Windows.Resources;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;

        public event EventHandler Exit;

        // Nothing here raises it: an exception leaves the stand-in to its caller.
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// A relative Uri names a file in the application package, here the folder of the application's assembly;
        /// null when it holds no such file.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            if (uriResource.IsAbsoluteUri)
            {
                throw new ArgumentException("The resource Uri must be relative to the application package.", "uriResource");
            }
            string package = Path.GetDirectoryName(Current.GetType().Assembly.Location);
            string path = Path.Combine(package, uriResource.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path), null) : null;
        }

        internal void OnStartup()
        {
            if (this.Startup != null)
            {
                this.Startup(this, new StartupEventArgs());
            }
        }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            this.ExceptionObject = ex;
            this.Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    public sealed class Deployment
    {
        static readonly Deployment current = new Deployment();

        readonly Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return this.dispatcher; }
        }

        /// <summary>
        /// What the plug-in does once it has created the package's application: raises its Startup event, whose
        /// handler sets the RootVisual shown on the page.
        /// </summary>
        public static void Start(Application application)
        {
            application.OnStartup();
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        // There is no UI message loop to queue on: the action runs at once, on the caller's thread.
        public void BeginInvoke(Action a)
        {
            a();
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            this.Stream = stream;
            this.ContentType = contentType;
        }

        public Stream Stream { get; private set; }

        public string ContentType { get; private set; }
    }
}
