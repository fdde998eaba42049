// Stands in for the app's backend (Constraints.BaseUrl), which can't be had here. It serves exactly the calls
// the app makes, keeps its data in memory and starts from seed.json with what the app reads but never writes
// (cities, districts, the category tree, news); everything else comes from the app's own posts.
// JSON names are the [JsonProperty] names of the app's models in src/Models.
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Services.ConfigureHttpJsonOptions(o => { o.SerializerOptions.PropertyNamingPolicy = null; o.SerializerOptions.IncludeFields = true; });
var app = builder.Build();
var db = JsonSerializer.Deserialize<Db>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), new JsonSerializerOptions { IncludeFields = true });
var gate = new SemaphoreSlim(1);

// One request at a time; repeated slashes (the app sends "//api/...") are folded before routing.
app.Use(async (c, next) =>
{
    c.Request.Path = new PathString(Regex.Replace(c.Request.Path.Value, "/{2,}", "/"));
    await gate.WaitAsync();
    try { await next(); } finally { gate.Release(); }
});
app.UseRouting();

int Next(string kind) => db.seq[kind] = db.seq.GetValueOrDefault(kind) + 1;
Customer Caller(HttpRequest r) => r.Headers.Authorization.ToString().Split(' ') is [_, var t] && db.tokens.TryGetValue(t, out var id) ? db.customers.Find(c => c.id == id) : null;
Category Cat(int id) => db.categories.Find(c => c.id == id);
bool Under(int id, int ancestor) { for (var c = Cat(id); c != null; c = Cat(c.parent_category_id)) if (c.id == ancestor) return true; return false; }
// The category right below a root (616, 1063): a service request's main category.
int Main(int id) { var c = Cat(id); while (c != null && Cat(c.parent_category_id)?.parent_category_id > 0) c = Cat(c.parent_category_id); return c?.id ?? id; }
// Pictures posted as base64 are kept and served back from this server under /img/{n}.
List<Image> Keep(List<Image> images, HttpRequest r)
{
    foreach (var i in images.Where(i => i.binary != null || i.attachment != null))
    {
        var n = Next("img");
        db.files[n] = (i.binary ?? Convert.FromBase64String(i.attachment), i.mime_type);
        (i.src, i.binary, i.attachment) = ($"{r.Scheme}://{r.Host}/img/{n}", null, null);
    }
    return images;
}
ServiceRequest Sr(ServiceRequest s) { s.vendor = db.vendors.Find(v => v.id == s.vendor_id); s.proposal_count = db.proposals.Count(p => p.service_request_id == s.id); return s; }
Proposal Pr(Proposal p) { p.service_request = Sr(db.requests.Find(s => s.id == p.service_request_id)); return p; }
IResult SaveRequest(ServiceRequest s, int id, HttpRequest r)
{
    if (id != 0 && !db.requests.Exists(x => x.id == id)) return Results.NotFound();
    s.id = id == 0 ? Next("request") : id;
    if (s.subcategory_id != 0) s.category_id = Main(s.subcategory_id);
    (s.category_name, s.subcategory_name, s.service_request_no) = (Cat(s.category_id)?.name, Cat(s.subcategory_id)?.name, s.id.ToString("D6"));
    Keep(s.images, r);
    db.requests.RemoveAll(x => x.id == s.id);
    db.requests.Add(s);
    return Results.Ok(new { service_requests = new[] { Sr(s) } });
}
IResult SaveProduct(Product p, int id, HttpRequest r)
{
    if (id != 0 && !db.products.Exists(x => x.id == id)) return Results.NotFound();
    (p.id, p.category_name) = (id == 0 ? Next("product") : id, Cat(p.category_id)?.name);
    Keep(p.images, r);
    db.products.RemoveAll(x => x.id == p.id);
    db.products.Add(p);
    return Results.Ok(new { products = new[] { p } });
}
IResult Deleted(bool found) => found ? Results.Ok(true) : Results.NotFound();

app.MapGet("/", () => "NorraLix API");
app.MapGet("/contracted-brands", () => Results.Content("<html><body><h1>Anlaşmalı Markalar</h1><ul>" +
    string.Concat(db.vendors.Select(v => $"<li>{WebUtility.HtmlEncode(v.name)}</li>")) + "</ul></body></html>", "text/html; charset=utf-8"));
app.MapGet("/img/{n:int}", (int n) => db.files.TryGetValue(n, out var f) ? Results.File(f.data, f.mime) : Results.NotFound());

