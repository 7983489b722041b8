namespace DBUtility.WEBEditionName
{
    /// <summary>
    /// Adds nothing to FZNetII64; FZNetII98 derives from it.
    /// </summary>
    public class FZNetII97 : FZNetII64
    {

    }
}
