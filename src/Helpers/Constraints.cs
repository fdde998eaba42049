/*
 * Holds the server base URL and the relative endpoint paths that the managers append to it. The
 * fields are public static and not readonly, so assigning one changes every later request that
 * reads it. Paths containing {0} or {1} are string.Format templates filled by callers. Several
 * names share one path and differ only in the HTTP verb the caller uses.
 */
namespace NorraLix.Helpers
{
    public class Constraints
    {
        public Constraints()
        {

        }

        /// <summary>
        /// ServiceManager and the managers' direct calls prefix this to each path, so every path
        /// here begins with "/".
        /// </summary>
        public static string BaseUrl = "https://203.0.113.10:9012";
        /// <summary>
        /// ServiceManager.GetAccessToken posts a form-encoded password grant to this path.
        /// </summary>
        public static string Token = "/token";
        public static string Categories = "/api/categories";
        public static string CategoriesCount = "/api/categories/count";
        /// <summary>
        /// Filled with a city id, so 6 gives /api/districts/city/6.
        /// </summary>
        public static string Districts = "/api/districts/city/{0}";
        public static string Cities = "/api/cities";
        /// <summary>
        /// The argument is appended with no separator, so it must supply its own leading "/" or
        /// "?".
        /// </summary>
        public static string GetSubCategories = "/api/categories{0}";
        public static string News = "/api/news";
        public static string GetCategoryCustomerMappings = "/api/categorycustomermappings";
        public static string CreateCategoryCustomerMapping = "/api/categorycustomermappings";
        public static string DeleteCategoryCustomerMapping = "/api/categorycustomermappings";
        public static string CreateSuggestionForm = "/api/suggestionform";
        public static string CreateCustomer = "/api/customers";
        public static string UpdateCustomer = "/api/customers";
        public static string Customer = "/api/customers";
        public static string RemoveCustomerAddress = "/api/customer_address";
        public static string CheckUsernameAvailability = "/api/checkusernameavailability";
        public static string CheckEmailAvailability = "/api/checkemailavailability";
        public static string GetCustomerByUsername = "/api/getcustomerbyusername";
        /// <summary>
        /// Listing, creating, looking up and deleting proposals all use this path; the verb and any
        /// appended id or query pick the action.
        /// </summary>
        public static string ServiceProposalList = "/api/serviceproposals";
        public static string MyServiceProposalList = "/api/serviceproposals/me";
        public static string CreateServiceProposal = "/api/serviceproposals";
        public static string GetProposalById = "/api/serviceproposals";
        public static string GetProposalsByVendor = "/api/serviceproposals";
        public static string DeleteServiceProposal = "/api/serviceproposals";
        public static string ServiceRequests = "/api/servicerequests";
        public static string CreateServiceRequest = "/api/servicerequest";
        public static string UpdateService = "/api/servicerequest";
        public static string DeleteServiceRequest = "/api/service_requests";
        /// <summary>
        /// Takes a customer id, then the random flag; (3, true) formats as
        /// .../customers/3/isRandom/True.
        /// </summary>
        public static string GetFollowingRequest = "/api/followingrequest/customers/{0}/isRandom/{1}";
        /// <summary>
        /// VendorsAll is the list endpoint that receives query filters; Vendors is the
        /// single-vendor template.
        /// </summary>
        public static string VendorsAll = "/api/vendors";
        public static string Vendors = "/api/vendors/{0}";
        public static string VendorPictures = "/api/vendor_pictures";
        public static string ApplyVendor = "/api/apply_vendor";
        public static string LockSmithService = "/api/emergency/lock_smiths_service";
        public static string TowingService = "/api/emergency/towing_service";
        public static string GlazierService = "/api/emergency/glazier_service";
        public static string RoadSideAssistance = "/api/emergency/road_side_assistance";
        public static string TechnicalServices = "/api/emergency/technical_service";

        public static string Products = "/api/products";
        public static string Address = "/api/address";
        public static string PasswordChange = "/api/customers/passwordchange";
        public static string ShoppingCartItems = "/api/shopping_cart_items";
        public static string DeleteShoppingCartItem = "/api/shopping_cart_items";
        public static string Orders = "/api/orders";
        public static string LightOrders = "/api/light_orders";
        /// <summary>
        /// Takes the order id, then the status, so (12, 3) gives
        /// /api/order_status/orders/12/status/3.
        /// </summary>
        public static string StatusChange = "/api/order_status/orders/{0}/status/{1}";
        public static string CreateOrder = "/api/orders";

        /// <summary>
        /// Takes the coupon code first, then the customer id; the code is inserted exactly as
        /// given.
        /// </summary>
        public static string ApplyDiscount = "/api/apply_discount_coupon/couponCode/{0}/customer/{1}";
        public static string SendAtTheDoorNotification = "/api/notify_order_at_the_door";
    }
}
