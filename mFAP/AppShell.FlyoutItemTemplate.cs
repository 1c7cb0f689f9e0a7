/*
 * Builds the template the shell uses for each flyout entry: a grid whose first column holds an
 * icon bound to FlyoutIcon and whose second holds a label bound to Title. The label watches the
 * grid's background color through a data trigger and recolors its text when that color equals the
 * DisabledColor resource.
 */
using mFAP.Resx;
using mFAP.ViewModels;
using mFAP.Views.Material;
using mFAP.Views.Wartungsplan;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace mFAP
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// template of a flyout entry: icon and title, the title takes the primary color
        /// while the row shows the disabled color
        /// </summary>
        private static DataTemplate CreateFlyoutItemTemplate()
        {
            // the factory runs for every entry created, so resources are looked up at that moment
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                // without a running application or the resource, the grid keeps its default style
                if (Application.Current != null &&
                    Application.Current.Resources.TryGetValue("BaseFlyOutItemStyle", out object style))
                {
                    grid.Style = style as Style;
                }

                // star widths split the row 1:4, e.g. a row 300 units wide gives the icon 60 and
                // the title 240
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });

                var icon = new Image
                {
                    Margin = new Thickness(10),
                    HeightRequest = 30
                };
                icon.SetBinding(Image.SourceProperty, "FlyoutIcon");
                grid.Children.Add(icon);

                var title = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                // the icon needs no call, it stays in column 0 by default
                Grid.SetColumn(title, 1);
                title.SetBinding(Label.TextProperty, "Title");

                var selectedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("BackgroundColor", source: grid),
                    Value = Application.Current != null && Application.Current.Resources.TryGetValue("DisabledColor", out object disabledColor) ? disabledColor : null
                };
                selectedTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = new DynamicResource("PrimaryColor")
                });
                title.Triggers.Add(selectedTrigger);

                grid.Children.Add(title);

                return grid;
            });
        }
    }
}
