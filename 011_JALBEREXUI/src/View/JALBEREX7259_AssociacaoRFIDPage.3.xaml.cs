using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [QueryProperty("CRNecroscopia", "CdRFID")]
    [QueryProperty("Pendurada", "Pendurada")]
    [QueryProperty("CRNecroscopiaTodos", "CRNecroscopia")]
    public partial class JALBEREX7259_AssociacaoRFIDPage : BaseContentPage
    {
#pragma warning disable CA1416

        /// <summary>
        /// Assigning this property replaces the view model and binding context, so tags added
        /// before it are lost; it must arrive before CRNecroscopia for AddRfid to reach a view
        /// model.
        /// </summary>
        public string CRNecroscopiaTodos
        {
            set
            {
                try
                {
                    // Only the first ';'-separated field is used to build the view model; a value
                    // with no ';' passes through whole. A null value throws here and is shown as a
                    // message instead of crashing navigation.
                    viewModel = new AssociacaoRFIDViewModel(this, value.Split(';')[0]);
                    BindingContext = viewModel;
                }
                catch (System.Exception Ex)
                {
                    JALBEREX.UI.Command.MessageCommand.ShowInformation(Ex.Message);
                }
            }
        }

        /// <summary>
        /// The query key "CdRFID" maps here; when no view model is bound yet the tag is silently
        /// dropped by the null-conditional call.
        /// </summary>
        public string CRNecroscopia
        {
            set
            {
                (BindingContext as AssociacaoRFIDViewModel)?.AddRfid(value);
            }
        }

        public string Pendurada
        {
            set
            {
                // An empty or null value leaves Pendurada unchanged. A non-numeric value makes
                // long.Parse throw, and a missing view model throws on the cast result, neither
                // caught here.
                if(!string.IsNullOrEmpty(value))
                    (BindingContext as AssociacaoRFIDViewModel).Pendurada = long.Parse(value);

            }
        }
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(JALBEREX7259_AssociacaoRFIDPage));
            Raiz = this.FindByName<JALBEREX.Controls.BaseContentPage>("Raiz");
            scroll = this.FindByName<Xamarin.Forms.ScrollView>("scroll");
            txtCodViagem = this.FindByName<JALBEREX.Controls.LabelControl>("txtCodViagem");
            txtDtHoraEntrada = this.FindByName<JALBEREX.Controls.LabelControl>("txtDtHoraEntrada");
            txtInicioPendura = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtInicioPendura");
            hrInicioPendura = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrInicioPendura");
            txtInicioCarregamento = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtInicioCarregamento");
            hrInicioCarregamento = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrInicioCarregamento");
            txtFimCarregamento = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtFimCarregamento");
            hrFimCarregamento = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrFimCarregamento");
            txtDtInicioAbate = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtDtInicioAbate");
            hrInicioAbate = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrInicioAbate");
            txtDtFimAbate = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtDtFimAbate");
            hrFimAbate = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrFimAbate");
            txtDtChegadaAbatedouro = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtDtChegadaAbatedouro");
            hrChegadaAbatedouro = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrChegadaAbatedouro");
            txtDtRetornoAlimentacao = this.FindByName<JALBEREX.Controls.DatePickerControl>("txtDtRetornoAlimentacao");
            hrRetornoAlimentacao = this.FindByName<JALBEREX.Controls.TimePickerControl>("hrRetornoAlimentacao");
            lblAddRFID = this.FindByName<Xamarin.Forms.Label>("lblAddRFID");
        }

        private ViewCell CreateRfidItemCell()
        {
            var grItem = new Grid
            {
                HeightRequest = 70d,
                Margin = new Thickness(0d, 0d, 0d, 0d),
                ColumnSpacing = 5d,
                RowSpacing = 0d
            };
            grItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");
            grItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            // A 1-unit row, used as a separator line under the 40-unit content row.
            grItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var lblCdRfid = new LabelBigControl();
            lblCdRfid.SetValue(BaseLabelControl.CaptionProperty, "Cd. RFID");
            lblCdRfid.SetBinding(BaseLabelControl.TextProperty, new Binding("CdRFID"));
            lblCdRfid.HorizontalOptions = LayoutOptions.FillAndExpand;
            Grid.SetRow(lblCdRfid, 0);
            Grid.SetColumn(lblCdRfid, 0);
            Grid.SetColumnSpan(lblCdRfid, 2);
            grItem.Children.Add(lblCdRfid);

            var lblRem = new Label();
            lblRem.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));
            lblRem.Text = IconFA.TrashO;
            // The page's own resources are searched before the application's; if neither has
            // "IconFA" the label keeps its default style.
            if (Resources != null && Resources.TryGetValue("IconFA", out object iconStyle))
                lblRem.Style = (Style)iconStyle;
            else if (Application.Current.Resources.TryGetValue("IconFA", out iconStyle))
                lblRem.Style = (Style)iconStyle;
            // Set after the style so the large size overrides any font size the style carries.
            lblRem.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            Grid.SetRow(lblRem, 0);
            // Column 3 lies beyond the two defined columns; the grid places it in its last column.
            Grid.SetColumn(lblRem, 3);

            var tapRemover = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command lives on the page's view model, not the item, so it is reached through
            // Raiz; the cell's own context is the tag item.
            tapRemover.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveRFIDCommand", source: Raiz));
            // The tapped item itself is passed so the command knows which tag to remove.
            tapRemover.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            lblRem.GestureRecognizers.Add(tapRemover);
            grItem.Children.Add(lblRem);

            var frame = new FrameControl { Content = grItem };

            return new ViewCell { View = frame };
        }
    }
}
