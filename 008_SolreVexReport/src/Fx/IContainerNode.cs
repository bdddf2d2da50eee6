/*
 * A node that also owns a list of Section objects.
 */
namespace SolreVex.Report.Fx
{
    using System.Collections.Generic;

    public interface IContainerNode : INode
    {
        List<Section> Sections { get; }
    }
}
