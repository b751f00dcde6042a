/*
 * Builds, in code, the row templates for the page's four lists: lstView, lstCriterios, lstAnalises
 * and lstAnexos. The constructor loads the XAML and then assigns each list's ItemTemplate. Every
 * template returns a ViewCell holding a FrameControl around a Grid whose labels bind to properties
 * of the row item. Tappable icons and buttons bind their Command to a command on the
 * BindingContext of the element Raiz, and pass the row item itself as the parameter. Attachment
 * rows come from a nested class that looks up styles and Raiz through the page it is handed,
 * falling back to application resources for styles.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using JALBEREX.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7233_Inspecao : BaseContentPage
    {
        public JALBEREX7233_Inspecao()
        {
            // Must run before the assignments below, because it creates the list controls they
            // write to.
            InitializeComponent();
            lstCriterios.ItemTemplate = CriaTemplateItemCriterio();
            lstAnalises.ItemTemplate = CreateAnaliseItemTemplate();
            // One AnexoItemTemplate instance serves every attachment row, and its LoadDataTemplate
            // is called once per cell. Passing this page in parentValues is what lets that class
            // find the page's resources and the Raiz element.
            lstAnexos.ItemTemplate = new DataTemplate(new AnexoItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            // The lambda runs once per created cell, so each lot row gets its own Grid, labels and
            // gesture recognizers rather than shared instances.
            lstView.ItemTemplate = new DataTemplate(() =>
            {
                var grItem = new Grid
                {
                    StyleId = "grItem",
                    HeightRequest = 70,
                    Margin = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0,
                    RowDefinitions = {
                        new RowDefinition {
                            // Content sits in the 40-unit first row; no child is placed in the
                            // 1-unit second row.
                            Height = new GridLength(40)
                        },
                        new RowDefinition {
                            Height = new GridLength(1)
                        }
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition {
                            // There are seven equal star columns: five data labels in columns 0 to
                            // 4 and the edit and remove icons in 5 and 6. With a 730-unit wide
                            // grid, six gaps of 5 leave 700, so each column gets 100.
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    }
                };
                // A dynamic resource rather than a fixed colour, so the background follows
                // APP_BackColor if that resource is replaced at runtime.
                grItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

                var lblLote = new LabelWrap {
                    Caption = "N° Lote Forn.",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Paths without a source resolve against the cell's BindingContext, which is the
                // lot item of this row.
                lblLote.SetBinding(BaseLabelControl.TextProperty, new Binding("NrLoteFornecedor"));
                grItem.Children.Add(lblLote, 0, 0);

                var lblQtItem = new LabelWrap {
                    Caption = "Qt. Item",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                lblQtItem.SetBinding(BaseLabelControl.TextProperty, new Binding("QtItemRecebido"));
                grItem.Children.Add(lblQtItem, 1, 0);

                var lblProducao = new LabelWrap {
                    Caption = "Dt.Produção",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The format string shows the date as two-digit day, two-digit month and
                // four-digit year, separated by slashes.
                lblProducao.SetBinding(BaseLabelControl.TextProperty, new Binding("DtProducao", stringFormat: "{0:dd/MM/yyyy}"));
                grItem.Children.Add(lblProducao, 2, 0);

                var lblValidade = new LabelWrap {
                    Caption = "Dt.Validade",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                lblValidade.SetBinding(BaseLabelControl.TextProperty, new Binding("DtValidade", stringFormat: "{0:dd/MM/yyyy}"));
                grItem.Children.Add(lblValidade, 3, 0);

                var lblSituacao = new LabelWrap {
                    Caption = "Situação",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                lblSituacao.SetBinding(BaseLabelControl.TextProperty, new Binding("IdSituacao"));
                grItem.Children.Add(lblSituacao, 4, 0);

                var tapEdit = new TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                // EditaLoteCommand is looked up on the BindingContext of the page's Raiz field,
                // not on the lot item, which has no such command.
                tapEdit.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditaLoteCommand", source: Raiz));
                // The path "." binds the whole row item, so the command receives the lot that was
                // tapped.
                tapEdit.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The Style comes from the application resources only, through the indexer, so a
                // missing "IconFA" key fails here when the cell is built. The page's own resources
                // are not consulted.
                var lblEdit = new Label
                {
                    StyleId = "lblEdit",
                    IsVisible = true,
                    Text = JALBEREX.Controls.IconFA.PencilSquare,
                    Style = (Style)Application.Current.Resources["IconFA"],
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    GestureRecognizers = { tapEdit }
                };
                grItem.Children.Add(lblEdit, 5, 0);

                var tapRem = new TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                // In lot rows the remove icon is always visible. Attachment rows instead tie its
                // visibility to PermiteAtualizar.
                tapRem.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveLoteCommand", source: Raiz));
                tapRem.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                var lblRem = new Label
                {
                    StyleId = "lblRem",
                    IsVisible = true,
                    Text = JALBEREX.Controls.IconFA.TrashO,
                    Style = (Style)Application.Current.Resources["IconFA"],
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    GestureRecognizers = { tapRem }
                };
                grItem.Children.Add(lblRem, 6, 0);

                // The grid is wrapped in a FrameControl, and the ViewCell is what the list needs
                // for each row.
                return new ViewCell() {
                    View = new FrameControl {
                        Content = grItem
                    }
                };
            });
        }

		/// <summary>
		/// Builds the read-only analysis rows. Every cell is a grid of captioned labels filled by
		/// AddInfoLabel, with no commands.
		/// </summary>
		private DataTemplate CreateAnaliseItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					HeightRequest = 70d,
					Margin = new Thickness(0d, 0d, 0d, 0d),
					ColumnSpacing = 5d,
					RowSpacing = 0d
				};
				// As with the lot rows, the background tracks the APP_BackColor resource.
				grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d) });

				// The loop adds equal-width star columns, so available width is split evenly among
				// them after the 5-unit spacing.
				for (int column = 0; column < 6; column++)
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
				}

				// Each call puts one captioned label in row 0 of the given column, bound to the
				// named property of the analysis item.
				AddInfoLabel(grid, "Amostra", "CdAmostraWilabs", 0);
				AddInfoLabel(grid, "Sit.Amostra", "SituacaoAmostra", 1);
				AddInfoLabel(grid, "Descrição", "DsDescricaoTipo", 2);
				AddInfoLabel(grid, "Análise", "CdAnaliseLaboratorio", 3);
				AddInfoLabel(grid, "Sit. Análise", "SituacaoAnalise", 4);
				AddInfoLabel(grid, "Resultado", "PcResultado", 5);
				AddInfoLabel(grid, "Dt. Atualização", "DtAtualizacao", 6);

				var frame = new FrameControl();
				// Setting ContentProperty directly has the same effect as assigning the frame's
				// Content to the grid.
				frame.SetValue(ContentView.ContentProperty, grid);

				return new ViewCell { View = frame };
			});
		}

		/// <summary>
		/// Shared helper for the analysis template. It creates a LabelWrap with a fixed caption,
		/// binds its Text to path relative to the row item, and places it in row 0 at the given
		/// column. Because it is static and takes the grid as a parameter, it depends on no page
		/// state.
		/// </summary>
		private static void AddInfoLabel(Grid grid, string caption, string path, int column)
		{
			var label = new LabelWrap();
			label.SetValue(BaseLabelControl.CaptionProperty, caption);
			label.SetBinding(BaseLabelControl.TextProperty, new Binding(path));
			label.HorizontalOptions = LayoutOptions.FillAndExpand;
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, column);
			grid.Children.Add(label);
		}

        /// <summary>
        /// Criteria rows: a description label, a samples label, a button that opens sampling for
        /// the row, and a result picker. The picker is the only control that writes back to the
        /// item.
        /// </summary>
        private DataTemplate CriaTemplateItemCriterio() {
            return new DataTemplate(() => {
                var grid = new Grid {
                    Padding = new Thickness(0, 0, 0, 0),
                    ColumnSpacing = 5,
                    RowSpacing = 0,
                    HeightRequest = 60
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var itemCriterio = new Controls.LabelWrap { HorizontalOptions = LayoutOptions.FillAndExpand };
                // Only the first label carries a caption; the samples label next to it shows bound
                // text alone.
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

                // The TextButton style is taken from the page's resources first. The application
                // resources are consulted only if the page lacks the key and an application
                // exists. If neither has it, the button keeps its default look.
                var botaoAmostras = new Button { Text = "Amostras" };
                object estilo;
                if (Resources.TryGetValue("TextButton", out estilo)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("TextButton", out estilo)))
                    botaoAmostras.Style = (Style)estilo;
                // The button sends the criterion row to AbreItemAmostragemCommand on Raiz's
                // BindingContext.
                botaoAmostras.SetBinding(Button.CommandProperty, new Binding("BindingContext.AbreItemAmostragemCommand", source: Raiz));
                botaoAmostras.SetBinding(Button.CommandParameterProperty, new Binding("."));
                Grid.SetRow(botaoAmostras, 0);
                Grid.SetColumn(botaoAmostras, 2);
                botaoAmostras.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(botaoAmostras);

                var resultado = new Controls.PickerLink { IsVisible = true };
                resultado.SetValue(Controls.PickerLink.CaptionProperty, "Resultado");
                // While PermiteAtualizar is false the picker is shown but disabled, so the result
                // can't be changed.
                resultado.SetBinding(VisualElement.IsEnabledProperty, new Binding("PermiteAtualizar"));
                resultado.SetBinding(Controls.PickerLink.ItemsSourceProperty, new Binding("Resultados"));
                // TwoWay makes a user's choice write back to ResultadoSelecionado on the row item.
                // The list of choices comes from the item's own Resultados, so rows may offer
                // different options.
                resultado.SetBinding(Controls.PickerLink.SelectedItemProperty, new Binding("ResultadoSelecionado", BindingMode.TwoWay));
                Grid.SetRow(resultado, 0);
                Grid.SetColumn(resultado, 3);
                grid.Children.Add(resultado);

                var frame = new Controls.FrameControl();
                frame.SetValue(ContentView.ContentProperty, grid);

                return new ViewCell { View = frame };
            });
        }

		private sealed partial class AnexoItemTemplate
		{
			/// <summary>
			/// Elements searched, in order, by FindResource and FindByName; here it holds just the
			/// page passed from the constructor.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Factory for one attachment row, called by the DataTemplate for each cell it creates.
			/// It builds the controls, registers their names in a scope owned by the cell, lays out
			/// the grid, and wires three icons to commands found through Raiz.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var grItem = new Grid ();
				var lblView = new Label ();
				var lblEdit = new Label ();
				var lblRem = new Label ();
				var frameControl = new FrameControl ();
				var viewCell = new ViewCell ();

				// Each cell gets its own name scope, so names such as lblEdit are registered per
				// row instead of colliding across rows or with the page's names.
				var nameScope = new global::Xamarin.Forms.Internals.NameScope ();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (viewCell, nameScope);
				RegisterName (nameScope, "grItem", grItem);
				RegisterName (nameScope, "lblView", lblView);
				RegisterName (nameScope, "lblEdit", lblEdit);
				RegisterName (nameScope, "lblRem", lblRem);

				grItem.HeightRequest = 70;
				grItem.Margin = new Thickness (0);
				grItem.ColumnSpacing = 5;
				grItem.RowSpacing = 0;
				// The background follows the APP_BackColor resource, as in the other templates.
				grItem.SetDynamicResource (VisualElement.BackgroundColorProperty, "APP_BackColor");
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				var cachedImage = new CachedImage ();
				// The converter turns the item's ImagemAnexoByte byte array into an image source
				// for the thumbnail.
				cachedImage.SetBinding (CachedImage.SourceProperty, new Binding ("ImagemAnexoByte", converter: new ByteArrayToImageSourceConverter ()));
				cachedImage.HorizontalOptions = LayoutOptions.StartAndExpand;
				cachedImage.WidthRequest = 75;
				cachedImage.HeightRequest = 70;
				cachedImage.SetValue (Grid.RowProperty, 0);
				cachedImage.SetValue (Grid.ColumnProperty, 0);
				// Asks FFImageLoading to decode the image down to the requested 75 by 70 size
				// instead of full resolution.
				cachedImage.DownsampleToViewSize = true;
				grItem.Children.Add (cachedImage);

				var labelTipoAnexo = new LabelWrap ();
				labelTipoAnexo.SetValue (BaseLabelControl.CaptionProperty, "Tipo Anexo");
				labelTipoAnexo.SetBinding (BaseLabelControl.TextProperty, new Binding ("TipoDocEnum"));
				labelTipoAnexo.HorizontalOptions = LayoutOptions.FillAndExpand;
				labelTipoAnexo.SetValue (Grid.RowProperty, 0);
				labelTipoAnexo.SetValue (Grid.ColumnProperty, 1);
				grItem.Children.Add (labelTipoAnexo);

				var labelDescArquivo = new LabelWrap ();
				labelDescArquivo.SetValue (BaseLabelControl.CaptionProperty, "Desc Arquivo");
				labelDescArquivo.SetBinding (BaseLabelControl.TextProperty, new Binding ("DsAnexo", BindingMode.TwoWay));
				labelDescArquivo.HorizontalOptions = LayoutOptions.FillAndExpand;
				labelDescArquivo.SetValue (Grid.RowProperty, 0);
				labelDescArquivo.SetValue (Grid.ColumnProperty, 2);
				grItem.Children.Add (labelDescArquivo);

				// The view icon is always shown and drawn in gray, unlike the remove icon below.
				lblView.IsVisible = true;
				lblView.Text = IconFA.Eye;
				lblView.Style = (Style)FindResource ("IconFA");
				// Converting the invariant string "Large" gives the platform's named large size,
				// the same value XAML produces for FontSize="Large".
				lblView.FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Large");
				lblView.TextColor = Color.Gray;
				lblView.SetValue (Grid.RowProperty, 0);
				lblView.SetValue (Grid.ColumnProperty, 3);
				var tapView = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// The command lives on the page's view model, not on the row item, so the binding
				// source is the element named "Raiz" and the path goes through its BindingContext.
				// The row itself is sent as the parameter.
				tapView.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.AbrirFotoListaCommand", source: FindByName ("Raiz")));
				tapView.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				lblView.GestureRecognizers.Add (tapView);
				grItem.Children.Add (lblView);

				lblEdit.IsVisible = true;
				lblEdit.Text = IconFA.PencilSquare;
				lblEdit.Style = (Style)FindResource ("IconFA");
				lblEdit.FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Large");
				lblEdit.SetValue (Grid.RowProperty, 0);
				lblEdit.SetValue (Grid.ColumnProperty, 4);
				var tapEdit = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// Like the view icon, edit passes the attachment row to a command on Raiz's
				// BindingContext, here EditaAnexoCommand.
				tapEdit.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.EditaAnexoCommand", source: FindByName ("Raiz")));
				tapEdit.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				lblEdit.GestureRecognizers.Add (tapEdit);
				grItem.Children.Add (lblEdit);

				// Remove shows only when the row's PermiteAtualizar is true; the view and edit
				// icons stay visible regardless.
				lblRem.SetBinding (VisualElement.IsVisibleProperty, new Binding ("PermiteAtualizar"));
				lblRem.Text = IconFA.TrashO;
				lblRem.Style = (Style)FindResource ("IconFA");
				lblRem.FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Large");
				lblRem.SetValue (Grid.RowProperty, 0);
				lblRem.SetValue (Grid.ColumnProperty, 5);
				var tapRem = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				tapRem.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.ExcluirFotoCommand", source: FindByName ("Raiz")));
				tapRem.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				lblRem.GestureRecognizers.Add (tapRem);
				grItem.Children.Add (lblRem);

				frameControl.Content = grItem;
				viewCell.View = frameControl;
				return viewCell;
			}

			/// <summary>
			/// Registers the element under its name in the cell's scope.
			/// </summary>
			static void RegisterName (global::Xamarin.Forms.Internals.INameScope nameScope, string name, Element element)
			{
				nameScope.RegisterName (name, element);
				// StyleId is filled from the name only when it is unset, so a StyleId that was
				// already given is kept.
				if (element.StyleId == null)
					element.StyleId = name;
			}

			/// <summary>
			/// Resolves a resource key through parentValues and then the application resources, as
			/// a StaticResource lookup would.
			/// </summary>
			object FindResource (string key)
			{
				// Parents are searched in order, so the nearest resource dictionary wins over
				// outer ones and over the application.
				foreach (var parent in parentValues) {
					// Only parents that are VisualElements have Resources to search; other objects
					// in parentValues are skipped.
					if (parent is VisualElement provider && provider.Resources.TryGetValue (key, out var value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out var appValue))
					return appValue;
				// A missing key fails when the cell is being built, not later when the style is
				// applied.
				throw new KeyNotFoundException ($"StaticResource not found for key {key}");
			}

			/// <summary>
			/// Finds a named element in the name scope of the first parent that registers it. That
			/// is how the nested class reaches Raiz without a field of the page.
			/// </summary>
			object FindByName (string name)
			{
				foreach (var parent in parentValues) {
					// Parents that aren't BindableObjects, or that have no name scope, yield null
					// and are passed over.
					var scope = parent is BindableObject bindable ? global::Xamarin.Forms.Internals.NameScope.GetNameScope (bindable) : null;
					var element = scope?.FindByName (name);
					if (element != null)
						return element;
				}
				// Thrown during cell creation if no parent's scope has the name, so a renamed Raiz
				// breaks every attachment row.
				throw new KeyNotFoundException ($"Can not find the object referenced by `{name}`");
			}
		}
    }
}
