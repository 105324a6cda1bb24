/*
 * Plain record of numeric, reference and array fields with an empty constructor. lastColor,
 * valuesPosition, colorSet and queryHeader therefore stay null and the numbers stay zero until a
 * caller assigns them.
 */
namespace MivaFen.Inspector
{
     internal class MenuDesigner
    {
    public double firstContainer;
    public int activeAddress;
    public int userDataDisposed;
    public int currentNode;
    public int addressSet;
    public DatabaseAttributeAspectDesigner queryHeader;
    public int addressMap;
    public int timer;
    public int managerInstance;
    public int previousContainer;
    public int generatorCache;
    public int userDataID;
    public int handler;
    public int lockAvailable;
    public int[] lastColor;
    public int managerLength;
    public MenuItemHelperAspectDesigner[] valuesPosition;
    public int nameSet;
    public int outputLength;
    public int colorMap;
    public int parentFont;
    public ControlTokenAspectDesigner[] colorSet;
    public MenuDesigner()
{
}
}
}
