/*
 * Picks the first screen at startup inside a NavigationPage. A stored user id plus a last-login
 * time less than 30 minutes old opens OrganiserPage; anything else opens IntroUrlPage. Passing the
 * check also calls Util.RenewLastLogin.
 */
namespace Organiser
{
    using System;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    public partial class App : Application
	{
		public App ()
		{
			InitializeComponent();

			if ( IsLoggedIn () ) 
			{
				MainPage = new NavigationPage(new OrganiserPage ());
			} else 
			{
				MainPage = new NavigationPage( new IntroUrlPage() );
			}
		}

		bool IsLoggedIn()
		{
			if ( Helpers.Settings.LoggedinUserId == string.Empty || Helpers.Settings.LastLoginDate == string.Empty) 
			{
				return false;
			}

			if (Helpers.Settings.LastLoginDate != string.Empty) {
				var now = DateTime.UtcNow;
				// The stored string comes from DateTime.UtcNow.ToString() in LoginPage and is
				// parsed back with the current culture, so a value that cannot be parsed throws
				// here. For example, a login 29 minutes ago passes, and one 30 or more minutes ago
				// does not.
				var lastLogin = Convert.ToDateTime( Helpers.Settings.LastLoginDate );
				TimeSpan ts = now.Subtract (lastLogin);
				if ( ts.TotalMinutes < 30 )
				{
					// Update last login
					Util.RenewLastLogin();
					return true;
				} else
					return false;
			}
			return false;
		}

		protected override void OnStart ()
		{
			// Handle when your app starts
		}

		protected override void OnSleep ()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
			// Handle when your app resumes
		}
	}
}
