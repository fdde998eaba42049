/*
 * Gathers a service request while it is being filled in: main and sub category, each as an object
 * plus a separate id that nothing here keeps in step, a comment, and Images, which starts empty.
 */
using NorraLix.Models.Services;
using System.Collections.ObjectModel;

namespace NorraLix.Models
{
    public class ServiceRequestWizardModel
    {
        public ServiceRequestWizardModel()
        {
            Images = new ObservableCollection<TicketImage>();
        }

        public Category MainCategory { get; set; }

        public int MainCategoryId { get; set; }

        public Category SubCategory { get; set; }

        public int SubCategoryId { get; set; }

        public string Comment { get; set; }

        public ObservableCollection<TicketImage> Images { get; set; }
    }
}
