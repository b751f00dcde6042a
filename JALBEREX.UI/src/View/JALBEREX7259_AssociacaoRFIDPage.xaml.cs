/*
 * Builds the RFID association form entirely in code and keeps references to its main controls.
 * InitializeComponent sets a new view model as the binding context. It then uses static factories
 * to create captioned labels, date and time pickers, numeric entries and conformity radio pairs;
 * each factory goes through Place for its grid position, and most controls bind two-way to paths
 * under BeaDescargaSelecionada. A second section holds the barcode reader with its add icon and a
 * tag list whose cells come from CreateRfidItemCell, each with a remove icon that calls the page's
 * view model. A scroll handler toggles the back-to-top button.
 */
using System;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
	public partial class JALBEREX7259_AssociacaoRFIDPage : BaseContentPage
	{
        /// <summary>
        /// Points at the page itself, so bindings that need the page rather than the view model,
        /// such as ContentWidth and the remove command, can use it as their source.
        /// </summary>
        JALBEREX.Controls.BaseContentPage Raiz;
        ScrollView scroll;
        LabelControl txtCodViagem;
        LabelControl txtDtHoraEntrada;
        /// <summary>
        /// Each event gets a date and a time picker, each bound to its own property, with the time
        /// picker placed in the next grid column.
        /// </summary>
        DatePickerControl txtInicioPendura;
        TimePickerControl hrInicioPendura;
        DatePickerControl txtInicioCarregamento;
        TimePickerControl hrInicioCarregamento;
        DatePickerControl txtFimCarregamento;
        TimePickerControl hrFimCarregamento;
        DatePickerControl txtDtInicioAbate;
        TimePickerControl hrInicioAbate;
        DatePickerControl txtDtFimAbate;
        TimePickerControl hrFimAbate;
        DatePickerControl txtDtChegadaAbatedouro;
        TimePickerControl hrChegadaAbatedouro;
        DatePickerControl txtDtRetornoAlimentacao;
        TimePickerControl hrRetornoAlimentacao;
        Label lblAddRFID;
        Button BtnTopo;

		/// <summary>
		/// Both constructors run the same code-built layout and create a fresh view model.
		/// </summary>
		public JALBEREX7259_AssociacaoRFIDPage()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Set only by the one-argument constructor.
        /// </summary>
        public Page FromXaml { get; set; }

        public JALBEREX7259_AssociacaoRFIDPage JALBEREX7259_AssociacaoRFID { get; set; }

        /// <summary>
        /// Stores the calling page; the parameterless constructor leaves FromXaml and
        /// JALBEREX7259_AssociacaoRFID null.
        /// </summary>
        public JALBEREX7259_AssociacaoRFIDPage(Page fromXaml)
        { 
            // The layout and view model are built before the caller is stored, so nothing built
            // here can read FromXaml.
            InitializeComponent();
           FromXaml = fromXaml;
           JALBEREX7259_AssociacaoRFID = this;
        }

        private void scroll_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Shows the back-to-top button only from 300 units down and while IdMenuRaiz is
            // positive; any other scroll position hides it again.
            if (e.ScrollY >= 300 && Convert.ToInt64(AppSettings.IdMenuRaiz) > 0)
            {
                BtnTopo.IsVisible = true;
            }
            else
            {
                BtnTopo.IsVisible = false;
            }

        }

        /// <summary>
        /// Builds the whole page in code; the view model is created here, so every relative binding
        /// path below resolves against it, while ContentWidth binds to the page itself through
        /// Raiz.
        /// </summary>
        private void InitializeComponent()
        {
            Raiz = this;
            BindingContext = new JALBEREX7259_AssociacaoRFIDViewModel();

            var root = new StackLayout();

            scroll = new ScrollView();
            scroll.SetDynamicResource(VisualElement.StyleProperty, "MainScrollView");

            var content = new StackLayout();
            content.SetDynamicResource(VisualElement.StyleProperty, "ContentStackLayout");
            content.SetBinding(VisualElement.WidthRequestProperty, new Binding("ContentWidth", source: Raiz));
            content.HorizontalOptions = LayoutOptions.Start;

            // Trip information
            var infoStack = new StackLayout { Orientation = StackOrientation.Vertical };
            infoStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var infoTitle = new LabelBigControl { HorizontalOptions = LayoutOptions.FillAndExpand };
            infoTitle.SetValue(BaseLabelControl.TextProperty, "Informações da Viagem");
            infoStack.Children.Add(infoTitle);

            var grid = new Grid();

            txtCodViagem = CreateLabel("Viagem", "BeaDescargaSelecionada.CodigoViagemTransporte", 0, 0);
            txtCodViagem.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.Children.Add(txtCodViagem);

            txtDtHoraEntrada = CreateLabel("Dt. Hora Entrada", "BeaDescargaSelecionada.DtHoraEntrada", 0, 1);
            txtDtHoraEntrada.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.Children.Add(txtDtHoraEntrada);

            grid.Children.Add(CreateLabel("Fornecedor", "BeaDescargaSelecionada.CdBaseFornecedor", 1, 0));
            grid.Children.Add(CreateLabel("Estab", "BeaDescargaSelecionada.CdEstabFornecedor", 1, 1));
            grid.Children.Add(CreateLabel("Descrição Fornecedor", "BeaDescargaSelecionada.NmFornecedor", 1, 2, 2));

            txtInicioPendura = CreateDatePicker("Dt. Inicio Pendura", "BeaDescargaSelecionada.DtInicioPendura", 2, 0);
            grid.Children.Add(txtInicioPendura);
            hrInicioPendura = CreateTimePicker("BeaDescargaSelecionada.HrInicioPendura", 2, 1);
            grid.Children.Add(hrInicioPendura);

            txtInicioCarregamento = CreateDatePicker("Dt. Inicio Carregamento", "BeaDescargaSelecionada.DtInicioCarregamento", 3, 0);
            grid.Children.Add(txtInicioCarregamento);
            hrInicioCarregamento = CreateTimePicker("BeaDescargaSelecionada.HrInicioCarregamento", 3, 1);
            grid.Children.Add(hrInicioCarregamento);

            txtFimCarregamento = CreateDatePicker("Dt. Fim Carregamento", "BeaDescargaSelecionada.DtFimCarregamento", 3, 2);
            grid.Children.Add(txtFimCarregamento);
            hrFimCarregamento = CreateTimePicker("BeaDescargaSelecionada.HrFimCarregamento", 3, 3);
            grid.Children.Add(hrFimCarregamento);

            txtDtInicioAbate = CreateDatePicker("Dt.Inicio Abate", "BeaDescargaSelecionada.DtInicioAbate", 4, 0);
            grid.Children.Add(txtDtInicioAbate);
            hrInicioAbate = CreateTimePicker("BeaDescargaSelecionada.HrInicioAbate", 4, 1);
            grid.Children.Add(hrInicioAbate);

            txtDtFimAbate = CreateDatePicker("Dt.Fim Abate", "BeaDescargaSelecionada.DtFimAbate", 4, 2);
            grid.Children.Add(txtDtFimAbate);
            hrFimAbate = CreateTimePicker("BeaDescargaSelecionada.HrFimAbate", 4, 3);
            grid.Children.Add(hrFimAbate);

            txtDtChegadaAbatedouro = CreateDatePicker("Dt. Chegada Abatedouro", "BeaDescargaSelecionada.DtChegadaAbatedouro", 5, 0);
            grid.Children.Add(txtDtChegadaAbatedouro);
            hrChegadaAbatedouro = CreateTimePicker("BeaDescargaSelecionada.HrChegadaAbatedouro", 5, 1);
            grid.Children.Add(hrChegadaAbatedouro);

            txtDtRetornoAlimentacao = CreateDatePicker("Dt. Retirada Alimentação", "BeaDescargaSelecionada.DtRetiradaAlimentacao", 5, 2);
            grid.Children.Add(txtDtRetornoAlimentacao);
            hrRetornoAlimentacao = CreateTimePicker("BeaDescargaSelecionada.HrRetiradaAbatedouro", 5, 3);
            grid.Children.Add(hrRetornoAlimentacao);

            grid.Children.Add(CreateNumericEntry("Distância Percorrida até abatedouro", "BeaDescargaSelecionada.DistanciaAbatedouro", 6, 0, 2));
            grid.Children.Add(CreateNumericEntry("Velocidade média de transporte; (km/h)", "BeaDescargaSelecionada.VelocidadeMedia", 6, 2, 2));
            grid.Children.Add(CreateNumericEntry("Qt. Aves por Gaiola", "BeaDescargaSelecionada.QtAvesGaiola", 7, 0));
            grid.Children.Add(CreateLabel("Densidade", "BeaDescargaSelecionada.Densidade", 7, 1));

            grid.Children.Add(CreateQuestion("Há espaço suficiente para que todas as aves deitem ao mesmo tempo? ", 9, 3));
            grid.Children.Add(CreateConformityOptions(10, "RespostaCondicaoAveDeitada", "BeaDescargaSelecionada.RespostaAveDeitadaSelecionada"));

            grid.Children.Add(CreateQuestion("Ausencia de aves soltas na área de descarga ", 11, 3));
            grid.Children.Add(CreateConformityOptions(12, "RespostaCondicaoAveSolta", "BeaDescargaSelecionada.RespostaAveSoltaSelecionada"));

            grid.Children.Add(CreateQuestion("A descarga das gaiolas ocorre de forma calma, sem impactos ou inversão de posição?", 13, 4));
            grid.Children.Add(CreateConformityOptions(14, "RespostaCondicaoDescargaGaiola", "BeaDescargaSelecionada.RespostaDescargaGaiolaSelecionada"));

            grid.Children.Add(CreateQuestion("Ausência de gaiolas danificadas que possam causar injurias as aves, ausência de gaiolas sem tampas", 15, 4));
            grid.Children.Add(CreateConformityOptions(16, "RespostaCondicaoGaiolaDanificada", "BeaDescargaSelecionada.RespostaGaiolaDanificadaSelecionada"));

            grid.Children.Add(CreateQuestion("As gaiolas superiores da carga estão fechadas/lacradas?", 17, 4));
            grid.Children.Add(CreateConformityOptions(18, "RespostaCondicaoGaiolaFechada", "BeaDescargaSelecionada.RespostaGaiolaFechadaSelecionada"));

            grid.Children.Add(CreateNumericEntry("Número de aves mortas no veículo", "BeaDescargaSelecionada.QtAvesMortasVeiculo", 19, 0, 2));
            grid.Children.Add(CreateLabel("Percentual de aves mortas no transporte ", "BeaDescargaSelecionada.PercentualAvesMortas", 19, 2, 2));
            grid.Children.Add(CreateNumericEntry("Número de aves eliminadas na pendura", "BeaDescargaSelecionada.QtEliminadaPendura", 20, 0, 2));
            grid.Children.Add(CreateLabel("Percentual de aves Elim. na pendura ", "BeaDescargaSelecionada.PercentAvesEliminadaPendura", 20, 2, 2));

            infoStack.Children.Add(grid);
            content.Children.Add(new FrameControl { Content = infoStack });

            // RFID association
            var rfidStack = new StackLayout();

            var rfidTitle = new LabelBigControl { HorizontalOptions = LayoutOptions.FillAndExpand };
            rfidTitle.SetValue(BaseLabelControl.TextProperty, "Adicionar RFIDS");
            rfidStack.Children.Add(rfidTitle);

            var readFrame = new FrameControl();
            readFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("PermiteAtualizar"));

            var readGrid = new Grid();

            var barCode = new BarCodeFrame();
            barCode.SetValue(BarCodeFrame.TextProperty, "Cod. RFID");
            Place(barCode, 0, 0, 3);
            barCode.SetBinding(BarCodeFrame.ValueProperty, new Binding("CBRfid", BindingMode.TwoWay));
            barCode.SetBinding(BarCodeFrame.CompletedProperty, new Binding("LerCBCommand"));
            readGrid.Children.Add(barCode);

            lblAddRFID = new Label { Text = IconFA.Plus };
            lblAddRFID.SetDynamicResource(VisualElement.StyleProperty, "IconFA");
            lblAddRFID.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            Place(lblAddRFID, 0, 3);
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AdicionaRFIDCommand"));
            lblAddRFID.GestureRecognizers.Add(addTap);
            readGrid.Children.Add(lblAddRFID);

            var readStack = new StackLayout();
            readStack.Children.Add(readGrid);
            readFrame.Content = readStack;
            rfidStack.Children.Add(readFrame);

            var listStack = new StackLayout();
            listStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var rfidList = new ListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 90,
                SeparatorColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None
            };
            rfidList.SetBinding(ListView.ItemsSourceProperty, new Binding("BeaDescargaSelecionada.Rfids", BindingMode.TwoWay));
            rfidList.HasUnevenRows = true;
            rfidList.SetBinding(VisualElement.HeightRequestProperty, new Binding("TamanhoRfid", BindingMode.TwoWay));
            rfidList.ItemTemplate = new DataTemplate(CreateRfidItemCell);
            listStack.Children.Add(rfidList);

            rfidStack.Children.Add(listStack);
            content.Children.Add(new FrameControl { Content = rfidStack });

            scroll.Content = content;
            root.Children.Add(scroll);

            // Commands
            var commandFrame = new FrameControl();
            commandFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("PermiteAtualizar"));

            var commandStack = new StackLayout();
            commandStack.SetDynamicResource(VisualElement.StyleProperty, "CommandStackLayout");
            commandStack.HeightRequest = 50d;

            var saveButton = new Button { Text = "Salvar Alterações" };
            saveButton.SetBinding(Button.CommandProperty, new Binding("SalvarCommand"));
            saveButton.IsEnabled = true;
            saveButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            Grid.SetColumnSpan(saveButton, 7);
            saveButton.TextColor = Color.AntiqueWhite;
            commandStack.Children.Add(saveButton);

            commandFrame.Content = commandStack;
            root.Children.Add(commandFrame);

            PageContent = root;
        }

        /// <summary>
        /// Returns the same view so a call can wrap construction. For example, Place(view, 6, 0, 2)
        /// puts the view in row 6, column 0, spanning two columns.
        /// </summary>
        private static T Place<T>(T view, int row, int column, int columnSpan = 1) where T : Xamarin.Forms.View
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // Grid already defaults to a span of 1, so the span is only set when wider.
            if (columnSpan > 1)
                Grid.SetColumnSpan(view, columnSpan);
            return view;
        }

        /// <summary>
        /// The path is relative to the binding context. For example,
        /// "BeaDescargaSelecionada.NmFornecedor" reads NmFornecedor from the selected unloading
        /// record on the view model.
        /// </summary>
        private static LabelControl CreateLabel(string caption, string path, int row, int column, int columnSpan = 1)
        {
            var label = new LabelControl();
            label.SetValue(BaseLabelControl.CaptionProperty, caption);
            Place(label, row, column, columnSpan);
            label.SetBinding(BaseLabelControl.TextProperty, new Binding(path, BindingMode.TwoWay));
            return label;
        }

        /// <summary>
        /// The caption is a fixed value, while the date follows the bound property in both
        /// directions.
        /// </summary>
        private static DatePickerControl CreateDatePicker(string caption, string path, int row, int column)
        {
            var picker = new DatePickerControl();
            picker.SetValue(DatePickerControl.CaptionProperty, caption);
            Place(picker, row, column);
            picker.SetBinding(DatePickerControl.DateProperty, new Binding(path, BindingMode.TwoWay));
            return picker;
        }

        /// <summary>
        /// Takes no caption, so each time picker relies on the captioned date picker beside it for
        /// its label.
        /// </summary>
        private static TimePickerControl CreateTimePicker(string path, int row, int column)
        {
            var picker = new TimePickerControl();
            Place(picker, row, column);
            picker.SetBinding(TimePickerControl.TimeProperty, new Binding(path, BindingMode.TwoWay));
            return picker;
        }

        private static EntryControl CreateNumericEntry(string caption, string path, int row, int column, int columnSpan = 1)
        {
            var entry = new EntryControl();
            entry.SetValue(EntryControl.CaptionProperty, caption);
            entry.SetValue(EntryControl.KeyboardProperty, Keyboard.Numeric);
            Place(entry, row, column, columnSpan);
            // Numeric fields bind through NullableIntConverter, so the entry text maps to a
            // nullable integer in both directions.
            entry.SetBinding(EntryControl.TextProperty, new Binding(path, BindingMode.TwoWay, new NullableIntConverter()));
            return entry;
        }

        /// <summary>
        /// The question text is fixed rather than bound, and it always starts at column 0.
        /// </summary>
        private static LabelBigControl CreateQuestion(string text, int row, int columnSpan)
        {
            var question = new LabelBigControl { HorizontalOptions = LayoutOptions.FillAndExpand };
            Place(question, row, 0, columnSpan);
            question.SetValue(BaseLabelControl.TextProperty, text);
            return question;
        }

        /// <summary>
        /// The options stack is placed in column 0 of the form grid at the given row; the row and
        /// column set on each radio button only matter inside a Grid, and here they sit in a
        /// horizontal StackLayout.
        /// </summary>
        private static StackLayout CreateConformityOptions(int row, string groupName, string path)
        {
            // Uses the default span of 1 in column 0, directly under its question.
            var options = new StackLayout { Spacing = 20d, Orientation = StackOrientation.Horizontal };
            Place(options, row, 0);

            var conforme = Place(new RadioButton(), 1, 0, 2);
            conforme.Content = "Conforme";
            // Each question needs its own group name; sharing one would let answers of different
            // questions uncheck each other.
            conforme.GroupName = groupName;
            conforme.Value = "Conforme";
            // The checked state is derived from the bound answer by comparing it with the
            // converter parameter, which must match the radio Value string.
            conforme.SetBinding(RadioButton.IsCheckedProperty, new Binding(path, converter: new EnumToBooleanConverter(), converterParameter: "Conforme"));
            options.Children.Add(conforme);

            var naoConforme = Place(new RadioButton(), 1, 2, 2);
            naoConforme.Content = "Não Conforme";
            naoConforme.GroupName = groupName;
            // The stored value has no accent or space and must equal the converter parameter,
            // while Content shows the accented text.
            naoConforme.Value = "NaoConforme";
            naoConforme.SetBinding(RadioButton.IsCheckedProperty, new Binding(path, converter: new EnumToBooleanConverter(), converterParameter: "NaoConforme"));
            options.Children.Add(naoConforme);

            return options;
        }

        /// <summary>
        /// Loads the layout from this type's XAML and looks up each named control; a name absent
        /// from the XAML leaves that field null.
        /// </summary>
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

        /// <summary>
        /// Called by the list's DataTemplate for each realized row, so every tag gets its own grid,
        /// labels and gesture; the cell's binding context is the tag item.
        /// </summary>
        private ViewCell CreateRfidItemCell()
        {
            // The two rows take 40 + 1 = 41 units of the 70 requested.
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
            // Two equal star columns share the width, and the tag code spans both.
            grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var lblCdRfid = new LabelBigControl();
            lblCdRfid.SetValue(BaseLabelControl.CaptionProperty, "Cd. RFID");
            // Read from each tag item, not from the view model.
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

            // The frame wraps the grid so each tag appears as its own framed block inside the
            // ViewCell.
            var frame = new FrameControl { Content = grItem };

            return new ViewCell { View = frame };
        }
    }
}
