using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7450 : Controls.BaseTabbedPage
    {
        public JALBEREX7450()
        {
            InitializeComponent();
        }

        private DataTemplate CreateStockItemTemplate()
        {
            // The factory runs once per cell, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0
                };

                // Row 0 holds the data labels and row 1 the 1-unit divider line.
                grid.RowDefinitions.Add(new RowDefinition { Height = 41 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 1 });

                // The widths pair with the label columns 0 to 7 in order and total 470 units.
                foreach (var width in new double[] { 40, 90, 80, 60, 60, 50, 60, 30 })
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });

                AddDataLabel(grid, "LocalEstoque", 0);
                AddDataLabel(grid, "Endereco", 1);
                AddDataLabel(grid, "CodBarraPalete", 2);
                // Two-digit year, so a production date in March 2024 shows as "05/03/24".
                AddDataLabel(grid, "DataProducao", 3, "{0:dd/MM/yy}");
                AddDataLabel(grid, "DataInicioValidade", 4, "{0:dd/MM/yy}");
                AddDataLabel(grid, "PecasVolume", 5);
                // The "0" format rounds the weight to a whole number, so 12.6 shows as "13".
                AddDataLabel(grid, "PesoLiquido", 6, "{0:0}");
                AddDataLabel(grid, "Turno", 7);

                var divider = new BoxView { Style = FindStyle("DividerBoxView") };
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                Grid.SetColumnSpan(divider, 10);
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            });
        }

        private void AddDataLabel(Grid grid, string path, int column, string stringFormat = null)
        {
            var label = new Label { Style = FindStyle("CondensedDataLabel") };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            grid.Children.Add(label);
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page-level style overrides
        /// an app-wide one with the same key. Returns null if the key is missing or the value is
        /// not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            object appValue = null;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
                return appValue as Style;

            return null;
        }
    }
}
