using Xunit;

// Xamarin.Forms keeps process-wide state (Application.Current, DependencyService, MessagingCenter, routes).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
