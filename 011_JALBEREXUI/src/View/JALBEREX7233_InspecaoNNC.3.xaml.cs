using JALBEREX.Controls;
using Xamarin.Forms;

namespace JALBEREX.UI.View
{
    public partial class JALBEREX7233_InspecaoNNC : BaseContentPage
    {
        /// <summary>
        /// Builds the cell template for the problem list: one framed grid per problem showing code,
        /// description and chosen deviation, plus a trash icon that removes the item.
        /// </summary>
        private DataTemplate CreateProblemaItemTemplate()
        {
            // The factory runs once per created cell, so each row gets its own grid, labels and
            // tap recognizer.
            return new DataTemplate(() =>
            {
                var grItem = new Grid
                {
                    StyleId = "grItem",
                    HeightRequest = 70,
                    Margin = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0
                };
                // A dynamic resource rather than a fixed colour, so the row follows later changes
                // to APP_BackColor.
                grItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

                grItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                // The 40 and 1 row heights total 41, less than the 70 requested for the grid.
                grItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var lbl = new LabelWrap { Caption = "Cd. Problema", HorizontalOptions = LayoutOptions.FillAndExpand };
                lbl.SetBinding(BaseLabelControl.TextProperty, "CdProblema");
                lbl.SetValue(Grid.RowProperty, 0);
                lbl.SetValue(Grid.ColumnProperty, 0);
                grItem.Children.Add(lbl);

                lbl = new LabelWrap { Caption = "Problema", HorizontalOptions = LayoutOptions.FillAndExpand };
                lbl.SetBinding(BaseLabelControl.TextProperty, "DsProblema");
                lbl.SetValue(Grid.RowProperty, 0);
                lbl.SetValue(Grid.ColumnProperty, 1);
                lbl.SetValue(Grid.ColumnSpanProperty, 2);
                grItem.Children.Add(lbl);

                lbl = new LabelWrap { Caption = "Desvio", HorizontalOptions = LayoutOptions.FillAndExpand };
                lbl.SetBinding(BaseLabelControl.TextProperty, "DesvioSelecionado");
                lbl.SetValue(Grid.RowProperty, 0);
                lbl.SetValue(Grid.ColumnProperty, 3);
                lbl.SetValue(Grid.ColumnSpanProperty, 2);
                grItem.Children.Add(lbl);

                var lblRem = new Label { StyleId = "lblRem", IsVisible = true, Text = IconFA.TrashO, Style = (Style)Application.Current.Resources["IconFA"], FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label), false) };
                lblRem.SetValue(Grid.RowProperty, 0);
                lblRem.SetValue(Grid.ColumnProperty, 6);

                var TapRem = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Inside the template the binding context is the problem item, so the command is
                // taken from the context of the element named "Raiz".
                TapRem.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = FindByName("Raiz"), Path = "BindingContext.RemoveProblemaCommand" });
                // Passes the tapped item itself as the command parameter, telling the command
                // which problem to remove.
                TapRem.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                lblRem.GestureRecognizers.Add(TapRem);

                grItem.Children.Add(lblRem);


                var fr = new FrameControl { Content = grItem };

                return new ViewCell() { View = fr };
            });
        }
    }
}
