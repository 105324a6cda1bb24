/*
 * Keeps an array under lastCategory to which callers append through DisconnectXmlFile. The public
 * constructor stores the type marker and an empty array. The internal constructor takes over an
 * existing dictionary unchanged.
 */
using System;

namespace MivaFen.Inspector
{
    public class StoreSet : OutlineOptions
    {
        public StoreSet() : base(XmlFileQueue.ScalarSchemaFile)
        {
            this.DetachControl[SolutionEventArgs.messageDisposed] = SolutionEventArgs.propStoreInstance;
            this.DetachControl[SolutionEventArgs.lastCategory] = new QueueOptions();
        }

        internal StoreSet(QueueType firstContainer, System.Collections.Generic.Dictionary<QueueType, OutlineOptions> activeAddress) : base(XmlFileQueue.SchemaPath, firstContainer, activeAddress)
        {
        }

        /// <summary>
        /// Appends the argument's OrderPackage to the array, after checking for a null argument.
        /// When the entry is missing, a new array is created and attached.
        /// </summary>
        public void DisconnectXmlFile(OptionsDesigner firstContainer)
        {
            if (firstContainer == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(683136));
            }

            QueueOptions dbNameLst = this.DetachControl[SolutionEventArgs.lastCategory] as QueueOptions;

            if (dbNameLst == null)
            {
                dbNameLst = new QueueOptions();

                this.DetachControl[SolutionEventArgs.lastCategory] = dbNameLst;
            }

            // The append happens only when the array already reports a count above 0 through
            // AttachAspect. Otherwise InvalidOperationException is thrown.
            if (dbNameLst.AttachAspect == 0)
            {
                throw new InvalidOperationException(ImageOptionsAspectDesigner.BuildDomain(683143));
            }

            dbNameLst.DisposeOutline(firstContainer.OrderPackage);
        }
    }
}
