using System;
using System.Windows;
using System.Windows.Controls;

namespace Sovoma.WPF;

public static class ControlTemplateEx
{
    /// <summary>
    /// Finds a named part of a control template and throws when it is missing or of another type,
    /// so a template lacking a part the control can't work without is reported at once.
    /// </summary>
    public static T FindMandatoryTemplatePart<T>(this FrameworkTemplate template, string name, FrameworkElement templatedParent) where T : class
    {
        if (template.FindName(name, templatedParent) is T part) return part;
        throw new InvalidOperationException($"The template of {templatedParent.GetType().Name} needs a part {name} of type {typeof(T).Name}.");
    }
}
