using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseColPage : BaseContentPage
	{
		/// <summary>
		/// Static field, so all pages share one registered property; the XAML
		/// host's content areas stay empty until a value is set, because only the changed callback
		/// copies it into FirstContentView.
		/// </summary>
		public static readonly BindableProperty FirstContentProperty =
		BindableProperty.Create(nameof(FirstContent), typeof(View), typeof(BaseColPage), propertyChanged: OnFirstContentChanged);

		public static readonly BindableProperty SecondContentProperty =
		BindableProperty.Create(nameof(SecondContent), typeof(View), typeof(BaseColPage), propertyChanged: OnSecondContentChanged);

		public BaseColPage()
		{
			InitializeComponent();
		}

		public View FirstContent
		{
			get { return (View)GetValue(FirstContentProperty); }
			set { SetValue(FirstContentProperty, value); }
		}

		public View SecondContent
		{
			get { return (View)GetValue(SecondContentProperty); }
			set { SetValue(SecondContentProperty, value); }
		}

		/// <summary>
		/// Static callback for both properties; the cast skips any bindable that is not a
		/// BaseColPage.
		/// </summary>
		private static void OnFirstContentChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as BaseColPage)?.ShowFirstContent();
		}

		private static void OnSecondContentChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as BaseColPage)?.ShowSecondContent();
		}

		private void ShowFirstContent()
		{
			// Setting null clears the area.
			FirstContentView.Content = FirstContent;
		}

		private void ShowSecondContent()
		{
			SecondContentView.Content = SecondContent;
		}
	}
}
