/*
 * Drives a two-tab page for looking up stock positions and stock items, with list rows built in
 * code instead of markup. The constructor loads the markup, gives the two lists their row
 * templates and sets the starting focus. Once a view model is bound, a change to its Posicao or
 * Item property selects the first or second tab. Each tab change sets the view model's TabPosicao
 * and TabItem flags in the CurrentPageChanged handler, and through OnCurrentPageChanged clears
 * input errors and moves focus to that tab's entry field.
 */
using System;
using System.ComponentModel;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    /// <summary>
    /// Tela da consulta de posição
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7450 : BaseTabbedPage
    {
        /// <summary>
        /// ViewModel da consulta de posição
        /// </summary>
        private JALBEREX7450ViewModel viewModel;

        /// <summary>
        /// Inicia uma nova instância de <see cref="JALBEREX7450"/>
        /// </summary>
        public JALBEREX7450()
        {
            // Must run first, because the named controls used below are only assigned while the
            // markup loads.
            InitializeComponent();
            // Each list row is built by the template factory, so both templates must be in place
            // before the lists show any items.
            lstPosicaoEstoque.ItemTemplate = LoadDataTemplate();
            lstPosicaoEstoqueItem.ItemTemplate = CreateStockItemTemplate();
            // Runs once here for the first tab, since no page change has happened yet to trigger
            // it.
            Init();
        }

        /// <summary>
        /// Evento executado quando o contexto de ligação é alterado
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Yields null when the binding context is not a JALBEREX7450ViewModel, and then no tab
            // switching is wired up.
            this.viewModel = this.ViewModel as JALBEREX7450ViewModel;
            if (this.viewModel != null)
            {
                // From here on, setting Posicao or Item on the view model switches the visible
                // tab.
                this.viewModel.PropertyChanged += this.ViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Evento executado quando as propriedades da ViewModel mudam
        /// </summary>
        /// <param name="sender">Origem do evento</param>
        /// <param name="e">Outros dados do evento</param>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(JALBEREX7450ViewModel.Posicao))
            {
                // Needs at least one child page, and the Item branch needs two, or the indexer
                // throws. Setting CurrentPage fires OnCurrentPageChanged, so Init and the tab
                // flags follow on their own.
                this.CurrentPage = this.Children[0];
            }
            else if (e.PropertyName == nameof(JALBEREX7450ViewModel.Item))
            {
                this.CurrentPage = this.Children[1];
            }
        }

        /// <summary>
        /// Evento chamado ao mudar a aba
        /// </summary>
        /// <param name="sender">Origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void TabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            var viewModel = this.ViewModel as JALBEREX7450ViewModel;
            if (viewModel != null)
            {
                // IndexOf returns -1 when CurrentPage is not among Children, and then both flags
                // become false. For index 1, TabPosicao is false and TabItem is true, and any tab
                // past the second clears both.
                var index = this.Children.IndexOf(this.CurrentPage);
                viewModel.TabPosicao = index == 0;
                viewModel.TabItem = index == 1;
            }
        }

        /// <summary>
        /// Resets the page for whichever tab is now current: it clears errors and then picks the
        /// field that gets focus.
        /// </summary>
        private void Init()
        {
            // Clears all four entries, not just the current tab's, so no stale error shows after a
            // switch.
            this.txtBox.ClearError();
            this.txtRua.ClearError();
            this.txtPosicao.ClearError();
            this.txtCdItem.ClearError();

            // Matches on the content of the current tab. If CurrentPage is null or not a
            // ContentPage, the null-conditional yields null and the default branch focuses txtBox.
            switch ((this.CurrentPage as ContentPage)?.Content)
            {
                case Xamarin.Forms.View view when view == scrollPosicao:
                    {
                        this.txtPosicao.Focus();
                        break;
                    }
                case Xamarin.Forms.View view when view == scrollItem:
                    {
                        this.txtCdItem.Focus();
                        break;
                    }
                default:
                    {
                        this.txtBox.Focus();
                        break;
                    }
            }
        }

        protected override void OnCurrentPageChanged()
        {
            // The base call keeps the page's normal change handling, and Init then adjusts errors
            // and focus for the new tab.
            base.OnCurrentPageChanged();
            this.Init();
        }

        /// <summary>
        /// Builds rows for the position list with nine fixed columns, 530 units wide in all
        /// (40+100+80+60+60+50+60+30+50), plus a 41-high data row and a 1-high divider row.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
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

                // Reads styles straight from the application's ResourceDictionary indexer, which
                // throws KeyNotFoundException if the key is absent.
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
                // Shows two-digit day, month and year separated by slashes.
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
                // The "0" custom format rounds to a whole number, so 12.6 shows as "13".
                pesoLiquido.SetBinding(Label.TextProperty, new Binding("PesoLiquido", stringFormat: "{0:0}"));
                g.Children.Add(pesoLiquido, 6, 0);

                Label turno = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                turno.SetBinding(Label.TextProperty, new Binding("Turno"));
                g.Children.Add(turno, 7, 0);

                Label codPaleteAgrupador = new Label()
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"],
                };
                codPaleteAgrupador.SetBinding(Label.TextProperty, new Binding("CodPaleteAgrupador"));
                g.Children.Add(codPaleteAgrupador, 8, 0);

                var separatorBox = new BoxView { Style = (Style)Application.Current.Resources["DividerBoxView"] };
                // The divider sits in row 1 and spans across the columns, drawing a line under
                // each row.
                g.Children.Add(separatorBox, 0, 1);
                Grid.SetColumnSpan(separatorBox, 11);

                return new ViewCell { View = g };
            });
        }

        /// <summary>
        /// Builds rows for the item list with eight fixed columns, 470 units in all
        /// (40+90+80+60+60+50+60+30). It shows Endereco where the position rows show DsItem and has
        /// no CodPaleteAgrupador column.
        /// </summary>
        private DataTemplate CreateStockItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0
                };

                // A plain double converts implicitly to an absolute GridLength, so these heights
                // match the 41 and 1 of the position template.
                grid.RowDefinitions.Add(new RowDefinition { Height = 41 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 1 });

                // Each width becomes an absolute column, added in order, and its index is the
                // column number passed to AddDataLabel below.
                foreach (var width in new double[] { 40, 90, 80, 60, 60, 50, 60, 30 })
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });

                AddDataLabel(grid, "LocalEstoque", 0);
                AddDataLabel(grid, "Endereco", 1);
                AddDataLabel(grid, "CodBarraPalete", 2);
                AddDataLabel(grid, "DataProducao", 3, "{0:dd/MM/yy}");
                AddDataLabel(grid, "DataInicioValidade", 4, "{0:dd/MM/yy}");
                AddDataLabel(grid, "PecasVolume", 5);
                AddDataLabel(grid, "PesoLiquido", 6, "{0:0}");
                AddDataLabel(grid, "Turno", 7);

                // FindStyle returns null for a missing key instead of throwing, so a missing style
                // leaves default looks.
                var divider = new BoxView { Style = FindStyle("DividerBoxView") };
                Grid.SetRow(divider, 1);
                Grid.SetColumn(divider, 0);
                Grid.SetColumnSpan(divider, 10);
                grid.Children.Add(divider);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Puts one bound label in row 0 of the given column. A null stringFormat shows the bound
        /// value's plain text.
        /// </summary>
        private void AddDataLabel(Grid grid, string path, int column, string stringFormat = null)
        {
            var label = new Label { Style = FindStyle("CondensedDataLabel") };
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            grid.Children.Add(label);
        }

        /// <summary>
        /// Searches the page's own resources first and then the application's, so a page-level
        /// entry with the same key wins. The as-cast yields null when the key holds something other
        /// than a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            object appValue = null;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
                return appValue as Style;

            // Reached when neither dictionary has the key or the application has no resources at
            // all.
            return null;
        }
    }
}
