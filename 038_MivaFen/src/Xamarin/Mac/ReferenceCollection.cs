/*
 * Bundles one MethodTree with three strings in a mutable holder. The constructor stores all four
 * values as given, and each property reads or replaces one of them with no checks or side effects.
 */
using AppKit;
using Foundation;

using System;

using MivaFen;
using MivaFen.Display;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

using Xamarin.Mac;

namespace MivaFen.Xamarin.Mac {
    #pragma warning disable 1591

    internal class ReferenceCollection {

        private MethodTree activeOptions;

        private string parentFilter;

        private string messageCount;

        private string cancelID;

        /// <summary>
        /// No argument is checked, so null references pass straight through to the properties.
        /// </summary>
        internal ReferenceCollection(MethodTree activeOptions, string parentFilter, string messageCount, string cancelID) {
            this.activeOptions = activeOptions;
            this.parentFilter = parentFilter;
            this.messageCount = messageCount;
            this.cancelID = cancelID;
        }

        /// <summary>
        /// Returns the stored reference itself, so changes made to that MethodTree are seen by
        /// every holder of it.
        /// </summary>
        internal MethodTree CheckNode {
            get {
                return activeOptions;
            }
            set {
                activeOptions = value;
            }
        }

        internal String OrderMenuItem {
            get {
                return parentFilter;
            }
            set {
                parentFilter = value;
            }
        }

        internal String BuildAspect {
            get {
                return messageCount;
            }
            set {
                messageCount = value;
            }
        }

        internal String CheckVector {
            get {
                return cancelID;
            }
            set {
                cancelID = value;
            }
        }

    } // class

    #pragma warning restore 1591

} // namespace MivaFen.Xamarin.Mac
