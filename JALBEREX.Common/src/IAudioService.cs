/*
 * Contract for a platform service that plays a notification sound, taking and returning nothing.
 */
namespace JALBEREX.Common
{
    public interface IAudioService
    {
        void PlayNotificationSound();
    }
}
