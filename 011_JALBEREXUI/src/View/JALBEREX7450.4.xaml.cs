using System.Drawing.Imaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    public partial class JALBEREX7450 : Controls.BaseTabbedPage
    {
        /// <summary>
        /// Builds the row template for the pallet list: a 42-unit-high grid with one 41-unit data
        /// row and a 1-unit divider row below it, across nine fixed-width columns totalling 530
        /// units plus 40 of spacing.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once per realized cell, so every row gets its own grid and labels;
            // nothing here is shared between rows.
            return new DataTemplate(() =>
            {
                // All columns and rows are absolute, so the row never reflows with text length;
                // long values are left to the CondensedDataLabel style to clip or wrap inside
                // their column.
                Grid g = new Grid()
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0,
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength (41, GridUnitType.Absolute) },
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Absolute) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(80, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                    },
                };

                Label localEstoque = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                localEstoque.SetBinding(Label.TextProperty, new Binding("LocalEstoque"));
                g.Children.Add(localEstoque, 0, 0);

                Label dsItem = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                dsItem.SetBinding(Label.TextProperty, new Binding("DsItem"));
                g.Children.Add(dsItem, 1, 0);

                Label codBarraPalete = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                codBarraPalete.SetBinding(Label.TextProperty, new Binding("CodBarraPalete"));
                g.Children.Add(codBarraPalete, 2, 0);

                Label dataProducao = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                // Two-digit year format, so a production date of 5 March 2024 shows as 05/03/24.
                dataProducao.SetBinding(Label.TextProperty, new Binding("DataProducao", stringFormat: "{0:dd/MM/yy}"));
                g.Children.Add(dataProducao, 3, 0);

                Label dataInicioValidade = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                dataInicioValidade.SetBinding(Label.TextProperty, new Binding("DataInicioValidade", stringFormat: "{0:dd/MM/yy}"));
                g.Children.Add(dataInicioValidade, 4, 0);

                Label pecasVolume = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                pecasVolume.SetBinding(Label.TextProperty, new Binding("PecasVolume"));
                g.Children.Add(pecasVolume, 5, 0);

                Label pesoLiquido = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                // Format "0" rounds the net weight to a whole number, so 1234.6 shows as 1235.
                pesoLiquido.SetBinding(Label.TextProperty, new Binding("PesoLiquido", stringFormat: "{0:0}"));
                g.Children.Add(pesoLiquido, 6, 0);

                Label turno = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                turno.SetBinding(Label.TextProperty, new Binding("Turno"));
                // The 30-unit column is the narrowest, sized for a short shift code.
                g.Children.Add(turno, 7, 0);

                Label codPaleteAgrupador = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                codPaleteAgrupador.SetBinding(Label.TextProperty, new Binding("CodPaleteAgrupador"));
                g.Children.Add(codPaleteAgrupador, 8, 0);

                // The divider sits alone in the 1-unit second row, giving each row its thin line
                // underneath.
                var separatorBox = new BoxView { Style = (Style)Application.Current.Resources["DividerBoxView"] };
                g.Children.Add(separatorBox, 0, 1);
                // The span of 11 is larger than the nine defined columns, so the divider stretches
                // across the full width of the grid.
                Grid.SetColumnSpan(separatorBox, 11);

                return new ViewCell { View = g };
            });
        }
    }
}
