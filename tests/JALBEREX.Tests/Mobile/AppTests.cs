using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using JALBEREX.Mobile;
using Xamarin.Forms;
using Xunit;

namespace JALBEREX.Tests.Mobile
{
    public class AppTests
    {
        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time; from
        /// .../tests/JALBEREX.Tests/Mobile, three levels up gives the repository root.
        /// </summary>
        static string ThisFile([CallerFilePath] string path = null) => path;

        [Fact]
        public void App_holds_every_resource_the_pages_look_up_and_opens_the_shell()
        {
            Forms.Init(new Android.App.Activity(), null);
            var app = new App();

            Assert.IsType<AppShell>(app.MainPage);
            Assert.IsType<OnPlatform<string>>(app.Resources["FontAwesome"]);

            var root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(ThisFile()), "..", "..", ".."));
            // App.xaml is left out, so its keys count only through app.Resources.
            var xaml = Directory.GetFiles(root, "*.xaml", SearchOption.AllDirectories)
                .Where(f => Regex.IsMatch(f, @"[\\/]JALBEREX[\w.]*[\\/]src[\\/]") && !f.EndsWith("App.xaml")).Select(File.ReadAllText).ToList();
            // Keys from all page files are pooled, so a key defined in any one page counts for
            // all.
            var local = xaml.SelectMany(t => Regex.Matches(t, "x:Key=\"(\\w+)\"")).Select(m => m.Groups[1].Value).ToHashSet();
            var used = xaml.SelectMany(t => Regex.Matches(t, @"\{(?:Static|Dynamic)Resource\s+(\w+)\s*\}")).Select(m => m.Groups[1].Value)
                .Concat(new[] { "APP_ActionColor", "PermiteDigitacao", "PageBackgroundColor", "TabSeparatorColor", "TabLabelColorSelected",
                    "TabBackgroundFirstColor", "TabBackgroundLastColor", "CondensedDataLabel", "DividerBoxView", "LabelArrow", "TextButton" });
            var missing = used.Distinct().Where(k => !local.Contains(k) && !app.Resources.ContainsKey(k));
            // Comparing the joined list with an empty string makes a failure name every missing
            // key.
            Assert.Equal("", string.Join(",", missing));

            // The object is not kept; the next assertion expects its two setters to have updated
            // the app's resources.
            new ConfiguracaoLeitor { PermiteDigitacao = true, LeitorCBIntegrado = true };
            Assert.Equal((true, true), ((bool)app.Resources["PermiteDigitacao"], (bool)app.Resources["LeitorCBIntegrado"]));
        }
    }
}
