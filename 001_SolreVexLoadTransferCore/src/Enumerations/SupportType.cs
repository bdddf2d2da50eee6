/* ## CONTENT OF THE FOLLOWING CS-FILE ##
   ## IS GENERATED USING T4-TEMPLATE ##
   ## PLEASE KEEP THIS IN MIND AND MAKE SURE, THAT CHANGES ARE NOT LOST ## */
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Enumerations
{
    public enum SupportType
    {
        [XmlEnum()]
        Support = 1,
        [XmlEnum()]
        Virtual = 2,
    }
}
