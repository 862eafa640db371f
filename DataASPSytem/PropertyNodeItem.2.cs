/*
 * One node of a tree: text and icon strings, an Id and ParentId, several state flags, and a
 * Children list of nested nodes.
 */
using System.Collections.Generic;
namespace DataASPSytem
{
    class PropertyNodeItem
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
            // Starts as an empty list, not null, so callers can add children at once.
            Children = new List<PropertyNodeItem> { };
        }

    }
}
