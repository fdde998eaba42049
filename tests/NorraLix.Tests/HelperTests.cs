/*
 * Tests the favourites store, the two value converters, and Settings.ClearEverything directly,
 * with no phone host.
 */
using NorraLix.Converters;
using NorraLix.Helpers;
using NorraLix.Models.Services;
using Xunit;

namespace NorraLix.Tests
{
    public class HelperTests
    {
        [Fact]
        public void FavoriteIsStoredOnceAndColouredUntilLogoutClearsTheSession()
        {
            // Empties the stored favourites so the count below starts from zero. Adding the same
            // id twice must leave one entry in the stored JSON.
            Settings.FavoriteProducts = "";
            FavoriteProductHelper.AddFavorite(new ProductModel { id = 7, name = "Çay" });
            FavoriteProductHelper.AddFavorite(new ProductModel { id = 7, name = "Çay" });

            Assert.Single(Newtonsoft.Json.JsonConvert.DeserializeObject<NorraLix.Models.FavoriteProductList>(Settings.FavoriteProducts).Products);
            var converter = new IsFavoriteProductConverter();
            // The converter gives one colour for an id in the favourites and another for any id
            // that is not.
            Assert.Equal("#d1ea00", converter.Convert(7, null, null, null));
            Assert.Equal("#fff", converter.Convert(8, null, null, null));

            // Logging out clears the session keys, not the favourites.
            Settings.Token = "t";
            Settings.UserName = "5551112233";
            Settings.ClearEverything();
            Assert.Equal("", Settings.Token);
            Assert.Equal("", Settings.UserName);
            Assert.True(FavoriteProductHelper.IsHasProduct(7));
        }

        [Fact]
        public void PublishedStatusNamesEachState()
        {
            var converter = new PublishedToStatusConverter();
            Assert.Equal("Yayında", converter.Convert(true, null, null, null));
            Assert.Equal("Yayında Değil", converter.Convert(false, null, null, null));
            // Null gives "#Belirsiz", the status the back-office list shows for a request saved
            // with no published value.
            Assert.Equal("#Belirsiz", converter.Convert(null, null, null, null));
        }
    }
}
