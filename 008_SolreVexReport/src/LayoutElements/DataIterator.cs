/*
 * Bundles the state passed down while output is generated: an XPath position in the data, the
 * generated XAML id, the enclosing container, inherited formatting and a list of deferred actions.
 * Clone gives the copy its own XPath iterator and heritage, shares the container, and starts it
 * with an empty PostParseXaml list.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace SolreVex.Report.LayoutElements
{
    public sealed class DataIterator
    {
        public XPathNodeIterator RtmlIter { get; set; }
        public string XamlIdName { get; set; }  // Generated XAML id
        public IContainer Container { get; set; }
        private List<Action> postParseXaml = new List<Action>();
        public List<Action> PostParseXaml { get { return postParseXaml; } }

        public DataHeritage Heritage
        {
            get { return heritage; }
            set { heritage = value; }
        }
        private DataHeritage heritage = new DataHeritage();

        public DataIterator Clone()
        {
            return new DataIterator()
            {
                RtmlIter = RtmlIter != null ? RtmlIter.Clone() : null,
                XamlIdName = XamlIdName,
                Container = Container,
                Heritage = Heritage != null ? Heritage.Clone() : null
            };
        }
    }
}
