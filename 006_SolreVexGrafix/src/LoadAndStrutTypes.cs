/*
 * Two choice sets: load as Components or Resultant, and strut Left, Center or Right.
 */
namespace SolreVex.Grafix
{
    public enum LoadType
    {
        Components,
        Resultant
    }

    public enum StrutType
    {
        Left,
        Center,
        Right
    }
}
