/*
 * Builds the two tabs of the JALBEREX7152 screen, Consulta (JALBEREX7153) and Paletes
 * (JALBEREX09). Both share the page's Navigation and start with a gray icon and a title drawn in
 * TabLabelDisabledColor. They are added in reverse order, so Paletes is the first tab and the one
 * selected.
 */
using JALBEREX.Controls;
using JALBEREX.UI.Attributes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JALBEREX.UI.View
{
    public partial class JALBEREX7152 : JALBEREX.Controls.BaseTabbedPage
    {
        public JALBEREX7152()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            var color = (Color)Application.Current.Resources["TabLabelDisabledColor"];
            var lstItem = new List<Page>();
            OnPagesChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            lstItem.Add(new JALBEREX7153(Navigation) { Title = "Consulta", IconImageSource = "jalberex2_consulta.png" });
            lstItem.Add(new JALBEREX09(Navigation) { Title = "Paletes", IconImageSource = "jalberex_reimpressao.png" });

            lstItem.ForEach(i =>
            {
                // Drops "Image." from the source's string form and appends "_gray", so each tab
                // starts with its gray icon variant. For example, "jalberex2_consulta.png" becomes
                // "jalberex2_consulta.png_gray".
                i.IconImageSource = ImageSource.FromFile(i.IconImageSource.ToString().Replace("Image.", "") + "_gray");
                // Wraps the title in HTML font markup with the color's hex value, so "Consulta"
                // becomes a font element holding Consulta.
                i.Title = $"<font color=\"{color.ToHex()}\">{i.Title}</font>";
            });

            // Paletes (lstItem[1]) goes in before Consulta, so Children[0] below is Paletes.
            Children.Add(lstItem[1]);
            Children.Add(lstItem[0]);

            CurrentPage = Children[0];
        }
    }
}
