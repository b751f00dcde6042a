using Android.App;
using Android.Media;
using JALBEREX.Common;

namespace JALBEREX.Mobile.Droid
{
    public class AudioServiceDroid : IAudioService
    {
        /// <summary>
        /// Raises the music stream to its maximum volume and then plays the scan beep.
        /// </summary>
        public void PlayNotificationSound()
        {
            // Obtem o gerenciador de áudio
            AudioManager AudioManagerDevice = (AudioManager)Application.Context.GetSystemService(Android.Content.Context.AudioService);

            // Obtem o valor máximo de volume deste stream 
            int MaximumStreamVolume = AudioManagerDevice.GetStreamMaxVolume(Stream.Music);

            //Ajusta o volume para o volume máximo neste stream.
            AudioManagerDevice.SetStreamVolume(Stream.Music, MaximumStreamVolume, VolumeNotificationFlags.ShowUi);

            // This is a compiled resource id, which is valid only for the build that generated it.
            int soundResourceId = 2131165285;
            // The MediaPlayer is released once playback completes.
            var mediaPlayer = MediaPlayer.Create(Application.Context, soundResourceId);
            mediaPlayer.Completion += (sender, e) => mediaPlayer.Release();
            mediaPlayer.Start();
        }
    }
}
