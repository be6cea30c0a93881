/*
 * An empty class with no fields and a constructor that does nothing.
 */
namespace Organiser
{
	public class DataModal
	{
		public DataModal ()
		{
		}
	}
}
