namespace Organiser
{
	/// <summary>
	/// Organiser login data from server.
	/// </summary>
	public class OrganiserLoginData
	{

		/// <summary>
		/// Every field is a string, including loggedin, so compare it as text.
		/// </summary>
		public string organiser_id { get; set; }
		public string status { get; set; }
		public string loggedin { get; set; }
		public string name { get; set; }
		public OrganiserLoginData ()
		{
		}
	}
}
