/*
 * Runs the SQL text held in the view model's Query against the app's SQLite database and shows the
 * rows as a grid of labels on the page. Each execution rebuilds the grid from scratch: Clear
 * detaches the previous grid, the reader fills a new one, and the new grid is added to the page
 * only after reading finishes. Query and Result live in the view model, whose properties raise
 * change notifications through the shared SetProperty helper so the bound controls update. Showing
 * the page or tapping clear resets the output, and clear also empties the query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.Data.Sqlite;
using Acr.UserDialogs;

namespace ObvaZo.Mobile.CxPool.Views.DBMaintenance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPage : ContentPage
    {
        /// <summary>
        /// Also set as BindingContext, so writes from code-behind reach the bound controls.
        /// </summary>
        QueryPageViewModel viewModel;
        /// <summary>
        /// The most recently built result grid, or null before the first execution; Clear uses it
        /// to detach the old output.
        /// </summary>
        Grid grid;

        public QueryPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new QueryPageViewModel();
        }

        protected override void OnAppearing()
        {
            Clear();
        }

        private void Clear()
        {
            UserDialogs.Instance.ShowLoading();
            viewModel.Result = string.Empty;
            // The grid is removed from the layout before its labels are dropped; on the first call
            // grid is null and both steps are skipped.
            if (grid != null)
            {
                stackLayout.Children.Remove(grid);
            }
            grid?.Children?.Clear();
            UserDialogs.Instance.HideLoading();
        }

        void Clear_ToolbarItem_Clicked(object sender, EventArgs e)
        {
            viewModel.Query = string.Empty;
            Clear();
        }

        void Execute_ToolbarItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Cells take the theme's background colour, and the gray grid background shows
                // through the spacing of 1 as lines between cells.
                Color cellColor = Color.White;
                if (Application.Current.RequestedTheme == OSAppTheme.Dark)
                {
                    cellColor = Color.Black;
                }
                Clear();
                grid = new Grid()
                {
                    BackgroundColor = Color.Gray,
                    RowSpacing = 1,
                    ColumnSpacing = 1
                };

                UserDialogs.Instance.ShowLoading();
                using (var connection = CxDatabase.GetOpenDBConnection)
                {
                    using (var command = new SqliteCommand(viewModel.Query, connection))
                    {
                        SqliteDataReader reader = command.ExecuteReader();
                        int rowNumber = 1;
                        while (reader.Read())
                        {
                            // The header row is built when the first data row arrives, because the
                            // column names come from the reader, so a query returning no rows
                            // shows no headers. Row 0 holds the names and column 0 the row
                            // numbers, so every field is shifted one column right: a two-column
                            // result puts its headers in columns 1 and 2.
                            if (grid.Children.Count <= 0)
                            {
                                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                                Label cornerLabel = new Label() { BackgroundColor = cellColor, Padding = 2 };
                                grid.Children.Add(cornerLabel);
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                                    Label headerLabel = new Label() { BackgroundColor = cellColor, Text = reader.GetName(i), FontAttributes = FontAttributes.Bold, Padding = 2 };
                                    Grid.SetColumn(headerLabel, i + 1);
                                    grid.Children.Add(headerLabel);
                                }
                            }
                            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            Label rowNumberLabel = new Label() { BackgroundColor = cellColor, Text = rowNumber.ToString(), Padding = 2 };
                            Grid.SetColumn(rowNumberLabel, 0);
                            Grid.SetRow(rowNumberLabel, rowNumber);
                            grid.Children.Add(rowNumberLabel);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                // A database NULL is read as DBNull, whose ToString gives an empty
                                // string, so that cell appears blank.
                                Label cellLabel = new Label() { BackgroundColor = cellColor, Text = reader[i].ToString(), Padding = 2 };
                                Grid.SetColumn(cellLabel, i + 1);
                                Grid.SetRow(cellLabel, rowNumber);
                                grid.Children.Add(cellLabel);
                            }
                            rowNumber++;
                        }
                        // A non-negative RecordsAffected is reported as a change count; otherwise
                        // the number of rows read is shown. After three rows, rowNumber is 4,
                        // which gives "3 row(s)".
                        if (reader.RecordsAffected >= 0)
                        {
                            viewModel.Result = reader.RecordsAffected.ToString() + " row(s) affected";
                        }
                        else
                        {
                            viewModel.Result = (rowNumber - 1).ToString() + " row(s)";
                        }
                    }
                }
                // This line is reached only when reading finishes without an exception, so a
                // failed query leaves no grid on the page.
                stackLayout.Children.Add(grid);
            }
            catch (Exception ex)
            {
                // If a result line is already set, the error message goes on a new line below it.
                if (!string.IsNullOrEmpty(viewModel.Result))
                {
                    viewModel.Result += Environment.NewLine;
                }
                viewModel.Result += "Fehlermeldung: " + ex.Message;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }

    public class QueryPageViewModel : BaseViewModel
    {
        string query;
        public string Query
        {
            get => query;
            set => SetProperty(ref query, value);
        }
        string result;
        public string Result
        {
            get => result;
            set => SetProperty(ref result, value);
        }
        ObservableCollection<RowViewModel> rowViewModels;
        public ObservableCollection<RowViewModel> RowViewModels
        {
            get => rowViewModels;
            set => SetProperty(ref rowViewModels, value);
        }
    }

    public class SelectResultViewModel: BaseViewModel
    {
        ColumnViewModel columnViewModel;
        public ColumnViewModel ColumnViewModel
        {
            get => columnViewModel;
            set => SetProperty(ref columnViewModel, value);
        }
    }

    public class ColumnViewModel : BaseViewModel
    {
        string header;
        public string Header
        {
            get => header;
            set => SetProperty(ref header, value);
        }
    }

    public class RowViewModel : BaseViewModel
    {
        string data;
        public string Data
        {
            get => data;
            set => SetProperty(ref data, value);
        }
    }

    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under default
        /// equality. Otherwise it stores the value, runs onChanged and then notifies, using the
        /// caller's property name supplied by the compiler.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local keeps the null check and the invoke on the same
            // instance, even if a handler is removed between them.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
