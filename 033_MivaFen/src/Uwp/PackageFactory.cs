/*
 * Holds a DialogInvoker together with three strings, all taken at construction and each exposed
 * through a read-write property, so any holder can replace them later. Nothing is validated, so
 * null arguments are stored as given.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen;

namespace MivaFen.Uwp
{
    internal class PackageFactory
    {
        private DialogInvoker invoker;

        private String firstText;

        private String secondText;

        private String thirdText;

        internal PackageFactory(DialogInvoker invoker, String firstText, String secondText, String thirdText)
        {
            this.invoker = invoker;
            this.firstText = firstText;
            this.secondText = secondText;
            this.thirdText = thirdText;
        }

        /// <summary>
        /// Returns the invoker passed to the constructor unless a caller has since replaced it
        /// through this setter.
        /// </summary>
        internal DialogInvoker HideRegistry
        {
            get
            {
                return this.invoker;
            }
            set
            {
                this.invoker = value;
            }
        }

        /// <summary>
        /// RebuildActivity, RegisterView and ExtractResource map, in that order, to the
        /// constructor's second, third and fourth arguments.
        /// </summary>
        internal String RebuildActivity
        {
            get
            {
                return this.firstText;
            }
            set
            {
                this.firstText = value;
            }
        }

        internal String RegisterView
        {
            get
            {
                return this.secondText;
            }
            set
            {
                this.secondText = value;
            }
        }

        internal String ExtractResource
        {
            get
            {
                return this.thirdText;
            }
            set
            {
                this.thirdText = value;
            }
        }
    }
}
