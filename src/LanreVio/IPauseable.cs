namespace LanreVio
{
    /// <summary>
    /// Anything that stops its own updates while the level is paused or frozen.
    /// </summary>
    public interface IPauseable
    {
        void Pause();
        void Unpause();
    }
}
