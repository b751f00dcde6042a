using JALBEREX.App.Resources.Lang;
using JALBEREX.Business.Catalogo;
using JALBEREX.Business.Qualidade.InspecaoRecebimento;
using JALBEREX.Common.Types;
using JALBEREX.Common.Utils;
using JALBEREX.Common.Validator;
using JALBEREX.Common.Views;
using JALBEREX.Controls;
using JALBEREX.Core.Extensions;
using JALBEREX.Private.Core.Data.Qualidade.InspecaoRecebimento;
using JALBEREX.Private.Core.Data.Vendas.Associacao;
using JALBEREX.Services.Configuration;
using JALBEREX.UI.Util.Filter;
using JALBEREX.UI.Util.Select;
using JALBEREX.UI.ViewModel.Qualidade.InspecaoRecebimento;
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
            InitializeComponent();
            // The template is built in code and runs once per created cell, so each row gets its
            // own grid, labels and gesture recognizers; no control instance is shared between
            // rows.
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
                            // Only the first row holds content; the second, one unit high, stays
                            // empty and acts as a spacer or divider under each lot.
                            Height = new GridLength(40)
                        },
                        new RowDefinition {
                            Height = new GridLength(1)
                        }
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition {
                            // Seven equal star columns: five data fields followed by the edit and
                            // remove icons, so each icon takes the same width as a data field.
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
                // A dynamic resource lets the row background follow a theme change at runtime
                // without rebuilding the cells.
                grItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

                var lblLote = new LabelWrap {
                    Caption = "N° Lote Forn.",
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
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
                // The dd/MM/yyyy pattern fixes the date layout regardless of device culture; a
                // null date yields an empty label.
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
                // The raw status value is shown as is, with no mapping to a description.
                lblSituacao.SetBinding(BaseLabelControl.TextProperty, new Binding("IdSituacao"));
                grItem.Children.Add(lblSituacao, 4, 0);

                var tapEdit = new TapGestureRecognizer {
                    NumberOfTapsRequired = 1
                };
                // The cell's BindingContext is the lot item, so the command is resolved from the
                // page root element Raiz's BindingContext; binding "EditaLoteCommand" directly
                // would look for it on the lot and find nothing.
                tapEdit.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditaLoteCommand", source: Raiz));
                // "." passes the whole lot object of this row as the command parameter, so the
                // handler receives the lot itself rather than an index or key.
                tapEdit.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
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
                // As with edit, the remove command lives on the page's view model, reached through
                // Raiz, while the parameter is the row's lot.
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

                // Wrapping the grid in FrameControl gives each row its framed appearance; the
                // ViewCell is required because ListView templates must return cells.
                return new ViewCell() {
                    View = new FrameControl {
                        Content = grItem
                    }
                };
            });
        }
    }
}
