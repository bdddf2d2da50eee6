/*
 * Wraps a string value, typically read from an XML attribute, and classifies it once as empty,
 * numeric or text so that mixed columns can be sorted. Comparison uses that class: text sorts
 * before numbers, numbers before empty values, numbers compare by value and text compares as
 * strings.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SolreVex.Report.Utils
{
    internal class MixedData : IComparable<MixedData>
    {
        public string Data { get; private set; }
        public DataGenre DataType { get; private set; }

        public MixedData(string str)
        {
            this.Data = str;
            // Both null and "" count as Space, which is also what Parse gives for a missing
            // attribute.
            if (String.IsNullOrEmpty(str))
            {
                DataType = DataGenre.Space;
            }
            else if (Regex.IsMatch(str, @"^[+-]?(\d+[.]?\d*|[.]\d+)$"))
            {   //Numeric
                DataType = DataGenre.Numeric;
            }
            else//Text
            {
                DataType = DataGenre.Text;
            }            
        }

        public static MixedData Parse(XAttribute attriNode)
        {
            string attriValue = string.Empty;
            if (attriNode != null)
                attriValue = attriNode.Value;
            return new MixedData(attriValue);            
        }

        public static MixedData Parse(string str)
        {
            return new MixedData(str);
        }

        #region IComparable<MixedData> Members

        /// <summary>
        /// Strings are classified first and then compared. Any other type, including null, returns
        /// 1 and so sorts as greater.
        /// </summary>
        public int CompareTo(object obj)
        {
            MixedData mixedData = null;
            if (obj is string)
            {
                mixedData = MixedData.Parse(obj as string);
                return CompareTo(mixedData);
            }
            else if (obj is MixedData)
            {
                mixedData = obj as MixedData;
                return CompareTo(mixedData);
            }
            return 1;//can't compare
        }

        public int CompareTo(MixedData obj)
        {
            int result = 0;
            // Mixed cases give the order Text < Numeric < Space. For example, "abc" against "5"
            // gives -1, "5" against "" gives -1, and "" against "abc" falls through to 1.
            if (this.DataType == DataGenre.Text && obj.DataType == DataGenre.Text)
                result = this.Data.CompareTo(obj.Data);
            else if (this.DataType == DataGenre.Numeric && obj.DataType == DataGenre.Numeric)
                result = Double.Parse(this.Data, CultureInfo.InvariantCulture).CompareTo(Double.Parse(obj.Data, CultureInfo.InvariantCulture));
            else if (this.DataType == DataGenre.Space && obj.DataType == DataGenre.Space)
                result = 0;
            else if (this.DataType == DataGenre.Text && obj.DataType != DataGenre.Text)
                result = -1;
            else if (this.DataType == DataGenre.Numeric && obj.DataType == DataGenre.Space)
                result = -1;
            else
                result = 1;
            return result;
        }

        #endregion
    }
}
