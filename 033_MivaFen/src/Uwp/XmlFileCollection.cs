/*
 * One enum whose sixteen values run contiguously from 0 to 15.
 */
namespace MivaFen.Uwp
{
    internal enum XmlFileCollection
    {
        keywordsToken = 0,
        idInitialized = 1,
        pathAvailable = 2,
        handler = 3,
        nodeMap = 4,
        wrapperAvailable = 5,
        childGenerator = 6,
        /// <summary>
        /// From here on, numbers differ from TemplateSerializer's members of the same name:
        /// filterCollection is 7 here but 16 there, so a numeric cast between the two enums does
        /// not keep the name.
        /// </summary>
        filterCollection = 7,
        optionsList = 8,
        rootCategory = 9,
        messageEnabled = 10,
        dataLength = 11,
        firstLine = 12,
        previousManager = 13,
        previousUri = 14,
        colorList = 15,
    }
}
