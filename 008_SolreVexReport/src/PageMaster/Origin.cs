/*
 * Holds where a pagemaster resource file was copied from and when. It moves these two values to
 * and from attributes of an XmlElement. Write and Read both use the invariant culture, so the date
 * text does not depend on the machine's culture settings.
 */
using System;

using System.Xml;
using System.Globalization;

namespace SolreVex.Report.PageMaster
{
    /// <summary>
    /// serializes origin of pagemaster resource file
    /// </summary>
    internal class Origin
    {
        public string SourcePath { get; set; }
        public DateTime? CopyDate { get; set; }

        /// <summary>
        /// Copies both values as they are, including nulls.
        /// </summary>
        public void Assign(Origin other)
        {
            this.SourcePath = other.SourcePath;
            this.CopyDate = other.CopyDate;
        }

        /// <summary>
        /// A null value writes no attribute, so a later Read leaves that property as it was.
        /// </summary>
        public void Write(XmlElement originElement)
        {
            if (this.SourcePath != null)
            {
                originElement.SetAttribute("SourcePath", SourcePath);
            }
            if (this.CopyDate != null)
            {
                string copyDateString = this.CopyDate.Value.ToString(CultureInfo.InvariantCulture);
                originElement.SetAttribute("CopyDate", copyDateString);
            }
        }

        public void Read(XmlElement originElement)
        {
            if (originElement.HasAttribute("SourcePath"))
            {
                this.SourcePath = originElement.GetAttribute("SourcePath");
            }
            // A CopyDate attribute that fails to parse is ignored without throwing, and the
            // earlier value is kept.
            DateTime copyDateValue;
            if (originElement.HasAttribute("CopyDate")
                && DateTime.TryParse(originElement.GetAttribute("CopyDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out copyDateValue))
            {
                this.CopyDate = copyDateValue;
            }
        }
    }
}
