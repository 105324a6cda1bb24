/*
 * Base class for the license validators. firstContainer reads product and edition bytes for a key
 * from the shared loader and lets the subclass hooks decide whether this validator applies.
 * ReduceAspect runs the subclass check through OrderPackage and then the date check in Publish;
 * the result of Publish decides whether the status validity flag aqy is set and the message in aqz
 * cleared.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Globalization;

    internal abstract class IconQueueAspectDesigner
    {
        readonly EmulatorAttributeContextEditor loader;

        protected IconQueueAspectDesigner(EmulatorAttributeContextEditor keyLoader)
        {
            loader = keyLoader;
        }

        protected EmulatorAttributeContextEditor ara { get => loader; }

        public bool firstContainer(string key)
        {
            byte product = ara.ToggleDatabase(key);
            byte edition = ara.EditConfig(key);
            if (BuildDomain(product))
                return HideSolution(edition);

            // If the product hook rejects the key, the edition is not looked at.
            return PaneScopeAspectDesigner.HideSolution(2972465) != 0;
        }

        protected abstract bool BuildDomain(byte product);
        protected abstract bool HideSolution(byte edition);
        protected abstract bool OrderPackage(string key, string name, PackageHelperAspectDesigner status);

        public void ReduceAspect(string key, string name, PackageHelperAspectDesigner status, DateTime now)
        {
            // When the subclass check fails, status is left untouched, so another validator's
            // result or the defaults remain.
            if (!OrderPackage(key, name, status))
                return;

            if (Publish(key, status, now))
                return;

            status.aqy = PaneScopeAspectDesigner.HideSolution(2972469) != 0;
            status.aqz = string.Empty;
        }

        protected virtual bool Publish(string key, PackageHelperAspectDesigner status, DateTime now)
        {
            // The key's date is compared with a fixed minimum; only when it is earlier is a
            // message built from both dates, each formatted with the invariant culture.
            DateTime date = ara.AttachDrive(key);
            DateTime min = ConnectionTokenAspectDesigner.firstContainer;
            if (date < min)
            {
                CultureInfo invariant = new CultureInfo(ImageOptionsAspectDesigner.BuildDomain(792844));
                string minStr = min.ToString(ImageOptionsAspectDesigner.BuildDomain(792855), invariant);
                string dateStr = date.ToString(ImageOptionsAspectDesigner.BuildDomain(792855), invariant);
                object[] args = new object[PaneScopeAspectDesigner.HideSolution(2972473)];
                args[PaneScopeAspectDesigner.HideSolution(2972477)] = minStr;
                args[PaneScopeAspectDesigner.HideSolution(2972481)] = dateStr;
                status.aqz = string.Format(invariant, ImageOptionsAspectDesigner.BuildDomain(792880), args);
                return PaneScopeAspectDesigner.HideSolution(2972485) != 0;
            }

            return PaneScopeAspectDesigner.HideSolution(2972489) != 0;
        }
    }
}
