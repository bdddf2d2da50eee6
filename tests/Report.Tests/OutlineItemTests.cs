/*
 * Reads an outline tree from an XML string and checks how OutlineItem takes its Id, Title, Type,
 * IsChecked and IsEnabled attributes and how nodes react to changes. Checking flows down to
 * children and up to parents, and children that differ leave the parent null. Expanding flows up
 * only, and the add and delete commands change a parent's child list in place. Each test reads a
 * fresh tree, so no test sees another's changes.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using SolreVex.Report.UserModifications;
using SolreVex.Report.ViewModel;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// The outline tree as the layout elements write it (&lt;Outline Id Title Type IsChecked
    /// IsEnabled&gt;), read into OutlineItem: showing and hiding report parts, the outline
    /// toolbar and inserting or removing user items work on these nodes.
    /// </summary>
    public class OutlineItemTests
    {
        /// <summary>
        /// S2 is written with a lower-case 'false' while the other nodes use 'True', and the tests
        /// read it back as false.
        /// </summary>
        private static OutlineItem ReadTree()
        {
            XElement root = XElement.Parse(
                "<Outline Id='Root' Title='App' Type='NoType' IsChecked='True' IsEnabled='False'>" +
                "  <Outline Id='L1' Title='Level 1' Type='Level' IsChecked='True' IsEnabled='True'>" +
                "    <Outline Id='S1' Title='Section 1' Type='Table' IsChecked='True' IsEnabled='True'/>" +
                "    <Outline Id='S2' Title='Section 2' Type='Image' IsChecked='false' IsEnabled='True'/>" +
                "  </Outline>" +
                "  <Outline Id='L2' Title='Level 2' Type='Level' IsChecked='True' IsEnabled='True'/>" +
                "</Outline>");
            return new OutlineItem(root);
        }

        [Fact]
        public void ReadsTheNestedOutlineElements()
        {
            OutlineItem root = ReadTree();

            // CollectChildIds lists only direct children, so S1 and S2 under L1 are not included.
            Assert.Equal(new[] { "L1", "L2" }, OutlineItem.CollectChildIds(root));
            OutlineItem s2 = root.Children[0].Children[1];
            Assert.Equal("Section 2", s2.Name);
            Assert.Equal("Image", s2.Type);
            // IsChecked is a nullable bool, so it is compared with Equal rather than Assert.False.
            Assert.Equal(false, s2.IsChecked);
            Assert.False(root.IsEnabled);
            // CollectParents walks from the nearest parent up to the root and leaves out the node
            // itself.
            Assert.Equal(new[] { "L1", "Root" }, s2.CollectParents().Select(p => p.ID));
        }

        [Fact]
        public void CheckingPassesDownAndParentsFollowTheirChildren()
        {
            OutlineItem root = ReadTree();
            OutlineItem l1 = root.Children[0];

            // Children that differ leave the parent indeterminate.
            l1.Children[0].IsChecked = true;
            // S1 is checked and S2 still unchecked, so L1 is null; root turns null too because one
            // of its children is null.
            Assert.Null(l1.IsChecked);
            Assert.Null(root.IsChecked);

            l1.Children[1].IsChecked = true;
            // Once both children agree, L1 becomes true, and root, whose other child L2 is true,
            // becomes true as well.
            Assert.Equal(true, l1.IsChecked);
            Assert.Equal(true, root.IsChecked);

            // Unchecking L1 passes false to every child. Root, with L1 false and L2 true, becomes
            // null.
            l1.IsChecked = false;
            Assert.All(l1.Children, c => Assert.Equal(false, c.IsChecked));
            Assert.Null(root.IsChecked);

            // Re-setting an unchecked node unchecks its subtree although its own value stays
            // (OutlineTree's initial check pass relies on this).
            l1.Children[0].IsChecked = true;
            l1.IsChecked = false;
            Assert.Equal(false, l1.Children[0].IsChecked);
        }

        [Fact]
        public void AddPutsTheNodeBeforeOrAfterTheReferenceAndDeleteTakesItOut()
        {
            OutlineItem root = ReadTree();
            OutlineItem l1 = root.Children[0];
            OutlineItem s2 = l1.Children[1];
            OutlineItem before = new OutlineItem(XElement.Parse("<Outline Id='U1' Title='t' Type='UserInsertedText' IsChecked='True' IsEnabled='True'/>"));
            OutlineItem after = new OutlineItem(XElement.Parse("<Outline Id='U2' Title='t' Type='UserInsertedMark' IsChecked='True' IsEnabled='True'/>"));

            // The command takes a tuple of direction and new node, and puts the node into the
            // reference node's parent next to it: U1 before S2, U2 after it.
            s2.AddNodeCommand.Execute(Tuple.Create(EInsertDirection.Before, before));
            s2.AddNodeCommand.Execute(Tuple.Create(EInsertDirection.After, after));
            Assert.Equal(new[] { "S1", "U1", "S2", "U2" }, OutlineItem.CollectChildIds(l1));
            // Insertion sets the new node's Parent to the reference node's parent.
            Assert.Same(l1, after.Parent);

            // The node deletes itself when passed as the parameter, and it leaves its parent's
            // child list.
            before.DeleteNodeCommand.Execute(before);
            Assert.Equal(new[] { "S1", "S2", "U2" }, OutlineItem.CollectChildIds(l1));
        }

        [Fact]
        public void ExpandingANodeExpandsItsParents()
        {
            OutlineItem root = ReadTree();
            OutlineItem s1 = root.Children[0].Children[0];

            // Expanding S1 expands L1 and root along its parent chain, but not the sibling branch
            // L2.
            s1.IsExpanded = true;

            Assert.True(root.Children[0].IsExpanded);
            Assert.True(root.IsExpanded);
            Assert.False(root.Children[1].IsExpanded);
        }
    }
}
