using MivaFen.Core.Cos; namespace SeldaZo
{ internal 
class MenuItemDesigner{public MenuItemDesigner(){}internal static void EnableTextFile
(byte[]buffer,int offset,byte value,int count){for(int i=0;i<count;i++)buffer[offset+i]=value;}}}
