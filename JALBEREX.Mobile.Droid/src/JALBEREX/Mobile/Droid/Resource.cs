/*
 * Declares a non-instantiable nested Style resource class whose static constructor refreshes
 * Android resource ID values on first use.
 */
#pragma warning disable 1591

namespace JALBEREX.Mobile.Droid {
	public partial class Resource {
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
