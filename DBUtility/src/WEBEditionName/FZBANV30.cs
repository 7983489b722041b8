/*
 * Declares an empty public class that takes all its members from FZNetII64.
 */
namespace DBUtility.WEBEditionName
{  
    public class FZBANV30 : FZNetII64
    {
      
    }
}
