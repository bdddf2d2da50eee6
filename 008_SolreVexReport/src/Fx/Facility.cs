/*
 * Decides how the entry for one data iterator is generated. If a user modification is registered
 * under the iterator's id name, it adds entries before and after the container's content, and its
 * own visibility decides whether that content is generated. Otherwise the container's visibility
 * alone decides.
 */
using System.Collections.Generic;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.UserModifications;

namespace SolreVex.Report.Fx
{
    static class Facility
    {
        public static void GenerateFxEntry(Builder builder, IList<Entry> levelEntries, IList<Entry> entries, DataIterator iter)
        {
            string idName = iter.XamlIdName;
            UserModification mod;
            if (App.DataModel.Configuration.ModificationHolder.TryGetValue(idName, out mod))
            {
                mod.GenerateFxEntriesBefore(builder, levelEntries, entries, iter);
                if (mod.IsVisible)
                {
                    iter.Container.GenerateFxContent(builder, levelEntries, entries, iter);
                }
                mod.GenerateFxEntriesAfter(builder, levelEntries, entries, iter);
                // Returning here means the container's own IsVisible is never checked once a
                // modification exists, so a visible modification still shows a hidden container.
                return;
            }
            if (iter.Container.IsVisible)
            {
                iter.Container.GenerateFxContent(builder, levelEntries, entries, iter);
            }
        }
    }
}
