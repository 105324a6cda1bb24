/*
 * Keeps two strings and a string array given to the constructor, plus a serializer that is set
 * only through its property, each exposed through a read-write property with no checks.
 */
using System;
using MivaFen.SaveActionsUTCDevice;
using MivaFen.ActionsSerialization;
namespace MivaFen.Mono
{
    internal class DeviceToken
    {
        private string containerEnabled;
        private string lockList;
        /// <summary>
        /// The constructor and setter keep the caller's array reference rather than a copy, so
        /// later changes to that array show through SearchLine.
        /// </summary>
        private String[] activeUri;
        /// <summary>
        /// Stays null until DisconnectProcess is assigned, because the constructor does not set it.
        /// </summary>
        private SolutionSerializer userDataPosition;

        internal DeviceToken(string containerEnabled, string lockList, String[] activeUri)
        {
            this.containerEnabled = containerEnabled;
            this.lockList = lockList;
            this.activeUri = activeUri;
        }

        internal string ReduceView
        {
            get { return containerEnabled; }
            set { containerEnabled = value; }
        }

        internal string AllocateContext
        {
            get { return lockList; }
            set { lockList = value; }
        }

        internal String[] SearchLine
        {
            get { return activeUri; }
            set { activeUri = value; }
        }

        internal SolutionSerializer DisconnectProcess
        {
            get { return userDataPosition; }
            set { userDataPosition = value; }
        }
    }
}
