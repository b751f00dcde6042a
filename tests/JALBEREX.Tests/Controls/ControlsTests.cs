/*
 * Checks the custom Xamarin.Forms controls, behaviors and value converters off the device, on top
 * of the minimal platform FormsTestPlatform installs in the constructor. Each control test builds
 * a wrapper control and reaches the Forms view inside it through Children. It then drives that
 * inner view the way a user would, by confirming, moving focus or picking a value, and counts
 * which commands run. Converter tests call Convert and ConvertBack directly with an explicit
 * culture. This pins down decimal separators, null handling and when Binding.DoNothing is returned
 * for unreadable text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Controls;
using JALBEREX.Controls.Behaviors;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.Controls
{
    public class ControlsTests
    {
        /// <summary>
        /// A minimal view model that raises PropertyChanged on every set, so two-way and one-way
        /// bindings in the tests see each change.
        /// </summary>
        class Tela : INotifyPropertyChanged
        {
            int? numero;
            bool visivel;
            public event PropertyChangedEventHandler PropertyChanged;
            public int? Numero { get => numero; set { numero = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Numero))); } }
            public bool Visivel { get => visivel; set { visivel = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Visivel))); } }
        }

        /// <summary>
        /// The EnumToBooleanConverter parameter names one of these members as a string.
        /// </summary>
        enum Resposta { NaoConforme, Conforme }

        public ControlsTests()
        {
            // xUnit builds a new instance for every test, so the platform and Application.Current
            // are installed again before each one.
            FormsTestPlatform.Init();
        }

        /// <summary>
        /// IsFocused has no public setter, so this writes its read-only bindable key the way a
        /// renderer does, which raises Focused or Unfocused on the element.
        /// </summary>
        static void Focar(VisualElement element, bool focado) =>
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focado);

        [Fact]
        public void EntryControl_runs_Completed_on_confirm_and_Validate_on_leaving_the_field()
        {
            int completed = 0, validated = 0;
            var control = new EntryControl
            {
                Completed = new Command(() => completed++),
                Validate = new Command(() => validated++)
            };
            var entry = control.Children.OfType<Entry>().Single();

            // Confirming the entry runs Completed only; Validate waits until focus leaves the
            // field.
            entry.SendCompleted();
            Assert.Equal((1, 0), (completed, validated));

            Focar(entry, true);
            // Leaving the field is what runs Validate, so focus is set true first to make the
            // change to false a real transition.
            Focar(entry, false);
            Assert.Equal((1, 1), (completed, validated));

            // A command that cannot run now (the view model is busy) is not run.
            control.Validate = new Command(() => validated++, () => false);
            Focar(entry, true);
            Focar(entry, false);
            // Still 1, the count from the earlier blur, because CanExecute returned false this
            // time.
            Assert.Equal(1, validated);
        }

        [Fact]
        public void EntryControl_typed_text_reaches_the_view_model_through_NullableIntConverter()
        {
            var tela = new Tela { Numero = 7 };
            var control = new EntryControl { BindingContext = tela };
            // The binding sits on the wrapper's TextProperty, and the asserts below show the inner
            // Entry following it in both directions.
            control.SetBinding(EntryControl.TextProperty, new Binding(nameof(Tela.Numero), BindingMode.TwoWay, new NullableIntConverter()));
            var entry = control.Children.OfType<Entry>().Single();
            Assert.Equal("7", entry.Text);

            entry.Text = "42";
            Assert.Equal(42, tela.Numero);
            // Text that does not parse as a number keeps the last good value, 42, instead of
            // clearing it.
            entry.Text = "4x";
            Assert.Equal(42, tela.Numero);
            // Empty text becomes null, so a nullable field can be cleared from the screen.
            entry.Text = "";
            Assert.Null(tela.Numero);
        }

        [Fact]
        public void Pickers_give_the_picked_value_before_Completed_runs_and_values_from_code_run_nothing()
        {
            DateTime? dataVista = null;
            var data = new DatePickerControl();
            // Completed reads data.Date itself, so it only sees the picked day if the wrapper's
            // Date is updated before the command runs.
            data.Completed = new Command(() => dataVista = data.Date);
            data.Children.OfType<ExtendedDatePicker>().Single().Date = new DateTime(2024, 5, 10);
            Assert.Equal(new DateTime(2024, 5, 10), dataVista);

            int completed = 0;
            var hora = new TimePickerControl { Completed = new Command(() => completed++) };
            // A value set on the wrapper from code must not run Completed.
            hora.Time = new TimeSpan(8, 0, 0);
            Assert.Equal(0, completed);
            // A change on the inner TimePicker runs Completed exactly once, and the wrapper's Time
            // already holds the new value.
            hora.Children.OfType<TimePicker>().Single().Time = new TimeSpan(10, 30, 0);
            Assert.Equal((new TimeSpan(10, 30, 0), 1), (hora.Time.Value, completed));
        }

        [Fact]
        public void BaseToolbarItem_leaves_and_rejoins_the_page_toolbar_with_IsVisible()
        {
            var tela = new Tela { Visivel = false };
            var page = new ContentPage();
            var item = new BaseToolbarItem { Text = "Consultar" };
            item.SetBinding(BaseToolbarItem.IsVisibleProperty, nameof(Tela.Visivel));
            page.ToolbarItems.Add(item);

            page.BindingContext = tela;
            // Runs whatever the binding posted to the main thread before the toolbar is checked.
            FormsTestPlatform.RunMainLoop();
            // With Visivel false the item is taken out of ToolbarItems, not just hidden.
            Assert.DoesNotContain(item, page.ToolbarItems);
            tela.Visivel = true;
            FormsTestPlatform.RunMainLoop();
            Assert.Contains(item, page.ToolbarItems);
        }

        [Fact]
        public void EventToCommandBehavior_runs_the_command_on_the_named_event()
        {
            int runs = 0;
            var entry = new Entry();
            entry.Behaviors.Add(new EventToCommandBehavior { EventName = "Completed", Command = new Command(() => runs++) });

            entry.SendCompleted();
            Assert.Equal(1, runs);
            // An event name the element does not have is rejected with an ArgumentException at the
            // moment the behavior attaches.
            Assert.Throws<ArgumentException>(() => entry.Behaviors.Add(new EventToCommandBehavior { EventName = "NoSuchEvent" }));
        }

        [Fact]
        public void Number_converters_read_the_text_in_the_culture_and_keep_the_value_on_bad_text()
        {
            var br = new CultureInfo("pt-BR");
            var inteiro = new NullableIntConverter();
            var decimalConv = new NullableDecimalConverter();

            // pt-BR uses a comma as the decimal separator, so 12.5m formats as "12,5" and "12,5"
            // parses back to 12.5m.
            Assert.Equal("12,5", decimalConv.Convert(12.5m, typeof(string), null, br));
            Assert.Null(inteiro.Convert(null, typeof(string), null, br));
            Assert.Equal(12.5m, decimalConv.ConvertBack("12,5", typeof(decimal?), null, br));
            // The result follows targetType: the decimal converter asked for int? turns "12" into
            // the integer 12.
            Assert.Equal(12, decimalConv.ConvertBack("12", typeof(int?), null, br));
            Assert.Equal(30, inteiro.ConvertBack("30", typeof(int?), null, br));
            // Text that is only whitespace counts as empty and gives null.
            Assert.Null(inteiro.ConvertBack(" ", typeof(int?), null, br));
            // "3,5" is not an integer, so DoNothing leaves the bound value untouched instead of
            // writing null.
            Assert.Same(Binding.DoNothing, inteiro.ConvertBack("3,5", typeof(int?), null, br));
            Assert.Same(Binding.DoNothing, decimalConv.ConvertBack("abc", typeof(decimal?), null, br));
        }

        [Fact]
        public void Flag_and_list_converters_follow_their_branches()
        {
            var culture = CultureInfo.InvariantCulture;
            // NotConverter negates in both directions.
            Assert.Equal(new object[] { false, true }, new object[] { new NotConverter().Convert(true, null, null, culture), new NotConverter().ConvertBack(false, null, null, culture) });
            Assert.Equal(new object[] { false, true }, new object[] { new IsNotNullConverter().Convert(null, null, null, culture), new IsNotNullConverter().Convert("x", null, null, culture) });
            var sim = new YesOrNotIntConverter();
            // A null input gives null rather than "Não", so an unset value shows as blank.
            Assert.Equal(new object[] { "Sim", "Não", null }, new[] { sim.Convert(1, null, null, culture), sim.Convert(0, null, null, culture), sim.Convert(null, null, null, culture) });
            var vazia = new IsEmptyListConverter();
            // A null list counts as empty, the same as a list with no elements.
            Assert.Equal(new object[] { true, true, false }, new[] { vazia.Convert(null, null, null, culture), vazia.Convert(new int[0], null, null, culture), vazia.Convert(new[] { 1 }, null, null, culture) });
            var imagem = new ByteArrayToImageSourceConverter();
            Assert.Null(imagem.Convert(null, null, null, culture));
            // Any non-null byte array yields a StreamImageSource, even a single byte.
            Assert.IsType<StreamImageSource>(imagem.Convert(new byte[] { 1 }, null, null, culture));
        }

        [Fact]
        public void EnumToBooleanConverter_checks_the_named_member_and_sets_it_when_checked()
        {
            var conv = new EnumToBooleanConverter();
            var culture = CultureInfo.InvariantCulture;

            Assert.Equal(true, conv.Convert(Resposta.Conforme, typeof(bool), "Conforme", culture));
            Assert.Equal(false, conv.Convert(Resposta.NaoConforme, typeof(bool), "Conforme", culture));
            // ConvertBack parses the parameter into the enum even when targetType is the nullable
            // Resposta?.
            Assert.Equal(Resposta.NaoConforme, conv.ConvertBack(true, typeof(Resposta?), "NaoConforme", culture));
            // Unchecking returns DoNothing, so clearing one radio option never overwrites the
            // value another option has just set.
            Assert.Same(Binding.DoNothing, conv.ConvertBack(false, typeof(Resposta), "NaoConforme", culture));
        }

        [Fact]
        public async Task CameraBarCodeReader_gives_the_code_the_camera_sees_or_null()
        {
            // Renders a real CODE_128 image of the digits, so the reader has to decode actual
            // pixels.
            var writer = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 300, Height = 80 } };
            var pixels = writer.Write("17891234567895");
            // The pixel data holds four bytes per pixel, so keeping every fourth byte gives one
            // channel per pixel; the image is black and white, so that channel serves as the
            // luminance.
            var luminances = pixels.Pixels.Where((b, i) => i % 4 == 0).ToArray();

            // One frame is shown: the first reader decodes it, and a second read is expected to
            // give null.
            ZXing.Mobile.Camera.Show(luminances, pixels.Width, pixels.Height);
            Assert.Equal("17891234567895", await new CameraBarCodeReader().ReadBarCode());
            Assert.Null(await new CameraBarCodeReader().ReadBarCode());
        }

        [Theory]
        [InlineData("TC52", true)]
        [InlineData("L2s", true)]
        [InlineData("SM-A515F", false)]
        [InlineData(null, false)]
        public void DeviceExtensions_knows_the_collectors_with_a_built_in_reader(string model, bool integrated)
        {
            // ModelName is static and settable, so each case sets the device model directly; a
            // null model must give false.
            DeviceExtensions.ModelName = model;
            Assert.Equal(integrated, DeviceExtensions.HasIntegratedBarcodeReader);
        }
    }
}
