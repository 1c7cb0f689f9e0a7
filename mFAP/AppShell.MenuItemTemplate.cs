/*
 * Builds the flyout menu item layout as a template whose grid binds an image to each item's Icon
 * and a label to its Text, with the label styled from a resource found on the shell first, then on
 * the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace mFAP
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Builds the menu item template: icon in a narrow left column, title in a wide right
        /// column. The factory runs once per menu item, so each item gets its own grid.
        /// </summary>
        private DataTemplate CreateMenuItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The star weights split the width 1:4, so a 250-unit-wide row gives the icon 50
                // and the title 200.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });

                var icon = new Image
                {
                    Margin = new Thickness(10),
                    HeightRequest = 30
                };
                icon.SetBinding(Image.SourceProperty, "Icon");
                // The icon sets no column, so it stays in column 0.
                grid.Children.Add(icon);

                var label = new Label
                {
                    Style = FindStyle("BaseMenuItemStyle"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(label, 1);
                label.SetBinding(Label.TextProperty, "Text");
                grid.Children.Add(label);

                return grid;
            });
        }

        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // A non-Style value under the key gives null here, without trying the application
                // resources.
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
