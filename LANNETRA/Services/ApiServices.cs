using LANNETRA.Common.Models;
using LANNETRA.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace LANNETRA.Services
{
    /// <summary>
    /// Client of the hotel's web API. The URL of a call is its four parts joined in order; only a
    /// 2xx answer is a success, and then Result holds its body read as TResult.
    /// </summary>
    public class ApiServices
    {
        public Response CheckConnection()
        {
            return CheckConnectionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Any HTTP answer from the API server, whatever its status, means it can be reached. The
        /// short timeout keeps the offline path quick.
        /// </summary>
        public async Task<Response> CheckConnectionAsync()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) })
                {
                    await client.GetAsync(MainViewModel.GetInstance().UrlAPIService).ConfigureAwait(false);
                }
                return new Response { IsSuccess = true };
            }
            catch (Exception)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = "Impossibile raggiungere il server. Controllare la connessione a Internet."
                };
            }
        }

        /// <summary>
        /// OAuth password grant. A refused grant gives null.
        /// </summary>
        public async Task<TokenResponse> GetToken(string url, string username, string password)
        {
            using (var client = new HttpClient())
            {
                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "grant_type", "password" },
                    { "username", username },
                    { "password", password }
                });
                var response = await client.PostAsync(url, content);
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                var result = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<TokenResponse>(result);
            }
        }

        public async Task<Response> PostResponse<TRequest, TResult>(string urlBase, string prefix, string controller, string method, TRequest body)
        {
            return await Post<TResult>(urlBase + prefix + controller + method, body, null, null);
        }

        public async Task<Response> PostResponseTO<TResult>(string urlBase, string prefix, string controller, string method, string tokenType, string accessToken)
        {
            return await Post<TResult>(urlBase + prefix + controller + method, null, tokenType, accessToken);
        }

        public async Task<Response> PostResponseTO<TRequest, TResult>(string urlBase, string prefix, string controller, string method, TRequest body, string tokenType, string accessToken)
        {
            return await Post<TResult>(urlBase + prefix + controller + method, body, tokenType, accessToken);
        }

        /// <summary>
        /// POST of body as JSON (none when null), with the Authorization header when a token is
        /// given. A refusal's Message is the server's text, sent as a JSON string or as plain text.
        /// </summary>
        private async Task<Response> Post<TResult>(string url, object body, string tokenType, string accessToken)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    if (accessToken != null)
                    {
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(tokenType, accessToken);
                    }
                    var content = body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync(url, content);
                    var result = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        string message;
                        try
                        {
                            message = JsonConvert.DeserializeObject<string>(result);
                        }
                        catch (JsonException)
                        {
                            message = result;
                        }
                        return new Response
                        {
                            IsSuccess = false,
                            Message = string.IsNullOrEmpty(message) ? response.ReasonPhrase : message
                        };
                    }
                    return new Response
                    {
                        IsSuccess = true,
                        Result = JsonConvert.DeserializeObject<TResult>(result)
                    };
                }
            }
            catch (Exception ex)
            {
                return new Response
                {
                    IsSuccess = false,
                    Message = ex.Message
                };
            }
        }
    }
}
