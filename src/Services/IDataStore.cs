/*
 * Declares async storage operations for items of type T, addressed by string id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorraLix.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        /// <summary>
        /// The meaning of forceRefresh is left to each implementation.
        /// </summary>
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
