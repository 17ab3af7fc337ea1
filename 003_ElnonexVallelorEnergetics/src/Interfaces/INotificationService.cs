namespace Elnonex.Vallelor.Energetics.Interfaces
{
    /// <summary>
    /// Local notifications of a platform; the app asks for one but calls nothing on it yet.
    /// </summary>
    public interface INotificationService
    {
    }
}
