/*
 * Three sound source kinds; Soundy is 0, the default for unset fields.
 */
namespace Doozy.Engine.Soundy
{
    public enum SoundSource
    {
        Soundy,
        AudioClip,
        MasterAudio,
    }
}
