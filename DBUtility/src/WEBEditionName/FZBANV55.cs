/*
 * Declares an empty public class; its behaviour comes entirely from FZNetII64.
 */
namespace DBUtility.WEBEditionName
{
    public class FZBANV55 :FZNetII64
    {
    }
}
