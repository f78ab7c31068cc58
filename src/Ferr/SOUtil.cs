/*
 * Declares an empty class in the Ferr namespace, with no members.
 */
namespace Ferr
{
	public class SOUtil
	{
	}
}
