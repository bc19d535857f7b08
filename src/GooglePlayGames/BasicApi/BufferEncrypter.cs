/*
 * Delegate for a function that encrypts or decrypts a buffer, chosen by the flag.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
