using System.Windows;
using System.Windows.Media;

namespace Sovoma.WPF;

public static class FrameworkElementEx
{
    /// <summary>
    /// Searches the visual tree below the element, depth first, for a child with the given Name;
    /// null when there is none.
    /// </summary>
    public static DependencyObject FindNamedChild(this FrameworkElement element, string name)
    {
        int count = VisualTreeHelper.GetChildrenCount(element);
        for (int i = 0; i < count; i++)
        {
            var child = VisualTreeHelper.GetChild(element, i);
            if (child is FrameworkElement fe)
            {
                if (fe.Name == name) return fe;
                var found = fe.FindNamedChild(name);
                if (found != null) return found;
            }
        }
        return null;
    }
}
