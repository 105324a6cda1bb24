/*
 * A singly linked node that carries two integers. Each instance points to the next one through
 * CloseConnection, and its two values come from the constructor and can be rewritten through
 * HideRegistry and RebuildActivity.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen;

namespace MivaFen.Uwp
{
    internal class FileFactory
    {
        /// <summary>
        /// Null marks the end of the chain, and the constructor leaves it null until
        /// CloseConnection is assigned.
        /// </summary>
        private FileFactory next;

        private Int32 first;

        private Int32 second;

        internal FileFactory(Int32 first, Int32 second)
        {
            this.first = first;
            this.second = second;
        }

        internal FileFactory CloseConnection
        {
            get
            {
                return this.next;
            }
            set
            {
                this.next = value;
            }
        }

        internal Int32 HideRegistry
        {
            get
            {
                return this.first;
            }
            set
            {
                this.first = value;
            }
        }

        internal Int32 RebuildActivity
        {
            get
            {
                return this.second;
            }
            set
            {
                this.second = value;
            }
        }
    }
}
