/*
 * Wraps HTTP calls to the server. GetClient builds an HttpClient that carries the stored bearer
 * token; Get, Delete, Post and Put prefix Constraints.BaseUrl, send JSON and deserialize the reply
 * into the requested type. Those four catch every exception and return default on failure, so
 * reference results arrive as null. Put also signs the user out on 401. GetAccessToken trades a
 * username and password for a token using its own client and blocks until the reply arrives.
 */
using Acr.UserDialogs;
using NorraLix.Models.Services;
using NorraLix.Views;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorraLix.Helpers
{
    #region Public Classes

    public class ServiceManager
    {
        #region Public Methods

        /// <summary>
        /// Each call creates a new client and reads the token from Settings at that moment, so a
        /// token saved later applies only to clients made afterwards.
        /// </summary>
        public HttpClient GetClient()
        {
            var client = new HttpClient();
            client.DefaultRequestHeaders.Add("Accept", "application/json");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", Settings.Token);
            return client;
        }

        public async Task<T> Get<T>(string urlParam)
        {
            try
            {
                using (var client = GetClient())
                {
                    var response = await client.GetAsync(Constraints.BaseUrl + urlParam);

                    // The body is read before the status check, but only a success status
                    // (200–299) is deserialized.
                    var json = await response.Content.ReadAsStringAsync();

                    if (response.IsSuccessStatusCode)
                    {
                        return JsonConvert.DeserializeObject<T>(json);
                    }

                    return default(T);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public async Task<T> Delete<T>(string urlExtension)
        {
            try
            {
                using (var client = GetClient())
                {
                    var response = await client.DeleteAsync(Constraints.BaseUrl + urlExtension);

                    // Only a success status deserializes the body; a null model and every failure
                    // alike give default(T).
                    if (response.IsSuccessStatusCode)
                    {
                        var model = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                        if (model != null)
                        {
                            return model;
                        }

                        return default(T);
                    }
                    return default(T);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public async Task<K> Post<T, K>(T request, string urlparam)
        {
            try
            {
                using var client = GetClient();
                var json = JsonConvert.SerializeObject(request);
                var response = await client.PostAsync(Constraints.BaseUrl + urlparam, new StringContent(json, Encoding.UTF8, "application/json"));

                // Only exactly 200 counts; other success codes such as 201 fall through to
                // default(K).
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var responseJson = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<K>(responseJson);
                }
            }
            catch (Exception)
            {
                return default(K);
            }
            return default(K);
        }

        public async Task<K> Put<T, K>(T request, string urlparam)
        {
            try
            {
                using var client = GetClient();
                var json = JsonConvert.SerializeObject(request);

                var response = await client.PutAsync(Constraints.BaseUrl + urlparam, new StringContent(json, Encoding.UTF8, "application/json"));
                // On 401 the sign-out is queued on the main thread: it clears stored settings and
                // the current customer and vendor, shows a toast and sets StartPage as the main
                // page. The method returns default(K) without waiting for it.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Settings.ClearEverything();
                        App.CurrentCustomer = null;
                        App.CurrentVendor = null;
                        UserDialogs.Instance.Toast("Lütfen sisteme giriş yapınız.");
                        Application.Current.MainPage = new StartPage();
                    });

                    return default(K);
                }

                // As in Post, only exactly 200 is deserialized.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var responseJson = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<K>(responseJson);
                }
            }
            catch (Exception)
            {
                return default(K);
            }
            return default(K);
        }

        public Token GetAccessToken(string username, string password)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(Constraints.BaseUrl);
                // Does not use GetClient, so no bearer header is sent; the URL is the base plus
                // the token path.
                var request = new HttpRequestMessage(HttpMethod.Post, string.Format(Constraints.BaseUrl + Constraints.Token));
                // Null credentials become empty strings, and both are URL-escaped, so "a b" is
                // sent as a%20b.
                request.Content = new StringContent(string.Format("grant_type=password&username={0}&password={1}", Uri.EscapeDataString(username ?? string.Empty), Uri.EscapeDataString(password ?? string.Empty)), Encoding.UTF8, "application/x-www-form-urlencoded");
                // Waits on .Result for both the send and the read, and nothing here catches, so
                // failures reach the caller wrapped in AggregateException.
                return JsonConvert.DeserializeObject<Token>(client.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
            }
        }

        #endregion Public Methods
    }

    #endregion Public Classes
}
