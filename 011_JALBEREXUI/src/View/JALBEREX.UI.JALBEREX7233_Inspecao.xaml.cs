using System.Collections.Generic;
using Xamarin.Forms;
using FFImageLoading.Forms;
using JALBEREX.Controls;

namespace JALBEREX.UI.View
{
	public partial class JALBEREX7233_Inspecao : global::JALBEREX.Controls.BaseContentPage
	{
		private sealed partial class cg
		{
			/// <summary>
			/// Builds one attachment row: a thumbnail, then type and description, then the view,
			/// edit and delete icons, inside a FrameControl.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var grItem = new Grid ();
				var lblView = new Label ();
				var lblEdit = new Label ();
				var lblRem = new Label ();
				var frameControl = new FrameControl ();
				var viewCell = new ViewCell ();

				// The row gets its own name scope so that the names registered below stay local to
				// this cell. Every row reuses the same names without clashing.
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
				grItem.SetDynamicResource (VisualElement.BackgroundColorProperty, "APP_BackColor");
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grItem.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				var cachedImage = new CachedImage ();
				cachedImage.SetBinding (CachedImage.SourceProperty, new Binding ("ImagemAnexoByte", converter: new ByteArrayToImageSourceConverter ()));
				cachedImage.HorizontalOptions = LayoutOptions.StartAndExpand;
				cachedImage.WidthRequest = 75;
				cachedImage.HeightRequest = 70;
				cachedImage.SetValue (Grid.RowProperty, 0);
				cachedImage.SetValue (Grid.ColumnProperty, 0);
				// Decoding to the 75x70 view size keeps full-size attachment bytes out of memory
				// for each row.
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
				// Two-way, so editing the description writes DsAnexo back to the item.
				labelDescArquivo.SetBinding (BaseLabelControl.TextProperty, new Binding ("DsAnexo", BindingMode.TwoWay));
				labelDescArquivo.HorizontalOptions = LayoutOptions.FillAndExpand;
				labelDescArquivo.SetValue (Grid.RowProperty, 0);
				labelDescArquivo.SetValue (Grid.ColumnProperty, 2);
				grItem.Children.Add (labelDescArquivo);

				lblView.IsVisible = true;
				lblView.Text = IconFA.Eye;
				lblView.Style = (Style)FindResource ("IconFA");
				// "Large" is resolved through the font size converter, so the result depends on
				// the platform.
				lblView.FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Large");
				lblView.TextColor = Color.Gray;
				lblView.SetValue (Grid.RowProperty, 0);
				lblView.SetValue (Grid.ColumnProperty, 3);
				var tapView = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// The command lives on the page's view model, not on the row item, so the binding
				// source is the element named "Raiz" and the path goes through its BindingContext.
				// Only the row's Id is sent as the parameter.
				tapView.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.AbrirFotoListaCommand", source: FindByName ("Raiz")));
				tapView.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("Id"));
				lblView.GestureRecognizers.Add (tapView);
				grItem.Children.Add (lblView);

				lblEdit.IsVisible = true;
				lblEdit.Text = IconFA.PencilSquare;
				lblEdit.Style = (Style)FindResource ("IconFA");
				lblEdit.FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Large");
				lblEdit.SetValue (Grid.RowProperty, 0);
				lblEdit.SetValue (Grid.ColumnProperty, 4);
				var tapEdit = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				tapEdit.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.EditaAnexoCommand", source: FindByName ("Raiz")));
				tapEdit.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("Id"));
				lblEdit.GestureRecognizers.Add (tapEdit);
				grItem.Children.Add (lblEdit);

				// The delete icon's visibility follows each item's PermiteAtualizar, so a row can
				// hide delete while view and edit stay visible.
				lblRem.SetBinding (VisualElement.IsVisibleProperty, new Binding ("PermiteAtualizar"));
				lblRem.Text = IconFA.TrashO;
				lblRem.Style = (Style)FindResource ("IconFA");
				lblRem.FontSize = (double)new FontSizeConverter ().ConvertFromInvariantString ("Large");
				lblRem.SetValue (Grid.RowProperty, 0);
				lblRem.SetValue (Grid.ColumnProperty, 5);
				var tapRem = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				tapRem.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.ExcluirFotoCommand", source: FindByName ("Raiz")));
				tapRem.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("Id"));
				lblRem.GestureRecognizers.Add (tapRem);
				grItem.Children.Add (lblRem);

				frameControl.Content = grItem;
				viewCell.View = frameControl;
				return viewCell;
			}

			static void RegisterName (global::Xamarin.Forms.Internals.INameScope nameScope, string name, Element element)
			{
				nameScope.RegisterName (name, element);
				// StyleId is filled from the name only when it is unset, so a value that is
				// already there is kept.
				if (element.StyleId == null)
					element.StyleId = name;
			}

			object FindResource (string key)
			{
				// Parents are searched in order, so the nearest resource dictionary wins over
				// outer ones and over the application. Dictionaries not yet created are skipped,
				// not forced into existence.
				foreach (var parent in parentValues) {
					if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue (key, out var value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out var appValue))
					return appValue;
				// A missing key throws rather than returning null, so every row fails to build if
				// "IconFA" is absent.
				throw new KeyNotFoundException ($"StaticResource not found for key {key}");
			}

			object FindByName (string name)
			{
				// This walks the same parent chain as FindResource and returns the first match. It
				// throws when no scope holds the name, so the row needs an ancestor scope that
				// registers "Raiz".
				foreach (var parent in parentValues) {
					var scope = parent is BindableObject bindable ? global::Xamarin.Forms.Internals.NameScope.GetNameScope (bindable) : null;
					var element = scope?.FindByName (name);
					if (element != null)
						return element;
				}
				throw new KeyNotFoundException ($"Can not find the object referenced by `{name}`");
			}
		}
	}
}
