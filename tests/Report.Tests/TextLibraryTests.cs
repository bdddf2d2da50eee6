using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Utils;
using Text = SolreVex.Report.LayoutElements.Text;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// The text library of the insert-text dialog: TextInsertWindow writes the blocks of its list
    /// with TextBlocksVault.WriteIntoFile when it closes and reads them back with ReadFile when it
    /// opens. TextBlocksVault is internal, so it is reached by reflection.
    /// </summary>
    public class TextLibraryTests
    {
        private static readonly Type Vault = typeof(UserInsertedTextBlock).Assembly.GetType("SolreVex.Report.Utils.TextBlocksVault", true);

        private static object Call(string method, params object[] args)
        {
            return Vault.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void BlocksSavedIntoTheLibraryComeBackAsWritten()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The empty library as Registry.CreateEmptyTextsVault makes it.
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<UserInsertedTexts />");
                var blocks = new List<UserInsertedTextBlock>
                {
                    new UserInsertedTextBlock { Title = "Note", Content = "Line one\nLine \"two\" & <three>" },
                    new UserInsertedTextBlock { Title = "Empty", Content = "" },
                };

                Call("WriteIntoFile", path, blocks);
                var read = ((IEnumerable)Call("ReadFile", path)).Cast<UserInsertedTextBlock>().ToList();

                Assert.Equal(new[] { "Note", "Empty" }, read.Select(b => b.Title));
                Assert.Equal(blocks.Select(b => b.Content), read.Select(b => b.Content));

                // Writing again replaces the blocks instead of adding to them.
                Call("WriteIntoFile", path, blocks.Take(1).ToList());
                Assert.Single((IEnumerable<UserInsertedTextBlock>)Call("ReadFile", path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void InsertedFieldIsSavedAsItsBindingAfterRendering()
        {
            // A field of an inserted text as InsertInfo builds it, after rendering has put the
            // bound value into Content, then saved with the user modifications and read back.
            const string binding = "{Binding XPath=@Name}";
            var field = new Text { Kind = TextKind.Binding, Content = "Beam 1", ContentXPathExpression = binding };
            var sum = new Text { Kind = TextKind.Sum, ContentXPathExpression = "{Sum XPath=Row/@Load}" };

            var saved = new System.Xml.XmlDocument();
            saved.LoadXml(field.SerializeToXElement().ToString());
            var read = new Text();
            read.ReadLayoutNode(saved.DocumentElement);

            Assert.Equal(TextKind.Binding, read.Kind);
            Assert.Equal(binding, read.ContentXPathExpression);
            Assert.Equal("{Sum XPath=Row/@Load}", sum.SerializeToXElement().Attribute("Content").Value);
        }
    }
}
