/*
 * A stock-entry page whose whole layout is built in code by InitializeComponent, bound to a
 * JALBEREX7164ViewModel that is created there as BindingContext. The fields and header form a
 * stack of frames: item and reason, address, box generation, box barcode, volume data, and a list
 * of lots with a fixed-width header. The nested ItemsLotesDataTemplate builds each list row with
 * the same seven column widths, so the values line up under the header titles. When the view model
 * reports a change to ListaItem, OnViewModelPropertyModified calls ShowHideButton. That method
 * shows the floating button when the list has items, scrolls to it, and hides the button
 * otherwise.
 */
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable RCS1213

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7164 : BaseContentPage
    {
        /// <summary>
        /// Set to the page itself and used as the binding source for the content width, so that
        /// binding reads ContentWidth from the page and not from the view model.
        /// </summary>
        JALBEREX7164 Raiz;
        /// <summary>
        /// The outer scroll view that InitializeComponent sets as PageContent; ShowHideButton
        /// scrolls it to StackFloatbutton.
        /// </summary>
        ScrollView scroll;
        /// <summary>
        /// These controls are assigned once in InitializeComponent, and their values reach the view
        /// model only through the bindings set there.
        /// </summary>
        EntryControl txtCdItem;
        EntryControl txtRua;
        EntryControl txtBox;
        EntryControl txtPosicao;
        EntryControl txtCdSif;
        EntryControl txtMartelo;
        EntryControl txtTurno;
        EntryControl txtLoteProd;
        EntryControl txtVolume;
        EntryControl txtPesoLiq;
        EntryControl txtVolSec;
        /// <summary>
        /// Its enabled state follows HabilitaDtAbate, so the view model decides when the slaughter
        /// date can be edited.
        /// </summary>
        DatePickerControl DtAbate;
        DatePickerControl DtProducao;
        /// <summary>
        /// Shown or hidden through HabilitaCbCaixa; frmVolume follows HabilitaFrmVolume the same
        /// way.
        /// </summary>
        FrameHeaderControl frmCaixa;
        FrameControl frmVolume;
        FrameControl frmLst;
        /// <summary>
        /// An empty stack 75 units high at the end of the content, which leaves room for the
        /// floating button and serves as the scroll target in ShowHideButton.
        /// </summary>
        StackLayout StackFloatbutton;

        public JALBEREX7164()
        {
            // Calls the method defined in this class, which builds every control and the view
            // model before the page is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Receives view model property changes; only the ListaItem name triggers any work.
        /// </summary>
        public override void OnViewModelPropertyModified(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Other property names are ignored.
                case "ListaItem":
                    // ShowHideButton is async void, so this call returns before the button and
                    // scroll work finish, and exceptions raised there do not come back here.
                    ShowHideButton();
                    break;
            }
        }

        private async void ShowHideButton()
        {
            // The as-cast gives null if ViewModel is of another type, and the next line would then
            // throw a NullReferenceException.
            var vm = this.ViewModel as JALBEREX7164ViewModel;
            // A null list is treated like an empty one, so the close-pallet button is hidden.
            if (vm.ListaItem != null && vm.ListaItem.Count > 0)
            {
                // Gives the base page the done icon together with FecharPaleteCommand, so the
                // button runs that view model command.
                await base.ShowButton(IconMD.done, vm.FecharPaleteCommand);
                // Scrolls only after ShowButton completes, so the button is in place before it is
                // centred.
                await scroll.ScrollToAsync(StackFloatbutton, ScrollToPosition.Center, true);
            }
            else
            {
                // Runs when the list is null or has no items.
                await base.HideButton();
            }
        }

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
            var itemTemplateLoader = new ItemsLotesDataTemplate();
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

        private sealed partial class ItemsLotesDataTemplate {
            /// <summary>
            /// Builds one ListView cell per lot: row 0 holds seven data labels, row 1 is a one-unit
            /// divider, so each cell is 42 units tall with row spacing at zero.
            /// </summary>
            internal object LoadDataTemplate() {
                // Each call creates a new grid, labels and cell, so no control is shared between
                // rows of the list.
                RowDefinition linhaDados = new RowDefinition();
                RowDefinition linhaDivisor = new RowDefinition();
                ColumnDefinition colunaInicioValidade = new ColumnDefinition();
                ColumnDefinition colunaProducao = new ColumnDefinition();
                ColumnDefinition colunaTurno = new ColumnDefinition();
                ColumnDefinition colunaLote = new ColumnDefinition();
                ColumnDefinition colunaPecas = new ColumnDefinition();
                ColumnDefinition colunaPeso = new ColumnDefinition();
                ColumnDefinition colunaPecasEmbSecundaria = new ColumnDefinition();
                Label lblInicioValidade = new Label();
                Label lblProducao = new Label();
                Label lblTurno = new Label();
                Label lblLoteProducao = new Label();
                Label lblPecas = new Label();
                Label lblPesoLiquido = new Label();
                Label lblPecasEmbSecundaria = new Label();
                BoxView divisor = new BoxView();
                Grid grid = new Grid();
                ViewCell viewCell = new ViewCell();
                // Zero padding keeps the cell columns aligned with the header grid, which also has
                // zero padding.
                grid.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 0));
                // Column spacing of 5 adds 30 units between the seven columns, so the row needs
                // 65+65+30+50+60+60+60 = 390 plus 30 = 420 units before any label is cut off.
                grid.SetValue(Grid.ColumnSpacingProperty, 5.0);
                // Zero row spacing keeps the divider directly under the data row instead of
                // floating below it.
                grid.SetValue(Grid.RowSpacingProperty, 0.0);
                // Absolute heights rather than Auto keep every cell the same size whatever the
                // label text.
                linhaDados.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("41"));
                // Rows are added in order, so index 0 is the data row and index 1 is the divider,
                // matching the Grid.Row values set below.
                grid.RowDefinitions.Add(linhaDados);
                linhaDivisor.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1"));
                grid.RowDefinitions.Add(linhaDivisor);
                // These seven widths (65, 65, 30, 50, 60, 60, 60) match the header widths in
                // InitializeComponent; changing one side without the other moves values away from
                // their titles.
                colunaInicioValidade.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("65"));
                grid.ColumnDefinitions.Add(colunaInicioValidade);
                colunaProducao.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("65"));
                grid.ColumnDefinitions.Add(colunaProducao);
                colunaTurno.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("30"));
                grid.ColumnDefinitions.Add(colunaTurno);
                colunaLote.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("50"));
                grid.ColumnDefinitions.Add(colunaLote);
                colunaPecas.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("60"));
                grid.ColumnDefinitions.Add(colunaPecas);
                colunaPeso.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("60"));
                grid.ColumnDefinitions.Add(colunaPeso);
                colunaPecasEmbSecundaria.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("60"));
                grid.ColumnDefinitions.Add(colunaPecasEmbSecundaria);
                // The cast fails with an exception when the CondensedDataLabel key is missing from
                // the application resources, so that style must be loaded before this template is
                // used.
                lblInicioValidade.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // dd/MM/yy is a custom pattern, so day-first order holds in any culture; a null
                // date gives an empty label.
                lblInicioValidade.SetBinding(Label.TextProperty, new Binding("DtInicioValidade", stringFormat: "{0:dd/MM/yy}"));
                // Column indexes 0 to 6 follow the order of the header titles, starting with
                // "Dt.Abate." here.
                lblInicioValidade.SetValue(Grid.RowProperty, 0);
                lblInicioValidade.SetValue(Grid.ColumnProperty, 0);
                grid.Children.Add(lblInicioValidade);
                lblProducao.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // Uses the same day-first format as the first column, so both dates read the same
                // way.
                lblProducao.SetBinding(Label.TextProperty, new Binding("DtProducao", stringFormat: "{0:dd/MM/yy}"));
                lblProducao.SetValue(Grid.RowProperty, 0);
                lblProducao.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(lblProducao);
                lblTurno.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // With no format, the turn is shown as the bound value's default string.
                lblTurno.SetBinding(Label.TextProperty, new Binding("CdTurno"));
                lblTurno.SetValue(Grid.RowProperty, 0);
                lblTurno.SetValue(Grid.ColumnProperty, 2);
                grid.Children.Add(lblTurno);
                lblLoteProducao.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // The lot number is bound as-is, unlike the entry that edits it, which uses no
                // converter either.
                lblLoteProducao.SetBinding(Label.TextProperty, new Binding("NrLoteProducao"));
                lblLoteProducao.SetValue(Grid.RowProperty, 0);
                lblLoteProducao.SetValue(Grid.ColumnProperty, 3);
                grid.Children.Add(lblLoteProducao);
                lblPecas.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // Shown under the "Vol." title, so this column holds the quantity named
                // QtPecasVolume.
                lblPecas.SetBinding(Label.TextProperty, new Binding("QtPecasVolume"));
                lblPecas.SetValue(Grid.RowProperty, 0);
                lblPecas.SetValue(Grid.ColumnProperty, 4);
                grid.Children.Add(lblPecas);
                lblPesoLiquido.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // The "0" format rounds the weight to a whole number, so 12.5 shows as 13 on .NET;
                // a value that is not numeric is shown unformatted.
                lblPesoLiquido.SetBinding(Label.TextProperty, new Binding("QtPesoLiquido", stringFormat: "{0:0}"));
                // Column 5 sits under the "Kg.Liq." title.
                lblPesoLiquido.SetValue(Grid.RowProperty, 0);
                lblPesoLiquido.SetValue(Grid.ColumnProperty, 5);
                grid.Children.Add(lblPesoLiquido);
                lblPecasEmbSecundaria.Style = (Style)Application.Current.Resources["CondensedDataLabel"];
                // The last column, 6, sits under "Vol.Emb.".
                lblPecasEmbSecundaria.SetBinding(Label.TextProperty, new Binding("QtPecasVolumeEmbSecundaria"));
                lblPecasEmbSecundaria.SetValue(Grid.RowProperty, 0);
                lblPecasEmbSecundaria.SetValue(Grid.ColumnProperty, 6);
                grid.Children.Add(lblPecasEmbSecundaria);
                divisor.SetValue(Grid.RowProperty, 1);
                // Starting at column 0 lets the span below run from the left edge.
                divisor.SetValue(Grid.ColumnProperty, 0);
                // The span of 11 is larger than the seven columns defined; Grid clamps the span to
                // the columns that exist, so the divider covers all seven.
                divisor.SetValue(Grid.ColumnSpanProperty, 11);
                // Styling is applied after placement; the divider's colour and look come only from
                // the DividerBoxView style.
                divisor.Style = (Style)Application.Current.Resources["DividerBoxView"];
                // The divider is added after the labels, but it sits alone in row 1, so nothing
                // overlaps it.
                grid.Children.Add(divisor);
                // The grid becomes the cell's only view; the ListView, with IsResizedByRowHeight
                // set, gives each cell the 42-unit row height.
                viewCell.View = grid;
                return viewCell;
            }
        }
    }
}
