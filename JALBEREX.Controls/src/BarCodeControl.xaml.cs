/*
 * A Xamarin.Forms barcode input that combines a text entry (txtCB), a keyboard-toggle label
 * (lblKeyboard) and a camera label (lblCamera). The IsTypeEnabled, HideInput and IsKeyboardNumeric
 * bindable properties each call ShowHideControls when changed, which recomputes which pieces are
 * shown. Tapping the control toggles the entry, while tapping the camera label reads a code and
 * sends it through the entry's Completed event. Changes to Text, Value and Completed run no code
 * here.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using JALBEREX.Common;

namespace JALBEREX.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BarCodeControl : StackLayout
	{
		public BarCodeControl()
		{
			InitializeComponent();
			// Runs after InitializeComponent because the named elements exist only then. It also
			// applies the defaults, since bindable properties do not raise propertyChanged for
			// their default values.
			ShowHideControls();
		}

		public static readonly BindableProperty IsTypeEnabledProperty =
			 BindableProperty.Create("IsTypeEnabled", typeof(bool), typeof(BarCodeControl), false,
				BindingMode.OneWay, propertyChanged: IsTypeEnabledChanged);

		public bool IsTypeEnabled
		{
			get => (bool)GetValue(IsTypeEnabledProperty);
			set => SetValue(IsTypeEnabledProperty, value);
		}

		public static readonly BindableProperty HideInputProperty =
			 BindableProperty.Create("HideInput", typeof(bool), typeof(BarCodeControl), false,
				BindingMode.OneWay, propertyChanged: HideInputChanged);

		public bool HideInput
		{
			get => (bool)GetValue(HideInputProperty);
			set => SetValue(HideInputProperty, value);
		}

		public static readonly BindableProperty IsKeyboardNumericProperty =
			 BindableProperty.Create("IsKeyboardNumeric", typeof(bool), typeof(BarCodeControl), false,
				BindingMode.OneWay, propertyChanged: IsKeyboardNumericChanged);

		public bool IsKeyboardNumeric
		{
			get => (bool)GetValue(IsKeyboardNumericProperty);
			set => SetValue(IsKeyboardNumericProperty, value);
		}

		public static readonly BindableProperty TextProperty =
			 BindableProperty.Create("Text", typeof(string), typeof(BarCodeControl), "Efetue a leitura do código de barras",
				BindingMode.OneWay, null);

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		public static readonly BindableProperty ValueProperty =
			 BindableProperty.Create("Value", typeof(string), typeof(BarCodeControl), default(string),
				BindingMode.OneWay, null);

		public string Value
		{
			get => (string)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		public static readonly BindableProperty CompletedProperty =
			 BindableProperty.Create("Completed", typeof(System.Windows.Input.ICommand), typeof(BarCodeControl), default(string),
				BindingMode.OneWay, null);

		public System.Windows.Input.ICommand Completed
		{
			get => (System.Windows.Input.ICommand)GetValue(CompletedProperty);
			set => SetValue(CompletedProperty, value);
		}

		/// <summary>
		/// The three change callbacks ignore the old and new values and recompute the whole layout
		/// from the current properties.
		/// </summary>
		private static void IsTypeEnabledChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as BarCodeControl;
			control.ShowHideControls();
		}

		private static void IsKeyboardNumericChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as BarCodeControl;
			control.ShowHideControls();
		}

		private static void HideInputChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as BarCodeControl;
			control.ShowHideControls();
		}

		private void ShowHideControls()
		{
			// The keyboard label shows only when typing is enabled and the entry is hidden. For
			// example, IsTypeEnabled true with HideInput false leaves it hidden, because the entry
			// is already on screen.
			if (IsTypeEnabled)
				lblKeyboard.IsVisible = HideInput;
			else
				lblKeyboard.IsVisible = false;

			// This only ever switches to the numeric keyboard and never sets another one.
			if (IsKeyboardNumeric)
				txtCB.Keyboard = Keyboard.Numeric;

			txtCB.IsVisible = !HideInput;
			// The camera option is offered only when the configured reader is not an integrated
			// one.
			lblCamera.IsVisible = !JALBEREXContext.ConfiguracaoLeitor.LeitorCBIntegrado;
		}

		/* ***************************************************************************************
		 * Evento: Control_Tapped
		 * Descrição: evento responsável por controlar eventos sobre o leitor de CB.
		 * ***************************************************************************************/
		private void Control_Tapped(object sender, EventArgs e)
		{
			// Together these guards mean the toggle works only when typing is enabled and
			// HideInput is true, because that is the only case in which lblKeyboard is visible.
			if (!IsTypeEnabled)
				return;

			if (!lblKeyboard.IsVisible)
				return;

			if (!txtCB.IsVisible)
			{
				// The entry is made visible before Focus is called so that it can take focus.
				txtCB.IsVisible = true;
				txtCB.Focus();
			}
			else
			{
				txtCB.Unfocus();
				txtCB.IsVisible = false;
			}
		}

		/* ***************************************************************************************
		 * Evento: LerCBCamera
		 * Descrição: evento responsável por controlar eventos sobre o leitor de CB capturado pela câmera.
		 * ***************************************************************************************/
		private async Task LerCBCamera()
		{
			try
			{
				var cameraBarCodeReader = new CameraBarCodeReader();
				var result = await cameraBarCodeReader.ReadBarCode();
				// A null result leaves the entry unchanged. Exceptions from the reader are caught
				// below and produce no further action.
				if (result != null)
				{
					txtCB.Text = result;
					// SendCompleted raises the entry's Completed event, as if the user had
					// confirmed typed input.
					txtCB.SendCompleted();
				}
			}
			catch (Exception)
			{
			}
		}

		private async void lblCameraTap_Tapped(object sender, EventArgs e)
		{
			// This is an async void event handler, so it awaits the read to keep the handler
			// running until the read finishes.
			await LerCBCamera();
		}
	}
}
