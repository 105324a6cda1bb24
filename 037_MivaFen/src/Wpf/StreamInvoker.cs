/*
 * Writes a PDF stream object whose data comes from a Stream written out by the activeCategory
 * delegate. WriteNoCheck records the object's output position, writes the object's start through
 * MethodQueue and ProcessTreeNode, and brackets the delegate's output with stream markers. It then
 * stores the byte count in Length, which is wrapped in a GroupAttribute so its number can be set
 * after the data has been written.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class StreamInvoker : PdfCosStream
    {
        protected Stream colorHandle;
        bool fontInitialized;
        internal TeltanexOptions activeCategory;

		internal StreamInvoker(Stream valuesEnabled, bool optionsCollection)
            : base()
        {
            colorHandle = valuesEnabled;
            fontInitialized = optionsCollection;
			GroupAttribute length = new GroupAttribute(new PdfCosNumber());
            base[PdfNames.Length] = length;
        }

        internal bool ResolveStream { get { return fontInitialized; } set { fontInitialized = value; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(609686),
                ChangeResource, SequenceNumber, base.ToString());
        }

		internal override void DisposeForm(MethodSet valuesEnabled, long optionsCollection)
		{
            if (SaveLine || !valuesEnabled.OrderTreeNode)
            {
                // saveContextID is set by WriteNoCheck, so the object is written once per save
                // context whose BatchBuildForm differs from the last one.
                if (valuesEnabled.BatchBuildForm != saveContextID)
                {
                    WriteNoCheck(valuesEnabled, optionsCollection);
                }
            }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            MethodSet saveContext = saveContextObj as MethodSet;

            saveContextID = saveContext.BatchBuildForm;

            // Records the output position under this object's number before anything is written.
            saveContext.SelectGroup[ChangeResource] = saveContext.Build.Position;

            MethodQueue.ExtractIcon(saveContext.Build, new long[] { ChangeResource });

            saveContext.Build.Write(PdfCosObject.generatorCache, 0, PdfCosObject.reasonHandle);

            ProcessTreeNode(saveContext, ChangeResource);

            saveContext.Build.Write(PdfCosObject.currentVersion, 0, PdfCosObject.valuesAvailable);

            // Length counts only what the delegate writes between the two markers; with no
            // delegate it is 0.
            long startingObjPosition = saveContext.Build.Position;

            if (activeCategory != null)
            {
                activeCategory(colorHandle, saveContext, ChangeResource);
            }

            long endingObjPosition = saveContext.Build.Position;

            saveContext.Build.Write(PdfCosObject.childSyncObject, 0, PdfCosObject.currentManager);
            saveContext.Build.Write(PdfCosObject.nextUrl, 0, PdfCosObject.nextUserData);

            ((base[PdfNames.Length] as GroupAttribute).SplitDirectory as PdfCosNumber).Value = (endingObjPosition - startingObjPosition);

            // The source stream is disposed only when the constructor flag was set, and only after
            // its data has been written.
            if (fontInitialized)
            {
                colorHandle.Dispose();
            }
        }
    }
}
