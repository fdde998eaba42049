/*
 * Lets the user drill down a category tree one level per page, with each instance loading the
 * children of the category it was opened with (0 by default). Tapping a category that has
 * subcategories pushes a new instance for it. Tapping a leaf unwinds the stack back to the
 * create-or-update page and broadcasts the chosen Category through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorraLix.ViewModels.BO.ServiceRequest;
using NorraLix.Models.Services;
using NorraLix.Services;
using Syncfusion.ListView.XForms;
using Newtonsoft.Json.Linq;
using NorraLix.Helpers;
using NorraLix.Views.BO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraLix.Views.BO.ServiceRequest
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ServiceRequestCategorySelectPage : ContentPage
	{
		ServiceRequestCategorySelectPageViewModel _currentViewModel;
		public ServiceRequestCategorySelectPage(int categoryId=0)
		{
			InitializeComponent();

			_currentViewModel = this.BindingContext as ServiceRequestCategorySelectPageViewModel;
			_currentViewModel.LoadCategories(categoryId);
		}

		async void Tapped_CategorySelect(System.Object sender, System.EventArgs e)
		{
			var gesture = (TapGestureRecognizer)((StackLayout)sender).GestureRecognizers[0];

			Category category = gesture.CommandParameter as Category;
			if (await _currentViewModel.GetCategoriesCount(category.id) == 0)
			{
				List<Page> pages = new List<Page>();

				// The list is reversed so the top page comes first. Index 0 is this page, which is
				// kept so that PopAsync can pop it after the selection pages beneath it are
				// removed.
				List<Page> navigationList = Navigation.NavigationStack.Reverse().ToList();
				navigationList.RemoveAt(0);

				foreach (Page page in navigationList)
				{
					if (page is ServiceRequestCreateOrUpdatePage)
						break;

					pages.Add(page);
				}

				foreach (Page page in pages)
				{
					Navigation.RemovePage(page);
				}

				await Navigation.PopAsync();
				MessagingCenter.Send<Category>(category, "Category");
			}
			else
				await Application.Current.MainPage.Navigation.PushAsync(new ServiceRequestCategorySelectPage(category.id));
		}
	}
}
