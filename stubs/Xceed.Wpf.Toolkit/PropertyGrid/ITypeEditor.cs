// Stand-in for Extended.Wpf.Toolkit's ITypeEditor (not served by any registry here): the editor a
// property's [Editor(typeof(X), …)] attribute names; the PropertyGrid hosts what ResolveEditor returns.
using System.Windows;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}
