using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable RCS1213

namespace JALBEREX.UI.View
{
    public partial class JALBEREX7164 : JALBEREX.Controls.BaseContentPage
    {
        /// <summary>
        /// Builds the page in code; page-level resources win over application resources in style
        /// lookups.
        /// </summary>
        void InitializeComponent()
        {
            Style GetStyle(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                    return (Style)value;
                return (Style)Application.Current.Resources[key];
            }

            void Place(Xamarin.Forms.View view, int row, int column, int columnSpan = 1)
            {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                Grid.SetColumnSpan(view, columnSpan);
            }

            Raiz = this;
            Title = "7164 - Entrada Estoque";
            BindingContext = new JALBEREX7164ViewModel();

            scroll = new ScrollView { Style = GetStyle("MainScrollView") };

            var content = new StackLayout
            {
                Style = GetStyle("ContentStackLayout"),
                HorizontalOptions = LayoutOptions.Start
            };
            content.SetBinding(VisualElement.WidthRequestProperty, new Binding("ContentWidth", source: Raiz));

            // Motivo e item
            var gridItem = new Grid { TabIndex = 1 };

            var pckMotivo = new PickerLink { HorizontalOptions = LayoutOptions.FillAndExpand };
            pckMotivo.SetValue(PickerLink.CaptionProperty, "Motivo");
            Place(pckMotivo, 0, 0, 3);
            pckMotivo.SetBinding(PickerLink.ItemsSourceProperty, new Binding("MotivosTransferencia"));
            pckMotivo.SetBinding(PickerLink.CompletedProperty, new Binding("SelecionarMotivoCommand"));
            pckMotivo.SetBinding(PickerLink.SelectedItemProperty, new Binding("MotivoSelecionado", BindingMode.TwoWay));
            gridItem.Children.Add(pckMotivo);

            txtCdItem = new EntryControl();
            txtCdItem.SetValue(EntryControl.CaptionProperty, "Item");
            txtCdItem.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            Place(txtCdItem, 1, 0);
            txtCdItem.SetValue(EntryControl.ReturnTypeProperty, ReturnType.Done);
            txtCdItem.SetBinding(EntryControl.TextProperty, new Binding("CdItemPesquisa", BindingMode.TwoWay, new NullableIntConverter()));
            txtCdItem.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarItemCommand"));
            gridItem.Children.Add(txtCdItem);

            var lblNmAbreviado = new LabelControl();
            lblNmAbreviado.SetBinding(BaseLabelControl.TextProperty, new Binding("Item.NmAbreviado", BindingMode.TwoWay));
            Place(lblNmAbreviado, 1, 1);
            gridItem.Children.Add(lblNmAbreviado);

            var lblLocal = new LabelControl();
            lblLocal.SetValue(BaseLabelControl.CaptionProperty, "Local");
            lblLocal.SetBinding(BaseLabelControl.TextProperty, new Binding("DsLocalDestino", BindingMode.TwoWay));
            Place(lblLocal, 1, 2);
            gridItem.Children.Add(lblLocal);

            var lblNmItem = new LabelControl();
            lblNmItem.SetBinding(BaseLabelControl.TextProperty, new Binding("Item.NmItemLabel", BindingMode.TwoWay));
            Place(lblNmItem, 2, 0, 3);
            gridItem.Children.Add(lblNmItem);

            var stackItem = new StackLayout();
            stackItem.Children.Add(gridItem);
            var frmItem = new FrameHeaderControl { FrameContent = stackItem };
            content.Children.Add(frmItem);

            // Endereço
            var gridEndereco = new Grid { TabIndex = 2 };

            var cbPosicao = new BarCodeView();
            cbPosicao.SetValue(BarCodeControl.TextProperty, "Posição");
            Place(cbPosicao, 0, 0, 3);
            cbPosicao.SetBinding(BarCodeControl.ValueProperty, new Binding("CdBarraPosicao", BindingMode.TwoWay));
            cbPosicao.SetBinding(BarCodeControl.CompletedProperty, new Binding("LerCBPosicaoCommand"));
            cbPosicao.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaCamposEndereco", BindingMode.TwoWay));
            gridEndereco.Children.Add(cbPosicao);

            var pckEstocagem = new PickerLink();
            pckEstocagem.SetValue(PickerLink.CaptionProperty, "Local Estocagem");
            Place(pckEstocagem, 1, 0, 3);
            pckEstocagem.SetBinding(PickerLink.ItemsSourceProperty, new Binding("Estocagens"));
            pckEstocagem.SetBinding(PickerLink.SelectedItemProperty, new Binding("Estocagem", BindingMode.TwoWay));
            pckEstocagem.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaCamposEndereco", BindingMode.TwoWay));
            gridEndereco.Children.Add(pckEstocagem);

            txtRua = new EntryControl();
            txtRua.SetValue(EntryControl.CaptionProperty, "Rua");
            Place(txtRua, 2, 0);
            txtRua.SetBinding(EntryControl.TextProperty, new Binding("SiglaRua", BindingMode.TwoWay));
            txtRua.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarRuaCommand"));
            txtRua.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaCamposEndereco", BindingMode.TwoWay));
            gridEndereco.Children.Add(txtRua);

            txtBox = new EntryControl();
            txtBox.SetValue(EntryControl.CaptionProperty, "Box");
            Place(txtBox, 2, 1);
            txtBox.SetBinding(EntryControl.TextProperty, new Binding("SiglaBox", BindingMode.TwoWay));
            txtBox.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarBoxCommand"));
            txtBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaCamposEndereco", BindingMode.TwoWay));
            gridEndereco.Children.Add(txtBox);

            txtPosicao = new EntryControl();
            txtPosicao.SetValue(EntryControl.CaptionProperty, "Posição");
            Place(txtPosicao, 2, 2);
            txtPosicao.SetValue(EntryControl.ReturnTypeProperty, ReturnType.Done);
            txtPosicao.SetBinding(EntryControl.TextProperty, new Binding("SiglaPosicao", BindingMode.TwoWay));
            txtPosicao.SetBinding(EntryControl.CompletedProperty, new Binding("ValidarPosicaoCommand"));
            txtPosicao.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaCamposEndereco", BindingMode.TwoWay));
            gridEndereco.Children.Add(txtPosicao);

            var stackEndereco = new StackLayout();
            stackEndereco.Children.Add(gridEndereco);
            var frmEndereco = new FrameControl { Content = stackEndereco };
            content.Children.Add(frmEndereco);

            // Gerar caixa
            var frmGerarCaixa = new FrameHeaderControl();
            frmGerarCaixa.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaGerarCaixa"));
            var swtGerarCaixa = new SwitchControl();
            swtGerarCaixa.SetValue(SwitchControl.CaptionProperty, "Gerar Caixa");
            swtGerarCaixa.SetBinding(SwitchControl.IsToggledProperty, new Binding("GerarCaixa", BindingMode.TwoWay));
            Place(swtGerarCaixa, 0, 0, 3);
            var stackGerarCaixa = new StackLayout();
            stackGerarCaixa.Children.Add(swtGerarCaixa);
            frmGerarCaixa.FrameContent = stackGerarCaixa;
            content.Children.Add(frmGerarCaixa);

            // Caixa
            frmCaixa = new FrameHeaderControl();
            frmCaixa.SetBinding(VisualElement.IsVisibleProperty, new Binding("HabilitaCbCaixa"));
            var cbCaixa = new BarCodeView();
            cbCaixa.SetValue(BarCodeControl.TextProperty, "Caixa");
            Place(cbCaixa, 0, 0, 3);
            cbCaixa.SetBinding(BarCodeControl.ValueProperty, new Binding("CodigoBarras", BindingMode.TwoWay));
            cbCaixa.SetBinding(BarCodeControl.CompletedProperty, new Binding("LerCBCommand"));
            var gridCaixa = new Grid();
            gridCaixa.Children.Add(cbCaixa);
            var stackCaixa = new StackLayout();
            stackCaixa.Children.Add(gridCaixa);
            frmCaixa.FrameContent = stackCaixa;
            content.Children.Add(frmCaixa);

            // Volume
            frmVolume = new FrameControl();
            frmVolume.SetBinding(VisualElement.IsVisibleProperty, new Binding("HabilitaFrmVolume"));
            var gridVolume = new Grid { TabIndex = 3 };

            txtCdSif = new EntryControl();
            txtCdSif.SetValue(EntryControl.CaptionProperty, "SIF");
            txtCdSif.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            Place(txtCdSif, 0, 0);
            txtCdSif.SetBinding(EntryControl.TextProperty, new Binding("NrSif", BindingMode.TwoWay, new NullableIntConverter()));
            txtCdSif.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarSifCommand"));
            gridVolume.Children.Add(txtCdSif);

            var lblDsSif = new LabelControl();
            lblDsSif.SetBinding(BaseLabelControl.TextProperty, new Binding("DsSif", BindingMode.TwoWay));
            Place(lblDsSif, 0, 1);
            gridVolume.Children.Add(lblDsSif);

            txtMartelo = new EntryControl();
            txtMartelo.SetValue(EntryControl.CaptionProperty, "Martelo");
            Place(txtMartelo, 1, 0);
            txtMartelo.SetBinding(EntryControl.TextProperty, new Binding("NrMartelo", BindingMode.TwoWay));
            txtMartelo.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarMarteloCommand"));
            gridVolume.Children.Add(txtMartelo);

            DtAbate = new DatePickerControl();
            DtAbate.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaDtAbate", BindingMode.TwoWay));
            DtAbate.SetValue(DatePickerControl.CaptionProperty, "Data de Abate");
            Place(DtAbate, 1, 1);
            DtAbate.SetBinding(DatePickerControl.CompletedProperty, new Binding("ValidarDtAbateCommand"));
            DtAbate.SetBinding(DatePickerControl.DateProperty, new Binding("DtAbate", BindingMode.TwoWay));
            gridVolume.Children.Add(DtAbate);

            DtProducao = new DatePickerControl();
            DtProducao.SetValue(DatePickerControl.CaptionProperty, "Data de Produção");
            Place(DtProducao, 2, 0);
            DtProducao.SetBinding(DatePickerControl.CompletedProperty, new Binding("ValidarDtProducaoCommand"));
            DtProducao.SetBinding(DatePickerControl.DateProperty, new Binding("DtProducao", BindingMode.TwoWay));
            gridVolume.Children.Add(DtProducao);

            txtTurno = new EntryControl();
            txtTurno.SetValue(EntryControl.CaptionProperty, "Turno");
            txtTurno.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            Place(txtTurno, 2, 1);
            txtTurno.SetBinding(EntryControl.TextProperty, new Binding("CdTurno", BindingMode.TwoWay, new NullableIntConverter()));
            txtTurno.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarTurnoCommand"));
            gridVolume.Children.Add(txtTurno);

            txtLoteProd = new EntryControl();
            txtLoteProd.SetValue(EntryControl.CaptionProperty, "Lote Prod.");
            txtLoteProd.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            Place(txtLoteProd, 3, 0);
            txtLoteProd.SetBinding(EntryControl.TextProperty, new Binding("NrLoteProducao", BindingMode.TwoWay));
            txtLoteProd.SetBinding(EntryControl.ValidateProperty, new Binding("ValidarLoteProdCommand"));
            gridVolume.Children.Add(txtLoteProd);

            txtVolume = new EntryControl();
            txtVolume.SetValue(EntryControl.CaptionProperty, "Volume");
            txtVolume.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaVolume", BindingMode.TwoWay));
            Place(txtVolume, 3, 1);
            txtVolume.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            txtVolume.SetBinding(EntryControl.TextProperty, new Binding("QtVolumes", BindingMode.TwoWay, new NullableIntConverter()));
            txtVolume.SetBinding(EntryControl.ValidateProperty, new Binding("ValidaVolumeCommand"));
            gridVolume.Children.Add(txtVolume);

            txtPesoLiq = new EntryControl();
            txtPesoLiq.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaPeso", BindingMode.TwoWay));
            txtPesoLiq.SetValue(EntryControl.CaptionProperty, "Peso Liq.");
            txtPesoLiq.SetValue(EntryControl.ReturnTypeProperty, ReturnType.Done);
            Place(txtPesoLiq, 4, 0);
            txtPesoLiq.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            txtPesoLiq.SetBinding(EntryControl.TextProperty, new Binding("QtPeso", BindingMode.TwoWay, new NullableDecimalConverter()));
            txtPesoLiq.SetBinding(EntryControl.ValidateProperty, new Binding("ValidaPesoCommand"));
            gridVolume.Children.Add(txtPesoLiq);

            txtVolSec = new EntryControl();
            txtVolSec.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaEmbSecundaria", BindingMode.TwoWay));
            txtVolSec.SetValue(EntryControl.CaptionProperty, "Vol.Sec.");
            Place(txtVolSec, 4, 1);
            txtVolSec.SetValue(EntryControl.ReturnTypeProperty, ReturnType.Done);
            txtVolSec.SetBinding(EntryControl.TextProperty, new Binding("QtVolEmbSecundaria", BindingMode.TwoWay, new NullableIntConverter()));
            txtVolSec.SetBinding(EntryControl.ValidateProperty, new Binding("ValidaEmbSecundariaCommand"));
            gridVolume.Children.Add(txtVolSec);

            var stackVolume = new StackLayout();
            stackVolume.Children.Add(gridVolume);

            var btnCancelar = new Button
            {
                Text = "Cancelar",
                Padding = new Thickness(5),
                Style = GetStyle("TextButton"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            btnCancelar.SetBinding(Button.CommandProperty, new Binding("LimparListaCommand"));
            var stackBotoes = new StackLayout();
            stackBotoes.Children.Add(btnCancelar);
            stackVolume.Children.Add(stackBotoes);

            frmVolume.Content = stackVolume;
            content.Children.Add(frmVolume);

            // Lista
            var gridLista = new Grid();
            gridLista.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridLista.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridLista.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var gridCabecalho = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpacing = 5,
                RowSpacing = 0,
                HeightRequest = 42
            };
            Grid.SetRow(gridCabecalho, 0);
            gridCabecalho.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");
            gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = new GridLength(41) });
            gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            foreach (var width in new double[] { 65, 65, 30, 50, 60, 60, 60 })
                gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width) });

            var titulos = new[] { "Dt.Abate.", "Dt.Prod.", "T.", "LP", "Vol.", "Kg.Liq.", "Vol.Emb." };
            for (int coluna = 0; coluna < titulos.Length; coluna++)
            {
                var lblTitulo = new Label
                {
                    Text = titulos[coluna],
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = GetStyle("CaptionLabel")
                };
                Place(lblTitulo, 0, coluna);
                gridCabecalho.Children.Add(lblTitulo);
            }

            var divisor = new BoxView { Style = GetStyle("DividerBoxView") };
            Place(divisor, 1, 0, 9);
            gridCabecalho.Children.Add(divisor);
            gridLista.Children.Add(gridCabecalho);

            var lstItens = new RecycleListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 42,
                SeparatorColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };
            Grid.SetRow(lstItens, 1);
            lstItens.SetBinding(ListView.ItemsSourceProperty, new Binding("ListaItem"));
            lstItens.SetValue(RecycleListView.IsResizedByRowHeightProperty, true);
            var itemTemplateLoader = new ItemTemplateLoader { root = this };
            lstItens.ItemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            gridLista.Children.Add(lstItens);

            var scrollHorizontal = new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = gridLista };
            var scrollVertical = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                HeightRequest = 220,
                Content = scrollHorizontal
            };
            frmLst = new FrameControl { Content = scrollVertical };
            content.Children.Add(frmLst);

            StackFloatbutton = new StackLayout { HeightRequest = 75 };
            content.Children.Add(StackFloatbutton);

            scroll.Content = content;
            PageContent = scroll;
        }
#pragma warning restore RCS1213
    }
}
