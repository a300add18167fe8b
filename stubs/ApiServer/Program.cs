// Stand-in for the hotel's web API (LANNETRA): the OAuth token endpoint, device registration
// (GetStatusDevice), user permissions (GetUserPermisos) and the figures of each data set.
// Every answer is computed from the data file (read on each request, written back on change).
// Options: --urls <url> (default http://localhost:5080), --data <file> (default data.json next to
// this file), --token-lifetime <seconds> (default 86400).
using LANNETRA.Common.Extensions;
using LANNETRA.Common.Helpers;
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;

// Serves every answer from the JSON file through Store, whose lock serialises plain reads and
// read-modify-write cycles. The token endpoint and GetStatusDevice change the file; the figure
// endpoints registered by MapFigures only read it, after checking that the bearer token is listed
// under Tokens and has not expired. A token is issued only for a user with an active device, and
// expired entries are dropped each time one is issued. An unknown device is stored inactive, and
// IdUsuario and Usuario are returned encrypted with KeyEncripter.Key.
var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://localhost:5080");
}
string projectDir = typeof(Store).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ProjectDir").Value;
var store = new Store(Path.GetFullPath(builder.Configuration["data"] ?? Path.Combine(projectDir, "data.json")));
int tokenLifetime = int.Parse(builder.Configuration["token-lifetime"] ?? "86400");

var app = builder.Build();
Console.WriteLine("LANNETRA ApiServer, data file: " + store.Path);

app.MapPost("/lannetra/token", async (HttpContext ctx) =>
{
    var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
    if (form == null || form["grant_type"] != "password")
    {
        return OAuthError("unsupported_grant_type", "Richiesta non valida: è ammesso solo grant_type=password.");
    }
    string userName = form["username"];
    return store.Change(data =>
    {
        var devices = Store.List<DispositivoModel>(data, "Dispositivos");
        if (string.IsNullOrEmpty(userName) || !devices.Any(d => d.Activo && Same(d.IdUsuario, userName)))
        {
            return OAuthError("invalid_grant", "Nessun dispositivo attivo per questo utente.");
        }
        var issued = DateTime.UtcNow;
        var token = new TokenResponse
        {
            AccessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
            TokenType = "bearer",
            ExpiresIn = tokenLifetime,
            UserName = userName,
            Issued = issued,
            Expires = issued.AddSeconds(tokenLifetime)
        };
        var tokens = Store.List<TokenEntry>(data, "Tokens").Where(t => t.Expires > issued).ToList();
        tokens.Add(new TokenEntry { Token = token.AccessToken, IdUsuario = userName, Expires = token.Expires });
        data["Tokens"] = JToken.FromObject(tokens);
        return Json(token);
    });
});

app.MapPost("/lannetra/api/lannetra/GetStatusDevice", async (HttpContext ctx) =>
{
    var model = await Body<IdDispositivoModel>(ctx);
    if (model == null || string.IsNullOrWhiteSpace(model.IdDispositivo))
    {
        return Refuse(400, "Codice del dispositivo mancante.");
    }
    return store.Change(data =>
    {
        var devices = Store.List<DispositivoModel>(data, "Dispositivos");
        var device = devices.FirstOrDefault(d => d.IdDispositivo == model.IdDispositivo);
        if (device == null)
        {
            device = new DispositivoModel { IdDispositivo = model.IdDispositivo, Activo = false, FechaSolicitud = DateTime.Now };
            devices.Add(device);
        }
        device.Marca = model.Marca;
        device.Modelo = model.Modelo;
        device.Nombre = model.Nombre;
        device.Version = model.Version;
        device.TokenFCM = model.TokenFCM;
        data["Dispositivos"] = JToken.FromObject(devices);
        var answer = JObject.FromObject(device).ToObject<DispositivoModel>();
        answer.IdUsuario = answer.IdUsuario?.EncriptarCadenaDeCaracteres(KeyEncripter.Key);
        answer.Usuario = answer.Usuario?.EncriptarCadenaDeCaracteres(KeyEncripter.Key);
        return Json(answer);
    });
});

