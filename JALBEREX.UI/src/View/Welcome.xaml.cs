/*
 * Shows the welcome menu, which opens pages through the app's navigation service, and a switch
 * that toggles a light or dark theme. The theme choice is stored as a bool under "App.IsDarkTheme"
 * in Application.Current.Properties. GetIsDarkTheme reads that flag, and ApplyTheme turns it into
 * application color resources. A toggle runs through SwitchControl_PropertyChanged and
 * ChangeTheme, which stores the new flag and reapplies the colors. OnAppearing attaches the list
 * handler and reapplies the stored theme each time the page is shown.
 */
using JALBEREX.Common;
using JALBEREX.Controls;
using JALBEREX.UI.ViewModel;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Welcome : BaseContentPage
    {
        public Welcome()
        {
            InitializeComponent();
            // The switch starts out matching the stored flag, so ChangeTheme finds no difference
            // for this initial state.
            swtTema.IsToggled = GetIsDarkTheme();
        }


        /// <summary>
        /// Chama o processo de navegação da ListView
        /// </summary>
        /// <param name="sender">Objeto que disparou o evento</param>
        /// <param name="e">Dados para validar o evento</param>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Only items that implement IMasterPageItem are opened; any other selection is
            // ignored.
            if (e.SelectedItem is IMasterPageItem item)
            {
                JALBEREXContext.Navigation.OpenForm(item);
                // Clearing the selection lets the user tap the same item again. The resulting
                // null-selection event fails the pattern check, so nothing is opened twice.
                listView.SelectedItem = null; // desmarcar item selecionado
            }
        }

        #region "Interpreta Eventos"
        /// <summary>
        /// Associa eventos ao entrar na tela
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the handler before adding it keeps exactly one subscription, even if
            // OnAppearing runs repeatedly.
            listView.ItemSelected -= ListView_ItemSelected;
            listView.ItemSelected += ListView_ItemSelected;

            // Reapplies the colors from the stored flag every time the page is shown.
            ApplyTheme();
        }


        /// <summary>
        /// Libera eventos ao sair na tela
        /// </summary>
        protected override void OnDisappearing()
        {
            listView.ItemSelected -= ListView_ItemSelected;
            base.OnDisappearing();
        }

        private void SwitchControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var sw = (SwitchControl)sender;

            // Only changes to IsToggled react; other property notifications from the switch are
            // ignored.
            if (e.PropertyName == SwitchControl.IsToggledProperty.PropertyName)
            {
                ChangeTheme();
            }
        }
        #endregion

        #region "Tema"
        private void ChangeTheme()
        {
            // The caption is set before the early return, so it follows the switch even when the
            // stored flag already matches.
            swtTema.Caption = swtTema.IsToggled ? "Tema Escuro" : "Tema Claro";

            // Returns when nothing changed, which avoids rewriting the property and reassigning
            // every resource.
            if (GetIsDarkTheme() == swtTema.IsToggled) return;

            Xamarin.Forms.Application.Current.Properties["App.IsDarkTheme"] = swtTema.IsToggled;
            ApplyTheme();
        }

        
        private static bool GetIsDarkTheme()
        {
            var toggled = false;
            // A missing key means the light theme, so a first run returns false. The cast expects
            // the stored value to be a bool.
            if(Xamarin.Forms.Application.Current.Properties.ContainsKey("App.IsDarkTheme"))
            {
                toggled = (bool)Xamarin.Forms.Application.Current.Properties["App.IsDarkTheme"];
            }
            return toggled;
        }

        private void ApplyTheme()
        {
            // Both branches write the same twelve keys, so switching replaces the whole previous
            // palette. Elements that use these keys through DynamicResource pick up the new
            // values.
            var theme = Xamarin.Forms.Application.Current.Resources;
            if (GetIsDarkTheme() == false)
            {
                theme["AccentColor"] = Xamarin.Forms.Color.FromHex("#E65100");
                theme["APP_AccentColor"] = Xamarin.Forms.Color.FromHex("#E65100");
                theme["APP_ActionColor"] = Xamarin.Forms.Color.FromHex("#E65100");
                theme["APP_BackColor"] = Xamarin.Forms.Color.White;
                theme["APP_TextColor"] = Xamarin.Forms.Color.FromHex("#050505");
                theme["APP_IconColor"] = Xamarin.Forms.Color.FromHex("#060FA1");
                theme["APP_FrameColor"] = Xamarin.Forms.Color.White;
                theme["APP_PageColor"] = Xamarin.Forms.Color.WhiteSmoke;
                theme["APP_BorderColor"] = Xamarin.Forms.Color.FromHex("#BDBDBD");
                theme["APP_TitleColor"] = Xamarin.Forms.Color.DodgerBlue;
                theme["APP_BackColorDetailed"] = Xamarin.Forms.Color.FromHex("#FFFF99");
                theme["APP_TextColorDetailed"] = Xamarin.Forms.Color.FromHex("#464646");
            }
            else
            {
                // The three accent keys and APP_TextColorDetailed get the same values in both
                // themes.
                theme["AccentColor"] = Xamarin.Forms.Color.FromHex("#E65100");
                theme["APP_AccentColor"] = Xamarin.Forms.Color.FromHex("#E65100");
                theme["APP_ActionColor"] = Xamarin.Forms.Color.FromHex("#E65100");
                theme["APP_BackColor"] = Xamarin.Forms.Color.FromHex("#262729");
                theme["APP_TextColor"] = Xamarin.Forms.Color.WhiteSmoke;
                theme["APP_IconColor"] = Xamarin.Forms.Color.Goldenrod;
                theme["APP_FrameColor"] = Xamarin.Forms.Color.FromHex("#262729");
                theme["APP_PageColor"] = Xamarin.Forms.Color.FromHex("#101010");
                theme["APP_BorderColor"] = Xamarin.Forms.Color.Black;
                theme["APP_TitleColor"] = Xamarin.Forms.Color.FromHex("#101010");
                theme["APP_BackColorDetailed"] = Xamarin.Forms.Color.Goldenrod;
                theme["APP_TextColorDetailed"] = Xamarin.Forms.Color.FromHex("#464646");
            }
        }
        #endregion
    }
}
