/*
 * Types that can write themselves out as a LINQ XElement.
 */
namespace SolreVex.Report.LayoutElements
{
    using System.Xml.Linq;

    public interface IXmlSerialisable
    {
        XElement SerializeToXElement();
    }
}
