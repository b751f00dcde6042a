// Stands in for Xamarin.Forms.Platform.Android: FormsAppCompatActivity, the activity that hosts a Forms
// application.
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        private enum State
        {
            None,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
        }

        private Application application;
        private Platform platform;
        private State currentState;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Application.ClearCurrent();
            SetState(State.Created);
        }

        /// <summary>
        /// Takes the app and shows its MainPage. The page is drawn (and so appears) on the main
        /// thread after OnResume, not here.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            // This stub has no null check, unlike Xamarin.Forms, whose LoadApplication throws
            // ArgumentNullException; a null application here fails later on the null reference
            // instead.
            this.application = application;
            Application.SetCurrentApplication(application);
            platform = new Platform(this);
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    platform.SetPage(application.MainPage);
                }
            };
            platform.SetPage(application.MainPage);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SetState(State.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetState(State.Resumed);
            new Handler(Looper.MainLooper).Post(() => platform?.Attach());
        }

        protected override void OnPause()
        {
            base.OnPause();
            SetState(State.Paused);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SetState(State.Stopped);
        }

        private void SetState(State state)
        {
            var previousState = currentState;
            currentState = state;
            if (application == null)
            {
                return;
            }
            if (previousState == State.Created && currentState == State.Started)
            {
                application.SendStart();
            }
            else if (previousState == State.Stopped && currentState == State.Started)
            {
                application.SendResume();
            }
            else if (previousState == State.Paused && currentState == State.Stopped)
            {
                application.SendSleep();
            }
        }
    }
}
