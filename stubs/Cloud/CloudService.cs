// Stand-in for the work of the cloud service behind the app's RestClient: sign-in
// (json/authenticate, identity/isTokenValid) with accounts from the data folder, the service URL,
// the model list, documents and images from the data folder, product information by serial number,
// parameter backups kept in memory (search, get, register, edit comment, delete) and the upload of
// the operation history. Replies carry the fields and result codes the client parses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Cloud
{
    /// <summary>Result codes of the drive API ("result" of every JSON reply).</summary>
    public static class CloudResult
    {
        /// <summary>Success. Compared as a number by most callers and as "000" by the history upload.</summary>
        public const string Success = "000";
        /// <summary>No such backup, product or file.</summary>
        public const string NoData = "001";
        /// <summary>The request body lacks what the call needs.</summary>
        public const string RequestError = "002";
        /// <summary>The backup belongs to another account.</summary>
        public const string AccessViolation = "003";
    }

    /// <summary>A backup registered through POST backups/.</summary>
    public sealed class CloudBackup
    {
        public string CloudBackupId;
        public string Account;
        public JsonObject Data;
    }

    /// <summary>An operation history file uploaded through POST histories/operations/.</summary>
    public sealed class UploadedHistory
    {
        public string Account;
        public string FileName;
        public byte[] Content;
        public DateTime Received;
    }

    public sealed class CloudService
    {
        /// <summary>Host of the sign-in API in the app's test mode (WebControlDefine.ChangeTestMode).</summary>
        public const string SignInHost = "testapi.sample-portal.example";
        /// <summary>Host of the session API in the app's test mode.</summary>
        public const string SessionHost = "testsso.sample-portal.example";
        /// <summary>Host of the drive API, its documents and images in the app's test mode.</summary>
        public const string DriveHost = "testwww.sample-devices.example";

        private const string SignInPath = "/common/v1/json/authenticate";
        private const string SessionPath = "/OpenAM-11.0.0/identity/isTokenValid";
        private const string DrivePath = "/drive/v1";
        private const string TicketCookie = "iPlanetDirectoryPro";
        private const string HistoryField = "operations_history_file";

        private readonly string dataFolder;
        private readonly string contentsFolder;
        private readonly object sync = new object();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private readonly List<CloudBackup> backups = new List<CloudBackup>();
        private readonly List<UploadedHistory> histories = new List<UploadedHistory>();
        private int lastBackupId;

        public CloudService(string dataFolder)
        {
            this.dataFolder = Path.GetFullPath(dataFolder);
            contentsFolder = Path.Combine(this.dataFolder, "contents");
            if (!Directory.Exists(this.dataFolder))
            {
                throw new DirectoryNotFoundException("cloud data folder not found: " + this.dataFolder);
            }
        }

        /// <summary>Backups registered so far (a copy).</summary>
        public IReadOnlyList<CloudBackup> Backups
        {
            get { lock (sync) { return backups.ToList(); } }
        }

        /// <summary>Operation histories uploaded so far (a copy).</summary>
        public IReadOnlyList<UploadedHistory> OperationHistories
        {
            get { lock (sync) { return histories.ToList(); } }
        }

        /// <summary>Routes one request on host and path.</summary>
        public CloudResponse Handle(CloudRequest request)
        {
            string path = request.Path;
            if (request.Host == SignInHost && path == SignInPath && request.Method == "POST")
            {
                return Authenticate(request);
            }
            if (request.Host == SessionHost && path == SessionPath && request.Method == "POST")
            {
                return IsTokenValid(request);
            }
            if (request.Host == DriveHost && path.StartsWith(DrivePath + "/"))
            {
                var segments = path.Substring(DrivePath.Length + 1).TrimEnd('/').Split('/');
                return HandleDrive(request, segments);
            }
            return NotFound();
        }

        private CloudResponse HandleDrive(CloudRequest request, string[] s)
        {
            string method = request.Method;
            switch (s[0])
            {
                case "services" when s.Length == 2 && method == "GET":
                    return Json(new JsonObject { ["result"] = CloudResult.Success, ["url"] = ServiceUrl(request) });
                case "contents" when s.Length >= 3 && method == "GET":
                    return Content(request, s);
                case "products" when s.Length == 4 && s[1] == "public" && method == "GET":
                    return Product(s[2], false);
            }

            string account = AccountOf(request);
            if (account == null)
            {
                return Json(new JsonObject { ["code"] = 401, ["reason"] = "Unauthorized" }, 401);
            }
            switch (s[0])
            {
                case "models" when s.Length == 3 && method == "GET":
                    return ModelList(request, s[1]);
                case "products" when s.Length == 3 && method == "GET":
                    return Product(s[1], true);
                case "backups" when s.Length == 2 && s[1] == "search" && method == "POST":
                    return SearchBackups(request, account);
                case "backups" when s.Length == 1 && method == "POST":
                    return RegisterBackup(request, account);
                case "backups" when s.Length == 2 && method == "GET":
                    return GetBackup(s[1], account);
                case "backups" when s.Length == 2 && method == "PUT":
                    return EditBackupComment(request, s[1], account);
                case "backups" when s.Length == 2 && method == "DELETE":
                    return DeleteBackup(s[1], account);
                case "histories" when s.Length == 2 && s[1] == "operations" && method == "POST":
                    return UploadHistory(request, account);
            }
            return NotFound();
        }

        #region sign-in

        /// <summary>
        /// json/authenticate: the account and password come as X-OpenAM-Username/Password headers.
        /// A known pair gets a fresh token; anything else gets a reply without tokenId, which the
        /// client reports as an unknown account or wrong password.
        /// </summary>
        private CloudResponse Authenticate(CloudRequest request)
        {
            string user = request.Header("X-OpenAM-Username");
            string password = request.Header("X-OpenAM-Password");
            var entry = FindAccount(user);
            if (entry == null || (string)entry["password"] != password)
            {
                // A failed sign-in is sent here with HTTP status 200, because Json defaults to
                // 200. OpenAM, whose authenticate path this host serves, answers a failed
                // authentication with HTTP status 401 and this same code, reason and message in
                // the body.
                return Json(new JsonObject { ["code"] = 401, ["reason"] = "Unauthorized", ["message"] = "Authentication Failed" });
            }
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            lock (sync)
            {
                tokens[token] = (string)entry["account"];
            }
            return Json(new JsonObject { ["tokenId"] = token, ["successUrl"] = "/" });
        }

        /// <summary>identity/isTokenValid: "boolean=true" only for a token this server issued.</summary>
        private CloudResponse IsTokenValid(CloudRequest request)
        {
            string token = request.Cookie(TicketCookie) ?? FormValue(request.BodyText, "tokenid");
            bool valid;
            lock (sync)
            {
                valid = token != null && tokens.ContainsKey(token);
            }
            return CloudResponse.Text(valid ? "boolean=true\r\n" : "boolean=false\r\n", "text/plain; charset=utf-8");
        }

        /// <summary>Account of the ticket cookie, or null when the ticket is missing or unknown.</summary>
        private string AccountOf(CloudRequest request)
        {
            string token = request.Cookie(TicketCookie);
            lock (sync)
            {
                return token != null && tokens.TryGetValue(token, out var account) ? account : null;
            }
        }

        private JsonObject FindAccount(string account)
        {
            if (string.IsNullOrEmpty(account))
            {
                return null;
            }
            return ReadJsonArray("accounts.json").OfType<JsonObject>()
                .FirstOrDefault(a => string.Equals((string)a["account"], account, StringComparison.OrdinalIgnoreCase));
        }

        private static string FormValue(string body, string name)
        {
            foreach (var pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == name)
                {
                    return Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            return null;
        }

        #endregion

        #region model list, documents, images

        private static string ServiceUrl(CloudRequest request) => "http://" + request.Host + DrivePath;

        /// <summary>
        /// models/{area}/{version}: the model list of the data folder, its userregion set to the
        /// requested area (the client refuses any other) and its relative content bases made absolute
        /// on this host.
        /// </summary>
        private CloudResponse ModelList(CloudRequest request, string area)
        {
            var doc = XDocument.Load(Path.Combine(dataFolder, "modelList.xml"));
            var root = doc.Root;
            var region = root.Element("userregion");
            if (region == null)
            {
                region = new XElement("userregion");
                root.AddFirst(region);
            }
            region.Value = area;
            string service = ServiceUrl(request) + "/";
            var listUrl = root.Element("documentListURL");
            if (listUrl != null && !listUrl.Value.Contains("://"))
            {
                listUrl.Value = service + listUrl.Value;
            }
            foreach (var contents in root.Descendants("contents"))
            {
                var attribute = contents.Attribute("base");
                if (attribute != null && !attribute.Value.Contains("://"))
                {
                    attribute.Value = service + attribute.Value;
                }
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success, ["modellist"] = doc.ToString() });
        }

        /// <summary>
        /// contents/{model}/{file...}: a document in the language of the "language" header
        /// (contents/{model}/{language}/{file}, else the eng copy), or a file common to all
        /// languages such as an image (contents/{model}/{file}). 404 when there is none.
        /// </summary>
        private CloudResponse Content(CloudRequest request, string[] s)
        {
            string model = s[1];
            string rest = string.Join("/", s.Skip(2));
            string language = request.Header("language");
            var candidates = new List<string>();
            if (!string.IsNullOrEmpty(language))
            {
                candidates.Add(Path.Combine(contentsFolder, model, language, rest));
            }
            candidates.Add(Path.Combine(contentsFolder, model, "eng", rest));
            candidates.Add(Path.Combine(contentsFolder, model, rest));
            foreach (var candidate in candidates.Select(Path.GetFullPath))
            {
                if (candidate.StartsWith(contentsFolder + Path.DirectorySeparatorChar) && File.Exists(candidate))
                {
                    return new CloudResponse { ContentType = ContentType(candidate), Body = File.ReadAllBytes(candidate) };
                }
            }
            return NotFound();
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".xml": return "application/xml; charset=utf-8";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".html": return "text/html; charset=utf-8";
                default: return "application/octet-stream";
            }
        }

        #endregion

        #region products

        /// <summary>Fields the public product call leaves out: they belong to the owner's registration.</summary>
        private static readonly string[] RegistrationFields =
            { "registered_product_id", "current_firmver", "update_time", "update_user", "comment" };

        /// <summary>products/[public/]{serial}/{lang}: product information of the data folder.</summary>
        private CloudResponse Product(string serialNo, bool signedIn)
        {
            var product = ReadJsonArray("products.json").OfType<JsonObject>()
                .FirstOrDefault(p => (string)p["serial_no"] == serialNo);
            if (product == null)
            {
                return Json(new JsonObject { ["result"] = CloudResult.NoData });
            }
            var info = (JsonObject)product.DeepClone();
            if (!signedIn)
            {
                foreach (var field in RegistrationFields)
                {
                    info.Remove(field);
                }
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success, ["product_info"] = info });
        }

        #endregion

        #region backups

        /// <summary>backups/search {"self_flag","max_search_num"}: newest first, own backups when self_flag.</summary>
        private CloudResponse SearchBackups(CloudRequest request, string account)
        {
            var body = ParseBody(request);
            if (body == null)
            {
                return Json(new JsonObject { ["result"] = CloudResult.RequestError });
            }
            bool self = body["self_flag"]?.GetValue<bool>() ?? true;
            int max = body["max_search_num"]?.GetValue<int>() ?? 100;
            var list = new JsonArray();
            lock (sync)
            {
                foreach (var backup in backups.Where(b => !self || b.Account == account)
                             .OrderByDescending(b => (string)b.Data["update_date"], StringComparer.Ordinal)
                             .Take(max))
                {
                    list.Add(ListInfo(backup));
                }
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success, ["list_info"] = list });
        }

        /// <summary>One list_info entry: the fields of the app's BackupParameterItem.</summary>
        private JsonObject ListInfo(CloudBackup backup)
        {
            var d = backup.Data;
            var owner = FindAccount(backup.Account);
            return new JsonObject
            {
                ["appbackup_id"] = (string)d["appbackup_id"],
                ["cloudbackup_id"] = backup.CloudBackupId,
                ["language"] = (string)d["language"],
                ["update_date"] = (string)d["update_date"],
                ["product_name"] = (string)d["product_name"],
                ["product_identify"] = (string)d["product_identify"],
                ["serial_no"] = (string)d["serial_no"],
                ["software_version"] = (string)d["soft_version"],
                ["comment"] = (string)d["comment"],
                ["user_id"] = (string)owner?["user_id"],
                ["nickname"] = (string)owner?["nickname"],
                ["product_type"] = (string)d["product_type"],
                ["product_nickname"] = (string)d["product_nickname"],
                ["control_mode"] = (string)d["control_mode"],
                ["capacity"] = (string)d["capacity"],
                ["initialize_mode"] = (string)d["initialize_mode"],
                ["attached_documents"] = new JsonArray(),
            };
        }

        /// <summary>
        /// backups/ (the app's RegistBackupJson): stored with a new cloud id, or in place of the
        /// account's backup with the same appbackup_id, keeping that one's cloud id.
        /// </summary>
        private CloudResponse RegisterBackup(CloudRequest request, string account)
        {
            var body = ParseBody(request);
            if (body == null || string.IsNullOrEmpty((string)body["appbackup_id"]) || body["backup_param"] == null)
            {
                return Json(new JsonObject { ["result"] = CloudResult.RequestError });
            }
            string id;
            lock (sync)
            {
                var existing = backups.FirstOrDefault(b => b.Account == account && (string)b.Data["appbackup_id"] == (string)body["appbackup_id"]);
                if (existing != null)
                {
                    existing.Data = body;
                    id = existing.CloudBackupId;
                }
                else
                {
                    id = (++lastBackupId).ToString("D10");
                    backups.Add(new CloudBackup { CloudBackupId = id, Account = account, Data = body });
                }
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success, ["cloudbackup_id"] = id });
        }

        /// <summary>backups/{id} GET: the backup data and its parameter lines.</summary>
        private CloudResponse GetBackup(string id, string account)
        {
            lock (sync)
            {
                var backup = FindBackup(id, account, out var refused);
                if (refused != null)
                {
                    return refused;
                }
                var lines = new JsonArray();
                foreach (var line in (backup.Data["list_detail_info"]?["parameter_info"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    lines.Add(new JsonObject
                    {
                        ["param_no"] = (string)line["param_no"],
                        ["param_name"] = (string)line["param_name"],
                        ["value"] = (string)line["value"],
                        ["unit"] = (string)line["unit"],
                        ["select_setting"] = line["select_setting"]?.GetValue<int>() ?? 0,
                        ["kind"] = (string)line["kind"],
                    });
                }
                return Json(new JsonObject
                {
                    ["result"] = CloudResult.Success,
                    ["backup_param"] = (string)backup.Data["backup_param"],
                    ["parameter_info"] = lines,
                });
            }
        }

        /// <summary>backups/{id} PUT {"comment"}: changes the comment only.</summary>
        private CloudResponse EditBackupComment(CloudRequest request, string id, string account)
        {
            var body = ParseBody(request);
            if (body == null || body["comment"] == null)
            {
                return Json(new JsonObject { ["result"] = CloudResult.RequestError });
            }
            lock (sync)
            {
                var backup = FindBackup(id, account, out var refused);
                if (refused != null)
                {
                    return refused;
                }
                backup.Data["comment"] = (string)body["comment"];
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success });
        }

        /// <summary>backups/{id} DELETE.</summary>
        private CloudResponse DeleteBackup(string id, string account)
        {
            lock (sync)
            {
                var backup = FindBackup(id, account, out var refused);
                if (refused != null)
                {
                    return refused;
                }
                backups.Remove(backup);
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success });
        }

        /// <summary>Finds a backup of the account; otherwise sets the refusal to send.</summary>
        private CloudBackup FindBackup(string id, string account, out CloudResponse refused)
        {
            var backup = backups.FirstOrDefault(b => b.CloudBackupId == id);
            refused = backup == null ? Json(new JsonObject { ["result"] = CloudResult.NoData })
                : backup.Account != account ? Json(new JsonObject { ["result"] = CloudResult.AccessViolation })
                : null;
            return backup;
        }

        #endregion

        #region operation history

        /// <summary>histories/operations/: keeps the multipart field "operations_history_file".</summary>
        private CloudResponse UploadHistory(CloudRequest request, string account)
        {
            var part = MultipartFile(request, HistoryField, out string fileName);
            if (part == null)
            {
                return Json(new JsonObject { ["result"] = CloudResult.RequestError });
            }
            lock (sync)
            {
                histories.Add(new UploadedHistory { Account = account, FileName = fileName, Content = part, Received = DateTime.UtcNow });
            }
            return Json(new JsonObject { ["result"] = CloudResult.Success });
        }

        /// <summary>The content of the multipart/form-data part with the given field name (quoted or not).</summary>
        private static byte[] MultipartFile(CloudRequest request, string field, out string fileName)
        {
            fileName = null;
            string type = request.Header("Content-Type") ?? string.Empty;
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (!type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) || at < 0)
            {
                return null;
            }
            string boundary = type.Substring(at + "boundary=".Length).Split(';')[0].Trim().Trim('"');
            byte[] body = request.Body;
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] headEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            int pos = IndexOf(body, delimiter, 0);
            while (pos >= 0)
            {
                int headStart = pos + delimiter.Length + 2;
                int next = IndexOf(body, delimiter, headStart);
                int split = headStart < body.Length ? IndexOf(body, headEnd, headStart) : -1;
                if (next < 0 || split < 0 || split > next)
                {
                    return null;
                }
                string head = Encoding.UTF8.GetString(body, headStart, split - headStart);
                string name = DispositionValue(head, "name");
                if (name == field)
                {
                    fileName = DispositionValue(head, "filename");
                    int contentStart = split + headEnd.Length;
                    int contentEnd = next - 2;  // the CRLF before the delimiter
                    return body.Skip(contentStart).Take(Math.Max(0, contentEnd - contentStart)).ToArray();
                }
                pos = next;
            }
            return null;
        }

        private static string DispositionValue(string head, string key)
        {
            foreach (var line in head.Split(new[] { "\r\n" }, StringSplitOptions.None))
            {
                if (!line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (var piece in line.Substring(line.IndexOf(':') + 1).Split(';'))
                {
                    var kv = piece.Split(new[] { '=' }, 2);
                    if (kv.Length == 2 && kv[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        return kv[1].Trim().Trim('"');
                    }
                }
            }
            return null;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = Math.Max(0, from); i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region helpers

        private JsonArray ReadJsonArray(string file)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, file))) as JsonArray ?? new JsonArray();
        }

        private static JsonObject ParseBody(CloudRequest request)
        {
            try
            {
                return JsonNode.Parse(request.BodyText) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Writes '<', '>' and quotes of the XML the model list carries as they are, not as \u escapes.</summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static CloudResponse Json(JsonNode node, int status = 200)
            => CloudResponse.Text(node.ToJsonString(JsonOptions), "application/json; charset=utf-8", status);

        private static CloudResponse NotFound() => CloudResponse.Text("not found\n", "text/plain; charset=utf-8", 404);

        #endregion
    }
}
