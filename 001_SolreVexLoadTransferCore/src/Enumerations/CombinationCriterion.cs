/* ## CONTENT OF THE FOLLOWING CS-FILE ##
   ## IS GENERATED USING T4-TEMPLATE ##
   ## PLEASE KEEP THIS IN MIND AND MAKE SURE, THAT CHANGES ARE NOT LOST ## */
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Enumerations
{
    public enum CombinationCriterion
    {
        [XmlEnum()]
        BasicCombination = 1,
        [XmlEnum()]
        AccidentialCombination = 2,
        [XmlEnum()]
        EarthquakeCombination = 3,
        [XmlEnum()]
        QuasiPermanentCombination = 4,
        [XmlEnum()]
        FrequentCombination = 5,
        [XmlEnum()]
        StaticEquilibriumCombination = 6,
    }
}
