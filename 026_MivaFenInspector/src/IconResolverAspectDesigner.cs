/*
 * Specializes IconQueueAspectDesigner with its own two byte tests and its own OrderPackage and
 * Publish steps, all working through the base member ara.
 */
using BitMiracle.Jpeg2k;
using System;

namespace MivaFen.Inspector
{
    class IconResolverAspectDesigner : IconQueueAspectDesigner
    {
        #region Public Constructors

        public IconResolverAspectDesigner(EmulatorAttributeContextEditor firstContainer) : base(firstContainer)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Each of the two byte tests accepts exactly one value and rejects every other byte.
        /// </summary>
        protected override bool BuildDomain(byte firstContainer)
        {
            return firstContainer == PaneScopeAspectDesigner.HideSolution(2972569);
        }

        protected override bool HideSolution(byte firstContainer)
        {
            return firstContainer == PaneScopeAspectDesigner.HideSolution(2972573);
        }

        /// <summary>
        /// Ignores activeAddress and userDataDisposed and always passes the same fixed string to
        /// ara.SaveLine.
        /// </summary>
        protected override bool OrderPackage(string firstContainer, string activeAddress, PackageHelperAspectDesigner userDataDisposed)
        {
            return ara.SaveLine(firstContainer, ImageOptionsAspectDesigner.BuildDomain(793238));
        }

        protected override bool Publish(string firstContainer, PackageHelperAspectDesigner activeAddress, DateTime userDataDisposed)
        {
            DateTime ga = ara.AttachDrive(firstContainer);
            byte dtype = ara.ToggleDatabase(firstContainer);
            // Both conditions must hold. A matching byte with a date that is not earlier than
            // userDataDisposed falls through to the base Publish, and aqz is left untouched.
            if (BuildDomain(dtype) && ga < userDataDisposed)
            {
                activeAddress.aqz = ImageOptionsAspectDesigner.BuildDomain(793345);
                return true;
            }
            return base.Publish(firstContainer, activeAddress, userDataDisposed);
        }

        #endregion Protected Methods
    }
}
