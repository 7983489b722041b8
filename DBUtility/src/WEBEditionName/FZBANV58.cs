/*
 * Declares an empty class that inherits everything from FZNetII64 and, having no access modifier,
 * is internal to this assembly.
 */
namespace DBUtility.WEBEditionName
{
    class FZBANV58 : FZNetII64
    {
 
    }
}
