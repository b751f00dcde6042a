namespace JALBEREX.UI.View {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class JALBEREX7164 : JALBEREX.Controls.BaseContentPage {
        
        private sealed partial class ItemsLotesDataTemplate {
            /// <summary>
            /// Builds one ListView cell per lot: row 0 holds seven data labels, row 1 is a one-unit
            /// divider, so each cell is 42 units tall with row spacing at zero.
            /// </summary>
            internal object LoadDataTemplate() {
                RowDefinition rd1 = new RowDefinition();
                RowDefinition rd2 = new RowDefinition();
                ColumnDefinition cd1 = new ColumnDefinition();
                ColumnDefinition cd2 = new ColumnDefinition();
                ColumnDefinition cd3 = new ColumnDefinition();
                ColumnDefinition cd4 = new ColumnDefinition();
                ColumnDefinition cd5 = new ColumnDefinition();
                ColumnDefinition cd6 = new ColumnDefinition();
                ColumnDefinition cd7 = new ColumnDefinition();
                Label lbl1 = new Label();
                Label lbl2 = new Label();
                Label lbl3 = new Label();
                Label lbl4 = new Label();
                Label lbl5 = new Label();
                Label lbl6 = new Label();
                Label lbl7 = new Label();
                BoxView bv1 = new BoxView();
                Grid g1 = new Grid();
                ViewCell vc1 = new ViewCell();
                g1.SetValue(Layout.PaddingProperty, new Thickness(0, 0, 0, 0));
                // Column spacing of 5 adds 30 units between the seven columns, so the row needs
                // 65+65+30+50+60+60+60 = 390 plus 30 = 420 units before any label is cut off.
                g1.SetValue(Grid.ColumnSpacingProperty, 5.0);
                // Zero row spacing keeps the divider directly under the data row instead of
                // floating below it.
                g1.SetValue(Grid.RowSpacingProperty, 0.0);
                // Absolute heights rather than Auto keep every cell the same size whatever the
                // label text.
                rd1.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("41"));
                g1.RowDefinitions.Add(rd1);
                rd2.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1"));
                g1.RowDefinitions.Add(rd2);
                cd1.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("65"));
                g1.ColumnDefinitions.Add(cd1);
                cd2.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("65"));
                g1.ColumnDefinitions.Add(cd2);
                cd3.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("30"));
                g1.ColumnDefinitions.Add(cd3);
                cd4.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("50"));
                g1.ColumnDefinitions.Add(cd4);
                cd5.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("60"));
                g1.ColumnDefinitions.Add(cd5);
                cd6.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("60"));
                g1.ColumnDefinitions.Add(cd6);
                cd7.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("60"));
                g1.ColumnDefinitions.Add(cd7);
                // The cast fails with an exception when the CondensedDataLabel key is missing from
                // the application resources, so that style must be loaded before this template is
                // used.
                lbl1.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // dd/MM/yy is a custom pattern, so day-first order holds in any culture; a null
                // date gives an empty label.
                lbl1.SetBinding(Label.TextProperty, new Binding("DtInicioValidade", stringFormat: "{0:dd/MM/yy}"));
                lbl1.SetValue(Grid.RowProperty, 0);
                lbl1.SetValue(Grid.ColumnProperty, 0);
                g1.Children.Add(lbl1);
                lbl2.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                lbl2.SetBinding(Label.TextProperty, new Binding("DtProducao", stringFormat: "{0:dd/MM/yy}"));
                lbl2.SetValue(Grid.RowProperty, 0);
                lbl2.SetValue(Grid.ColumnProperty, 1);
                g1.Children.Add(lbl2);
                lbl3.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                lbl3.SetBinding(Label.TextProperty, new Binding("CdTurno"));
                lbl3.SetValue(Grid.RowProperty, 0);
                lbl3.SetValue(Grid.ColumnProperty, 2);
                g1.Children.Add(lbl3);
                lbl4.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                lbl4.SetBinding(Label.TextProperty, new Binding("NrLoteProducao"));
                lbl4.SetValue(Grid.RowProperty, 0);
                lbl4.SetValue(Grid.ColumnProperty, 3);
                g1.Children.Add(lbl4);
                lbl5.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                lbl5.SetBinding(Label.TextProperty, new Binding("QtPecasVolume"));
                lbl5.SetValue(Grid.RowProperty, 0);
                lbl5.SetValue(Grid.ColumnProperty, 4);
                g1.Children.Add(lbl5);
                lbl6.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // The "0" format rounds the weight to a whole number, so 12.5 shows as 13 on .NET;
                // a value that is not numeric is shown unformatted.
                lbl6.SetBinding(Label.TextProperty, new Binding("QtPesoLiquido", stringFormat: "{0:0}"));
                lbl6.SetValue(Grid.RowProperty, 0);
                lbl6.SetValue(Grid.ColumnProperty, 5);
                g1.Children.Add(lbl6);
                lbl7.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                lbl7.SetBinding(Label.TextProperty, new Binding("QtPecasVolumeEmbSecundaria"));
                lbl7.SetValue(Grid.RowProperty, 0);
                lbl7.SetValue(Grid.ColumnProperty, 6);
                g1.Children.Add(lbl7);
                bv1.SetValue(Grid.RowProperty, 1);
                bv1.SetValue(Grid.ColumnProperty, 0);
                // The span of 11 is larger than the seven columns defined; Grid clamps the span to
                // the columns that exist, so the divider covers all seven.
                bv1.SetValue(Grid.ColumnSpanProperty, 11);
                // Styling is applied after placement; the divider's colour and look come only from
                // the DividerBoxView style.
                bv1.Style = (Style)Application.Current.Resources["DividerBoxView"];
                g1.Children.Add(bv1);
                vc1.View = g1;
                return vc1;
            }
        }
    }
}
