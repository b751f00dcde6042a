/*
 * Builds a catalogue of page items for a Xamarin.Forms Shell app and moves between them.
 * Initialize fills the catalogue with fixed entries, then adds module and program entries made
 * from the user's profile, whose page classes are found by reflection. It then awaits a version
 * check, builds the flyout and restores the recent list. ConfigureUserMenu adjusts visibility,
 * titles, order and groups from the profile's menus. OpenForm navigates by Shell route, while
 * PushModalAsync, PopModalAsync and SetReturnValue pass results back through a static stack of
 * completion sources. Every open or push saves up to six page type names to the application
 * properties.
 */
namespace JALBEREX.Mobile
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using JALBEREX.Common;
    using JALBEREX.Controls;
    using JALBEREX.UI.View;
    using JALBEREX.UI.ViewModel;
    using JALBEREX.Data;
    using System.Linq;

    /// <summary>
    /// CurrentItem and the pending-push stack are static, so every instance shares them. The item
    /// list, the recent cache and the pop result belong to one instance. A second instance
    /// therefore sees the same pending pushes, but it has an empty catalogue until its own
    /// Initialize runs.
    /// </summary>
    public class NavigationShell : INavigationService
    {
        /// <summary>
        /// Stays null until Initialize assigns it, and nothing else in this class assigns it. Every
        /// member that reads AllPagesItems or VisiblePageItems before then throws from LINQ on a
        /// null source; SaveRecentList is the only one that catches this.
        /// </summary>
        public List<IMasterPageItem> _allPagesItems;

        /// <summary>
        /// Construction does no work, so an instance cannot look up pages or navigate until
        /// Initialize has completed.
        /// </summary>
        public NavigationShell() { }

        /// <summary>
        /// OpenForm sets this and OpenAsync clears it. Being static, it records the last item
        /// opened through any instance, and OpenForm's guard uses it to skip reopening the route
        /// already showing.
        /// </summary>
        public static IMasterPageItem CurrentItem { get; private set; }

        /// <summary>
        /// Returns the field itself, so changes made to its items, such as those from
        /// ConfigureUserMenu, are seen by every lookup in this class.
        /// </summary>
        public List<IMasterPageItem> AllPagesItems => _allPagesItems;

        /// <summary>
        /// Pages are built before the menu so BuildMenu has the item list, and the recent list is
        /// loaded only once per instance because LoadRecentList moves access times.
        /// </summary>
        public async Task Initialize()
        {
            // GetAllPagesItems reads the profile's modules, so the profile must be loaded before
            // Initialize. The new list replaces any earlier one, which drops the visibility and
            // access times set on the old items.
            _allPagesItems = await GetAllPagesItems();
            // The version check runs after the catalogue is built and before the flyout. If it
            // throws, the flyout is not built and the recent list is not restored, but the
            // catalogue is already assigned.
            await ValidarVersao();
            await BuildMenu();

            // LoadRecentList never assigns _RecentList; only reading RecentList does, so this
            // guard holds only after the first read of that property.
            if (_RecentList == null)
            {
                // LoadRecentList swallows its own errors, so a corrupt stored value cannot make
                // Initialize fail; it only leaves access times untouched.
                await LoadRecentList();
            }
        }

        /// <summary>
        /// Applies the menu rules to the existing items in place. Initialize does not call this, so
        /// the caller decides when the profile's menus take effect.
        /// </summary>
        public void ConfigureUserMenu()
        {
            // JALBEREXContext.Perfil must be loaded, since its menus and user are read here. This
            // method only changes fields on existing items; it never adds or removes any.
            var menus = JALBEREXContext.Perfil.Menus;

            // The welcome page is excluded so that it stays visible whatever the user's profile
            // says.
            foreach (var page in _allPagesItems.Where(p => p.IsMenuVisible && p.ViewModelName != typeof(WelcomeViewModel).AssemblyQualifiedName))
            {
                // Menus whose CdUsuario is empty are skipped because an empty string is contained
                // in every name and would match every page; a page matches the first menu whose
                // CdUsuario appears in its view model name.
                var menu = menus.Where(m => m.CdUsuario.Length > 0).FirstOrDefault(m => page.ViewModelName.Contains(m.CdUsuario));

                // A page without a matching menu is hidden unless the user has unrestricted
                // access, in which case it keeps its own title and order.
                if (menu == null && !JALBEREXContext.Perfil.Usuario.TemAcessoLivre)
                {
                    // Hiding leaves the item's title, order and group unchanged. The match is a
                    // substring test, so a menu code JALBEREX740 would also match a page whose
                    // view model name contains JALBEREX7409. When several menus match, the first
                    // in the profile's order wins.
                    page.IsMenuVisible = false;
                    continue;
                }

                // Visibility is set back to true here. A page hidden by an earlier run of this
                // method becomes visible again when the current profile matches it or grants
                // unrestricted access.
                page.IsMenuVisible = true;
                // Title and order from the menu override the item's own only when a menu matched.
                page.Title = menu?.cNome ?? page.Title;
                // Order holds text such as "000" and "999", and the menu's cOrdem is copied in as
                // it is, with no padding applied.
                page.Order = menu?.cOrdem ?? page.Order;

                // Only matched menus look for a parent. A page kept visible by unrestricted
                // access, with no matching menu, keeps its own group, such as "modulo" or
                // "shellitem".
                if (menu != null)
                {
                    // The group becomes the name of the parent menu; when there is no parent, the
                    // group stays as it was.
                    var father = menus.FirstOrDefault(m => m.nCdMenu == menu.nCdMenuAntecessor);

                    // The parent search covers all menus, including those with an empty CdUsuario
                    // that the page match skipped. A parent entry with no code can still supply a
                    // group name.
                    if (father != null)
                    {
                        // Pages whose menus share the same parent all land in one group named
                        // after that parent's cNome.
                        page.GroupName = father.cNome;
                    }
                }
            }
        }

        public async Task ValidarVersao()
        {
            // The version service is resolved from the container on every call. The same check is
            // awaited at the start of every push, so each push waits for it.
            await DependencyContainer.Get<ITimerVersaoService>().ValidarVersao();
        }

        public async Task BuildMenu()
        {
            // Application.Current.MainPage must be an AppShell when this runs. The as-cast gives
            // null for any other page, and the call on that null then throws a
            // NullReferenceException.
            await (Application.Current.MainPage as AppShell).FlyoutBuilderModules();
        }

        /// <summary>
        /// Both module builders use this to turn program codes into page and view model classes. A
        /// match needs the type to sit in an assembly whose name contains JALBEREX.UI and to have
        /// exactly the requested full name.
        /// </summary>
        public Type GetTypeByName(string className)
        {
            // Only assemblies already loaded into the current domain are seen. A type in an
            // assembly that has not been loaded yet is reported as missing.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                // Only assemblies whose full name contains "JALBEREX.UI" are scanned, and the
                // first type whose full name matches exactly is returned, or null when none
                // matches.
                if (assembly.FullName.Contains("JALBEREX.UI"))
                {
                    // GetTypes lists every type in the assembly on each call, and the module
                    // builders call this method twice per program, so the scan is repeated for
                    // every lookup.
                    var types = assembly.GetTypes();
                    for (int x = 0; x < types.Length; x++)
                    {
                        // FullName includes the namespace, so callers pass names such as
                        // "JALBEREX.UI.View.ModuloPage". The == comparison is ordinal and
                        // case-sensitive, so a program code in different letter case finds
                        // nothing.
                        if (types[x].FullName == className)
                        {
                            return types[x];
                        }
                    }
                }
            }

            // A null result lets the module builders skip a module or program whose classes are
            // absent instead of failing.
            return null;
        }

        public string GetProgramName(IPrograma prg)
        {
            // The code's "JALBEREX" prefix (eight characters) is removed, so a code shorter than eight
            // characters throws, and a "COL-" marker is dropped from the description; for example,
            // code "JALBEREX7409" with description "COL-PALETE" gives "7409 - PALETE" before
            // Capitalize.
            return (prg.Codigo.Remove(0, 8) + " - " + prg.Descricao.Replace("COL-", string.Empty)).Capitalize();
        }

        public async Task<List<IMasterPageItem>> GetAllPagesItems()
        {
            // Static pages come first, so lookups by type that use FirstOrDefault prefer a static
            // entry over a module entry for the same view model.
            var pages = await GetStaticPagesItems();
            // The two lists are built one after the other, each on a pool thread. The module
            // entries are appended to the same list object that GetStaticPagesItems returned.
            pages.AddRange(await GetModulePagesItems());
            return pages;
        }

        /// <summary>
        /// Every returned item is new, but the program objects in the profile are also changed on
        /// the way, since their ViewType and ViewModelType are set here.
        /// </summary>
        public async Task<List<IMasterPageItem>> GetModulePagesItems()
        {
            // The whole build runs on a pool thread through Task.Run, so the profile reads and the
            // assembly scans happen off the calling thread.
            return await Task.Run(() =>
            {
                // Module entries share the group "modulo". Program entries share "rota", the same
                // text the routed fixed pages use.
                const string Group = "modulo";
                const string Rota = "rota";
                // Type names are formed by adding these prefixes. For example, program code
                // JALBEREX7426 resolves "JALBEREX.UI.View.JALBEREX7426" and
                // "JALBEREX.UI.ViewModel.JALBEREX7426ViewModel".
                const string ViewNameSpace = "JALBEREX.UI.View.";
                const string ViewModelNameSpace = "JALBEREX.UI.ViewModel.";

                var pages = new List<IMasterPageItem>();

                // Only modules with a code of 100 or less that have at least one program are
                // listed, ordered by code.
                var modulos = JALBEREXContext.Perfil.Modulos.FindAll(x => x.Codigo <= 100 && x.ListaProgramas.Count > 0).OrderBy(x => x.Codigo).ToList();

                // Counts only modules that actually get an entry. It starts at zero, so the first
                // entry's order is "001".
                int cont = 0;

                foreach (var modulo in modulos)
                {
                    // The same module page types are used for every module; the module is set
                    // apart only by its code in Parameter.
                    var viewType = GetTypeByName(ViewNameSpace + "ModuloPage");
                    // Both lookups use fixed names, so they give the same answer for every module:
                    // either every module is skipped or none is.
                    var vmType = GetTypeByName(ViewModelNameSpace + "ModuloViewModel");

                    // Without the module view, both the module and its programs are skipped and
                    // the counter is not moved; vmType is not checked here, so a missing view
                    // model type throws on the next use.
                    if (viewType == null) continue;

                    // The counter gives the modules order strings that are padded to three digits
                    // and follow the sorted codes; for example, the third listed module gets
                    // "003".
                    cont++;

                    // For a module with code 3 listed second, Parameter is "3" (unpadded), Order
                    // is "002" and the icon comes from GetModulePagesItemsIcon(3). A null label
                    // becomes an empty title.
                    pages.Add(new MasterPageItem()
                    {
                        Title = modulo.DescricaoLabel ?? "",
                        IconSource = GetModulePagesItemsIcon(modulo.Codigo),
                        ViewTypeName = viewType.AssemblyQualifiedName,
                        ViewModelName = vmType.AssemblyQualifiedName,
                        IsMenuVisible = true,
                        GroupName = Group,
                        Parameter = modulo.Codigo.ToString(),
                        Order = cont.ToString("000"),
                    });

                    // A program whose view or view model class is not found is left out without
                    // notice, and its program object keeps the ViewType and ViewModelType it
                    // already had.
                    foreach (var programa in modulo.ListaProgramas)
                    {
                        // viewType is reused for each program, so after this loop it no longer
                        // holds the module page type; the next module looks both types up again.
                        viewType = GetTypeByName(ViewNameSpace + programa.Codigo);
                        if (viewType != null)
                        {
                            vmType = GetTypeByName(ViewModelNameSpace + programa.Codigo + "ViewModel");
                            if (vmType != null)
                            {
                                // The resolved type names are also written back onto the program
                                // object, so its other readers see the same types as this item.
                                programa.ViewType = viewType.AssemblyQualifiedName;
                                programa.ViewModelType = vmType.AssemblyQualifiedName;

                                // Program entries are hidden from the menu, set no icon, and use
                                // the program code as both Parameter and Order.
                                pages.Add(new MasterPageItem()
                                {
                                    Title = programa.NmProgramaLabel,
                                    ViewTypeName = viewType.AssemblyQualifiedName,
                                    ViewModelName = vmType.AssemblyQualifiedName,
                                    IsMenuVisible = false,
                                    GroupName = Rota,
                                    Parameter = programa.Codigo,
                                    Order = programa.Codigo,
                                });
                            }
                        }
                    }
                }

                // Each module entry is followed directly by the entries for its programs that
                // resolved, and the modules appear in code order.
                return pages;
            });
        }

        public string GetModulePagesItemsIcon(int cdModulo)
        {
            // Module codes without an entry here fall back to the cog icon.
            if (cdModulo == 01) return IconFA.StackOverflow;
            // The leading zeros are ordinary decimal literals in C#, so 01 is just 1 and 09 is 9.
            if (cdModulo == 02) return IconFA.Cubes;
            if (cdModulo == 03) return IconFA.MapMarker;
            if (cdModulo == 04) return IconFA.Truck;
            // Codes 4 and 5 share the truck icon, 2 and 11 share the cubes and 3 and 10 share the
            // map marker, so an icon alone does not identify a module.
            if (cdModulo == 05) return IconFA.Truck;
            if (cdModulo == 06) return IconFA.Exchange;
            if (cdModulo == 07) return IconFA.Search;
            if (cdModulo == 08) return IconFA.Bars;
            if (cdModulo == 09) return IconFA.SearchPlus;
            if (cdModulo == 10) return IconFA.MapMarker;
            if (cdModulo == 11) return IconFA.Cubes;
            if (cdModulo == 12) return IconFA.CheckCircleO;
            if (cdModulo == 13) return IconFA.Clipboard;
            
            // For example, codes 0, 14 or 50 reach this line. GetModulePagesItems passes codes up
            // to 100, so every code from 14 to 100 gets the cog.
            return IconFA.Cog;
        }

        public async Task<List<IMasterPageItem>> GetProgramsPagesItems()
        {
            // Builds a flat list of visible program entries titled by GetProgramName, on a pool
            // thread. Unlike GetModulePagesItems, it adds no module entries and does not write
            // type names back onto the programs.
            return await Task.Run(() =>
            {

                var pages = new List<IMasterPageItem>();

                // Unlike GetModulePagesItems, modules with no programs are kept here and still
                // move the counter, so group numbers follow each module's place in the code order.
                var modulos = JALBEREXContext.Perfil.Modulos.FindAll(x => x.Codigo <= 100).OrderBy(x => x.Codigo).ToList();

                // For example, modules with codes 1, 2 and 5 get counters 1, 2 and 3, so the
                // programs of module 5 are grouped as "3 - " followed by that module's Descricao.
                int cont = 0;

                foreach (var modulo in modulos)
                {
                    cont++;

                    foreach (var programa in modulo.ListaProgramas)
                    {
                        // These are the same namespace prefixes that GetModulePagesItems keeps in
                        // constants, written out inline here.
                        var viewType = GetTypeByName("JALBEREX.UI.View." + programa.Codigo);
                        if (viewType != null)
                        {
                            var vmType = GetTypeByName("JALBEREX.UI.ViewModel." + programa.Codigo + "ViewModel");
                            if (vmType != null)
                            {
                                // Every program entry gets the cogs icon and is visible. Order is
                                // the raw program code, and Parameter is left unset.
                                pages.Add(new MasterPageItem()
                                {
                                    Title = GetProgramName(programa),
                                    IconSource = IconFA.Cogs,
                                    ViewTypeName = viewType.AssemblyQualifiedName,
                                    ViewModelName = vmType.AssemblyQualifiedName,
                                    GroupName = cont + " - " + modulo.Descricao,
                                    Order = programa.Codigo,
                                    IsMenuVisible = true,
                                });
                            }
                        }
                    }
                }

                return pages;
            });
        }

        public async Task<List<IMasterPageItem>> GetStaticPagesItems()
        {
            // Fixed pages fall into two groups. "shellitem" holds the welcome, login, error and
            // configuration pages; "rota" holds the rest, the same text GetModulePagesItems gives
            // program entries.
            const string groupRota = "rota";
            const string groupShell = "shellitem";

            // Each call makes a new list of new items, so access times or visibility changed on
            // items from an earlier call do not carry over.
            return await Task.Run(() =>
            {
                // Every entry names its page and view model classes through typeof, so unlike
                // module entries none can be missing at run time. Every entry after the first is
                // hidden and has Order "999". Two entries share the title "Viagens
                // Informações/RFID" but point to different classes.
                return new List<IMasterPageItem>()
                {
                    new MasterPageItem
                    {
                        // This item must stay first, because OpenRoot opens the first visible item
                        // and ConfigureUserMenu keeps this view model visible.
                        Title = "Início",
                        IconSource = IconFA.Home,
                        ViewTypeName = typeof(Welcome).AssemblyQualifiedName,
                        ViewModelName = typeof(WelcomeViewModel).AssemblyQualifiedName,
                        IsMenuVisible = true,
                        GroupName = groupShell,
                        Order = "000",
                    },
                    new MasterPageItem
                    {
                        Title = "Login",
                        IconSource = IconFA.User,
                        ViewTypeName = typeof(AutenticacaoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(AutenticacaoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        GroupName = groupShell,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Atenção",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(ErroPage).AssemblyQualifiedName,
                        ViewModelName = typeof(ErroViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = false,
                        GroupName = groupShell,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Configuração",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(ConfiguracaoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(ConfiguracaoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = false,
                        GroupName = groupShell,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Confirmação",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(frmDialog).AssemblyQualifiedName,
                        ViewModelName = typeof(frmDialogViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // TESTE
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "Teste",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(TestePage).AssemblyQualifiedName,
                        ViewModelName = typeof(TesteViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = false,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // EMBALAGEM
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "Fechar Palete",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(FecharPaletePage).AssemblyQualifiedName,
                        ViewModelName = typeof(FecharPaleteViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = false,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Seleção Ordem Produção",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(SelecaoOrdemProducaoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(SelecaoOrdemProducaoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = false,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Impressão de Caixas",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(ImpressaoCaixasPaletePage).AssemblyQualifiedName,
                        ViewModelName = typeof(ImpressaoCaixasPaleteViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = false,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Valid. Item Etiqueta",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(ValidacaoItemEtiquetaPage).AssemblyQualifiedName,
                        ViewModelName = typeof(ValidacaoItemEtiquetaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // PALETIZACAO
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7409 - Paletização",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7409_Paletizacao).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7409_PaletizacaoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7409 - Consulta",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7409_Consulta).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7409_ConsultaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7409 - Transferência",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7409_Transferencia).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7409_TransferenciaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // EMBARQUE
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7452 - Embarque dinâmico",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7452_Embarque).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7452_EmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7452 - Cancelamento",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7452_Cancelamento).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7452_CancelamentoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Tipo de conferência",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(TipoConferenciaEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(TipoConferenciaEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Exigências do carregamento",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(ExigenciaEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(ExigenciaEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Picking",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(PickingPage).AssemblyQualifiedName,
                        ViewModelName = typeof(PickingViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Consulta / Pendências",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(PendenciaEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(PendenciaEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Dados do embarque",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(DadosEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(DadosEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                     new MasterPageItem
                    {
                        Title = "Conferência dados palete",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(DadosPaleteEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(DadosPaleteEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Paletizar embarque",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(PaletizarCancelEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(PaletizarCancelEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Embarque volume fracionado",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(EmbarqueVolumeFracionadoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(EmbarqueVolumeFracionadoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Confirmação embarque",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(MensagemEmbarquePage).AssemblyQualifiedName,
                        ViewModelName = typeof(MensagemEmbarqueViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Validação palete",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(ValidacaoCaixaPaletePage).AssemblyQualifiedName,
                        ViewModelName = typeof(ValidacaoCaixaPaleteViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // TRANSFERENCIA
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7443 - Apontamento",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7443_ApontamentoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7443_ApontamentoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7443 - Ganho",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7443_GanhoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7443_GanhoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7443 - Exclusão Ganho",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7443_CancelGanhoPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7443_CancelGanhoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // RECEBIMENTO
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7426 - Recebimento",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7426_Receber).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7426_ReceberViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7426 - Cancelar Recebimento",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7426_Cancelar).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7426_CancelarViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7426 - Criar Palete",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7426_CriarPalete).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7426_CriarPaleteViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7426 - Paletizar Caixa",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7426_PaletizarCaixa).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7426_PaletizarCaixaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7426 - Conferir Palete",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7426_ConferirPaleteRcb).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7426_ConferirPaleteRcbViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // INSPECAO EMBARQUE
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7203 - Inspeção Embarque",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7203_Inspecao).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7203_InspecaoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7203 - Pesquisar Ordens",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7203_BuscaOrdem).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7203_BuscaOrdemViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7203 - Fotos Inspeção",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7203_InspecaoFoto).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7203_InspecaoFotoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // INSPECAO RECEBIMENTO
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7233 - Inspeção de Recebimento",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_Inspecao).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_InspecaoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Imprimir Etiqueta Inspeção",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_ImprimirEtiquetaPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_ImprimirEtiquetaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Especificação Técnica",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_EspecTecnicaPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_EspecTecnicaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Resultado Amostragem ",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_ItemAmostragemPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_ItemAmostragemViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Inspeções Antigas ",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_InspecaoAntiga).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_InspecaoAntigaViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Inspeção NNC ",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_InspecaoNNC).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_InspecaoNNCViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Lotes Inspeção NNC ",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_LotesNNCPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_LotesNNCViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7233 - Anexos Inspeção NNC ",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7233_AnexosNNCPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7233_AnexosNNCViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // AVALIAÇÃO QUALIDADE
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7247 - Avaliação Coletiva",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7247_AvaliacaoColetiva).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7247_AvaliacaoColViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7247 - Selecionar Empregados",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7247_ColaboradorEmprestado).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7247_ColabEmprestadoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7248 - Alterar Avaliação Individual",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7248_AlteraIndividual).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7248_AlterarIndividualViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "7248 - Alterar Avaliação Coletiva",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7248_AlterarColetivo).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7248_AlterarColetivoViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // GERAÇÃO OC
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "7427 - Geração OC",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7427_GeracaoOc).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7427_GeracaoOcViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    //================================================================================
                    // VIAGENS
                    //================================================================================
                    new MasterPageItem
                    {
                        Title = "Viagens Informações/RFID",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7259_ViagensPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7259_ViagensViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                    new MasterPageItem
                    {
                        Title = "Viagens Informações/RFID",
                        IconSource = IconFA.Cogs,
                        ViewTypeName = typeof(JALBEREX7259_AssociacaoRFIDPage).AssemblyQualifiedName,
                        ViewModelName = typeof(JALBEREX7259_AssociacaoRFIDViewModel).AssemblyQualifiedName,
                        IsMenuVisible = false,
                        EnableDefaultCommand = true,
                        GroupName = groupRota,
                        Order = "999",
                    },
                };
            });
        }

        /// <summary>
        /// Returns another fixed catalogue, grouped by display names such as "Principal",
        /// "Produção" and "Qualidade". It has no entries built from the profile and no "rota" or
        /// "shellitem" groups.
        /// </summary>
        public async Task<List<IMasterPageItem>> GetAllPagesItemsOld()
        {
            // As with the static list, each call makes new items on a pool thread.
            return await Task.Run(() => new List<IMasterPageItem>
            {
                //================================================================================
                // PRINCIPAL
                //================================================================================
                new MasterPageItem
                {
                    // The welcome entry sets neither IsMenuVisible nor EnableDefaultCommand, so
                    // both keep MasterPageItem's initial values. The Login entry below uses Order
                    // "1", which as text falls between "000" and "999".
                    Title = "Home",
                    IconSource = IconFA.Home,
                    ViewTypeName = typeof(Welcome).AssemblyQualifiedName,
                    ViewModelName = typeof(WelcomeViewModel).AssemblyQualifiedName,
                    GroupName = "Principal",
                    Order = "000",
                },
                new MasterPageItem
                {
                    Title = "Atenção",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(ErroPage).AssemblyQualifiedName,
                    ViewModelName = typeof(ErroViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = false,
                    GroupName = "Configuração",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "Login",
                    IconSource = IconFA.User,
                    ViewTypeName = typeof(AutenticacaoPage).AssemblyQualifiedName,
                    ViewModelName = typeof(AutenticacaoViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    GroupName = "Principal",
                    Order = "1",
                },

                //================================================================================
                // CONFIGURACAO
                //================================================================================
                new MasterPageItem
                {
                    Title = "Configuração",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(ConfiguracaoPage).AssemblyQualifiedName,
                    ViewModelName = typeof(ConfiguracaoViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = false,
                    GroupName = "Configuração",
                    Order = "999",
                },

                //================================================================================
                // TESTE
                //================================================================================
                new MasterPageItem
                {
                    Title = "Teste",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(TestePage).AssemblyQualifiedName,
                    ViewModelName = typeof(TesteViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = false,
                    GroupName = "Configuração",
                    Order = "999",
                },

                //================================================================================
                // EMBALAGEM
                //================================================================================
                new MasterPageItem
                {
                    Title = "Fechar Palete",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(FecharPaletePage).AssemblyQualifiedName,
                    ViewModelName = typeof(FecharPaleteViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = false,
                    GroupName = "Configuração",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "Seleção Ordem Produção",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(SelecaoOrdemProducaoPage).AssemblyQualifiedName,
                    ViewModelName = typeof(SelecaoOrdemProducaoViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = false,
                    GroupName = "Configuração",
                    Order = "999",
                },

                //================================================================================
                // PRODUCAO
                //================================================================================
                new MasterPageItem
                {
                    Title = "7120",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7120).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7120ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7123",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7123).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7123ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7409",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7409).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7409ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7409 - Paletização",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7409_Paletizacao).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7409_PaletizacaoViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7409 - Consulta",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7409_Consulta).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7409_ConsultaViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7409 - Transferência",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7409_Transferencia).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7409_TransferenciaViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },

                //================================================================================
                // PALETIZACAO
                //================================================================================
                new MasterPageItem
                {
                    Title = "7160",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7160).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7160ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Paletização",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7151",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7151).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7151ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Paletização",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7121",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7121).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7121ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Produção",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7152",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7152).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7152ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Consulta",
                    Order = "999",
                },
                new MasterPageItem
                {
                    Title = "7450",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7450).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7450ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Consulta",
                    Order = "999",
                },

                //================================================================================
                // QUALIDADE
                //================================================================================
                new MasterPageItem
                {
                    Title = "7271",
                    IconSource = IconFA.Cogs,
                    ViewTypeName = typeof(UI.View.JALBEREX7271).AssemblyQualifiedName,
                    ViewModelName = typeof(UI.ViewModel.JALBEREX7271ViewModel).AssemblyQualifiedName,
                    IsMenuVisible = false,
                    EnableDefaultCommand = true,
                    GroupName = "Qualidade",
                    Order = "999",
                },
            });
        }

        /// <summary>
        /// This is recomputed on each access, so it reflects later changes to IsMenuVisible, but
        /// each call creates a new list.
        /// </summary>
        public List<IMasterPageItem> VisiblePageItems => AllPagesItems.Where(p => p.IsMenuVisible).ToList();

        #region Navigation

        public List<IMasterPageItem> RecentList
        {
            get
            {
                // Each read rebuilds the list from the six visible items with the latest access
                // times and caches it in _RecentList; ties keep the order of the source list.
                _RecentList = VisiblePageItems.OrderByDescending(p => p.LastAcess).Take(6).ToList();
                return _RecentList;
            }
        }

        /// <summary>
        /// Restores the saved order by giving matching visible items descending access times, which
        /// RecentList then sorts on. It reads Application.Current.Properties on a pool thread and
        /// swallows any exception, such as a stored value that is not a string.
        /// </summary>
        async Task LoadRecentList()
        {
            await Task.Run(() =>
            {
                // Starts empty, so when nothing was saved the loop below does nothing and no
                // access time changes.
                var recentList = new List<string>();
                try
                {
                    if (Application.Current.Properties.ContainsKey("RecentList"))
                    {
                        // Splitting an empty stored string yields one empty name, which matches no
                        // item. A name repeated in the string matches the same item twice, and the
                        // later match overwrites it with an older time.
                        recentList = ((string)Application.Current.Properties["RecentList"]).Split('|').ToList();
                    }

                    // Times step back one millisecond per saved entry starting from now, so the
                    // stored order is kept in descending order; for example, the third name gets
                    // now minus 3 ms.
                    var acce = DateTime.Now;

                    foreach (var pageName in recentList)
                    {
                        // Saved names that no longer match a visible item are skipped, and the
                        // step back is used only by names that do match.
                        var page = VisiblePageItems.Where(p => p.ViewTypeName == pageName).FirstOrDefault();

                        // For example, with saved names A|B|C where B is no longer visible, A gets
                        // now minus 1 ms and C gets now minus 2 ms.
                        if (page != null)
                        {
                            // These times are only slightly before now. Any page opened later,
                            // which OpenForm stamps with DateTime.Now, moves ahead of every
                            // restored entry.
                            page.LastAcess = acce = acce.AddMilliseconds(-1);
                        }
                    }
                }
                catch (Exception)
                {
                    //Do Nothing
                }
            });
        }

        /// <summary>
        /// Writes up to six view type names, most recent first, joined with '|', the format
        /// LoadRecentList splits. It runs after each open through OpenForm, each successful push
        /// and each GetPage call.
        /// </summary>
        void SaveRecentList()
        {
            // Before Initialize has assigned the item list, the ordering below throws on the null
            // list. The catch then deletes the saved key, so a save that early erases the stored
            // recent list.
            try
            {
                // Items are taken from the whole list, not only the visible ones, so hidden pages
                // can fill slots and are then dropped by LoadRecentList.
                var recentList = AllPagesItems.OrderByDescending(p => p.LastAcess).Take(6).Select(p => p.ViewTypeName).ToArray();

                // Items with equal access times keep catalogue order in the ordering above, so
                // items never opened fill the remaining slots in list order.
                Application.Current.Properties["RecentList"] = string.Join("|", recentList);
                // The save is not awaited, so a failure during the asynchronous write does not
                // reach this catch.
                Application.Current.SavePropertiesAsync();
            }
            catch (Exception)
            {
                // If building the value fails, the stored key is removed so that a stale or
                // partial list is not loaded later.
                Application.Current.Properties.Remove("RecentList");
            }
        }

        /// <summary>
        /// No view model is passed, so OpenForm does not rebind the page after navigation. With no
        /// visible item at all, the index throws ArgumentOutOfRangeException.
        /// </summary>
        public void OpenRoot()
        {
            // The root is the first visible item, which is "Início" as long as the static pages
            // stay first in the list and that item stays visible.
            OpenForm(VisiblePageItems[0], null);
        }

        public async Task PopAsync()
        {
            // Pops with a null result, so a caller waiting in PushModalAsync for this page
            // receives null once SetReturnValue runs.
            await PopModalAsync(null);
        }

        /// <summary>
        /// Unlike the stack of pending pushes, this result belongs to one instance, so a pop and
        /// the SetReturnValue that delivers it must go through the same NavigationShell.
        /// </summary>
        object Result { get; set; }

        /// <summary>
        /// The result is stored before the pop and is delivered later by the parameterless
        /// SetReturnValue, which then clears it so a stale value is not returned by the next pop.
        /// </summary>
        public async Task PopModalAsync(object result = null)
        {
            Result = result;
            // This removes only the top page of the current Shell section. It does not release the
            // waiting push; that happens only in SetReturnValue.
            await FormsNavigation.PopAsync();
        }

        public int CurrentModule { get; set; }

        public async Task PushAsync(IViewModel viewModel, string alias = null)
        {
            // The result is discarded, but this still waits for SetReturnValue like a modal push,
            // so PushAsync does not complete while the pushed page is open.
            await PushModalAsync(viewModel, alias);
        }

        /// <summary>
        /// Returns the value later passed through SetReturnValue. The caller resumes only after the
        /// pushed page has reported back, plus the delay below.
        /// </summary>
        public async Task<object> PushModalAsync(IViewModel viewModel, string alias = null)
        {
            // A failing version check throws before anything is added to the stack, so nothing is
            // left pending in that case.
            await ValidarVersao();

            // Each push adds a completion source to the shared static stack, and SetReturnValue
            // always completes the most recent one, so nested pushes return their results in
            // last-in, first-out order.
            var newtcs = new TaskCompletionSource<object>();
            // The source is added before the page is built, so if GetViewByViewModel throws, an
            // uncompleted entry stays on the stack and the next SetReturnValue completes it
            // instead of the intended one.
            tcsStack.Add(newtcs);

            var page = GetViewByViewModel(viewModel, alias);

            // GetItemByViewModelName throws rather than returning null, so this check skips only
            // the case where the item creates no view.
            if (page != null)
            {
                // The page is pushed on the current Shell section's navigation stack instead of
                // being reached by route. The cast throws if the created view is not a Page.
                await FormsNavigation.PushAsync((Page)page);
                // Nothing on this path sets LastAcess, so the saved recent order stays the one
                // left by earlier opens.
                SaveRecentList();
            }

            // The caller stays suspended here until SetReturnValue completes this source; a page
            // that is popped without SetReturnValue being called leaves this await pending for
            // good.
            var result = await newtcs.Task;

            // The result is handed back only after a half-second pause, so the caller resumes
            // after the pop has had time to finish.
            await Task.Delay(500);

            return result;
        }

        public async Task OpenAsync(IViewModel viewModel, string alias = null)
        {
            // The current item is cleared first so that OpenForm does not skip the page when it is
            // already showing, letting it reopen with the new view model.
            CurrentItem = null;
            // The item is found by the view model's runtime type. A missing item throws from
            // GetItemByViewModelName, and since this method is async the caller sees a faulted
            // task.
            var viewModelName = viewModel.GetType().AssemblyQualifiedName;
            var item = GetItemByViewModelName(viewModelName, alias);
            if (item != null)
            {
                OpenForm(item, viewModel);
            }
            // There is nothing else to await here, so navigation has only been started, not
            // finished, when the returned task completes.
            await Task.CompletedTask;
        }

        /// <summary>
        /// This must run after a pop to release the caller waiting in PushModalAsync; the stored
        /// Result is sent and then reset to null.
        /// </summary>
        public void SetReturnValue()
        {
            SetReturnValue(Result);
            Result = null;
        }

        /// <summary>
        /// Only the newest pending push can be completed. An older push stays pending until
        /// everything pushed above it has reported back.
        /// </summary>
        void SetReturnValue(object result)
        {
            // With no pending push, LastOrDefault gives null and the call does nothing.
            var tcs = tcsStack.LastOrDefault();

            if (tcs != null)
            {
                // The source is removed before it is completed, so code that resumes on completion
                // and pushes again sees a stack that no longer holds it.
                tcsStack.Remove(tcs);

                // TrySetResult does not throw on a source that is already completed. The source is
                // made without RunContinuationsAsynchronously, so the awaiting PushModalAsync may
                // resume inside this call.
                tcs.TrySetResult(result);
            }
        }

        public T GetViewModel<T>(string alias = null) where T : IViewModel
        {
            var viewModelName = typeof(T).AssemblyQualifiedName;
            // The cast throws InvalidCastException if the item creates a view model that is not a
            // T.
            return (T)GetViewModel(viewModelName, alias);
        }

        public IViewModel GetViewModel(string viewModelName, string alias = null)
        {
            // A null alias matches the first item of this type; a missing item throws from
            // GetItemByViewModelName.
            return GetItemByViewModelName(viewModelName, alias).CreateViewModel();
        }

        /// <summary>
        /// PushModalAsync uses this overload. It binds the caller's own view model instance, so
        /// whatever the caller set on it before pushing is on the pushed page.
        /// </summary>
        IMvvmView GetViewByViewModel(IViewModel viewModel, string alias = null)
        {
            IMvvmView view = null;
            var viewModelName = viewModel.GetType().AssemblyQualifiedName;
            var item = GetItemByViewModelName(viewModelName, alias);
            // This check never fails, because the lookup throws instead of returning null; the
            // same holds in the generic overload.
            if (item != null)
            {
                // The supplied view model instance is bound to the new view; in the generic
                // overload below, a new one is made from the item instead.
                view = item.CreateMvvmView();
                view.ViewModel = viewModel;
            }
            return view;
        }

        public IMvvmView GetViewByViewModel<T>(string alias = null) where T : IViewModel
        {
            IMvvmView view = null;
            var viewModelName = typeof(T).AssemblyQualifiedName;
            var item = GetItemByViewModelName(viewModelName, alias);
            if (item != null)
            {
                view = item.CreateMvvmView();
                // Here the view model comes from the item's factory, not from the caller.
                view.ViewModel = item.CreateViewModel();
            }
            return view;
        }

        /// <summary>
        /// For example, a name such as "JALBEREX.UI.ViewModel.PickingViewModel" followed by its
        /// assembly details is cut down to "JALBEREX.UI.ViewModel.PickingViewModel" on both sides
        /// before comparing.
        /// </summary>
        IMasterPageItem GetItemByViewModelName(string viewModelName, string alias)
        {
            IMasterPageItem item = null;
            if (!string.IsNullOrEmpty(viewModelName))
            {
                // An empty alias is not null, so it takes the exact-match branch and matches only
                // items whose Alias is also empty.
                if (alias == null)
                {
                    // Only the text before the first comma, which is the type's full name, is
                    // compared, so assembly version and culture never affect the match.
                    item = AllPagesItems.FirstOrDefault(p => p.ViewModelName.Split(',')[0] == viewModelName.Split(',')[0]);
                }
                else
                {
                    // When an alias is given it must match exactly; a null alias accepts the first
                    // item of that type, whatever its alias.
                    item = AllPagesItems.FirstOrDefault(p => p.ViewModelName.Split(',')[0] == viewModelName.Split(',')[0] && p.Alias == alias);
                }
            }
            // This throws on no match and also on a null or empty name, so callers never receive
            // null from here.
            if (item == null)
            {
                throw new ArgumentException("Programa não encontrado!");
            }
            return item;
        }

        /// <summary>
        /// Navigates by an absolute Shell route instead of pushing, so the page replaces the
        /// current Shell location instead of stacking on the section's navigation.
        /// </summary>
        public void OpenForm(IMasterPageItem item, IViewModel viewModel = null)
        {
            // Opening the item that is already current and showing is ignored, so a repeated tap
            // does not rebuild the page or move its access time.
            var rota = AppShell.Rota(item);
            // All three conditions must hold. If CurrentItem's route matches but the Shell
            // location has moved on, for example after a back navigation, the open goes ahead.
            if (CurrentItem != null && AppShell.Rota(CurrentItem) == rota && Shell.Current.CurrentState.Location.OriginalString.EndsWith("/" + rota))
            {
                return;
            }

            // CurrentItem is set before the page is created, so the guard above also blocks a
            // second open that starts while this one is still running.
            CurrentItem = item;

            // The page object CreatePage returns is not used on this path, unlike in GetPage.
            item.CreatePage(viewModel);
            // The access time is set before saving, so this item heads the saved recent list.
            item.LastAcess = DateTime.Now;
            SaveRecentList();
            // The route is the one AppShell registers for the item (a module's ends in its code),
            // with a leading "//". The Shell shows a page of its own template, so a view model
            // given is handed on to that page.
            var navegacao = Shell.Current.GoToAsync("//" + rota);
            // GoToAsync is not awaited, so OpenForm returns before navigation finishes. The
            // continuation runs whether navigation succeeded or failed, and it posts the binding
            // to the UI thread, reading CurrentPage only at that moment.
            if (viewModel != null)
                navegacao.ContinueWith(t => Device.BeginInvokeOnMainThread(() => Shell.Current.CurrentPage.BindingContext = viewModel));
        }

        /// <summary>
        /// The lookup goes through JALBEREXContext.Navigation instead of this instance's own field,
        /// so the result depends on whichever instance that context holds.
        /// </summary>
        public async Task OpenPage(string pageName)
        {
            // This is a substring match against both names, so a short pageName can match an
            // earlier, unrelated item; the first match in list order wins.
            var page = JALBEREXContext.Navigation.AllPagesItems.Where(p => p.ViewModelName.Contains(pageName) || p.ViewTypeName.Contains(pageName)).FirstOrDefault();

            if (page == null)
            {
                throw new ArgumentException("Programa não encontrado!");
            }

            // Task.Run finishes once the open has been posted, so awaiting OpenPage does not wait
            // for OpenForm, and an exception from OpenForm never reaches the caller.
            await Task.Run(() =>
            {
                // OpenForm touches the shell and must run on the UI thread, so it is posted there
                // instead of being run on the pool thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    OpenForm(page);
                });
            });
        }

        /// <summary>
        /// Reads the Shell's current page on each access, from the same Shell.Current that OpenForm
        /// and GetShellSection use.
        /// </summary>
        public object CurrentPage => Shell.Current.CurrentPage;

        public IViewModel CurrentViewModel
        {
            get
            {
                IViewModel viewModel = null;
                // Only these two base page types expose a view model here; any other page, or no
                // page, gives null.
                if (CurrentPage is BaseContentPage bcp)
                {
                    viewModel = bcp.ViewModel;
                }
                else if (CurrentPage is BaseTabbedPage btp)
                {
                    viewModel = btp.ViewModel;
                }

                return viewModel;
            }
        }

        /// <summary>
        /// Unlike OpenForm, this creates the page directly and returns it, and it saves the recent
        /// list without setting LastAcess. If CreatePage returns something that is not a Page, p is
        /// null and reading its Parent throws.
        /// </summary>
        public object GetPage(IMasterPageItem item)
        {
            Page page = null;
            var p = item.CreatePage(null) as Page;
            SaveRecentList();

            // When the page is already hosted in a NavigationPage, that existing host is returned
            // instead of being wrapped a second time.
            if (p.Parent is NavigationPage)
            {
                page = (NavigationPage)p.Parent;
            }
            else
            {
                // The wrapper copies the page's title, so anything showing the NavigationPage
                // displays the same text.
                page = new NavigationPage(p)
                {
                    Title = p.Title
                };
            }

            return page;
        }

        public IMasterPageItem GetPageInfo(string viewTypeName)
        {
            // This compares the full assembly-qualified name exactly, while GetItemByViewModelName
            // compares only the part before the first comma. No match gives null.
            return AllPagesItems.FirstOrDefault(i => i.ViewTypeName == viewTypeName);
        }

        public IMasterPageItem GetCurrentPageInfo()
        {
            // When there is no current page, a null name is passed and GetPageInfo returns null,
            // since no item has a null view type name.
            var viewTypeName = JALBEREXContext.Navigation.CurrentPage?.GetType()?.AssemblyQualifiedName;
            return GetPageInfo(viewTypeName);
        }

        /// <summary>
        /// FormsNavigation calls this, so every push, pop and root check depends on finding a
        /// ShellSection above the current page.
        /// </summary>
        internal INavigation GetShellSection()
        {
            // The walk starts at the current page itself. A null current page skips the loop, and
            // the return line then throws on the null section.
            Element item = Shell.Current.CurrentPage;
            var shellSection = item as ShellSection;
            // This walks up the parent chain from the current page until it reaches a
            // ShellSection; if no ancestor is one, shellSection stays null and the next line
            // throws.
            for (; shellSection is null && item != null; item = item.Parent, shellSection = item as ShellSection)
            {
            }
            return shellSection.Navigation;
        }

        /// <summary>
        /// The section is looked up again on every access, so pushes and pops always act on
        /// whatever section is current at that moment.
        /// </summary>
        INavigation FormsNavigation => GetShellSection();

        /// <summary>
        /// A navigation stack of exactly one page means that only the section root is showing.
        /// </summary>
        public bool IsRootPage => FormsNavigation.NavigationStack.Count == 1;

        #endregion

        #region Fields

        /// <summary>
        /// Only the RecentList getter writes this field, and Initialize reads it only to decide
        /// whether to restore the saved list.
        /// </summary>
        List<IMasterPageItem> _RecentList;

        /// <summary>
        /// This field is static, so pending pushes are shared by every NavigationShell instance.
        /// </summary>
        static List<TaskCompletionSource<object>> tcsStack = new List<TaskCompletionSource<object>>();

        #endregion

    }
}
