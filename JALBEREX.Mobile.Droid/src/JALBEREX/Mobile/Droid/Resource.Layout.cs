#pragma warning disable 1591

namespace JALBEREX.Mobile.Droid {
	public partial class Resource {
		
		/// <summary>
		/// Layouts das abas e da barra de ferramentas, usados pelo FormsAppCompatActivity.
		/// </summary>
		public partial class Layout {
			
			public const int tabs = 2131427328;
			
			public const int toolbar = 2131427329;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
	}
}
#pragma warning restore 1591
