/*
 * Feeds bytes through an AspectProvider built over a stream with two fixed settings. The
 * IncreaseXmlFile overloads push data in, and the stream overload reads its source in 16 KB chunks
 * until Read returns 0. Afterwards, NavigateSelection calls JoinActivity, then BuildTextFile, and
 * rewinds the wrapped stream to position 0 so it can be read from the start.
 */
namespace MivaFen.Win
{
    using System.IO;
    using MivaFen.Core;

    internal class ImageScope
    {
        private Stream versionAvailable;
        private AspectProvider generator;
        /// <summary>
        /// 16 KB scratch buffer reused by every chunked read.
        /// </summary>
        private byte[] parentCaption = new byte[0x4000];

        internal ImageScope(Stream versionAvailable)
        {
            this.versionAvailable = versionAvailable;
            this.generator = new AspectProvider(versionAvailable, NetworkInfo.versionAvailable, NodeInvoker.urlPosition);
        }

        internal void IncreaseXmlFile(Stream versionAvailable)
        {
            int count = versionAvailable.Read(this.parentCaption, 0, this.parentCaption.Length);
            while (count > 0)
            {
                this.generator.ClearEditor(this.parentCaption, 0, count);
                count = versionAvailable.Read(this.parentCaption, 0, this.parentCaption.Length);
            }
        }

        internal void IncreaseXmlFile(byte[] versionAvailable, int generator, int parentCaption)
        {
            int num = this.generator.ClearEditor(versionAvailable, generator, parentCaption);
        }

        internal void NavigateSelection()
        {
            this.generator.JoinActivity();
            this.generator.BuildTextFile();
            // Rewinds only after both provider calls have run.
            this.versionAvailable.Position = 0L;
        }
    }
}
