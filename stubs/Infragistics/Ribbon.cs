// Stand-in for the Infragistics WPF ribbon (not served here): tabs of groups of buttons, shown with
// the plain WPF controls they derive from.
using System.Windows.Controls;

namespace Infragistics.Windows.Ribbon
{
    public class XamRibbon : TabControl
    {
        public ItemCollection Tabs
        {
            get { return Items; }
        }
    }

    public class RibbonTabItem : TabItem
    {
        private readonly StackPanel _groups = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonTabItem()
        {
            Content = _groups;
        }

        public UIElementCollection RibbonGroups
        {
            get { return _groups.Children; }
        }
    }

    public class RibbonGroup : ItemsControl
    {
    }

    public class ButtonTool : Button
    {
    }
}
