/*
 * Code-behind for a tabbed page. It keeps the visible tab and the view model's tab flags in step,
 * restyles every tab header when the selection changes, and builds the row template for
 * lstPaleteAberto in code. Selection flows both ways. The view model raising "Palete" or "Caixa"
 * sets CurrentPage, and TabbedPage_CurrentPageChanged writes the current index back as three
 * boolean flags. Tab titles carry inline font markup, which OnCurrentPageChanged strips and
 * rewrites on each change.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7152 : BaseTabbedPage
    {
        /// <summary>
        /// Refreshed on each binding-context change; stays null when ViewModel is not a
        /// JALBEREX7152ViewModel, and then no handler is attached.
        /// </summary>
        JALBEREX7152ViewModel viewModel;
        public JALBEREX7152()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the template refers to lstPaleteAberto and
            // Raiz, which exist only once the XAML is loaded.
            lstPaleteAberto.ItemTemplate = CreatePaleteAbertoTemplate();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            viewModel = ViewModel as JALBEREX7152ViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared as literal strings. Children[0] and Children[1] require
            // at least two child pages, or the indexer throws.
            if (e.PropertyName == "Palete")
            {
                CurrentPage = Children[0];
            }
            else if (e.PropertyName == "Caixa")
            {
                CurrentPage = Children[1];
            }
        }

        void TabbedPage_CurrentPageChanged(System.Object sender, System.EventArgs e)
        {
            if (ViewModel is JALBEREX7152ViewModel viewModel)
            {
                // IndexOf gives -1 when CurrentPage is not a child, which leaves all three flags
                // false; index 2 sets only TabPaleteAberto.
                var index = Children.IndexOf(CurrentPage);
                viewModel.TabPalete = index == 0;
                viewModel.TabCaixa = index == 1;
                viewModel.TabPaleteAberto = index == 2;
            }
        }

        protected override void OnCurrentPageChanged()
        {
            var count = Children.Count;
            // Each lookup indexes Application.Current.Resources directly and casts, so a missing
            // key throws instead of falling back.
            var color = (Color)Application.Current.Resources["TabSeparatorColor"];
            var colorSelected = (Color)Application.Current.Resources["TabLabelColorSelected"];
            foreach (Page p in Children)
            {
                var i = Children.IndexOf(p);
                var isFirst = i == 0;
                var isLast = i == count - 1;
                // Removes opening font tags for the three listed colors and every closing tag, so
                // the title can be rewrapped with one tag below.
                string title = p.Title.Replace(@"<font color=""#FFFFFF"">", "")
                    .Replace(@"<font color=""" + color.ToHex() + @""">", "")
                    .Replace(@"<font color=""" + colorSelected.ToHex() + @""">", "")
                    .Replace(@"</font>", "");

                var tabborderWidth = 0;
                var tabborderColor = Color.Transparent;
                // First tab gets TabBackgroundFirstColor, last gets TabBackgroundLastColor, middle
                // tabs Color.Default; with a single child the last-tab color wins.
                var tabbackgroundcolor = isLast ? (Color)Application.Current.Resources["TabBackgroundLastColor"] : isFirst ? (Color)Application.Current.Resources["TabBackgroundFirstColor"] : Color.Default;

                // The selected tab gets a 1-unit border and a background both equal to
                // PageBackgroundColor; its title is white when it is first, otherwise
                // TabLabelColorSelected.
                if (p == CurrentPage)
                {
                    tabborderWidth = 1;
                    tabborderColor = (Color)Application.Current.Resources["PageBackgroundColor"];
                    tabbackgroundcolor = (Color)Application.Current.Resources["PageBackgroundColor"];
                    p.Title = $"<font color=\"{(isFirst ? Color.White.ToHex() : colorSelected.ToHex())}\">{title}</font>";
                }
                else
                {
                    p.Title = $"<font color=\"{color.ToHex()}\">{title}</font>";
                    // Unselected borders stay transparent except on the first (white) and last
                    // (separator color) tabs; the isLast check runs second, so it wins for a lone
                    // tab.
                    if (isFirst)
                        tabborderColor = Color.White;
                    if (isLast)
                        tabborderColor = color;
                }
                // Styling is stored on each child page through BaseTabbedPage's bindable
                // properties, set again for every child on each change.
                p.SetValue(BaseTabbedPage.TabBackgroundColorProperty, tabbackgroundcolor);
                p.SetValue(BaseTabbedPage.TabBorderColorProperty, tabborderColor);
                p.SetValue(BaseTabbedPage.TabBorderWidthProperty, tabborderWidth);
            }

            base.OnCurrentPageChanged();
        }

        private DataTemplate CreatePaleteAbertoTemplate()
        {
            // The factory runs once per cell the list creates, so every row gets its own grid,
            // labels and gesture.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HeightRequest = 42,
                    Margin = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0
                };
                grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Source Raiz makes the command resolve on the page's binding context rather than
                // on the row item; the row's Codigo becomes the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelecionarPaleteAbertoCommand", source: Raiz));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Codigo"));
                grid.GestureRecognizers.Add(tap);

                // 41 + 1 matches the 42-unit HeightRequest; the 1-unit row holds the divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(41) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // Fixed widths total 198 and six 5-unit gaps add 30, so the star column gets the
                // row width minus 228; columns 0 and 1 stay empty.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23) });

                var lblCodigoBarras = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"]
                };
                lblCodigoBarras.SetBinding(Label.TextProperty, new Binding("CdBarraPaleteRdz"));
                Grid.SetRow(lblCodigoBarras, 0);
                Grid.SetColumn(lblCodigoBarras, 2);
                grid.Children.Add(lblCodigoBarras);

                var lblDataCriacao = new Label
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"]
                };
                lblDataCriacao.SetBinding(Label.TextProperty, new Binding("DtCriacao", stringFormat: "{0:dd/MM/yyyy}"));
                Grid.SetRow(lblDataCriacao, 0);
                Grid.SetColumn(lblDataCriacao, 3);
                grid.Children.Add(lblDataCriacao);

                var lblQtItens = new Label
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"]
                };
                // "{0:0}" shows no decimals, rounding 3.6 to "4".
                lblQtItens.SetBinding(Label.TextProperty, new Binding("QtItens", stringFormat: "{0:0}"));
                Grid.SetRow(lblQtItens, 0);
                Grid.SetColumn(lblQtItens, 4);
                grid.Children.Add(lblQtItens);

                var lblPesoLiquido = new Label
                {
                    Style = (Style)Application.Current.Resources["CondensedDataLabel"]
                };
                // N3 gives three decimals with group separators, e.g. 1234.5 as "1,234.500" under
                // en-US.
                lblPesoLiquido.SetBinding(Label.TextProperty, new Binding("QtPesoLiquido", stringFormat: "{0:N3}"));
                Grid.SetRow(lblPesoLiquido, 0);
                Grid.SetColumn(lblPesoLiquido, 5);
                grid.Children.Add(lblPesoLiquido);

                // No binding; what it shows comes only from the LabelArrow style.
                var lblSeta = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelArrow"]
                };
                Grid.SetRow(lblSeta, 0);
                Grid.SetColumn(lblSeta, 6);
                grid.Children.Add(lblSeta);

                var divisor = new BoxView
                {
                    Style = (Style)Application.Current.Resources["DividerBoxView"]
                };
                Grid.SetRow(divisor, 1);
                Grid.SetColumn(divisor, 0);
                // Spans all seven columns so the divider crosses the full row.
                Grid.SetColumnSpan(divisor, 7);
                grid.Children.Add(divisor);

                return new ViewCell { View = grid };
            });
        }
    }
}
