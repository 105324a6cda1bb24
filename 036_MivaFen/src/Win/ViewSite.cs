/*
 * Loads a forms-data file from a path or a stream and collects its field values and annotations.
 * The parser's setup calls run in a fixed order, then the FDF dictionary is read: the Fields tree
 * becomes a Package of entries with dotted full names, Annots entries become PdfAnnotation
 * objects, and the F text is kept. Only a load with an empty name leaves the stream open.
 */
using System.Collections.Generic;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Annotations;
using MivaFen.Core.Cos;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Security;
namespace MivaFen.Win
{
    internal class ViewSite
    {
        /// <summary>
        /// Name recorded for the load; the input stream is closed after parsing unless this is the
        /// empty string.
        /// </summary>
        private string nextWrapper;
        private Package lockList;
        private List<PdfAnnotation> optionsHandle;
        /// <summary>
        /// Text of the F entry in the FDF dictionary, empty when that entry is absent, and null
        /// when there is no FDF dictionary.
        /// </summary>
        private string wrapperDisposed;
        protected ViewSite()
        {
            nextWrapper = "";
            lockList = new Package();
            optionsHandle = new List<PdfAnnotation>();
        }
        internal string ExitSolution
        {
            get { return nextWrapper; }
            set { nextWrapper = value; }
        }
        internal Package EditResource
        {
            get { return lockList; }
        }
        internal List<PdfAnnotation> DeploySelection
        {
            get { return optionsHandle; }
        }
        internal string GenerateConfig
        {
            get { return wrapperDisposed; }
        }
        public static ViewSite AddView(string nextWrapper)
        {
            // The stream is closed here only when loading throws; on success the parser step
            // closes it, because the path is not empty.
            FileStream streamRcdSrc = new FileStream(nextWrapper, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                return AddDomain(nextWrapper, streamRcdSrc);
            }
            catch
            {
                streamRcdSrc.Dispose();
                throw;
            }
        }
        internal static ViewSite AddDomain(Stream nextWrapper)
        {
            // The empty name keeps the caller's stream open after loading.
            return AddDomain("", nextWrapper);
        }
        /// <summary>
        /// The finally block runs for every non-null name, also when parsing throws, and the
        /// exception still propagates.
        /// </summary>
        internal static ViewSite AddDomain(string nextWrapper, Stream lockList)
        {
            ViewSite currentAddress = new ViewSite();
            currentAddress.ExitSolution = nextWrapper;
            try
            {
                currentAddress.ExitIcon(lockList);
            }
            finally
            {
                if (nextWrapper != null)
                {
                    currentAddress.FreeConfig();
                }
            }
            return currentAddress;
        }
        internal void FreeConfig()
        {
        }
        private void ExitIcon(Stream nextWrapper)
        {
            // The starting offset is passed on, so the data need not begin at offset zero of the
            // stream.
            long lockList = nextWrapper.Position;
            GroupEventArgs optionsHandle = new GroupEventArgs(nextWrapper);
            optionsHandle.PublishOptions(lockList);
            optionsHandle.DetachMenu();
            optionsHandle.OpenPackage();
            optionsHandle.ExitAction();
            PdfCosDictionary wrapperDisposed = optionsHandle.FormatView[PdfNames.FDF] as PdfCosDictionary;
            // Without an FDF dictionary nothing is collected.
            if (wrapperDisposed != null)
            {
                PdfCosArray currentAddress = wrapperDisposed[PdfNames.Fields] as PdfCosArray;
                if (currentAddress != null)
                {
                    ResolveConfig(currentAddress, "", this.lockList);
                }
                PdfCosArray filterHeader = wrapperDisposed[PdfNames.Annots] as PdfCosArray;
                if (filterHeader != null)
                {
                    for (int urlToken = 0; urlToken < filterHeader.Length; urlToken++)
                    {
                        // Array entries that are not dictionaries are skipped.
                        PdfCosDictionary messageID = filterHeader[urlToken] as PdfCosDictionary;
                        if (messageID != null)
                        {
                            PdfAnnotation propStore = PdfAnnotation.DisableTreeNode(messageID);
                            this.optionsHandle.Add(propStore);
                        }
                    }
                }
                this.wrapperDisposed = wrapperDisposed.SaveClient("F", "");
            }
            if (this.nextWrapper != "")
            {
                nextWrapper.Dispose();
            }
        }
        /// <summary>
        /// Walks a field array depth-first and joins the T entries with dots into full names; only
        /// leaves are added, so a parent "addr" with a child "city" gives "addr.city", and a
        /// missing T gives a segment such as "addr.".
        /// </summary>
        internal void ResolveConfig(PdfCosArray nextWrapper, string lockList, Package optionsHandle)
        {
            for (int wrapperDisposed = 0; wrapperDisposed < nextWrapper.Length; wrapperDisposed++)
            {
                PdfCosDictionary currentAddress = nextWrapper[wrapperDisposed] as PdfCosDictionary;
                string filterHeader = currentAddress.SaveClient("T", "");
                if (lockList != "")
                {
                    filterHeader = lockList + "." + filterHeader;
                }
                PdfCosArray urlToken = currentAddress[PdfNames.Kids] as PdfCosArray;
                // A Kids array that is missing or empty makes the node a leaf.
                if (urlToken != null && urlToken.Length != 0)
                {
                    ResolveConfig(urlToken, filterHeader, optionsHandle);
                }
                else
                {
                    ActivityResolver messageID = new ActivityResolver();
                    messageID.FreeConfig = filterHeader;
                    PdfCosArray propStore = currentAddress[PdfNames.V] as PdfCosArray;
                    // An array value is kept as one string per element; any other value is read as
                    // a string that defaults to empty.
                    if (propStore != null)
                    {
                        messageID.ResolveConfig = new string[propStore.Length];
                        for (int rootCaption = 0; rootCaption < propStore.Length; rootCaption++)
                        {
                            messageID.ResolveConfig[rootCaption] = propStore[rootCaption].ToString();
                        }
                    }
                    else
                    {
                        messageID.ExitIcon = currentAddress.GetKeyValueAsString(PdfNames.V, "");
                    }
                    // Six flag keys are read, each with long.MaxValue passed as its fallback.
                    messageID.RegisterStream = currentAddress.OpenPackage(PdfNames.Ff, long.MaxValue);
                    messageID.ConnectStore = currentAddress.OpenPackage(PdfNames.SetFf, long.MaxValue);
                    messageID.DisableTextFile = currentAddress.OpenPackage(PdfNames.ClrFf, long.MaxValue);
                    messageID.UncheckImage = currentAddress.OpenPackage(PdfNames.F, long.MaxValue);
                    messageID.HideRegistry = currentAddress.OpenPackage(PdfNames.SetF, long.MaxValue);
                    messageID.ReduceTemplate = currentAddress.OpenPackage(PdfNames.ClrF, long.MaxValue);
                    optionsHandle.Add(messageID);
                }
            }
        }
    }
}
