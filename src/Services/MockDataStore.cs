/*
 * Keeps Items in a private in-memory list behind IDataStore; every method finishes synchronously
 * and wraps its result with Task.FromResult. Lookups match on Id, and GetItemsAsync returns a copy
 * of the list and ignores forceRefresh.
 */
using NorraLix.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorraLix.Services
{
    public class MockDataStore : IDataStore<Item>
    {
        readonly List<Item> items = new List<Item>();

        public Task<bool> AddItemAsync(Item item)
        {
            // Ids are not checked, so a duplicate Id adds a second entry; update and lookup then
            // see only the first one, while delete removes both.
            items.Add(item);
            return Task.FromResult(true);
        }

        public Task<bool> UpdateItemAsync(Item item)
        {
            var index = items.FindIndex(x => x.Id == item.Id);
            if (index < 0)
                return Task.FromResult(false);
            items[index] = item;
            return Task.FromResult(true);
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            return Task.FromResult(items.RemoveAll(x => x.Id == id) > 0);
        }

        public Task<Item> GetItemAsync(string id)
        {
            return Task.FromResult(items.FirstOrDefault(x => x.Id == id));
        }

        public Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false)
        {
            return Task.FromResult<IEnumerable<Item>>(items.ToList());
        }
    }
}
