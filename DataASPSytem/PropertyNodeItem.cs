/*
 * A tree node for a hierarchical view that holds display text, icon strings, selection and
 * expansion flags, and an Id/ParentId pair. The constructor gives each node an empty Children
 * list, so children can be added without a null check.
 */
using System.Collections.Generic;

namespace DataASPSytem
{
    internal class PropertyNodeItem
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Editicon { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public int ParentId { get; set; }
        public bool IsExtended { get; set; }
        public bool isExpanded { get; set; }
        public bool IsSelected { get; set; }
        public bool IsFocusing { get; set; }
        public bool IsSelecting { get; set; }
        public List<PropertyNodeItem> Children { get; set; }

        public PropertyNodeItem()
        {
            Children = new List<PropertyNodeItem>();
        }
    }
}
