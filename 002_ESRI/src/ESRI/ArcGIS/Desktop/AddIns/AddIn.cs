/*
 * Declares a public add-in class whose only member is an empty parameterless constructor.
 */
namespace ESRI.ArcGIS.Desktop.AddIns
{
  public class AddIn
  {
    public AddIn()
    {
    }
  }
}
