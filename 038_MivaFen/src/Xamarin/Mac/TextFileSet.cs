/*
 * Contract pairing parameterless methods that return byte, short, int, long or double with void
 * methods that take an int, long, double or byte, plus a bulk call taking a byte array and two
 * ints, and two read-only int properties.
 */
using ObjCRuntime;

namespace MivaFen.Xamarin.Mac
{
    internal interface TextFileSet
    {

        byte RebuildXmlFile();

        byte ClearOptions();

        short IncreaseDomain();

        int AddIcon();

        int LoadVector();

        long FormatPlugin();

        long AddDomain();

        double LoadCondition();

        double DeployStub();

        /// <summary>
        /// FormatVector is the only member here that both takes and returns a value, an int in each
        /// case.
        /// </summary>
        int FormatVector(int firstGenerator);

        void SavePartition(int firstGenerator);

        void EnableActivator(int firstGenerator);

        void RebuildPath(int firstGenerator);

        void ListDeployment(long firstGenerator);

        void CloseTreeNode(double firstGenerator);

        void EnableComponent(double firstGenerator);

        void ProcessResource();

        void UnregisterDirectory();

        int CloseQueue();

        void AddActivity(int firstGenerator);

        byte QuoteForm();

        void ExtractIcon(byte[] firstGenerator, int childData, int addressDisposed);

        void OpenStub(byte firstGenerator);

        int CheckOutline
        {
            get;
        }

        int TestProcess
        {
            get;
        }
    }
}
