/*
 * Declares an empty class whose only member is a parameterless constructor that does nothing.
 */
namespace WinGAEB.Tools
{
	public class UnusedDummy
	{
		public UnusedDummy ()
		{
		}
	}
}
