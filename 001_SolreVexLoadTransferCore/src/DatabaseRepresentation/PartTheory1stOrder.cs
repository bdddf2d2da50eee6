/*
 * A Part subtype that adds no members of its own.
 */
using SolreVex.LoadTransferCore.Enumerations;

namespace SolreVex.LoadTransferCore.DatabaseRepresentation
{
    public class PartTheory1stOrder : Part
    {
    }
}
