namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Common base of the business classes.
    /// </summary>
    public abstract class BaseBusiness
    {
    }
}
