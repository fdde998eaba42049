/*
 * Loads news through NewsManager and exposes it as a bindable collection. The constructor starts
 * loading without awaiting it. A null result shows an alert, and an empty list keeps whatever
 * collection was already shown.
 */
using Acr.UserDialogs;
using NorraLix.BL;
using NorraLix.Models;
using NorraLix.Models.Response;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorraLix.ViewModels.News
{
    public class NewsListPageViewModel : BaseViewModel
    {
        private NewsManager _newsManager;

        private ObservableCollection<NewsModel> _news;
        public NewsListPageViewModel()
        {
            LoadNews();
        }

        public ObservableCollection<NewsModel> News
        {
            get { return _news; }
            set
            {
                // Raising the notification after replacing the collection makes bound views rebind
                // to the new instance.
                _news = value;
                NotifyPropertyChanged(nameof(News));
            }
        }
        internal async Task LoadNews()
        {
            NewsManager manager = new NewsManager();
            NewsResponseModel result = await manager.GetNews();
            if (result == null)
            {
                UserDialogs.Instance.Alert("Duyurular Yüklenemedi.");
                return;
            }
            if (result.News.Any())
            {
                // A fresh collection is assigned through the setter so that the change
                // notification fires.
                News = new ObservableCollection<NewsModel>(result.News);
            }
        }
    }
}
