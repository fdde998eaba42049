using NorraLix.Models;

namespace NorraLix.ViewModels.News
{
    /// <summary>
    /// Holds the single news item shown on the detail page.
    /// </summary>
    public class NewsDetailPageViewModel : BaseViewModel
    {
        private NewsModel _news;
        public NewsModel News
        {
            get { return _news; }
            set
            {
                _news = value;
                NotifyPropertyChanged(nameof(News));
            }
        }
    }
}
