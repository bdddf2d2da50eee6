/*
 * Holds optional page-number settings, a number plus prefix and suffix text, and copies them from
 * another instance or moves them through XML attributes. Write emits only the properties that are
 * non-null. Read ignores a null element and replaces the prefix and suffix only when their
 * attributes are present.
 */
using System.Xml;

namespace SolreVex.Report.UserModifications
{
    class PageNumbering
    {
        #region Properties
        public int? PageNumberGlobal { get; set; } = null;
        public string PageNumberPrefix { get; set; } = null;
        public string PageNumberSuffix { get; set; } = null;
        #endregion

        #region Public Methods
        /// <summary>
        /// Nulls are copied too, so an unset value in the source clears the value in the target.
        /// </summary>
        public void Assign(PageNumbering other)
        {
            PageNumberGlobal = other.PageNumberGlobal;
            PageNumberPrefix = other.PageNumberPrefix;
            PageNumberSuffix = other.PageNumberSuffix;
        }
        public void Read(XmlElement element)
        {
            if (element == null)
            {
                return;
            }

            int pageNumberGlobal;
            if (element.HasAttribute("PageNumberGlobal") && int.TryParse(element.GetAttribute("PageNumberGlobal"), out pageNumberGlobal))
            {
                App.DataModel.Configuration.PageNumbering.PageNumberGlobal = pageNumberGlobal;
            }

            // GetAttribute is reached only when the attribute exists, so a missing attribute keeps
            // the earlier prefix; the suffix below follows the same rule.
            if (element.HasAttribute("PageNumberPrefix"))
            {
                PageNumberPrefix = element.GetAttribute("PageNumberPrefix");
            }

            if (element.HasAttribute("PageNumberSuffix"))
            {
                PageNumberSuffix = element.GetAttribute("PageNumberSuffix");
            }
        }
        public void Write(XmlElement element)
        {
            // Null values are skipped, so a missing attribute stands for "not set" when the
            // element is read back.
            if (PageNumberGlobal != null)
            {
                element.SetAttribute("PageNumberGlobal", PageNumberGlobal.Value.ToString());
            }

            if (PageNumberPrefix != null)
            {
                element.SetAttribute("PageNumberPrefix", PageNumberPrefix);
            }

            if (PageNumberSuffix != null)
            {
                element.SetAttribute("PageNumberSuffix", PageNumberSuffix);
            }
        }
        #endregion
    }
}
