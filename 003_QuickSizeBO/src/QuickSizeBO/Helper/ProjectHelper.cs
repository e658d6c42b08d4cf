/*
 * Flattens a load tree into a list by a depth-first, pre-order walk, so each item's LoadData comes
 * before those of its children, in child order.
 */
using System.Collections.Generic;
using QuicksizeBO.Serialization;

namespace QuickSizeBO.Helper
{
    public static class ProjectHelper
    {
        /// <summary>
        /// Every load of the load tree, parents before their children
        /// </summary>
        public static List<ALoadInfos> GetAllLoads(FileLoadItem root)
        {
            List<ALoadInfos> loads = new List<ALoadInfos>();
            AddLoads(root, loads);
            return loads;
        }

        private static void AddLoads(FileLoadItem item, List<ALoadInfos> loads)
        {
            // A null root or child adds nothing, and an item without LoadData is skipped but its
            // children are still walked.
            if (item == null) return;
            if (item.LoadData != null)
                loads.Add(item.LoadData);
            if (item.children != null)
            {
                foreach (FileLoadItem child in item.children)
                    AddLoads(child, loads);
            }
        }
    }
}
