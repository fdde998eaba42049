/*
 * Holds the form state for creating a service request: category and subcategory choices, a
 * comment, and an expiry period picked from a fixed list. The expiry list is filled in the
 * constructor, but categories load only when a caller invokes LoadCategories. Wizard data is read
 * from the shared App.ServiceRequestWizardModel rather than kept here. Every bound property raises
 * a change event on each set except SubCategoryComboboxIsVisible.
 */
using NorraLix.BL.Category;
using NorraLix.Models;
using NorraLix.Models.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System;

namespace NorraLix.ViewModels.ServiceRequest
{
    public class CreateServiceRequestPageViewModel : ServiceRequestViewModel
    {
        CategoryManager _categoryManager = null;

        public CreateServiceRequestPageViewModel()
        {            
            _categoryManager = new CategoryManager();
            // The collection must exist before LoadExpiryDateValues adds to it; in the other order
            // the Add calls would hit a null collection.
            ExpiryDateValues = new ObservableCollection<CommonListItemModel>();
            LoadExpiryDateValues();
        }

        ObservableCollection<CommonListItemModel> _expiryDateValues;

        public ObservableCollection<CommonListItemModel> ExpiryDateValues
        {
            get { return _expiryDateValues; }
            set
            {
                _expiryDateValues = value;
                NotifyPropertyChanged();
            }
        }
        ObservableCollection<Models.Services.Category> _subCategories;
        ServiceRequestModel _serviceRequestResponseModel;
        Models.Services.Category _selectedSubCategory;
        bool _subCategoryComboboxIsVisible;
        string _comment;
        CommonListItemModel _selectedExpiryDate;
        public ObservableCollection<Models.Services.Category> SubCategories
        {
            get { return _subCategories; }
            set
            {
                _subCategories = value;
                NotifyPropertyChanged();
            }
        }
        public ServiceRequestModel ServiceRequestResponseModel
        {
            get { return _serviceRequestResponseModel; }
            set
            {
                _serviceRequestResponseModel = value;
                NotifyPropertyChanged();
            }
        }
        public Models.Services.Category SelectedSubCategory
        {
            get
            {
                // Reads never return null: a missing selection is replaced by an empty Category,
                // so bindings see default fields instead of null.
                if (_selectedSubCategory == null)
                {
                    _selectedSubCategory = new Models.Services.Category();
                }
                return _selectedSubCategory;
            }
            set
            {
                _selectedSubCategory = value;
                NotifyPropertyChanged();
            }
        }
        public bool SubCategoryComboboxIsVisible
        {
            get { return _subCategoryComboboxIsVisible; }
            set
            {
                // No change event is raised, so a bound view sees a new value only when it reads
                // the property again.
                _subCategoryComboboxIsVisible = value;
            }
        }
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                NotifyPropertyChanged();
            }
        }

        public CommonListItemModel SelectedExpiryDate
        {
            get
            {
                // As with SelectedSubCategory, a read never returns null; an empty item with null
                // Key and Value stands in until a choice is made.
                if (_selectedExpiryDate == null)
                {
                    _selectedExpiryDate = new CommonListItemModel();
                }
                return _selectedExpiryDate;
            }
            set
            {
                _selectedExpiryDate = value;
                NotifyPropertyChanged();
            }
        }   
        /// <summary>
        /// Reads shared static state, so every wizard page works on the same model instance.
        /// </summary>
        public ServiceRequestWizardModel CreateServiceRequestWizardModel { get { return App.ServiceRequestWizardModel; } }  

        /// <summary>
        /// Adds eleven choices in ascending order. Key is the label shown and Value is the hour
        /// count as text, for example 168 = 7 × 24 for one week and 720 = 30 × 24 for one month.
        /// </summary>
        private void LoadExpiryDateValues()
        {
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "1", Key = "1 Saat İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "3",
                Key = "3 Saat İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "6",
                Key = "6 Saat İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "12",
                Key = "12 Saat İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "24",
                Key = "1 Gün İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "72",
                Key = "3 Gün İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "168",
                Key = "1 Hafta İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "336",
                Key = "2 Hafta İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "720",
                Key = "1 Ay İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "2160",
                Key = "3 Ay İçinde"
            });
            ExpiryDateValues.Add(new CommonListItemModel()
            {
                Value = "4320",
                Key = "6 Ay İçinde"
            });

        }
        ObservableCollection<Models.Services.Category> _categories;
        Models.Services.Category _selectedCategory;

        public Models.Services.Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<Models.Services.Category> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                NotifyPropertyChanged();
            }
        }
   

        /// <summary>
        /// Not started by the constructor, so the page must call it. Each call builds a new
        /// CategoryManager and fetches categories with offers. A null result sends the app to the
        /// no-internet page, and an empty list keeps the previous Categories.
        /// </summary>
        internal async void LoadCategories()
        {
            _categoryManager = new CategoryManager();
            var result = await _categoryManager.GetCategoriesByOffers();
            if (result == null)
            {
                NoInternet();
                return;
            }
            if (result.categories.Any())
            {
                Categories = new ObservableCollection<Models.Services.Category>(result.categories);
            }
        }
    }
}
