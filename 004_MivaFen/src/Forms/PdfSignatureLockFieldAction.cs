/*
 * Wraps a field-lock dictionary whose Type is SigFieldLock and which holds an Action entry and a
 * Fields list. It keeps no state beside the wrapped PdfCosDictionary, so every property reads or
 * writes that dictionary directly, and CosDictionary hands out the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
    public class PdfSignatureLockFieldAction
    {
        private PdfCosDictionary versionCache;

        public PdfSignatureLockFieldAction()
            : this(new PdfCosDictionaryContainer())
        {
            // The chained constructor has already stored the new container in versionCache, so
            // these three default entries are written into it.
            versionCache[PdfNames.Type] = PdfNames.SigFieldLock;
            versionCache[PdfNames.Action] = PdfNames.All;
            versionCache[PdfNames.P] = new PdfCosNumber(1);
        }

        internal PdfSignatureLockFieldAction(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        public PdfCosDictionary CosDictionary
        {
            get { return versionCache; }
        }

        public PdfSignatureLockType SignatureLockType
        {
            get
            {
                // Unknown Action values fall back to All. A missing Action does too, because the
                // default passed to NavigateControl is the same string as the first comparison.
                PdfSignatureLockType result = PdfSignatureLockType.All;

                string value = versionCache.NavigateControl(Xamarin.Android.FunctionResolver.OpenNode(137950), Xamarin.Android.FunctionResolver.OpenNode(137965));

                if (value == Xamarin.Android.FunctionResolver.OpenNode(137965))
                {
                    result = PdfSignatureLockType.All;
                }
                else if (value == Xamarin.Android.FunctionResolver.OpenNode(137974))
                {
                    result = PdfSignatureLockType.Exclude;
                }
                else if (value == Xamarin.Android.FunctionResolver.OpenNode(137991))
                {
                    result = PdfSignatureLockType.Include;
                }

                return result;
            }
            set
            {
                // Writes a name built from a fixed prefix followed by the enum member name, e.g.
                // Exclude gives the prefix plus "Exclude"; the getter compares against its own
                // fixed strings.
                versionCache[PdfNames.Action] = new PdfCosName(Xamarin.Android.FunctionResolver.OpenNode(131) + value.ToString());
            }
        }

        public string[] Fields
        {
            get
            {
                // When Fields is absent or is not an array, the result is an empty array, never
                // null.
                List<string> vaule = new List<string>();

                PdfCosArray arrayObj = versionCache[PdfNames.Fields] as PdfCosArray;

                if (arrayObj != null)
                {
                    for (int i = 0; i < arrayObj.Length; ++i)
                    {
                        // Entries are read back as strings in their stored order.
                        vaule.Add(arrayObj.GetElementAsString(i));
                    }
                }

                return vaule.ToArray();
            }
            set
            {
                // Null writes null to Fields, while an empty array still stores an empty Fields
                // array.
                if (value == null)
                {
                    versionCache[PdfNames.Fields] = null;

                    return;
                }

                PdfCosArray arrayObj = new PdfCosArray();

                for (int i = 0; i < value.Length; ++i)
                {
                    arrayObj.Add(new PdfCosString(value[i]));
                }

                versionCache[PdfNames.Fields] = arrayObj;
            }
        }
    }
}
