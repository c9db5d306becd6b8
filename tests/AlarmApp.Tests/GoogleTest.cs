/*
 * Each test gets a new StandInServer, so both calendars start with no events and its changes never
 * reach another test. The credential folders are read by reflection from the two Google service
 * classes, so the token is copied exactly where each class looks for it. Dispose runs in reverse
 * order: it stops the server, removes the tokens and the secret, and then lets DataFilesTest clear
 * the data files and reload the settings.
 */
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json.Nodes;
using AlarmApp.Core;
using AlarmApp.Persistence;
using GoogleStandIn;
using Microsoft.AspNetCore.Builder;

namespace AlarmApp.Tests;

/// <summary>
/// Starts the stand-in server on a free loopback port, leaves what a finished sign-in leaves (the
/// client secret and the stored token in each service's own credential folder) and points the
/// settings at the stand-in.
/// </summary>
public abstract class GoogleTest : DataFilesTest
{
    protected const string TokenFileName = "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user";
    protected const string AlarmCalendar = "alarms@stand-in";
    protected const string RepeatCalendar = "repeat-alarms@stand-in";
    protected static readonly string[] CredentialFolders =
    {
        CredentialFolder(typeof(GoogleCalendarService), "CredentialFolderPath"),
        CredentialFolder(typeof(CalendarSyncService), "CredentialDirectory"),
    };

    private readonly WebApplication _server;
    protected readonly string Url;

    protected GoogleTest()
    {
        // Port 0 lets the OS pick a free port, and the chosen address is read back from Urls once
        // the server has started.
        _server = StandInServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        _server.StartAsync().GetAwaiter().GetResult();
        Url = _server.Urls.Single() + "/";
        // The secret is copied by a relative path into the current directory, unlike the data
        // files, which go under BaseDir.
        File.Copy(PathOf("sign-in/client_secret.json"), "client_secret.json", true);
        PlaceToken();
        // Both settings classes get the server address, because each service class takes its own.
        SettingsManager.Current.GoogleApiBaseUri = Url;
        SettingsStore.GetSettings().GoogleApiBaseUri = Url;
    }

    protected static void PlaceToken()
    {
        foreach (var folder in CredentialFolders)
        {
            Directory.CreateDirectory(folder);
            File.Copy(PathOf("sign-in/" + TokenFileName), Path.Combine(folder, TokenFileName), true);
        }
    }

    /// <summary>
    /// The stand-in's own listing of a calendar, cancelled events included.
    /// </summary>
    protected async Task<JsonArray> ListingAsync(string calendarId)
    {
        using var client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", StandInServer.AccessToken);
        var json = await client.GetStringAsync(Url + "calendars/" + Uri.EscapeDataString(calendarId) + "/events?showDeleted=true");
        return JsonNode.Parse(json)!["items"]!.AsArray();
    }

    public override void Dispose()
    {
        _server.StopAsync().GetAwaiter().GetResult();
        foreach (var folder in CredentialFolders) File.Delete(Path.Combine(folder, TokenFileName));
        File.Delete("client_secret.json");
        base.Dispose();
    }

    private static string CredentialFolder(Type service, string field) =>
        (string)service.GetField(field, BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
}