MapFigures("/GetUserPermisos", async (ctx, data) =>
{
    var model = await Body<IdUserModel>(ctx);
    var user = Store.List<UsuarioLocalModel>(data, "Usuarios").FirstOrDefault(u => model != null && Same(u.IdUsuario, model.IdUsuario));
    if (user == null)
    {
        return Refuse(404, "Utente sconosciuto.");
    }
    return Json(new UserResponse
    {
        AspNetUsersLANNETRA = user,
        SeguridadOpcionHotel = Store.List<SeguridadOpcionHotelLocalModel>(data, "SeguridadOpcionHotel").Where(s => Same(s.SOH_USUARIO, user.IdUsuario)).OrderBy(s => s.SOH_OPCION).ThenBy(s => s.SOH_HOTEL).ToList()
    });
});
MapFigures("/GetDayFatt", (ctx, data) => Task.FromResult(Json(Store.List<DayFattLocalModel>(data, "DayFatt"))));
MapFigures("/GetDayTecnico", (ctx, data) => Task.FromResult(Json(Store.List<DayTecnicoLocalModel>(data, "DayTecnico"))));
MapFigures("/GetDisponibilita", (ctx, data) => Task.FromResult(Json(Store.List<DisponibilitaLocalModel>(data, "Disponibilita"))));
MapFigures("/GetPercOcc", (ctx, data) => Task.FromResult(Json(Store.List<PercOccLocalModel>(data, "PercOcc"))));
MapFigures("/GetCompAnnoPrec", (ctx, data) => Task.FromResult(Json(Store.List<CompAnnoPrecLocalModel>(data, "CompAnnoPrec"))));
MapFigures("/GetOnlineHotelPage", (ctx, data) => Task.FromResult(Json(OnlinePage(data))));
MapFigures("/GetLANNETRAAllData", (ctx, data) =>
{
    var online = OnlinePage(data);
    return Task.FromResult(Json(new LANNETRAAllData
    {
        CompAnnoPrecLocalModel = Store.List<CompAnnoPrecLocalModel>(data, "CompAnnoPrec"),
        DayFattLocalModel = Store.List<DayFattLocalModel>(data, "DayFatt"),
        DayTecnicoLocalModel = Store.List<DayTecnicoLocalModel>(data, "DayTecnico"),
        PercOccLocalModel = Store.List<PercOccLocalModel>(data, "PercOcc"),
        DisponibilitaLocalModel = Store.List<DisponibilitaLocalModel>(data, "Disponibilita"),
        OnlineHotelLocalModel = online.OnlineHotelModel,
        OnlineHotelTotalLocalModel = online.OnlineHotelTotaleModel,
        OnlineHotelPageModel = online,
        PercOccPlusLocalModel = Store.List<PercOccPlusLocalModel>(data, "PercOccPlus")
    }));
});

app.Run();

// An endpoint under /lannetra/api/lannetra that needs "Authorization: <token_type> <access_token>".
void MapFigures(string method, Func<HttpContext, JObject, Task<IResult>> handler)
{
    app.MapPost("/lannetra/api/lannetra" + method, async (HttpContext ctx) =>
    {
        var data = store.Read();
        string[] header = ctx.Request.Headers.Authorization.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (header.Length != 2 || !header[0].Equals("bearer", StringComparison.OrdinalIgnoreCase))
        {
            return Refuse(401, "Accesso negato: token mancante.");
        }
        var token = Store.List<TokenEntry>(data, "Tokens").FirstOrDefault(t => t.Token == header[1]);
        if (token == null)
        {
            return Refuse(401, "Accesso negato: token non valido.");
        }
        if (token.Expires <= DateTime.UtcNow)
        {
            return Refuse(401, "Accesso negato: token scaduto.");
        }
        return await handler(ctx, data);
    });
}

static OnlineHotelPageModel OnlinePage(JObject data)
{
    return new OnlineHotelPageModel
    {
        OnlineHotelModel = Store.List<OnlineHotelLocalModel>(data, "OnlineHotel"),
        OnlineHotelTotaleModel = Store.List<OnlineHotelTotalLocalModel>(data, "OnlineHotelTotal")
    };
}

static bool Same(string a, string b)
{
    return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
}

static async Task<T> Body<T>(HttpContext ctx) where T : class
{
    string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
    try
    {
        return JsonConvert.DeserializeObject<T>(text);
    }
    catch (JsonException)
    {
        return null;
    }
}

static IResult Json(object value)
{
    return Results.Text(JsonConvert.SerializeObject(value), "application/json; charset=utf-8");
}

static IResult Refuse(int status, string message)
{
    return Results.Text(message, "text/plain; charset=utf-8", statusCode: status);
}

static IResult OAuthError(string error, string description)
{
    return Results.Text(JsonConvert.SerializeObject(new { error, error_description = description }), "application/json; charset=utf-8", statusCode: 400);
}

// The data file: one JSON object whose arrays are read and written by name.
class Store
{
    private readonly object gate = new object();

    public Store(string path)
    {
        Path = path;
    }

    public string Path { get; }

    public JObject Read()
    {
        lock (gate)
        {
            using var reader = new JsonTextReader(new StringReader(File.ReadAllText(Path))) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(reader);
        }
    }

    // Runs change on the file's content and writes the content back.
    public IResult Change(Func<JObject, IResult> change)
    {
        lock (gate)
        {
            var data = Read();
            var result = change(data);
            File.WriteAllText(Path, data.ToString(Formatting.Indented));
            return result;
        }
    }

    public static List<T> List<T>(JObject data, string name)
    {
        return data[name]?.ToObject<List<T>>() ?? new List<T>();
    }
}

class TokenEntry
{
    public string Token { get; set; }
    public string IdUsuario { get; set; }
    public DateTime Expires { get; set; }
}
