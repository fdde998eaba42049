using NorraLix.Models;
using NorraLix.Views;
using System;

using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraLix.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        public ObservableCollection<Item> Items { get; set; }
        public Command LoadItemsCommand { get; set; }

        public ItemsViewModel()
        {
            Title = "Browse";
            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            // Items added from NewItemPage appear in the list before the store write completes;
            // the subscription is never removed.
            MessagingCenter.Subscribe<NewItemPage, Item>(this, "AddItem", async (obj, item) =>
            {
                var newItem = item as Item;
                Items.Add(newItem);
                await DataStore.AddItemAsync(newItem);
            });

        }

        
        async Task ExecuteLoadItemsCommand()
        {
            // Exceptions from the store are swallowed, so a failed load leaves the list empty but
            // still clears IsBusy.
            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync(true);
                foreach (var item in items)
                {
                    Items.Add(item);
                }                
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
