/* ## CONTENT OF THE FOLLOWING CS-FILE ##
   ## IS GENERATED USING T4-TEMPLATE ##
   ## PLEASE KEEP THIS IN MIND AND MAKE SURE, THAT CHANGES ARE NOT LOST ## */
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Enumerations
{
    public enum LeadingResultCriterion
    {
        [XmlEnum()]
        MinAx = 1,
        [XmlEnum()]
        MaxAx = 2,
        [XmlEnum()]
        MinAy = 3,
        [XmlEnum()]
        MaxAy = 4,
        [XmlEnum()]
        MinAz = 5,
        [XmlEnum()]
        MaxAz = 6,
        [XmlEnum()]
        MinMx = 7,
        [XmlEnum()]
        MaxMx = 8,
        [XmlEnum()]
        MinMy = 9,
        [XmlEnum()]
        MaxMy = 10,
        [XmlEnum()]
        MinMz = 11,
        [XmlEnum()]
        MaxMz = 12,
    }
}