// Customers and sign-in
app.MapPost("/token", async (HttpRequest r) =>
{
    var f = await r.ReadFormAsync();
    var c = db.customers.Find(c => c.username == f["username"]);
    if (f["grant_type"] != "password" || c == null || db.passwords[c.id] != f["password"]) return Results.BadRequest(new { error = "invalid_grant" });
    var token = Guid.NewGuid().ToString("N");
    db.tokens[token] = c.id;
    return Results.Ok(new { access_token = token });
});
app.MapPost("/api/customers", (Wrap w) =>
{
    var c = w.customer;
    if (db.customers.Exists(x => x.username == c.username || string.Equals(x.email, c.email, StringComparison.OrdinalIgnoreCase))) return Results.Conflict();
    (c.id, c.vendor_id) = (Next("customer"), 0);
    db.passwords[c.id] = c.password;
    c.password = null;
    db.customers.Add(c);
    return Results.Ok(new { customers = new[] { c } });
});
app.MapGet("/api/checkusernameavailability", (string username) => db.customers.Exists(c => c.username == username) ? Results.Ok() : Results.NotFound());
app.MapGet("/api/checkemailavailability", (string email) => db.customers.Exists(c => string.Equals(c.email, email, StringComparison.OrdinalIgnoreCase)) ? Results.Ok() : Results.NotFound());
app.MapGet("/api/getcustomerbyusername/{username}", (string username) => Results.Ok(new { customers = db.customers.Where(c => c.username == username) }));
app.MapGet("/api/getcustomerbyusername", (HttpRequest r) => Caller(r) is { } c ? Results.Ok(new { customers = new[] { c } }) : Results.NotFound());
app.MapPut("/api/customers/{id:int}", (int id, Wrap w, HttpRequest r) =>
{
    var c = Caller(r);
    if (c?.id != id) return Results.Unauthorized();
    (c.first_name, c.last_name, c.email) = (w.customer.first_name, w.customer.last_name, w.customer.email);
    return Results.Ok(new { customers = new[] { c } });
});
app.MapPost("/api/customers/passwordchange", (Wrap w) =>
{
    var p = w.customer_password;
    if (db.passwords.GetValueOrDefault(p.customer_id) is not { } old || old != p.old_password) return Results.BadRequest();
    db.passwords[p.customer_id] = p.new_password;
    return Results.Ok();
});

// Companies (vendors) and their slider pictures
app.MapMethods("/api/apply_vendor", ["POST", "PUT"], (Vendor v, HttpRequest r) =>
{
    var c = Caller(r);
    if (c == null) return Results.Unauthorized();
    v.id = c.vendor_id != 0 ? c.vendor_id : Next("vendor");
    (v.city_name, v.district_name, v.category_name) = (db.cities.Find(x => x.id == v.city_id)?.name, db.districts.Find(x => x.id == v.district_id)?.name, Cat(v.category_id)?.name);
    db.vendors.RemoveAll(x => x.id == v.id);
    db.vendors.Add(v);
    c.vendor_id = v.id;
    return Results.Ok(new { vendors = new[] { v } });
});
app.MapGet("/api/vendors", (int? cityId, int? districtId, int? categoryId) => Results.Ok(new
{
    vendors = db.vendors.Where(v => (cityId == null || v.city_id == cityId) && (districtId == null || v.district_id == districtId) && (categoryId == null || Under(v.category_id, categoryId.Value)))
}));
app.MapGet("/api/vendors/{id:int}", (int id) => Results.Ok(new { vendors = db.vendors.Where(v => v.id == id) }));
app.MapGet("/api/vendor_pictures", (int vendorId) => Results.Ok(db.pictures.Where(p => p.vendor_id == vendorId).Select(p => new { p.id, p.picture_url })));
app.MapPost("/api/vendor_pictures", (Wrap w, HttpRequest r) =>
{
    var m = w.vendor_picture_mapping;
    Keep([m.image], r);
    db.pictures.Add(new Picture { id = Next("picture"), vendor_id = m.vendor_id, picture_url = m.image.src });
    return Results.Ok(m);
});
app.MapDelete("/api/vendor_pictures/{id:int}", (int id) => Deleted(db.pictures.RemoveAll(p => p.id == id) > 0));

// Catalogue: categories, cities, districts, news
app.MapGet("/api/categories", (int? parentCategoryId, int? parent_category_id) =>
    Results.Ok(new { categories = db.categories.Where(c => c.parent_category_id == (parentCategoryId ?? parent_category_id ?? 0)) }));
app.MapGet("/api/categories/count", (int parentCategoryId) => Results.Ok(new { count = db.categories.Count(c => c.parent_category_id == parentCategoryId) }));
app.MapGet("/api/cities", () => Results.Ok(new { cities = db.cities }));
app.MapGet("/api/districts/city/{cityId:int}", (int cityId) => Results.Ok(new { districts = db.districts.Where(d => d.city_id == cityId).Select(d => new { d.id, d.name }) }));
app.MapGet("/api/news", () => Results.Ok(new { news = db.news }));

// Products
app.MapGet("/api/products", (int? vendorId, int? categoryId, string published, string publishedStatus, int? page, int? limit) => Results.Ok(new
{
    products = db.products.Where(p => (vendorId == null || p.vendor_id == vendorId) && (categoryId == null || Under(p.category_id, categoryId.Value))
            && (p.published || (published != "true" && publishedStatus != "published")))
        .OrderByDescending(p => p.id).Skip(((page ?? 1) - 1) * (limit ?? 50)).Take(limit ?? 50)
}));
app.MapGet("/api/products/{id:int}", (int id) => Results.Ok(new { products = db.products.Where(p => p.id == id) }));
app.MapPost("/api/products", (Wrap w, HttpRequest r) => SaveProduct(w.product, 0, r));
app.MapPut("/api/products/{id:int}", (int id, Wrap w, HttpRequest r) => Caller(r) == null ? Results.Unauthorized() : SaveProduct(w.product, id, r));
app.MapDelete("/api/products/{id:int}", (int id) => Deleted(db.products.RemoveAll(p => p.id == id) > 0));

