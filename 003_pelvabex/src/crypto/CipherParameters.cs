namespace pelvabex.crypto
{
    /// <summary>Marks the parameters (keys) a cipher is initialised with.</summary>
    public interface CipherParameters
    {
    }
}
