/*
 * Builds, entirely in code, a scrolling page that shows a non-conformance record from a receiving
 * inspection and lets the user edit it. The record is split into seven frames: header, contacts,
 * attachments, lot, problems and deviations, description, and send. The constructor calls
 * InitializeComponent, which creates each frame in that order with a few shared helpers for grid
 * placement, labels, pickers, icons and lists. Every binding resolves against the page's view
 * model. The PermiteAtualizar flag disables or hides the editable parts. Taps inside list rows
 * reach the view model's commands through the Raiz field, which must be assigned before any frame
 * is built.
 */
using FFImageLoading.Forms;
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.Services;
using JALBEREX.UI.ViewModel;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7233_InspecaoNNC : BaseContentPage
    {
        /// <summary>
        /// Holds the page itself, assigned first in InitializeComponent. Tap bindings use it as an
        /// explicit source, so a path such as "BindingContext.ExcluirFotoCommand" reaches the
        /// page's view model even from a list row whose own BindingContext is an item.
        /// </summary>
        private JALBEREX7233_InspecaoNNC Raiz;
        private ScrollView scroll;
        /// <summary>
        /// The icon labels kept as fields are assigned only while the attachments and problems
        /// frames are built.
        /// </summary>
        private Label lblCamera;
        private Label lblView;
        private Label lblFile;
        private Label lblAdd;
        private Label lblAddLote;

		public JALBEREX7233_InspecaoNNC ()
		{
			InitializeComponent ();
            // InitializeComponent has already set one view model. This assignment replaces it, and
            // bindings without an explicit source follow the new BindingContext down the tree, so
            // this second instance is the one the page ends up using.
            var viewModel = new JALBEREX7233_InspecaoNNCViewModel();
            BindingContext = viewModel;
        }

        /// <summary>
        /// Builds the whole visual tree in code and hands the scroll view to PageContent.
        /// </summary>
        private void InitializeComponent()
        {
            Raiz = this;
            BindingContext = new JALBEREX7233_InspecaoNNCViewModel();

            scroll = new ScrollView { Style = BuscarEstilo("MainScrollView") };

            var conteudo = new StackLayout
            {
                Style = BuscarEstilo("ContentStackLayout"),
                HorizontalOptions = LayoutOptions.Start
            };
            conteudo.SetBinding(VisualElement.WidthRequestProperty, new Binding("ContentWidth", source: this));
            conteudo.SetBinding(VisualElement.IsVisibleProperty, new Binding("ConsultaRealizada"));

            conteudo.Children.Add(CriarQuadroCabecalho());
            conteudo.Children.Add(CriarQuadroContatos());
            conteudo.Children.Add(CriarQuadroAnexos());
            conteudo.Children.Add(CriarQuadroLote());
            conteudo.Children.Add(CriarQuadroProblemas());
            conteudo.Children.Add(CriarQuadroDescricao());
            conteudo.Children.Add(CriarQuadroEnvio());

            scroll.Content = conteudo;
            PageContent = scroll;
        }

        /// <summary>
        /// Header frame: a grid of labels for the non-conformance, inspection, supplier and invoice
        /// fields. The three date fields are formatted as dd/MM/yyyy, for example 2 March shows as
        /// "02/03/…".
        /// </summary>
        private FrameControl CriarQuadroCabecalho()
        {
            var grade = new Grid();
            grade.Children.Add(NaGrade(CriarLabel("NNC/Versão", "InspecaoRecebimentoNNC.DsSeqNNCVersao"), 0, 0));
            grade.Children.Add(NaGrade(CriarLabel("Data Abertura", "InspecaoRecebimentoNNC.DtAbertura", formato: "{0:dd/MM/yyyy}"), 0, 1));
            grade.Children.Add(NaGrade(CriarLabel("Data Envio", "InspecaoRecebimentoNNC.DtEnvio", formato: "{0:dd/MM/yyyy}"), 0, 2));
            grade.Children.Add(NaGrade(CriarLabel("Nr.Inspeção", "InspecaoRecebimentoNNC.Inspecao.NrSeqInspecao"), 0, 3));
            // Placement examples: "Situação NNC" sits at row 1, column 0 and spans 2 columns.
            // "Serviço/Item" at row 2 spans columns 0–2, leaving column 3 for "ET/Versão".
            grade.Children.Add(NaGrade(CriarLabel("Situação NNC", "InspecaoRecebimentoNNC.DescSituacaoNNC"), 1, 0, 2));
            // Serviço/Item and Filial pass BindingMode.Default; every other label here uses
            // CriarLabel's TwoWay default.
            grade.Children.Add(NaGrade(CriarLabel("Serviço/Item", "InspecaoRecebimentoNNC.Inspecao.DsItem", BindingMode.Default), 2, 0, 3));
            grade.Children.Add(NaGrade(CriarLabel("ET/Versão", "InspecaoRecebimentoNNC.Inspecao.CdEspecificacaoTecnica"), 2, 3));
            grade.Children.Add(NaGrade(CriarLabel("Empresa", "InspecaoRecebimentoNNC.Inspecao.CdEmpresa"), 3, 0));
            grade.Children.Add(NaGrade(CriarLabel("Filial", "InspecaoRecebimentoNNC.Inspecao.DsFilial", BindingMode.Default), 3, 1, 2));
            grade.Children.Add(NaGrade(CriarLabel("UM", "InspecaoRecebimentoNNC.Inspecao.CdUnidadeMedida"), 3, 3));
            // The supplier rows read FornecFabricanteSelecionado, while the rest of the header
            // reads InspecaoRecebimentoNNC.
            grade.Children.Add(NaGrade(CriarLabel("Fornecedor", "FornecFabricanteSelecionado.CdFornFabricante"), 4, 0));
            grade.Children.Add(NaGrade(CriarLabel("Estab", "FornecFabricanteSelecionado.CdEstabFornFabricante"), 4, 1));
            grade.Children.Add(NaGrade(CriarLabel("Descrição Fornecedor", "FornecFabricanteSelecionado.NmFornecFabricante"), 4, 2, 2));
            grade.Children.Add(NaGrade(CriarLabel("NF Fornecedor", "InspecaoRecebimentoNNC.Inspecao.CdNotaFiscalEntrada"), 5, 0));
            grade.Children.Add(NaGrade(CriarLabel("Série", "InspecaoRecebimentoNNC.Inspecao.CdSerieDocFornec"), 5, 1));
            grade.Children.Add(NaGrade(CriarLabel("Município Fornecedor", "InspecaoRecebimentoNNC.Inspecao.NmLocalidade"), 5, 2, 2));
            grade.Children.Add(NaGrade(CriarLabel("Placa Veículo", "InspecaoRecebimentoNNC.Inspecao.DsPlacaVeiculo"), 6, 0, 2));
            grade.Children.Add(NaGrade(CriarLabel("SIF", "InspecaoRecebimentoNNC.Inspecao.NrSif"), 6, 2, 2));

            var pilha = new StackLayout { Orientation = StackOrientation.Horizontal };
            pilha.Children.Add(grade);

            return new FrameControl { Content = pilha };
        }

        private FrameControl CriarQuadroContatos()
        {
            var pilha = new StackLayout();
            // When PermiteAtualizar is false, the IsEnabled binding disables every picker and
            // label in the frame, but the frame itself stays visible.
            pilha.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var grade = new Grid();

            var categoria = CriarPicker("Categoria", "Categorias", "CategoriaSelecionada");
            // Only the category picker gets a title text.
            categoria.SetValue(PickerLink.TitleProperty, "Selecione a categoria");
            grade.Children.Add(NaGrade(categoria, 0, 0, 2));
            grade.Children.Add(NaGrade(CriarPicker("Negócio", "Negocios", "NegocioSelecionado"), 0, 2, 2));
            grade.Children.Add(NaGrade(CriarPicker("Idioma", "Idiomas", "IdiomaSelecionado"), 1, 0, 4));
            grade.Children.Add(NaGrade(CriarPicker("Contatos", "Contatos", "ContatoSelecionado"), 2, 0, 4));

            var email = new LabelWrap();
            email.SetValue(BaseLabelControl.CaptionProperty, "Lista Email");
            // The path goes through ContatoSelecionado, so choosing another contact in the picker
            // above changes the text shown. In TwoWay mode, edits write back into that contact's
            // DsEmail.
            email.SetBinding(BaseLabelControl.TextProperty, new Binding("ContatoSelecionado.DsEmail", BindingMode.TwoWay));
            grade.Children.Add(NaGrade(email, 3, 0, 4));

            var gestor = new LabelWrap();
            gestor.SetValue(BaseLabelControl.CaptionProperty, "Gestor");
            gestor.SetBinding(BaseLabelControl.TextProperty, new Binding("Gestor", BindingMode.TwoWay));
            grade.Children.Add(NaGrade(gestor, 4, 0, 4));

            pilha.Children.Add(grade);

            return new FrameControl { Content = pilha };
        }

        /// <summary>
        /// Attachments frame: an editing grid that can be hidden, followed by the list of
        /// attachments already added.
        /// </summary>
        private FrameControl CriarQuadroAnexos()
        {
            var pilha = new StackLayout();

            var titulo = new LabelBigControl { HorizontalOptions = LayoutOptions.FillAndExpand };
            titulo.SetValue(BaseLabelControl.TextProperty, "Anexos");
            pilha.Children.Add(titulo);

            var grade = new Grid();

            var imagem = new CachedImage
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.Fill
            };
            // IsImage drives downsampling and visibility, so the image view only shows, and only
            // downsamples, when the current item is an image.
            imagem.SetBinding(CachedImage.SourceProperty, new Binding("PhotoPath"));
            imagem.SetBinding(CachedImage.DownsampleToViewSizeProperty, new Binding("IsImage", BindingMode.TwoWay));
            imagem.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsImage", BindingMode.TwoWay));
            grade.Children.Add(NaGrade(imagem, 0, 0, linhas: 2));

            // The PDF name shares the image's cell (row 0, column 0, two rows). Only one of the
            // two appears, depending on IsImage and IsPdf.
            var arquivoPdf = new LabelBigControl { HorizontalOptions = LayoutOptions.CenterAndExpand };
            arquivoPdf.SetBinding(BaseLabelControl.TextProperty, new Binding("NomeArquivoPdf", BindingMode.TwoWay));
            arquivoPdf.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPdf", BindingMode.TwoWay));
            grade.Children.Add(NaGrade(arquivoPdf, 0, 0, linhas: 2));

            var descricao = new EntryControl();
            descricao.SetValue(EntryControl.CaptionProperty, "Desc Arquivo");
            // Input is capped at 50 characters and written into the selected attachment's DsAnexo.
            descricao.SetValue(EntryControl.MaxLengthProperty, 50);
            descricao.SetBinding(EntryControl.TextProperty, new Binding("InspRecebimentoAnexoSelecionado.DsAnexo", BindingMode.TwoWay));
            grade.Children.Add(NaGrade(descricao, 0, 1, 3));

            var anexosInspecao = new Button
            {
                Text = "Anexos Insp.",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.AntiqueWhite
            };
            anexosInspecao.SetBinding(Button.CommandProperty, new Binding("AbreAnexoInspecaoCommand"));
            grade.Children.Add(NaGrade(anexosInspecao, 0, 4));

            // The action icons fill row 1, columns 1–4. Because these taps are not inside a list,
            // the "." command parameter passes the page's view model itself.
            lblCamera = CriarIcone(IconFA.Camera);
            lblCamera.IsVisible = true;
            lblCamera.GestureRecognizers.Add(CriarToqueRaiz("AbrirCameraCommand"));
            grade.Children.Add(NaGrade(lblCamera, 1, 1));

            lblView = CriarIcone(IconFA.Eye);
            lblView.IsVisible = true;
            lblView.GestureRecognizers.Add(CriarToqueRaiz("AbrirFotoCommand"));
            grade.Children.Add(NaGrade(lblView, 1, 3));

            lblFile = CriarIcone(IconFA.File);
            lblFile.IsVisible = true;
            lblFile.GestureRecognizers.Add(CriarToqueRaiz("AdicionarArquivoCommand"));
            grade.Children.Add(NaGrade(lblFile, 1, 2));

            lblAdd = CriarIcone(IconFA.Plus);
            // The plus icon shows only while AddAnexo is true. Its command binding has no source,
            // so it resolves directly against the inherited view model, not through Raiz.
            lblAdd.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddAnexo"));
            var toqueAdicionar = new TapGestureRecognizer();
            toqueAdicionar.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AdicionaAnexoCommand"));
            lblAdd.GestureRecognizers.Add(toqueAdicionar);
            grade.Children.Add(NaGrade(lblAdd, 1, 4));

            var pilhaEdicao = new StackLayout { Orientation = StackOrientation.Horizontal };
            pilhaEdicao.Children.Add(grade);

            var quadroEdicao = new FrameControl { Content = pilhaEdicao };
            // This frame is hidden rather than disabled when PermiteAtualizar is false, so the
            // list below stays visible for viewing.
            quadroEdicao.SetBinding(VisualElement.IsVisibleProperty, new Binding("PermiteAtualizar"));
            pilha.Children.Add(quadroEdicao);

            // Items come from InspRecebimentoAnexos, and the height comes from the view model's
            // TamanhoAnexo. Each row is built by CriarCelulaAnexo.
            var lista = CriarLista("InspRecebimentoAnexos", "TamanhoAnexo");
            lista.ItemTemplate = new DataTemplate(CriarCelulaAnexo);

            var pilhaLista = new StackLayout();
            pilhaLista.Children.Add(lista);
            pilha.Children.Add(pilhaLista);

            return new FrameControl { Content = pilha };
        }

        /// <summary>
        /// Lot frame: the lot and quantity labels, plus pickers for the type and the disposition.
        /// </summary>
        private FrameControl CriarQuadroLote()
        {
            var pilha = new StackLayout();
            pilha.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var grade = new Grid();
            grade.Children.Add(NaGrade(CriarLabel("Lote", "LoteExibicao.NrLoteFornecedor"), 0, 0, 2));
            grade.Children.Add(NaGrade(CriarLabel("Data Produção", "LoteExibicao.DtProducao", formato: "{0:dd/MM/yyyy}"), 0, 2));
            grade.Children.Add(NaGrade(CriarLabel("Data Recebimento", "InspecaoRecebimentoNNC.Inspecao.DtEntrega", formato: "{0:dd/MM/yyyy}"), 0, 3));
            // The "{0:0}" format drops the decimals and rounds, so 12.6 shows as "13".
            grade.Children.Add(NaGrade(CriarLabel("Qt. Recebida", "InspecaoRecebimentoNNC.Inspecao.QtItemRcb", formato: "{0:0}"), 1, 0));
            grade.Children.Add(NaGrade(CriarLabel("Qt. Desvio", "LoteExibicao.QtDesvio", formato: "{0:0}"), 1, 1));
            grade.Children.Add(NaGrade(CriarPicker("Tipo", "Tipos", "TipoSelecionado"), 1, 2, 2));
            grade.Children.Add(NaGrade(CriarPicker("Disposição", "ListaDisposicoes", "DisposicaoSelecionada"), 2, 0, 4));

            pilha.Children.Add(grade);

            return new FrameControl { Content = pilha };
        }

        /// <summary>
        /// Problems frame: pick a problem and a deviation, add them with the plus icon, then list
        /// the problems added.
        /// </summary>
        private FrameControl CriarQuadroProblemas()
        {
            var pilha = new StackLayout();
            pilha.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var titulo = new LabelBigControl { HorizontalOptions = LayoutOptions.FillAndExpand };
            titulo.SetValue(BaseLabelControl.TextProperty, "Problemas e Desvios");
            pilha.Children.Add(titulo);

            var grade = new Grid();

            var problema = CriarPicker("Problema", "ListaProblemas", "ProblemaSelecionado");
            // The picker's Completed property is bound to the view model's ListarDesviosCommand.
            // The Desvio picker below reads its items from ListaDesvios.
            problema.SetBinding(PickerLink.CompletedProperty, new Binding("ListarDesviosCommand", BindingMode.TwoWay));
            grade.Children.Add(NaGrade(problema, 0, 0, 4));
            grade.Children.Add(NaGrade(CriarPicker("Desvio", "ListaDesvios", "DesvioSelecionado"), 1, 0, 3));

            // The plus icon sits beside the Desvio picker at row 1, column 3. Its command,
            // AdicionaProblemaCommand, resolves against the inherited view model.
            lblAddLote = CriarIcone(IconFA.Plus);
            var toqueAdicionar = new TapGestureRecognizer();
            toqueAdicionar.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AdicionaProblemaCommand"));
            lblAddLote.GestureRecognizers.Add(toqueAdicionar);
            grade.Children.Add(NaGrade(lblAddLote, 1, 3));

            var pilhaEdicao = new StackLayout();
            pilhaEdicao.Children.Add(grade);

            var quadroEdicao = new FrameControl { Content = pilhaEdicao };
            quadroEdicao.SetBinding(VisualElement.IsVisibleProperty, new Binding("PermiteAtualizar"));
            pilha.Children.Add(quadroEdicao);

            // Rows come from ProblemasAdicionados and are built by CreateProblemaItemTemplate. The
            // list height comes from TamanhoProblemas.
            var lista = CriarLista("ProblemasAdicionados", "TamanhoProblemas");
            lista.ItemTemplate = CreateProblemaItemTemplate();

            var pilhaLista = new StackLayout();
            // The list is also disabled when PermiteAtualizar is false, unlike the attachments
            // list.
            pilhaLista.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));
            pilhaLista.Children.Add(lista);
            pilha.Children.Add(pilhaLista);

            return new FrameControl { Content = pilha };
        }

        private FrameControl CriarQuadroDescricao()
        {
            var pilha = new StackLayout();
            pilha.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var descricao = new Editor
            {
                Placeholder = "Descrição de Não Conformidade",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutoSize = EditorAutoSizeOption.TextChanges,
                HeightRequest = 200d
            };
            // The editor's text is written back into the record's DsNaoConformidade.
            descricao.SetBinding(Editor.TextProperty, new Binding("InspecaoRecebimentoNNC.DsNaoConformidade", BindingMode.TwoWay));

            var grade = new Grid();
            grade.Children.Add(NaGrade(descricao, 0, 0, 4));
            pilha.Children.Add(grade);

            return new FrameControl { Content = pilha };
        }

        private FrameControl CriarQuadroEnvio()
        {
            var pilha = new StackLayout();
            pilha.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));

            var enviar = new Button
            {
                Text = "Enviar Investigação",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            NaGrade(enviar, 1, 0, 4);
            // Tapping the button runs the view model's EnviarInvestigacaoCommand.
            enviar.SetBinding(Button.CommandProperty, new Binding("EnviarInvestigacaoCommand"));
            pilha.Children.Add(enviar);

            var quadro = new FrameControl { Content = pilha };
            // The whole frame disappears when PermiteAtualizar is false. While it is visible, the
            // stack's IsEnabled binding, which reads the same flag, is true.
            quadro.SetBinding(VisualElement.IsVisibleProperty, new Binding("PermiteAtualizar"));
            return quadro;
        }

        /// <summary>
        /// Looks up a style by key in the application-wide resources. A missing key or a value that
        /// is not a Style makes the lookup or the cast throw.
        /// </summary>
        private static Style BuscarEstilo(string chave)
        {
            return (Style)Application.Current.Resources[chave];
        }

        /// <summary>
        /// Sets the grid attached properties and returns the same element, so a call can sit inside
        /// Children.Add. For example, (x, 2, 0, 3) puts x at row 2, column 0, spanning columns 0–2.
        /// </summary>
        private static T NaGrade<T>(T elemento, int linha, int coluna, int colunas = 1, int linhas = 1) where T : BindableObject
        {
            Grid.SetRow(elemento, linha);
            Grid.SetColumn(elemento, coluna);
            // The spans are only written above 1, because 1 is already the grid default.
            if (colunas > 1)
                Grid.SetColumnSpan(elemento, colunas);
            if (linhas > 1)
                Grid.SetRowSpan(elemento, linhas);
            return elemento;
        }

        /// <summary>
        /// Creates a captioned label whose text is bound to the given path. The mode defaults to
        /// TwoWay, and formato becomes the binding's StringFormat.
        /// </summary>
        private static LabelControl CriarLabel(string caption, string caminho, BindingMode modo = BindingMode.TwoWay, string formato = null)
        {
            var label = new LabelControl();
            label.SetValue(BaseLabelControl.CaptionProperty, caption);
            label.SetBinding(BaseLabelControl.TextProperty, new Binding(caminho, modo, stringFormat: formato));
            return label;
        }

        /// <summary>
        /// The items binding uses the default mode. SelectedItem is TwoWay, so choosing an entry
        /// writes it back to the view model property named by selecionado.
        /// </summary>
        private static PickerLink CriarPicker(string caption, string itens, string selecionado)
        {
            var picker = new PickerLink { HorizontalOptions = LayoutOptions.FillAndExpand };
            picker.SetValue(PickerLink.CaptionProperty, caption);
            picker.SetBinding(PickerLink.ItemsSourceProperty, new Binding(itens));
            picker.SetBinding(PickerLink.SelectedItemProperty, new Binding(selecionado, BindingMode.TwoWay));
            return picker;
        }

        /// <summary>
        /// The glyph string comes from IconFA and is shown with the "IconFA" resource style at the
        /// platform's Large font size.
        /// </summary>
        private static Label CriarIcone(string icone)
        {
            return new Label
            {
                Text = icone,
                Style = BuscarEstilo("IconFA"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
        }

        /// <summary>
        /// Binds the tap command to a property of the page's BindingContext, going through Raiz,
        /// instead of to the tapped view's own context.
        /// </summary>
        private TapGestureRecognizer CriarToqueRaiz(string comando)
        {
            var toque = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toque.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + comando, source: Raiz));
            // The "." parameter is the gesture recognizer's own BindingContext. That is the row
            // item inside a list and the view model on the page-level icons.
            toque.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return toque;
        }

        /// <summary>
        /// Creates a list without separators whose items and height are both bound to view model
        /// properties. The list sits inside the page's ScrollView, and its height follows the bound
        /// value.
        /// </summary>
        private static ListView CriarLista(string itens, string altura)
        {
            var lista = new ListView
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 90,
                SeparatorColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None
            };
            lista.SetBinding(ListView.ItemsSourceProperty, new Binding(itens, BindingMode.TwoWay));
            lista.HasUnevenRows = true;
            lista.SetBinding(VisualElement.HeightRequestProperty, new Binding(altura, BindingMode.TwoWay));
            return lista;
        }

        /// <summary>
        /// One attachment row: the thumbnail, the description, and the view and delete icons. The
        /// commands live on the page's view model, reached through Raiz; the row's attachment is
        /// the parameter.
        /// </summary>
        private ViewCell CriarCelulaAnexo()
        {
            var grItem = new Grid
            {
                StyleId = "grItem",
                HeightRequest = 70,
                Margin = new Thickness(0, 0, 0, 0),
                RowSpacing = 0,
                ColumnSpacing = 5
            };
            grItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");
            // Five equal star columns: the image goes in column 0, the description spans columns
            // 1–2, and the view and delete icons take columns 3 and 4.
            for (int i = 0; i < 5; i++)
                grItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var imagem = new CachedImage
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 75,
                HeightRequest = 70,
                DownsampleToViewSize = true
            };
            // The thumbnail is built from the item's ImagemAnexoByte bytes through
            // ByteArrayToImageSourceConverter.
            imagem.SetBinding(CachedImage.SourceProperty, new Binding("ImagemAnexoByte", converter: new ByteArrayToImageSourceConverter()));
            grItem.Children.Add(NaGrade(imagem, 0, 0));

            var descricao = new LabelWrap { Caption = "Desc Arquivo", HorizontalOptions = LayoutOptions.FillAndExpand };
            descricao.SetBinding(BaseLabelControl.TextProperty, new Binding("DsAnexo", BindingMode.OneWay));
            grItem.Children.Add(NaGrade(descricao, 0, 1, 2));

            var lblVer = CriarIcone(IconFA.Eye);
            lblVer.StyleId = "lblView";
            lblVer.TextColor = Color.Gray;
            // The parameter is the row's attachment item, so AbrirFotoListaCommand receives the
            // attachment that was tapped.
            lblVer.GestureRecognizers.Add(CriarToqueRaiz("AbrirFotoListaCommand"));
            grItem.Children.Add(NaGrade(lblVer, 0, 3));

            var lblRem = CriarIcone(IconFA.TrashO);
            lblRem.StyleId = "lblRem";
            // Unlike the tap commands, this binding has no source, so PermiteAtualizar is read
            // from the row's attachment item.
            lblRem.SetBinding(VisualElement.IsVisibleProperty, new Binding("PermiteAtualizar"));
            lblRem.GestureRecognizers.Add(CriarToqueRaiz("ExcluirFotoCommand"));
            grItem.Children.Add(NaGrade(lblRem, 0, 4));

            return new ViewCell { View = new FrameControl { Content = grItem } };
        }

        /// <summary>
        /// Each problem row shows the problem code, the description and the deviation, plus a
        /// delete icon. A new cell is created for each row.
        /// </summary>
        private DataTemplate CreateProblemaItemTemplate()
        {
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
                grItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

                // The first row, 40 units high, holds every label. The second row is 1 unit high
                // and holds no children.
                grItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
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
                // Shows the item's own DesvioSelecionado, not the one currently selected in the
                // page's picker.
                lbl.SetBinding(BaseLabelControl.TextProperty, "DesvioSelecionado");
                lbl.SetValue(Grid.RowProperty, 0);
                lbl.SetValue(Grid.ColumnProperty, 3);
                lbl.SetValue(Grid.ColumnSpanProperty, 2);
                grItem.Children.Add(lbl);

                // Built inline with the same glyph style and Large size that CriarIcone applies.
                var lblRem = new Label { StyleId = "lblRem", IsVisible = true, Text = IconFA.TrashO, Style = (Style)Application.Current.Resources["IconFA"], FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label), false) };
                lblRem.SetValue(Grid.RowProperty, 0);
                lblRem.SetValue(Grid.ColumnProperty, 6);

                var TapRem = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // This binding is the same as CriarToqueRaiz("RemoveProblemaCommand"). The command
                // is found on the page's view model through Raiz, and the problem in this row is
                // passed as the parameter.
                TapRem.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = Raiz, Path = "BindingContext.RemoveProblemaCommand" });
                TapRem.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                lblRem.GestureRecognizers.Add(TapRem);

                grItem.Children.Add(lblRem);


                var fr = new FrameControl { Content = grItem };

                return new ViewCell() { View = fr };
            });
        }
	}
}
