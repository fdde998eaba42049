using NorraLix.Models;
using NorraLix.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using NorraLix.Views.News;

namespace NorraLix.ViewModels.News
{
    public partial class NewsListPageViewModel :BaseViewModel
    {
        #region Properties      
        NewsService newsService=new NewsService(); 
        private PagedResult<NewsModel> _news;
        public PagedResult<NewsModel> News
        {
            set
            {
                // Runs after SetProperty has stored the value, so the recalculation sees the new
                // list.
                SetProperty(ref _news, value);
                // Each of the three display properties calls this, so any change to them triggers
                // the recalculation.
                LoadDataIsVisibleCollection();
            }
            get { return _news; }
        }

        private bool _isshowLoadingData;
        public bool isshowLoadingData
        {
            set
            {
                SetProperty(ref _isshowLoadingData, value);
                LoadDataIsVisibleCollection();
            }
            get { return _isshowLoadingData; }
        }

        private bool _isshowmessageNoNews = false;
        public bool isshowmessageNoNews
        {
            set
            {
                SetProperty(ref _isshowmessageNoNews, value);
                LoadDataIsVisibleCollection();
            }
            get { return _isshowmessageNoNews; }
        }

        private bool _isrefreshNews = true;
        public bool isrefreshNews
        {
            set { SetProperty(ref _isrefreshNews, value); }
            get { return _isrefreshNews; }
        }


        public Command RefreshCommand { get; }
        #endregion
        public async Task LoadNews()
        {
            // Cleared before every reload so the no-news message from an earlier load does not
            // stay visible.
            isshowmessageNoNews = false;
            // Setting null first empties the bound list while the request is in flight, so old
            // items are not shown during the reload.
            News = null;
            News = await newsService.GetNewsAsync();
        }
        public NewsListPageViewModel()
        {
            // Starts true because the first load has not happened yet, which matches
            // IsRefreshing="True" on the pull-to-refresh control.
            isshowLoadingData = true;
        }

    }
}
