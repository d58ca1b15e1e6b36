// Game server stand-in: the app's rank service (HTTPS on 127.0.0.1:5025, GET /QyServer/qy.json?pid=..&token=..
// &userCode=..&param=..) with a self-signed certificate made at start. pid=20001: the fighting-capacity ranking, a
// page of it and, on page 0, the caller's own row first (the app's My_Rank); pid=20051: the MAC of the caller's bound
// cue. The caller is the user whose userCode and token the query names; param is the request's JSON as the
// activity encodes it (Base64url). A body is a one-element JSON array; the ranking's values are all strings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;

public partial class GameServer
{
    public const int RankPort = 5025;
    TcpListener rankListener;
    static readonly X509Certificate2 Certificate = SelfSigned();

    static X509Certificate2 SelfSigned()
    {
        using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
        {
            CertificateRequest request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
            SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        }
    }

    // one GET per connection
    void ServeRank(TcpClient client)
    {
        using (client)
        using (SslStream ssl = new SslStream(client.GetStream()))
        {
            try
            {
                ssl.AuthenticateAsServer(Certificate);
                StreamReader reader = new StreamReader(ssl, Encoding.ASCII);
                string[] line = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string status = "200 OK", body;
                lock (this)
                {
                    if (Log != null) Log.WriteLine("rank " + string.Join(" ", line));
                    body = line.Length > 1 ? Rank(line[1]) : null;
                }
                if (body == null) status = "403 Forbidden";
                byte[] data = Encoding.UTF8.GetBytes(body ?? "");
                ssl.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                    + data.Length + "\r\nConnection: close\r\n\r\n"));
                ssl.Write(data);
            }
            catch (IOException) { }
            catch (AuthenticationException) { }
        }
    }

    // the body for the request target, null when the path, the pid or the caller is not known
    string Rank(string target)
    {
        int q = target.IndexOf('?');
        if (q < 0 || target.Substring(0, q) != "/QyServer/qy.json") return null;
        Dictionary<string, string> query = new Dictionary<string, string>();
        foreach (string pair in target.Substring(q + 1).Split('&'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0) query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
        }
        string pid, code, token;
        query.TryGetValue("pid", out pid);
        query.TryGetValue("userCode", out code);
        query.TryGetValue("token", out token);
        User u = users.Values.FirstOrDefault(x => x.userCode == code);
        if (u == null || u.token == "" || u.token != token) return null;
        JsonObject data = new JsonObject();
        switch (pid)
        {
            case "20051":
                if (u.cueMac != "") data["macCode"] = u.cueMac;
                break;
            case "20001":
                JsonObject param = JsonNode.Parse(Decode(query["param"])).AsObject();
                List<User> ranked = users.Values.OrderByDescending(Capacity).ThenBy(x => x.playerCode).ToList();
                JsonArray rows = new JsonArray();
                if ((int)param["pageNow"] == 0) rows.Add(RankRow(ranked, u));
                foreach (User r in Page(ranked, (int)param["pageSize"], (int)param["pageNow"])) rows.Add(RankRow(ranked, r));
                data["user_fighting_capacity_rank"] = rows;
                break;
            default:
                return null;
        }
        return Text(new JsonArray(new JsonObject { ["data"] = data }));
    }

    static JsonObject RankRow(List<User> ranked, User u)
    {
        return new JsonObject
        {
            ["rank"] = (ranked.IndexOf(u) + 1).ToString(),
            ["iconType"] = "0",
            ["icon"] = u.photo,
            ["uname"] = u.playerName,
            ["sex"] = u.sex.ToString(),
            ["circleName"] = u.circleName,
            ["user_fighting_capacity"] = Capacity(u).ToString(),
        };
    }

    // the activity's encoding: Base64url of the UTF-8 text, without padding
    static string Decode(string param)
    {
        string b = param.Replace('-', '+').Replace('_', '/');
        return Encoding.UTF8.GetString(Convert.FromBase64String(b.PadRight(b.Length + (4 - b.Length % 4) % 4, '=')));
    }
}
