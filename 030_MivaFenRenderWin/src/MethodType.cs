/*
 * Keeps a chain of RegistryService nodes linked through wrapperMap, behind a zero-size head at
 * 32767,32767. OrderDockingPane rewinds to the head, each RegisterClient moves one node along,
 * reusing or appending, and SelectSolution drops the chain.
 */
namespace MivaFen.Render.Win {
    internal class MethodType {
        private RegistryService head;
        private RegistryService current;

        internal MethodType() {
            SelectSolution();
        }

        internal RegistryService RegisterClient(int x, int y, int width, int height) {
            RegistryService node = current.wrapperMap;
            if (node == null) {
                node = new RegistryService(x, y, width, height);
                current.wrapperMap = node;
            }
            else {
                node.lastFont = x;
                node.lastPath = y;
                node.wrapperCount = width;
                node.propStoreHeader = height;
                // Reused nodes keep their wrapperMap link, so later nodes stay available; only the
                // other two links are cleared.
                node.handlerHandle = null;
                node.rootUrl = null;
            }
            current = current.wrapperMap;
            return node;
        }

        internal void OrderDockingPane() {
            current = head;
        }

        internal void SelectSolution() {
            head = (current = new RegistryService(32767, 32767, 0, 0));
        }
    }
}
