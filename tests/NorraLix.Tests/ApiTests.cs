/*
 * Calls CustomerManager, VendorManager and ServiceProposalManager directly, with data set up
 * through Backend, and checks their answers against what the backend then holds. Each test makes
 * its own members, so a member's proposals are only those the test posts.
 */
using System.Linq;
using System.Threading.Tasks;
using NorraLix.BL;
using NorraLix.BL.Customer;
using NorraLix.BL.ServiceProposal;
using NorraLix.Helpers;
using NorraLix.Models;
using Xunit;

namespace NorraLix.Tests
{
    /// <summary>The app's managers against the backend stand-in.</summary>
    public class ApiTests
    {
        [Fact]
        public async Task PasswordChangesOnlyWithTheRightOldPassword()
        {
            var member = Backend.Member();
            // The manager's call goes with the member's token in Settings.Token.
            Settings.Token = Backend.Token(member.User, member.Password);
            var manager = new CustomerManager();
            // Both calls ask for the same new password and only the old one differs, so the false
            // and true answers come from the old-password check.
            CustomerPasswordRequestModel Change(string old) => new CustomerPasswordRequestModel
            {
                CustomerPassword = new CustomerPasswordModel { CustomerId = member.CustomerId, OldPassword = old, NewPassword = "Yeni4567" }
            };

            Assert.False(await manager.ChangePassword(Change("Yanlis000")));
            Assert.True(await manager.ChangePassword(Change(member.Password)));
            Assert.NotNull(Backend.Token(member.User, "Yeni4567"));
            Assert.Null(Backend.Token(member.User, member.Password));
        }

        [Fact]
        public async Task VendorsFilterByCity()
        {
            var ankara = Backend.Member(vendor: true);
            var izmir = Backend.Member();
            // The İzmir vendor is posted straight to the backend with city 35. The filter is
            // checked both ways: the vendor is found, and no returned vendor has another CityId.
            Backend.Send("POST", "/api/apply_vendor", Backend.Token(izmir.User, izmir.Password),
                new { name = "İzmir Firması", city_id = 35, district_id = 3501, category_id = 630 });

            var vendors = (await new VendorManager().GetVendors(cityId: 35)).Vendors;

            Assert.Contains(vendors, v => v.Name == "İzmir Firması");
            Assert.All(vendors, v => Assert.Equal(35, v.CityId));
        }

        [Fact]
        public async Task MyProposalsAreReceivedOnMyRequestsAndGivenByMe()
        {
            var owner = Backend.Member();
            var vendor = Backend.Member(vendor: true);
            // The request and proposal are posted straight to the backend, with no token.
            var request = Backend.Send("POST", "/api/servicerequests", null,
                new { service_request = new { category_id = 620, subcategory_id = 621, comment = "Mutfak tadilatı", customer_id = owner.CustomerId, published = true } });
            var requestId = (int)request["service_requests"][0]["id"];
            Backend.Send("POST", "/api/serviceproposals", null,
                new { service_proposal = new { service_request_id = requestId, customer_id = vendor.CustomerId, min_amount = 100, max_amount = 200, comment = "Yaparız" } });
            var manager = new ServiceProposalManager();

            // The second argument picks the side: 0 gives proposals on the member's requests, 1
            // those the member gave. The owner gave none, so 1 is empty for them.
            var received = (await manager.GetMyProposals(owner.CustomerId, 0)).ServiceProposals;
            var given = (await manager.GetMyProposals(vendor.CustomerId, 1)).ServiceProposals;

            Assert.Equal("Yaparız", Assert.Single(received).Comment);
            Assert.Equal(requestId, Assert.Single(given).ServiceRequestId);
            Assert.Empty((await manager.GetMyProposals(owner.CustomerId, 1)).ServiceProposals);
        }
    }
}
