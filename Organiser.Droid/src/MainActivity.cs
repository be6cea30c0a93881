/*
 * Android launcher activity: on creation it runs the base setup, initialises Xamarin.Forms with
 * itself as context, then loads a new App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Organiser.Droid
{
    [Activity(Label = "Organiser", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
