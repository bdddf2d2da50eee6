/*
 * Creates and recognises ids of user-inserted items. A new id joins the prefix
 * "UserModification_", a random integer and the zero-padded vacant insert order for the target and
 * direction. The checks look for that prefix in a string or in an element's Name attribute.
 */
using System;
using System.Xml.Linq;

namespace SolreVex.Report.UserModifications
{
    internal static class IdHelpers
    {
        public static string NewUserModificationId(this InsertInfoBase userInsertInfo)
        {
            // With a width of 3 the format is "D3", and order 7 becomes "007".
            string orderFormat = "D" + Constants.userModificationOrderPaddingWidth.ToString();
            int order = App.ViewModel.GetVacantInsertOrder(userInsertInfo.TargetItemId, userInsertInfo.InsertDirection);
            string orderStr = order.ToString(orderFormat);
            return "UserModification_" + Utensils.Random.GetInteger().ToString() + orderStr;
        }

        public static bool IsUserModificationId(string xamlIdName)
        {
            return
                !String.IsNullOrEmpty(xamlIdName) &&
                xamlIdName.StartsWith("UserModification_");
        }

        public static bool HasUserModificationIdName(XElement nodeXaml)
        {
            XAttribute idAttr = nodeXaml.Attribute("Name");

            return (idAttr != null) && IsUserModificationId(idAttr.Value);
        }
    }
}
