using JALBEREX.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_Inspecao : Controls.BaseContentPage {

        /// <summary>
        /// Builds the row template for one inspection criterion; the factory lambda runs once per
        /// row, so each row gets its own grid, controls and bindings.
        /// </summary>
        private DataTemplate CriaTemplateItemCriterio() {
            return new DataTemplate(() => {
                var grid = new Grid {
                    Padding = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0,
                    HeightRequest = 60
                };
                // Four equal star columns: description, sample count, samples button, result.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var itemCriterio = new Controls.LabelWrap { HorizontalOptions = LayoutOptions.FillAndExpand };
                itemCriterio.SetValue(Controls.BaseLabelControl.CaptionProperty, "Item Critério");
                itemCriterio.SetBinding(Controls.BaseLabelControl.TextProperty, new Binding("DsItemDescricao"));
                Grid.SetRow(itemCriterio, 0);
                Grid.SetColumn(itemCriterio, 0);
                grid.Children.Add(itemCriterio);

                var amostras = new Controls.LabelWrap { HorizontalOptions = LayoutOptions.FillAndExpand };
                amostras.SetBinding(Controls.BaseLabelControl.TextProperty, new Binding("DsAmostras"));
                Grid.SetRow(amostras, 0);
                Grid.SetColumn(amostras, 1);
                grid.Children.Add(amostras);

                var botaoAmostras = new Button { Text = "Amostras" };
                object estilo;
                // Looks in the page resources first, then the application resources; if neither
                // defines the style, the button keeps the default look. A null Application.Current
                // is tolerated.
                if (Resources.TryGetValue("TextButton", out estilo)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("TextButton", out estilo)))
                    botaoAmostras.Style = (Style)estilo;
                // The button's own context is the criterion item, so the command is looked up
                // through Raiz's BindingContext instead, while the parameter passes the row item
                // itself.
                botaoAmostras.SetBinding(Button.CommandProperty, new Binding("BindingContext.AbreItemAmostragemCommand", source: Raiz));
                botaoAmostras.SetBinding(Button.CommandParameterProperty, new Binding("."));
                Grid.SetRow(botaoAmostras, 0);
                Grid.SetColumn(botaoAmostras, 2);
                botaoAmostras.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(botaoAmostras);

                var resultado = new Controls.PickerLink { IsVisible = true };
                resultado.SetValue(Controls.PickerLink.CaptionProperty, "Resultado");
                // The result picker can only be changed while the item's PermiteAtualizar is true.
                resultado.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));
                resultado.SetBinding(Controls.PickerLink.ItemsSourceProperty, new Binding("Resultados"));
                // Two-way, so a choice made in the picker is written back to the item's
                // ResultadoSelecionado.
                resultado.SetBinding(Controls.PickerLink.SelectedItemProperty, new Binding("ResultadoSelecionado", BindingMode.TwoWay));
                Grid.SetRow(resultado, 0);
                Grid.SetColumn(resultado, 3);
                grid.Children.Add(resultado);

                var frame = new Controls.FrameControl();
                frame.SetValue(ContentView.ContentProperty, grid);

                return new ViewCell { View = frame };
            });
        }
    }
}
