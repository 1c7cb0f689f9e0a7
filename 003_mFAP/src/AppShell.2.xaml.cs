using mFAP.Resx;
using mFAP.ViewModels;
using mFAP.Views.Account;
using mFAP.Views.Item;
using mFAP.Views.ItemPersonalities;
using mFAP.Views.Material;
using mFAP.Views.MaterialPersonalities;
using mFAP.Views.People;
using mFAP.Views.PeoplePersonalities;
using mFAP.Views.Settings;
using mFAP.Views.Wartungsplan;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace mFAP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // The template is assigned before the routes and visibility flags. It applies to every
            // flyout entry, so the style and layout changes below affect all rows.
            ItemTemplate = CreateFlyoutItemTemplate();

            // These names are the targets for Shell navigation, so callers must use exactly these
            // strings. Each name may be registered only once for the lifetime of the app.
            Routing.RegisterRoute("aboutPage", typeof(AboutView));
            Routing.RegisterRoute("keyPage", typeof(KeyView));
            Routing.RegisterRoute("tagsPage", typeof(TagsView));
            Routing.RegisterRoute("themePage", typeof(ThemeView));

            Routing.RegisterRoute("itemPage", typeof(ItemView));
            Routing.RegisterRoute("itemDetail", typeof(ItemDetailView));

            Routing.RegisterRoute("materialPage", typeof(MaterialView));
            Routing.RegisterRoute("materialDetail", typeof(MaterialDetailView));

            Routing.RegisterRoute("peoplePage", typeof(PeopleView));
            Routing.RegisterRoute("peopleDetail", typeof(PeopleDetailView));

            Routing.RegisterRoute("itemPersonalityPage", typeof(ItemPersonalityView));
            Routing.RegisterRoute("itemPersonalityDetail", typeof(ItemPersonalityDetailView));

            Routing.RegisterRoute("materialPersonalityPage", typeof(MaterialPersonalityView));
            Routing.RegisterRoute("materialPersonalityDetail", typeof(MaterialPersonalityDetailView));

            Routing.RegisterRoute("peoplePersonalityPage", typeof(PeoplePersonalityView));
            Routing.RegisterRoute("peoplePersonalityDetail", typeof(PeoplePersonalityDetailView));

            Routing.RegisterRoute("springerExportPage", typeof(SpringerExportView));
            Routing.RegisterRoute("partnerPage", typeof(PartnerView));
            Routing.RegisterRoute("dbMaintenancePage", typeof(DbMaintenanceView));
            Routing.RegisterRoute("mFAPSyncPage", typeof(MFAPSyncView));
            Routing.RegisterRoute("autorisierungPage", typeof(AutorisierungView));
            Routing.RegisterRoute("autorisierungListPage", typeof(AutorisierungListViewModel));
            
            Routing.RegisterRoute("wartungsplanPage", typeof(WartungsplanView));
            Routing.RegisterRoute("wartungsplanEditView", typeof(WartungsplanEditView));
            Routing.RegisterRoute("wartungsplanListView", typeof(WartungsplanListView));

            // Person and material entries depend only on the installed variant. If ApplicationName
            // matches neither constant, both entries stay hidden.
            personFlyoutItem.IsVisible = SettingsHandler.ApplicationName == Resx.Constants.AppPeople;
            materialFlyoutItem.IsVisible = SettingsHandler.ApplicationName == Resx.Constants.AppMaterial;
            // The maintenance plan entry needs both the material variant and the stored setting to
            // be true. Stored text other than "true" or "false" makes Convert.ToBoolean throw,
            // which aborts the shell constructor.
            wartungsplanFlyoutItem.IsVisible = SettingsHandler.ApplicationName == Resx.Constants.AppMaterial &&
                Convert.ToBoolean(SettingsHandler.GetValueFromProperties(Constants.PROPERTYNAMEUSEBETREIBERBUCH));

            // define visibility
            Device.IsVisible = SettingsHandler.ApplicationName == Resx.Constants.AppPeople;
            Settings.IsVisible = SettingsHandler.ApplicationName == Resx.Constants.AppPeople;
            AdvanceOptions.IsVisible = SettingsHandler.ApplicationName == Resx.Constants.AppPeople;
            // Unlike the entries above, database maintenance ignores the variant and follows only
            // the advanced options setting.
            dbMaintenanceFlyoutItem.IsVisible = Convert.ToBoolean(SettingsHandler.GetValueFromProperties(ObvaZo.Mobile.CxPool.AppConstants.PROPERTYNAMEADVANCEOPTIONSVISIBLE));
        }

        /// <summary>
        /// template of a flyout entry: icon and title, the title takes the primary color
        /// while the row shows the disabled color
        /// </summary>
        private static DataTemplate CreateFlyoutItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                // Application.Current can be null when the template is built outside a running
                // app. In that case the row keeps the default Grid appearance instead of failing.
                if (Application.Current != null &&
                    Application.Current.Resources.TryGetValue("BaseFlyOutItemStyle", out object style))
                {
                    grid.Style = style as Style;
                }

                // The star values split the width 1 to 4. On a 300 unit wide flyout, the icon
                // column gets 60 and the title column gets 240.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });

                var icon = new Image
                {
                    Margin = new Thickness(10),
                    HeightRequest = 30
                };
                // The bindings resolve against each flyout item, so the FlyoutIcon and Title
                // properties supply the content of the row.
                icon.SetBinding(Image.SourceProperty, "FlyoutIcon");
                grid.Children.Add(icon);

                var title = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(title, 1);
                title.SetBinding(Label.TextProperty, "Title");

                // The title switches to the primary color only while the row background equals the
                // DisabledColor resource.
                var selectedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("BackgroundColor", source: grid),
                    Value = new DynamicResource("DisabledColor")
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
