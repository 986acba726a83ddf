/*
 * Wraps each server endpoint in a one-line method that hands its verb, path and payload to Send.
 * Send does the shared round trip: it builds the address from AppConstants.BaseAddress, sends the
 * payload as JSON, fails on an error status and turns the reply's JSON into the requested type.
 * Parameterised queries go out as POST bodies; only the account and region lists use GET with no
 * body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ralviren.Common;
using Ralviren.Models;

namespace Ralviren.DataServices
{
    /// <summary>
    /// The company server's REST calls, one HTTP call a method. A status other than success
    /// throws, and every caller catches it.
    /// </summary>
    public class RalvirenDataService
    {
        /// <summary>
        /// Static, so every service the view models create, often one per call, sends through this
        /// one client.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public Task<LoginResponse> Login(object credentials) => Send<LoginResponse>(HttpMethod.Post, "api/login", credentials);

        public Task<BaseResponse> SendOTP(object email) => Send<BaseResponse>(HttpMethod.Post, "api/otp", email);

        public Task<BaseResponse> ResetPassword(object reset) => Send<BaseResponse>(HttpMethod.Post, "api/password", reset);

        public Task<BaseResponse> Logout(object user) => Send<BaseResponse>(HttpMethod.Post, "api/logout", user);

        public Task<BaseResponse> ContactUs(object message) => Send<BaseResponse>(HttpMethod.Post, "api/contact", message);

        public Task<BaseResponse> SubmitFeedback(object feedback) => Send<BaseResponse>(HttpMethod.Post, "api/feedback", feedback);

        public Task<List<Feedback>> GetReviews(Dictionary<string, object> param) => Send<List<Feedback>>(HttpMethod.Post, "api/reviews", param);

        public Task<List<QTFeed>> GetQTFeed(Dictionary<string, object> param) => Send<List<QTFeed>>(HttpMethod.Post, "api/qtfeed", param);

        public Task<List<Account>> GetAccountsList() => Send<List<Account>>(HttpMethod.Get, "api/accounts");

        public Task<BaseResponse> SubmitEngagementOverView(object overview) => Send<BaseResponse>(HttpMethod.Post, "api/engagement", overview);

        public Task<List<Engagement>> GetEngagements(Dictionary<string, object> param) => Send<List<Engagement>>(HttpMethod.Post, "api/engagements", param);

        public Task<List<Region>> GetRegions() => Send<List<Region>>(HttpMethod.Get, "api/regions");

        public Task<List<AccountHeatMapStatus>> GetAccountHeatMap(Dictionary<string, object> param) => Send<List<AccountHeatMapStatus>>(HttpMethod.Post, "api/heatmap/accounts", param);

        public Task<List<AccountHeatMapStatus>> GetEngHeatMap(Dictionary<string, object> param) => Send<List<AccountHeatMapStatus>>(HttpMethod.Post, "api/heatmap/engagements", param);

        async Task<T> Send<T>(HttpMethod method, string path, object body = null)
        {
            // The relative path is resolved against BaseAddress, so its trailing slash matters:
            // against a base ending in /app/ the path api/login gives /app/api/login, while a base
            // ending in /app would lose that segment.
            var request = new HttpRequestMessage(method, new Uri(new Uri(AppConstants.BaseAddress), path));
            // GET calls pass no body, so their requests carry no content.
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (var response = await client.SendAsync(request))
            {
                response.EnsureSuccessStatusCode();
                // The reply is read as a string and mapped onto T by Newtonsoft; the using block
                // disposes the response once that is done.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
