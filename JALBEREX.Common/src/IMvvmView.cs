/*
 * Lets a view's IViewModel be read and replaced through one settable property.
 */
namespace JALBEREX.Common
{
    public interface IMvvmView
    {
        IViewModel ViewModel { get; set; }
    }
}