// Service requests and the proposals made on them
app.MapGet("/api/servicerequests", (int? vendorId, int? categoryId, string published) => Results.Ok(new
{
    service_requests = db.requests.Where(s => (vendorId == null || s.vendor_id == vendorId) && (published != "true" || s.published == true)
            && (categoryId == null || Under(s.subcategory_id, categoryId.Value) || Under(s.category_id, categoryId.Value)))
        .OrderByDescending(s => s.id).Select(Sr)
}));
app.MapPost("/api/servicerequests", (Wrap w, HttpRequest r) => SaveRequest(w.service_request, 0, r));
app.MapPost("/api/servicerequest", (ServiceRequest s, HttpRequest r) => SaveRequest(s, 0, r));
app.MapPut("/api/servicerequests/{id:int}", (int id, Wrap w, HttpRequest r) => Caller(r) == null ? Results.Unauthorized() : SaveRequest(w.service_request, id, r));
app.MapDelete("/api/servicerequests/{id:int}", (int id) => { db.proposals.RemoveAll(p => p.service_request_id == id); return Deleted(db.requests.RemoveAll(s => s.id == id) > 0); });
app.MapPost("/api/serviceproposals", (Wrap w) =>
{
    var p = w.service_proposal;
    if (!db.requests.Exists(s => s.id == p.service_request_id)) return Results.NotFound();
    (p.id, p.created_date) = (Next("proposal"), DateTime.Now);
    p.service_proposal_no = p.id.ToString("D6");
    db.proposals.Add(p);
    return Results.Ok(new { service_proposals = new[] { Pr(p) } });
});
app.MapGet("/api/serviceproposals", (int? serviceRequestId, int? vendorId, int? customerId) => Results.Ok(new
{
    service_proposals = db.proposals.Where(p => (serviceRequestId == null || p.service_request_id == serviceRequestId) && (vendorId == null || p.vendor_id == vendorId)
        && (customerId == null || p.customer_id == customerId)).Select(Pr)
}));
// direction 0: proposals received on the customer's own requests; 1: proposals the customer gave.
app.MapGet("/api/serviceproposals/me", (int customerId, int direction) => Results.Ok(new
{
    service_proposals = db.proposals.Select(Pr).Where(p => direction == 0 ? p.service_request.customer_id == customerId : p.customer_id == customerId)
}));
app.MapDelete("/api/serviceproposals/{id:int}", (int id) => Deleted(db.proposals.RemoveAll(p => p.id == id) > 0));

app.Run();

class Db
{
    public List<City> cities;
    public List<District> districts;
    public List<Category> categories;
    public List<News> news;
    public List<Customer> customers = [];
    public List<Vendor> vendors = [];
    public List<Picture> pictures = [];
    public List<Product> products = [];
    public List<ServiceRequest> requests = [];
    public List<Proposal> proposals = [];
    public Dictionary<int, string> passwords = [];
    public Dictionary<string, int> tokens = [];
    public Dictionary<int, (byte[] data, string mime)> files = [];
    public Dictionary<string, int> seq = [];
}
class City { public int id; public string name; }
class District { public int id, city_id; public string name; }
class Category { public int id, parent_category_id; public string name, meta_keywords; public Image image; }
class News { public string title, short_description; public DateTime start_date; }
class Image { public string src, attachment, mime_type, name; public byte[] binary; }
class Customer { public int id, vendor_id; public string username, first_name, last_name, email, password; public bool active; public List<int> role_ids = []; }
class Password { public int customer_id; public string old_password, new_password; }
class Vendor
{
    public int id, category_id; public int? city_id, district_id;
    public string name, email, phone, address, description, website, instagram, facebook, twitter, linkedin, city_name, district_name,
        category_name, tax_number, tax_office, billing_address, latitude, longitude;
}
class Picture { public int id, vendor_id; public string picture_url; }
class PictureMapping { public int vendor_id; public Image image; }
class Product { public int id, vendor_id, category_id; public string name, full_description, category_name; public decimal price, old_price; public bool published; public List<Image> images = []; }
class ServiceRequest
{
    public int id, category_id, subcategory_id, customer_id, vendor_id, proposal_count; public bool? published; public bool is_completed;
    public string comment, category_name, subcategory_name, service_request_no; public DateTime careated_date, completed_date;
    public List<Image> images = []; public Vendor vendor;
}
class Proposal
{
    public int id, service_request_id, customer_id, vendor_id; public decimal min_amount, max_amount; public string comment, service_proposal_no;
    public DateTime created_date; public ServiceRequest service_request;
}
// The wrappers the app's request models put around their bodies.
class Wrap { public Customer customer; public Password customer_password; public Product product; public ServiceRequest service_request; public Proposal service_proposal; public PictureMapping vendor_picture_mapping; }
