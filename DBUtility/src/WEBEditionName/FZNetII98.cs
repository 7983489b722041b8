/*
 * Declares an empty internal class that adds nothing to FZNetII97.
 */
namespace DBUtility.WEBEditionName
{
    class FZNetII98 : FZNetII97
    {

    }
}
