/*
 * Shows the lstResumo list as fixed-height rows built in code rather than XAML. The constructor
 * loads the XAML, then gives the list a DataTemplate that calls LoadDataTemplate for each cell it
 * creates. That method builds a two-row grid with five bound labels on top and a divider line
 * underneath.
 */
namespace JALBEREX.UI.View
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7443_GanhoPage : JALBEREX.Controls.BaseContentPage
    {
        public JALBEREX7443_GanhoPage()
        {
            InitializeComponent();
            // lstResumo is assigned by InitializeComponent, so the template can only be attached
            // after that call.
            lstResumo.ItemTemplate = new DataTemplate(new ItemTemplateLoader().LoadDataTemplate);
        }

        private sealed partial class ItemTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();

                var grid = new Grid
                {
                    HeightRequest = 42d,
                    Margin = new Thickness(0d, 0d, 0d, 0d),
                    ColumnSpacing = 5d,
                    RowSpacing = 0d
                };
                grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");
                // Row heights 41 plus 1 match the grid's HeightRequest of 42; the one-unit row
                // holds the divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(41) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // Column 0 is a 5-unit left gutter with no label; the final star column takes
                // whatever width remains.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                AddLabel(grid, "DtInicioValidade", "{0:dd/MM/yyyy}", 1);
                AddLabel(grid, "DtProducao", "{0:dd/MM/yyyy}", 2);
                AddLabel(grid, "CdTurno", null, 3);
                AddLabel(grid, "QtPecasVolumeInicial", "{0:0}", 4);
                // "{0:N3}" gives three decimals with culture group separators, e.g. 1234.5 shows
                // as 1,234.500 under an en-US culture.
                AddLabel(grid, "QtPesoLiquidoInicial", "{0:N3}", 5);

                var boxView = new BoxView();
                Grid.SetRow(boxView, 1);
                Grid.SetColumn(boxView, 0);
                // Spanning all six columns, gutter included, stretches the divider across the full
                // row width.
                Grid.SetColumnSpan(boxView, 6);
                boxView.SetDynamicResource(VisualElement.StyleProperty, "DividerBoxView");
                grid.Children.Add(boxView);

                viewCell.View = grid;
                return viewCell;
            }

            private static void AddLabel(Grid grid, string path, string stringFormat, int column)
            {
                var label = new Label();
                // Each path resolves against the cell's bound item; a null stringFormat, as for
                // CdTurno, shows the value's plain text.
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
                label.SetDynamicResource(VisualElement.StyleProperty, "CondensedDataLabel");
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                grid.Children.Add(label);
            }
        }
    }
}
