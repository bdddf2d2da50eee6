/* ## CONTENT OF THE FOLLOWING CS-FILE ##
   ## IS GENERATED USING T4-TEMPLATE ##
   ## PLEASE KEEP THIS IN MIND AND MAKE SURE, THAT CHANGES ARE NOT LOST ## */
using System.Xml.Serialization;

namespace SolreVex.LoadTransferCore.Enumerations
{
    public enum StateAttribute
    {
        [XmlEnum()]
        NoToken = 0,
        [XmlEnum()]
        G1 = 1,
        [XmlEnum()]
        G1_CST = 2,
        [XmlEnum()]
        PRECAST = 3,
        [XmlEnum()]
        IN_SITU_CONCRETE = 4,
        [XmlEnum()]
        CONCRETE_SETTING = 5,
        [XmlEnum()]
        PERMANENT = 6,
        [XmlEnum()]
        STDG_ADDITIONAL = 7,
        [XmlEnum()]
        PRESTRESS = 8,
        [XmlEnum()]
        V = 9,
        [XmlEnum()]
        V_CST = 10,
        [XmlEnum()]
        V_PRECAST = 11,
        [XmlEnum()]
        V_COMPOSITE = 12,
        [XmlEnum()]
        TRAFFIC = 13,
        [XmlEnum()]
        EXCLUSIVE = 14,
        [XmlEnum()]
        NLA = 15,
        [XmlEnum()]
        NLB = 16,
        [XmlEnum()]
        NLC = 17,
        [XmlEnum()]
        NLD = 18,
        [XmlEnum()]
        NLE = 19,
        [XmlEnum()]
        NLF = 20,
        [XmlEnum()]
        NLG = 21,
        [XmlEnum()]
        NLH = 22,
        [XmlEnum()]
        P1 = 23,
        [XmlEnum()]
        EXCL1 = 24,
        [XmlEnum()]
        P2 = 25,
        [XmlEnum()]
        EXCL2 = 26,
        [XmlEnum()]
        P3 = 27,
        [XmlEnum()]
        EXCL3 = 28,
        [XmlEnum()]
        P4 = 29,
        [XmlEnum()]
        EXCL4 = 30,
        [XmlEnum()]
        P5 = 31,
        [XmlEnum()]
        EXCL5 = 32,
        [XmlEnum()]
        P6 = 33,
        [XmlEnum()]
        EXCL6 = 34,
        [XmlEnum()]
        MLC = 35,
        [XmlEnum()]
        P_UIC = 36,
        [XmlEnum()]
        EXCL_UIC = 37,
        [XmlEnum()]
        P_LM71_1 = 38,
        [XmlEnum()]
        P_LM71_1_2 = 39,
        [XmlEnum()]
        P_LM71_2 = 40,
        [XmlEnum()]
        P_LM71_2_2 = 41,
        [XmlEnum()]
        P_LM71_3 = 42,
        [XmlEnum()]
        P_LM71_3_2 = 43,
        [XmlEnum()]
        EXCL_LM71_1 = 44,
        [XmlEnum()]
        EXCL_LM71_1_2 = 45,
        [XmlEnum()]
        EXCL_LM71_2 = 46,
        [XmlEnum()]
        EXCL_LM71_2_2 = 47,
        [XmlEnum()]
        EXCL_LM71_3 = 48,
        [XmlEnum()]
        EXCL_LM71_3_2 = 49,
        [XmlEnum()]
        EXCL_SW0_1 = 50,
        [XmlEnum()]
        EXCL_SW0_2 = 51,
        [XmlEnum()]
        EXCL_SW0_3 = 52,
        [XmlEnum()]
        EXCL_SW2_1 = 53,
        [XmlEnum()]
        EXCL_SW2_2 = 54,
        [XmlEnum()]
        EXCL_SW2_3 = 55,
        [XmlEnum()]
        TRAFFIC_CST = 56,
        [XmlEnum()]
        BRAKE_LM71_1 = 57,
        [XmlEnum()]
        BRAKE_LM71_2 = 58,
        [XmlEnum()]
        BRAKE_LM71_3 = 59,
        [XmlEnum()]
        BRAKE_SW2_1 = 60,
        [XmlEnum()]
        BRAKE_SW2_2 = 61,
        [XmlEnum()]
        BRAKE_SW2_3 = 62,
        [XmlEnum()]
        CENTR_LM71_1 = 63,
        [XmlEnum()]
        CENTR_LM71_2 = 64,
        [XmlEnum()]
        CENTR_LM71_3 = 65,
        [XmlEnum()]
        CENTR_SW0_1 = 66,
        [XmlEnum()]
        CENTR_SW0_2 = 67,
        [XmlEnum()]
        CENTR_SW0_3 = 68,
        [XmlEnum()]
        CENTR_SW2_1 = 69,
        [XmlEnum()]
        CENTR_SW2_2 = 70,
        [XmlEnum()]
        CENTR_SW2_3 = 71,
        [XmlEnum()]
        PUSH_1 = 72,
        [XmlEnum()]
        PUSH_2 = 73,
        [XmlEnum()]
        PUSH_3 = 74,
        [XmlEnum()]
        P_WALK = 75,
        [XmlEnum()]
        EXCL_WALK = 76,
        [XmlEnum()]
        P_HOR = 77,
        [XmlEnum()]
        EXCL_HOR = 78,
        [XmlEnum()]
        BRAKE = 79,
        [XmlEnum()]
        FATIGUE = 80,
        [XmlEnum()]
        RARE = 81,
        [XmlEnum()]
        STSE = 82,
        [XmlEnum()]
        STSE_M = 83,
        [XmlEnum()]
        SNOW = 84,
        [XmlEnum()]
        WIND = 85,
        [XmlEnum()]
        KS = 86,
        [XmlEnum()]
        TEMPERATURE = 87,
        [XmlEnum()]
        TEMP_CONST = 88,
        [XmlEnum()]
        TEMP_LINEAR = 89,
        [XmlEnum()]
        TEMP_CST = 90,
        [XmlEnum()]
        DEFORMATION = 91,
        [XmlEnum()]
        SUPP_CHANGE = 92,
        [XmlEnum()]
        ACCIDENTAL = 93,
        [XmlEnum()]
        ACC_TRAFFIC = 94,
        [XmlEnum()]
        QUAKE = 95,
        [XmlEnum()]
        TOTAL = 96,
        [XmlEnum()]
        EARTH = 97,
        [XmlEnum()]
        EARTH_0 = 98,
        [XmlEnum()]
        EARTH_INCR = 99,
        [XmlEnum()]
        EARTH_Q = 100,
        [XmlEnum()]
        FLUID_G = 101,
        [XmlEnum()]
        FLUID_Q = 102,
        [XmlEnum()]
        ADDITIONAL = 103,
        [XmlEnum()]
        ADDITIONAL2 = 104,
        [XmlEnum()]
        EARTHQUAKE_X = 105,
        [XmlEnum()]
        EARTHQUAKE_Y = 106,
        [XmlEnum()]
        ELM4_11 = 107,
        [XmlEnum()]
        ELM4_21 = 108,
        [XmlEnum()]
        ELM4_31 = 109,
        [XmlEnum()]
        ELM4_41 = 110,
        [XmlEnum()]
        ELM4_51 = 111,
        [XmlEnum()]
        ELM4_12 = 112,
        [XmlEnum()]
        ELM4_22 = 113,
        [XmlEnum()]
        ELM4_32 = 114,
        [XmlEnum()]
        ELM4_42 = 115,
        [XmlEnum()]
        ELM4_52 = 116,
        [XmlEnum()]
        ELM4_13 = 117,
        [XmlEnum()]
        ELM4_23 = 118,
        [XmlEnum()]
        ELM4_33 = 119,
        [XmlEnum()]
        ELM4_43 = 120,
        [XmlEnum()]
        ELM4_53 = 121,
        [XmlEnum()]
        ELM4_14 = 122,
        [XmlEnum()]
        ELM4_24 = 123,
        [XmlEnum()]
        ELM4_34 = 124,
        [XmlEnum()]
        ELM4_44 = 125,
        [XmlEnum()]
        ELM4_54 = 126,
        [XmlEnum()]
        SNOW_CST = 127,
        [XmlEnum()]
        SNOW_1000 = 128,
        [XmlEnum()]
        WIND_CST = 129,
        [XmlEnum()]
        CRANEWAY = 130,
        [XmlEnum()]
        Token_End = 131,
    }
}
