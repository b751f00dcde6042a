using JALBEREX.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JALBEREX7233_Inspecao : JALBEREX.Controls.BaseContentPage
	{
		/// <summary>
		/// Builds the row template for the sample analysis list. The factory runs once per cell, so
		/// each cell gets its own grid, labels and frame.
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
				// A dynamic resource lets the row colour follow later changes to APP_BackColor.
				grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "APP_BackColor");

				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
				// This row is one unit high and holds no label; every label goes in row 0.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d) });

				for (int column = 0; column < 6; column++)
				{
					// Equal star widths split the row width evenly between the columns.
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
				}

				AddInfoLabel(grid, "Amostra", "CdAmostraWilabs", 0);
				AddInfoLabel(grid, "Sit.Amostra", "SituacaoAmostra", 1);
				AddInfoLabel(grid, "Descrição", "DsDescricaoTipo", 2);
				AddInfoLabel(grid, "Análise", "CdAnaliseLaboratorio", 3);
				AddInfoLabel(grid, "Sit. Análise", "SituacaoAnalise", 4);
				AddInfoLabel(grid, "Resultado", "PcResultado", 5);
				AddInfoLabel(grid, "Dt. Atualização", "DtAtualizacao", 6);

				var frame = new FrameControl();
				frame.SetValue(ContentView.ContentProperty, grid);

				return new ViewCell { View = frame };
			});
		}

		private static void AddInfoLabel(Grid grid, string caption, string path, int column)
		{
			var label = new LabelWrap();
			label.SetValue(BaseLabelControl.CaptionProperty, caption);
			// The path is resolved against the binding context of each row.
			label.SetBinding(BaseLabelControl.TextProperty, new Binding(path));
			label.HorizontalOptions = LayoutOptions.FillAndExpand;
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, column);
			grid.Children.Add(label);
		}
	}
}
