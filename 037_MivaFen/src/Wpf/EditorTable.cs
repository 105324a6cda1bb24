/*
 * Holds an ImageFactory and three strings. The constructor sets all of them, and each can be read
 * and replaced through a property with no checks, so nulls are stored as given. The property names
 * do not follow the field order: ProcessSelection is the factory, and ShowCondition,
 * ProcessAssistant and PublishComponent are the first, second and third strings.
 */
namespace MivaFen.Wpf
{
    internal class EditorTable
    {
        private ImageFactory imageFactory;
        private string firstValue;
        private string secondValue;
        private string thirdValue;
        internal EditorTable(ImageFactory imageFactory, string firstValue, string secondValue, string thirdValue)
        {
            this.imageFactory = imageFactory;
            this.firstValue = firstValue;
            this.secondValue = secondValue;
            this.thirdValue = thirdValue;
        }
        internal ImageFactory ProcessSelection
        {
            get
            {
                return imageFactory;
            }
            set
            {
                imageFactory = value;
            }
        }
        internal string ShowCondition
        {
            get
            {
                return firstValue;
            }
            set
            {
                firstValue = value;
            }
        }
        internal string ProcessAssistant
        {
            get
            {
                return secondValue;
            }
            set
            {
                secondValue = value;
            }
        }
        internal string PublishComponent
        {
            get
            {
                return thirdValue;
            }
            set
            {
                thirdValue = value;
            }
        }
    }
}
