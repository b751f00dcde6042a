/*
 * Describes one menu entry and builds its page and view model by reflection from stored type
 * names. CreatePage and CreateMvvmView both get their page from PageFactory. With a second view
 * type, it puts both views into a two-column page. A single content view goes into a content page,
 * and any other object is used as the page itself. View models come from ViewModelName through
 * ViewModelFactory.
 */
using JALBEREX.Common;
using JALBEREX.Controls;
using System;
using Xamarin.Forms;

namespace JALBEREX.Mobile
{
    public class MasterPageItem : IMasterPageItem
    {
        private string _MainViewModelName { get; set; }

        public bool IsMenuVisible { get; set; } = true;

        public bool EnableDefaultCommand { get; internal set; } = true;

        public string IconSource { get; internal set; }

        public string DefaultCommandIcon { get; internal set; }

        public string ViewTypeName { get; internal set; }

        public string SecondViewTypeName { get; internal set; }

        public string ViewModelName { get; internal set; }

        /// <summary>
        /// Falls back to ViewModelName until set explicitly; assigning null brings the fallback
        /// back.
        /// </summary>
        public string MainViewModelName { get { return _MainViewModelName ?? ViewModelName; } internal set { _MainViewModelName = value; } }

        public string Title { get; set; }

        public string GroupName { get; set; }

        public string Order { get; set; }

        public DateTime LastAcess { get; set; }

        public string Alias { get; internal set; }

        public string Parameter { get; set; }


        /// <summary>
        /// A supplied view model always wins. Otherwise a binding context the page already has is
        /// kept, and only a null one is filled from ViewModelName, which may still leave it null.
        /// </summary>
        public object CreatePage(IViewModel viewModel)
        {
            Page page = PageFactory();
            if (viewModel != null)
            {
                page.BindingContext = viewModel;
            }
            else if (page.BindingContext == null)
            {
                page.BindingContext = ViewModelFactory();
            }
            return page;
        }

        public IMvvmView CreateMvvmView()
        {
            Page page = PageFactory();

            return GetMvvmView(page);
        }

        /// <summary>
        /// Yields null when ViewModelName is null or the created object does not implement
        /// IViewModel.
        /// </summary>
        public IViewModel CreateViewModel() => ViewModelFactory() as IViewModel;

        private object ViewModelFactory()
        {
            object viewModel = null;

            if (ViewModelName != null)
            {
                return Activator.CreateInstance(Type.GetType(ViewModelName));
            }

            return viewModel;
        }

        private Page PageFactory()
        {
            object viewObject = null;
            Page result = null;

            // Type.GetType returns null for a name it cannot resolve, and CreateInstance then
            // throws, so ViewTypeName must be a loadable type.
            viewObject = Activator.CreateInstance(Type.GetType(ViewTypeName));

            if (SecondViewTypeName != null)
            {
                var secondViewObject = Activator.CreateInstance(Type.GetType(SecondViewTypeName));

                // Both objects are cast to ContentView, so a Page here throws
                // InvalidCastException; a missing icon falls back to the search glyph.
                result = new BaseColPage
                {
                    Title = Title,
                    FirstContent = (ContentView)viewObject,
                    SecondContent = (ContentView)secondViewObject,
                    EnableDefaultCommand = EnableDefaultCommand,
                    DefaultButtonCaption = DefaultCommandIcon ?? IconMD.search
                };
            }
            else if (viewObject is ContentView contentView)
            {
                result = CreatePageByView(contentView);
            }
            else
            {
                // Reached only for non-ContentView objects, which must therefore be a Page or the
                // cast throws.
                result = (Page)viewObject;
                result.Title = Title;
            }

            return result;
        }

        private Page CreatePageByView(ContentView content)
        {
            return new BaseContentPage
            {
                Title = Title,
                PageContent = content,
                EnableDefaultCommand = EnableDefaultCommand,
                DefaultButtonCaption = DefaultCommandIcon ?? IconMD.search
            };
        }

        private IMvvmView GetMvvmView(Page page)
        {
            IMvvmView result = null;

            // A navigation page is not the view itself, so its current page is checked instead.
            if (page is NavigationPage)
            {
                result = ((NavigationPage)page).CurrentPage as IMvvmView;
            }
            else
            {
                result = page as IMvvmView;
            }

            return result;
        }
    }
}
