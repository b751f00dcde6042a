/*
 * Builds, in code, the row layout for the list lstAvaliacoesIndividuais, so that every row shows
 * one employee's data and five evaluation slots. The constructor loads the XAML, then assigns a
 * template whose factory builds a fresh cell for each row. Most bindings use the row item as their
 * source. A few go through the element Raiz to its BindingContext, the update permission and the
 * remove command, so one page-level view model serves every row. Place puts controls into grid
 * cells, and FindStyle looks up named styles.
 */
using JALBEREX.Common;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.UI.Views;
using JALBEREX.UI.ViewModel;
using JALBEREX.Controls;

#pragma warning disable 1998

namespace JALBEREX.UI.View
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JALBEREX7247 : BaseContentPage
    {
        public JALBEREX7247()
        {
            // Must run first, because lstAvaliacoesIndividuais and Raiz exist only once the XAML
            // is loaded.
            InitializeComponent();
            lstAvaliacoesIndividuais.ItemTemplate = CreateEmpregadoTemplate();
        }

        /// <summary>
        /// Sets the number of evaluation slots. The loops below create entries, presence switches
        /// and user labels for indices 0 to 4 of AmostragensIndividuais.
        /// </summary>
        private const int AmostragemCount = 5;

        private DataTemplate CreateEmpregadoTemplate()
        {
            // The factory is called for each cell the list creates, so rows never share controls.
            return new DataTemplate(CreateEmpregadoCell);
        }

        private ViewCell CreateEmpregadoCell()
        {
            var cell = new ViewCell();
            // Enabling comes from the view model behind Raiz, not from the row item, so one flag
            // there covers every row at once.
            cell.SetBinding(Cell.IsEnabledProperty, new Binding("BindingContext.PermiteAtualizar", source: Raiz));

            var stack = new StackLayout();
            // The item's IdSituacaoGeral enables or disables the whole row.
            stack.SetBinding(VisualElement.IsEnabledProperty, "IdSituacaoGeral");

            var frame = new Controls.FrameControl();

            var grid = new Grid
            {
                Padding = new Thickness(0d, 0d, 0d, 0d),
                ColumnSpacing = 5d,
                RowSpacing = 0d,
                HeightRequest = 255d
            };
            // Defines four equal star columns. Several children below are still placed at column 4
            // or 5, or span six columns.
            for (int i = 0; i < 4; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var empregado = new Controls.LabelWrap { HorizontalOptions = LayoutOptions.FillAndExpand };
            empregado.SetValue(Controls.BaseLabelControl.CaptionProperty, "Empregado");
            empregado.SetBinding(Controls.BaseLabelControl.TextProperty, "NmEmpregado");
            Place(grid, empregado, 0, 0, columnSpan: 3);

            var matricula = new Controls.LabelWrap { HorizontalOptions = LayoutOptions.FillAndExpand };
            matricula.SetValue(Controls.BaseLabelControl.CaptionProperty, "Matrícula");
            matricula.SetBinding(Controls.BaseLabelControl.TextProperty, "CdMtEmpregado");
            Place(grid, matricula, 0, 3);

            var funcao = new Controls.LabelWrap { HorizontalOptions = LayoutOptions.FillAndExpand };
            funcao.SetValue(Controls.BaseLabelControl.CaptionProperty, "Função");
            funcao.SetBinding(Controls.BaseLabelControl.TextProperty, "NmFuncaoEmpregado");
            Place(grid, funcao, 0, 4);

            // Emprestado is shown as plain text with no caption, in the bold style found by
            // FindStyle.
            var emprestado = new Label { Style = FindStyle("BoldLabelColered") };
            emprestado.SetBinding(Label.TextProperty, "Emprestado");
            emprestado.HorizontalOptions = LayoutOptions.FillAndExpand;
            Place(grid, emprestado, 0, 5);

            var naoPagar = new Controls.SwitchControl();
            naoPagar.SetValue(Controls.SwitchControl.CaptionProperty, "Não Pagar");
            naoPagar.HorizontalOptions = LayoutOptions.StartAndExpand;
            // Two-way, so flipping the switch writes IdNaoPagar back to the row item.
            // HabilitaNaoPagar controls whether the switch can be used.
            naoPagar.SetBinding(Controls.SwitchControl.IsToggledProperty, new Binding("IdNaoPagar", BindingMode.TwoWay));
            naoPagar.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaNaoPagar", BindingMode.TwoWay));
            Place(grid, naoPagar, 1, 3, columnSpan: 2);

            var coletiva = new Label { Style = FindStyle("BoldLabelColered") };
            coletiva.SetBinding(Label.TextProperty, new Binding("DsConsideraColetiva", BindingMode.TwoWay));
            coletiva.HorizontalOptions = LayoutOptions.FillAndExpand;
            Place(grid, coletiva, 1, 5);

            var situacao = new Controls.LabelWrap();
            situacao.SetValue(Controls.BaseLabelControl.CaptionProperty, "Situação RH");
            // This label and situacaoDestaque occupy the same cell, row 1 at column 0 with span 2.
            // Both bind IsVisible to IdDestaque, this one through NotConverter, and both show
            // DsSituacaoFuncional.
            situacao.SetBinding(VisualElement.IsVisibleProperty, new Binding("IdDestaque", BindingMode.TwoWay, new Controls.NotConverter()));
            situacao.SetBinding(Controls.BaseLabelControl.TextProperty, "DsSituacaoFuncional");
            situacao.HorizontalOptions = LayoutOptions.FillAndExpand;
            Place(grid, situacao, 1, 0, columnSpan: 2);

            var situacaoDestaque = new Controls.LabelBGColorControl();
            situacaoDestaque.SetValue(Controls.BaseLabelControl.CaptionProperty, "Situação RH");
            situacaoDestaque.SetBinding(VisualElement.IsVisibleProperty, new Binding("IdDestaque", BindingMode.TwoWay));
            situacaoDestaque.SetBinding(Controls.BaseLabelControl.TextProperty, "DsSituacaoFuncional");
            situacaoDestaque.HorizontalOptions = LayoutOptions.FillAndExpand;
            Place(grid, situacaoDestaque, 1, 0, columnSpan: 2);

            var lancamentos = new StackLayout();
            lancamentos.SetBinding(VisualElement.IsEnabledProperty, new Binding("HabilitaLancamentos", BindingMode.TwoWay));
            // Positioned by hand rather than through Place: row 2, column 0 by default, spanning
            // six columns and two rows. It is added to the grid only after its inner grid is
            // filled.
            Grid.SetRow(lancamentos, 2);
            Grid.SetColumnSpan(lancamentos, 6);
            Grid.SetRowSpan(lancamentos, 2);

            var avaliacoes = new Grid();
            for (int i = 0; i < AmostragemCount; i++)
            {
                var entry = new Controls.EntryControl();
                // The caption counts from one, so i = 0 gives "1º Aval." and i = 4 gives "5º
                // Aval.".
                entry.SetValue(Controls.EntryControl.CaptionProperty, (i + 1) + "º Aval.");
                entry.SetBinding(VisualElement.IsEnabledProperty, new Binding("AmostragensIndividuais[" + i + "].IdLiberaQtAmostra", BindingMode.TwoWay));
                // NullableDecimalConverter sits between the typed text and QtAmostra. Each entry's
                // IsEnabled follows its own slot's IdLiberaQtAmostra.
                entry.SetBinding(Controls.EntryControl.TextProperty, new Binding("AmostragensIndividuais[" + i + "].QtAmostra", BindingMode.TwoWay, new Controls.NullableDecimalConverter()));
                entry.SetValue(Controls.EntryControl.KeyboardProperty, Keyboard.Numeric);
                Place(avaliacoes, entry, 0, i);
            }

            var media = new Controls.LabelBigControl();
            media.SetValue(Controls.BaseLabelControl.CaptionProperty, "Média");
            media.IsEnabled = false;
            media.HorizontalOptions = LayoutOptions.CenterAndExpand;
            media.VerticalOptions = LayoutOptions.FillAndExpand;
            // The average is read only from the first slot's QtMedia, not from the other four.
            media.SetBinding(Controls.BaseLabelControl.TextProperty, new Binding("AmostragensIndividuais[0].QtMedia", BindingMode.TwoWay));
            // Column 5 is the one after the five entries in columns 0 to 4.
            Place(avaliacoes, media, 0, 5);

            for (int i = 0; i < AmostragemCount; i++)
            {
                var presenca = new Controls.SwitchControl
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                // Each presence switch goes in row 1, under the entry of the same index, and is
                // bound to that slot's IdPresenca.
                presenca.SetBinding(Controls.SwitchControl.IsToggledProperty, new Binding("AmostragensIndividuais[" + i + "].IdPresenca", BindingMode.TwoWay));
                presenca.SetBinding(VisualElement.IsEnabledProperty, new Binding("AmostragensIndividuais[" + i + "].IdLiberaIdPresenca", BindingMode.TwoWay));
                Place(avaliacoes, presenca, 1, i);
            }

            lancamentos.Children.Add(avaliacoes);
            grid.Children.Add(lancamentos);

            for (int i = 0; i < AmostragemCount; i++)
            {
                var usuario = new Controls.LabelSmallWrapControl();
                usuario.SetBinding(Controls.BaseLabelControl.TextProperty, "AmostragensIndividuais[" + i + "].DsUsuarioDtLancamento");
                // Row 4, columns 0 to 4, each spanning two rows. Each label shows the
                // DsUsuarioDtLancamento text of one slot.
                Place(grid, usuario, 4, i, rowSpan: 2);
            }

            var lblRem = new Label
            {
                StyleId = "lblRem",
                Text = Controls.IconFA.TrashO,
                Style = FindStyle("IconFA"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            // The trash icon shows only for rows whose IdEmprestado is true. It sits in column 5,
            // next to the user labels.
            lblRem.SetBinding(VisualElement.IsVisibleProperty, "IdEmprestado");
            Grid.SetRow(lblRem, 4);
            Grid.SetColumn(lblRem, 5);

            var remover = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command comes from the view model behind Raiz. Binding "." passes the row item
            // itself as the parameter, so the command knows which employee to remove.
            remover.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveEmpregadoEmprestadoCommand", source: Raiz));
            remover.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            lblRem.GestureRecognizers.Add(remover);
            grid.Children.Add(lblRem);

            frame.Content = grid;
            stack.Children.Add(frame);
            cell.View = stack;
            return cell;
        }

        /// <summary>
        /// A span is written only when it is above 1, since a span left unset stays at 1.
        /// </summary>
        private static void Place(Grid grid, Xamarin.Forms.View view, int row, int column, int columnSpan = 1, int rowSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(view, columnSpan);
            }
            if (rowSpan > 1)
            {
                Grid.SetRowSpan(view, rowSpan);
            }
            grid.Children.Add(view);
        }

        private Style FindStyle(string key)
        {
            // The page's own Resources are searched first, so a page-level style overrides an
            // application-wide one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Style)value;
            }
            // Falls back to the application dictionary, whose indexer throws if the key is absent.
            // Either path throws if the stored value is not a Style.
            return (Style)Application.Current.Resources[key];
        }
    }
}
