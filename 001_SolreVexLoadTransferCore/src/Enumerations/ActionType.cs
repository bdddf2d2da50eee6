/* ## CONTENT OF THE FOLLOWING CS-FILE ##
   ## IS GENERATED USING T4-TEMPLATE ##
   ## PLEASE KEEP THIS IN MIND AND MAKE SURE, THAT CHANGES ARE NOT LOST ## */
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Enumerations
{
    public enum ActionType
    {
        [XmlEnum()]
        G1 = 1,
        [XmlEnum()]
        G2 = 2,
        [XmlEnum()]
        V = 3,
        [XmlEnum()]
        S = 4,
        [XmlEnum()]
        D = 5,
        [XmlEnum()]
        PTG1 = 6,
        [XmlEnum()]
        PTG2 = 7,
        [XmlEnum()]
        DSTU = 8,
        [XmlEnum()]
        DDEF = 9,
        [XmlEnum()]
        SSHI = 10,
        [XmlEnum()]
        U = 11,
        [XmlEnum()]
        P = 12,
        [XmlEnum()]
        E = 13,
        [XmlEnum()]
        NLA = 14,
        [XmlEnum()]
        NLB = 15,
        [XmlEnum()]
        NLC = 16,
        [XmlEnum()]
        NLD = 17,
        [XmlEnum()]
        NLE = 18,
        [XmlEnum()]
        NLF = 19,
        [XmlEnum()]
        NLG = 20,
        [XmlEnum()]
        NLH = 21,
        [XmlEnum()]
        SW0 = 22,
        [XmlEnum()]
        SW2 = 23,
        [XmlEnum()]
        BRAKE_LM71 = 24,
        [XmlEnum()]
        BRAKE_SW2 = 25,
        [XmlEnum()]
        CENTR_LM71 = 26,
        [XmlEnum()]
        CENTR_SW0 = 27,
        [XmlEnum()]
        CENTR_SW2 = 28,
        [XmlEnum()]
        PUSH = 29,
        [XmlEnum()]
        SNOW = 30,
        [XmlEnum()]
        M = 31,
        [XmlEnum()]
        T = 32,
        [XmlEnum()]
        LW = 33,
        [XmlEnum()]
        BA = 34,
        [XmlEnum()]
        Z = 35,
        [XmlEnum()]
        A = 36,
        [XmlEnum()]
        B = 37,
        [XmlEnum()]
        P_WALK = 38,
        [XmlEnum()]
        EXCL_WALK = 39,
        [XmlEnum()]
        RARE = 40,
        [XmlEnum()]
        ADDITIONAL = 41,
        [XmlEnum()]
        LM71 = 42,
        [XmlEnum()]
        EARTH = 43,
        [XmlEnum()]
        EARTH_0 = 44,
        [XmlEnum()]
        EARTH_INCR = 45,
    }
}
