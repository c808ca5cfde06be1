/*
 * Service exposing an IsLoaded flag for asynchronous loading.
 */
namespace SRF.Service
{
    public interface IAsyncService
    {
        bool IsLoaded { get; }
    }
}
