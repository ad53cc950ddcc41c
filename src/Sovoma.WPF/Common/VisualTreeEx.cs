using System.Windows;
using System.Windows.Media;

namespace Sovoma.WPF.Common;

public static class VisualTreeEx
{
    /// <summary>
    /// The nearest visual ancestor of type T, or null when none of the element's ancestors is one.
    /// </summary>
    public static T GetVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
    {
        var parent = VisualTreeHelper.GetParent(element);
        while (parent != null && parent is not T)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }
        return parent as T;
    }
}
