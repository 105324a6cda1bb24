// Stand-in for Silverlight's bridge to the hosting HTML page (System.Windows.Browser). No browser page hosts the
// application here, so there is no script to run, as when Silverlight runs out of the browser.
using System;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window
        {
            get { return new HtmlWindow(); }
        }
    }

    public sealed class HtmlWindow
    {
        internal HtmlWindow()
        {
        }

        public object Eval(string code)
        {
            throw new InvalidOperationException("No HTML page hosts this application, so there is no script to run.");
        }
    }
}
