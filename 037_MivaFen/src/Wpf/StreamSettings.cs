/*
 * Plain holder for five values, each exposed as a settable property with no checks or logic.
 */
namespace MivaFen.Wpf
{
    class StreamSettings
    {
        /// <summary>
        /// Nothing is set here, so references start null and numbers start at zero until a caller
        /// assigns them.
        /// </summary>
        internal StreamSettings()
        {
        }

        TemplateFactory _templateFactory;
        internal TemplateFactory ConnectPath
        {
            get { return _templateFactory; }
            set { _templateFactory = value; }
        }

        SolutionSet _solutionSet;
        internal SolutionSet SelectActivator
        {
            get { return _solutionSet; }
            set { _solutionSet = value; }
        }

        uint _uintValue;
        internal uint CheckBuilder
        {
            get { return _uintValue; }
            set { _uintValue = value; }
        }

        double _doubleValue;
        internal double CloseConnection
        {
            get { return _doubleValue; }
            set { _doubleValue = value; }
        }

        int _intValue;
        internal int SelectAssistant
        {
            get { return _intValue; }
            set { _intValue = value; }
        }
    }
}
