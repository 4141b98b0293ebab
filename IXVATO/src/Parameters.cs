/*
 * Declares an empty public class with no members.
 */
namespace IXVATO
{
    public class Parameters
    {
    }
}
