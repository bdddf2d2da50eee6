/*
 * Records where a mask was copied from, when it was copied and whether it was changed since, as
 * three optional values stored in XML attributes. Read overlays only the attributes that are
 * present and parseable, and Write emits only non-null values, so unset values stay unset across a
 * write and read.
 */
using System;
using System.Xml;

namespace SolreVex.Report.UserModifications
{
    class MaskOrigin
    {
        public string SourcePath { get; set; } = null;
        public DateTime? CopyDate { get; set; } = null;
        public bool? IsModified { get; set; } = null;

        /// <summary>
        /// Copies all three values, nulls included, so the target ends up matching the source.
        /// </summary>
        public void Assign(MaskOrigin other)
        {
            SourcePath = other.SourcePath;
            CopyDate = other.CopyDate;
            IsModified = other.IsModified;
        }

        public void Read(XmlElement element)
        {
            if (element == null)
            {
                return;
            }
            if (element.HasAttribute("SourcePath"))
            {
                SourcePath = element.GetAttribute("SourcePath");
            }
            DateTime dateTime;
            // An unparsable date leaves CopyDate as it was. Parsing uses the invariant culture to
            // match the format Write produces.
            if (element.HasAttribute("CopyDate") && DateTime.TryParse(element.GetAttribute("CopyDate"), Culture, System.Globalization.DateTimeStyles.None, out dateTime))
            {
                CopyDate = dateTime;
            }
            if (element.HasAttribute("IsModified"))
            {
                // Any value other than a case-insensitive "true" sets false rather than leaving
                // the property unset.
                IsModified = element.GetAttribute("IsModified").ToLower() == "true";
            }
        }

        private static readonly System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.InvariantCulture;

        public void Write(XmlElement element)
        {
            if (SourcePath != null)
            {
                element.SetAttribute("SourcePath", SourcePath);
            }
            if (CopyDate != null)
            {
                // The invariant general date format carries no fractional seconds, so they are
                // lost on write.
                element.SetAttribute("CopyDate", CopyDate.Value.ToString(Culture));
            }
            if (IsModified != null)
            {
                string value = IsModified.Value ? "true" : "false";
                element.SetAttribute("IsModified", value);
            }
        }
    }
}
