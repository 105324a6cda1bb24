/*
 * Copies the numeric entries of a PDF COS array into a plain int or double array, reading each
 * element as a PdfCosNumber.
 */
using MivaFen.Core.Cos;
namespace SeldaZo
{ 
 internal class MenuItemQueue {
public MenuItemQueue 
(){}
/// <summary>
/// The int cast drops any fractional part of each number's value.
/// </summary>
internal static int[]EnableTextFile
(PdfCosArray cosArray){int[]values=new int[
cosArray.Length];for(int i=0;i<values.Length;i++){PdfCosNumber number=cosArray[i]as
 PdfCosNumber;values[i]=(int)number.Value;}return values;}

/// <summary>
/// A null array gives an empty array, not null.
/// </summary>
internal static double[]DeleteMenu(PdfCosArray 
cosArray){if(cosArray!=null){double[]values=
new double[cosArray.Length];for(int i=0;i<values.Length;i++){PdfCosNumber
 number=cosArray[i]as PdfCosNumber;values[i]=number.Value;}return values;}return new double[0];}}}
