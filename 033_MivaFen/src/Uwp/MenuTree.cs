/*
 * Shifts integer samples fetched from categoryCollection, returns double samples as fetched, and
 * leaves other kinds untouched. For tag 3, each value x becomes ((x + P/2 − 0.375P) × 2) − P/2,
 * with each term cut to int and P = 2 to the power CleanDomain(fileList). With 8 bits (P = 256)
 * this is 2x − 64, so 0 gives −64 and 128 gives 192. The constructor accepts only one or three
 * components.
 */
namespace MivaFen.Uwp
{
    using System;

    /// <summary>
    /// A Filter that does offset.
    /// </summary>
    class MenuTree : OptionsSerializer
    {
        protected internal MenuTree(RegistryManager memberManager, ResourceTree fileList) : base(memberManager, fileList) {DisposePackage();}

        internal static RegistryManager ReplaceRegistry(RegistryManager memberManager, ResourceTree fileList) {
            return new MenuTree(memberManager, fileList);
        }

        internal override ResourceLayout FormatServer(ResourceLayout memberManager, int fileList) {
            var tagList = memberManager.BatchBuildDrive;

            var pQuery = Math.Pow(2, categoryCollection.CleanDomain(fileList));
            var nQuery = pQuery*0.375;
            if (tagList == 3)
            {
                var normalized = (DirectoryStack) categoryCollection.QuoteDialog(memberManager, fileList);
                // Rewrites nextVersion in place on the holder returned by QuoteDialog.
                for (var i = 0; i < normalized.nextVersion.Length; i++)
                {
                    var x = normalized.nextVersion[i];
                    x += (int) (pQuery/2);
                    x -= (int) nQuery;
                    x *= 2;
                    x -= (int) (pQuery/2);
                    normalized.nextVersion[i] = x;
                }
                memberManager = normalized;
            }
            else if (tagList == 4)
            {
                memberManager = (DomainFactory) categoryCollection.QuoteDialog(memberManager, fileList); ;
            }
            return memberManager;
        }
        internal override ResourceLayout QuoteDialog(ResourceLayout memberManager, int fileList) {return FormatServer(memberManager, fileList);}

        void DisposePackage() {                                          
            if (queryEnabled==1)       {   
            }
            else if (queryEnabled==3) { 
            }
            else
                throw new Exception();
        }
    }
}
