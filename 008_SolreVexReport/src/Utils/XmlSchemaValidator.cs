/*
 * Validates an XML file against one schema by reading the whole file through a validating reader.
 */
using System.Xml;
using System.Xml.Schema;

namespace SolreVex.Report.Utils
{
    sealed class XmlSchemaValidator
    {
        public void Handle(string targetNamespace, string xmlPath, string xsdPath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.Schemas.Add(targetNamespace, xsdPath);
            settings.ValidationType = ValidationType.Schema;
            // With a handler attached, schema violations go to the handler instead of being
            // thrown, so Handle returns normally on an invalid file. Malformed XML or a schema
            // that cannot be loaded still throws.
            settings.ValidationEventHandler += new ValidationEventHandler(layoutSettingsValidationEventHandler);
            using (XmlReader reader = XmlReader.Create(xmlPath, settings))
            {
                while (reader.Read()) ;
            }
        }

        /// <summary>
        /// Warnings and errors are logged with different prefixes and are otherwise ignored.
        /// </summary>
        void layoutSettingsValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (e.Severity == XmlSeverityType.Warning)
            {
                App.DebugInfo(string.Format("Warning: {0}\n{1}", e.Exception, e.Message));
            }
            if (e.Severity == XmlSeverityType.Error)
            {
                App.DebugInfo(string.Format("Error: {0}\n{1}", e.Exception, e.Message));
            }
        }
    }
}
