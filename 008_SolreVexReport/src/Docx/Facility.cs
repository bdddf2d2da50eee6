using DocumentFormat.OpenXml;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Docx
{
    /// <summary>
    /// DOCX counterpart of Fx.Facility.GenerateFxEntry.
    /// </summary>
    static class Facility
    {
        /// <summary>
        /// A stored user modification takes over visibility entirely: its sections before and
        /// after are always written, and the container's own IsVisible flag is not consulted.
        /// </summary>
        public static void GenerateDocxElement(OpenXmlElement docxElement, DataIterator iter)
        {
            string idName = iter.XamlIdName;
            UserModification mod;
            if (App.DataModel.Configuration.ModificationHolder.TryGetValue(idName, out mod))
            {
                mod.GenerateDocxElementsBefore(docxElement, iter);
                // Hiding an element suppresses only its content; the sections inserted before and
                // after it are still written.
                if (mod.IsVisible)
                {
                    iter.Container.GenerateDocxContent(docxElement, iter);
                }
                mod.GenerateDocxElementsAfter(docxElement, iter);
                return;
            }
            if (iter.Container.IsVisible)
            {
                iter.Container.GenerateDocxContent(docxElement, iter);
            }
        }
    }
}
