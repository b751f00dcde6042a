/*
 * Two instance modes, global (0) or new (1), with the other lifetime names as aliases.
 */
namespace JALBEREX.Common
{
    public enum InstanceType
    {
        GlobalInstance = 0,
        NewInstance = 1,
        Singleton = GlobalInstance,
        Default = GlobalInstance,
        Transient = NewInstance,
        PerRequest = NewInstance
    }
}
