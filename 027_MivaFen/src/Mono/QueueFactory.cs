/*
 * When the current item's ViewOutline value is found in the PartitionFactory's AttachDatabase,
 * replaces that item using the format chosen by ResolveBuilder. Formats other than 1 and 2, and
 * misses, return false.
 */
namespace MivaFen.Mono
{
    internal class QueueFactory : ControlProvider
    {
        private PartitionFactory addressHeader;

        internal QueueFactory(PartitionFactory rootPath)
        {
            addressHeader = rootPath;
        }

        private int AllocateTreeNode()
        {
            return 65535;
        }

        public override bool DisposeDomain(MenuOptions rootPath)
        {
            bool a = false;
            ViewStream b = rootPath.DeleteConfig.UncheckReference();
            int c = b.ViewOutline;
            int d = addressHeader.AttachDatabase.SelectConnection(b.ViewOutline);
            if (d != -1)
            {
                int e = -1;
                switch (addressHeader.ResolveBuilder)
                {

                    case 1:
                        {
                            int f = addressHeader.QuoteDeployment;
                            int g = AllocateTreeNode();
                            // This parses as (c + f) & 65535, which wraps the sum into 16 bits:
                            // 65530 + 10 gives 4. The result is never -1, so format 1 always
                            // substitutes.
                            e = c + f & g;
                            break;
                        }
                    case 2:
                        {
                            // If d is outside DisableImage, or the stored value is -1, e stays -1
                            // and nothing is replaced.
                            if (d >= 0)
                            {
                                if (d < addressHeader.DisableImage.Length)
                                {
                                    e = addressHeader.DisableImage[d];
                                }
                            }
                            break;
                        }
                }
                if (e != -1)
                {
                    rootPath.DeleteSolution(e);
                    a = true;
                }
            }
            return a;
        }
    }
}
