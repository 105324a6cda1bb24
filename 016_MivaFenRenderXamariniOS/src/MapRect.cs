/*
 * Keeps an ordered list of DiskType entries and trims its tail using one entry's ReplaceProcess
 * answer about another. BookmarkService only declares virtual hooks that do nothing or return
 * zero. BitmapList passes its two doubles to DiskType and keeps an int.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BitmapList : DiskType
    {
        internal int rootCaption;
        internal BitmapList userDataCount;

        internal BitmapList(double nameInstance, double queryInstance, int childFont) : base(nameInstance, queryInstance)
        {
            rootCaption = childFont;
        }
    }

    internal class BookmarkService
    {
        public BookmarkService()
        {
        }

        internal virtual void BatchBuildConfig(double nameInstance, double queryInstance, int childFont)
        {
        }

        internal virtual void ShowNetwork(int nameInstance)
        {
        }

        internal virtual int IncreaseSolution(ref double nameInstance, ref double queryInstance)
        {
            return 0;
        }

        internal virtual void DetachActivity()
        {
        }
    }

    internal class ActivityHelper
    {
        internal List<DiskType> nameInstance;

        internal ActivityHelper()
        {
            nameInstance = new List<DiskType>();
        }

        /// <summary>
        /// With two or more entries, the last one is removed when the entry before it answers false
        /// to ReplaceProcess. The new entry is then appended in either case, so the count grows by
        /// one or stays the same.
        /// </summary>
        internal void CloseMemory(DiskType nameInstance)
        {
            int serviceID = this.nameInstance.Count;
            if (serviceID > 1)
            {
                if (!this.nameInstance[serviceID - 2].ReplaceProcess(this.nameInstance[serviceID - 1]))
                {
                    this.nameInstance.RemoveAt(serviceID - 1);
                }
            }
            this.nameInstance.Add(nameInstance);
        }

        internal void RegisterAssistant(DiskType nameInstance)
        {
            if (this.nameInstance.Count > 0)
            {
                this.nameInstance[this.nameInstance.Count - 1] = nameInstance;
                return ;
            }
            this.nameInstance.Add(nameInstance);
        }

        /// <summary>
        /// The first loop runs while the next-to-last entry rejects the last one: the last entry
        /// takes its place, so the list shrinks by one. It stops on acceptance or when one entry is
        /// left. When the flag is set, the second loop removes the last entry for as long as it
        /// rejects entry 0.
        /// </summary>
        internal void NavigateFile(bool nameInstance)
        {
            int serviceID = this.nameInstance.Count;
            while (serviceID > 1)
            {
                if (this.nameInstance[serviceID - 2].ReplaceProcess(this.nameInstance[serviceID - 1]))
                    break;
                var cmpInfo = this.nameInstance[serviceID - 1];
                this.nameInstance.RemoveAt(serviceID - 1);
                serviceID = this.nameInstance.Count;
                this.nameInstance[serviceID - 1] = cmpInfo;
            }
            if (!nameInstance)
                return;

            while (serviceID > 1)
            {
                if (this.nameInstance[serviceID - 1].ReplaceProcess(this.nameInstance[0]))
                    break;

                this.nameInstance.RemoveAt(serviceID - 1);
                serviceID = this.nameInstance.Count;
            }
        }
    }
}
