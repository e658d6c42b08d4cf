// Stand-in for the QuickSize web API, for local runs and tests: the real API is a server that this repository does not
// have. It answers the routes that the app calls (WebController.WEBAPIURL + route, all POST, bodies as the callers build
// them) with the exact text answers that the callers compare ("true", "0", an id as text, Newtonsoft JSON of the BO
// models). Mails (password tokens, project shares, reports, specs) are written as files to an outbox folder instead of
// being sent; reports and specs are not rendered. Its state lives in the data folder, so it survives restarts:
//   users.json                  the web users (the whole UserModel as sent, with id_web set by this server)
//   connections.json            last connection date and app version per id_web
//   tokens.json                 the password tokens (token, email, id_web, date)
//   projects/index.json         next_id and the stored projects (id, id_web, name, upload_date, sender, guid, file)
//   projects/<id_web>/<id>.qsp  the project files, as uploaded
//   outbox/<timestamp>-<route>.json  one file per mail: date, route, kind, to, subject, body (the request)
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuickSizeBO;
using QuickSizeBO.WebResult;

namespace QuickSize.WebApi
{
    /// <summary>
    /// Starts the stand-in web API on http://127.0.0.1:{port} with its state in dataFolder.
    /// </summary>
    public static class WebApiServer
    {
        public const string PingAnswer = "QuickSize web API";

        private static readonly string[] ReportRoutes =
        {
            "envoyerOneLineReport", "envoyerSummarySizingReport", "envoyerDetailedSizingReport", "envoyerSoundPressureReport",
            "envoyerExhaustPipeSizingReport", "envoyerFuelLineSizingReport", "envoyerRoomSizingReport"
        };

        private static readonly string[] SpecRoutes = { "envoyerSpecGenerateur", "envoyerSpecATS", "envoyerSpecSwitchGear" };

        /// <summary>
        /// Builds the app, starts it and returns once it listens. Stop it with StopAsync / DisposeAsync.
        /// </summary>
        public static WebApplication Start(int port, string dataFolder)
        {
            WebApiStore store = new WebApiStore(dataFolder);

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                Args = new string[0],
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.WebHost.ConfigureKestrel(options => options.Limits.MaxRequestBodySize = 256L * 1024 * 1024);

            WebApplication app = builder.Build();
            MapRoutes(app, store);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        #region Routes

        private static void MapRoutes(WebApplication app, WebApiStore store)
        {
            // WebController pings the base address: any answer means online
            app.MapGet("/", () => Results.Text(PingAnswer, "text/plain", Encoding.UTF8));

            #region user
            Post(app, "user/CreateUserAccount", (request, body) =>
                Answer.Json(store.CreateUser(Parse<UserModel>(body))));

            Post(app, "user/SynchronizeUserAccount", (request, body) =>
                Answer.Json(store.SynchronizeUser(Parse<UserModel>(body))));

            Post(app, "user/LoginPasswordAlreadyExist", (request, body) =>
            {
                JObject json = ParseObject(body);
                return Answer.Bool(store.LoginPasswordExists(Text(json, "login"), Text(json, "password")));
            });

            Post(app, "user/WebAuthentication", (request, body) =>
            {
                JObject json = ParseObject(body);
                return Answer.Text(store.Authenticate(Text(json, "login"), Text(json, "password"), Text(json, "email")).ToString());
            });

            Post(app, "user/GetWebUserInfo", (request, body) =>
                Answer.Json(store.GetUser(Number(ParseObject(body), "webUserID"))));

            Post(app, "user/LogLastConnectionDate", (request, body) =>
            {
                JObject json = ParseObject(body);
                return Answer.Bool(store.LogConnection(Number(json, "idWebUser"), Text(json, "version")));
            });

            Post(app, "user/SendPasswordToken", (request, body) =>
            {
                JObject json = ParseObject(body);
                return Answer.Bool(store.SendPasswordToken(Text(json, "email"), json));
            });

            Post(app, "user/GetUserByToken", (request, body) =>
            {
                JObject json = ParseObject(body);
                return Answer.Json(store.GetUserByToken(Text(json, "token"), Text(json, "email")));
            });

            Post(app, "user/EmailAlreadyExist", (request, body) =>
                Answer.Bool(store.FindUserByEmail(Text(ParseObject(body), "email")) != null));
            #endregion

            #region project
            Post(app, "project/GetWebProjects", (request, body) =>
                Answer.Json(store.GetProjects(Number(ParseObject(body), "id_web"))));

            Post(app, "project/DeleteWebProject", (request, body) =>
                Answer.Bool(store.DeleteProject(Number(ParseObject(body), "id"))));

            Post(app, "project/DownloadProject", (request, body) =>
            {
                JObject json = ParseObject(body);
                byte[] file = store.ReadProject(Number(json, "id_web"), Number(json, "id"));
                return file == null ? Answer.Text("null") : new Answer(200, "text/plain", file);
            });

            Post(app, "project/UploadProject", (request, body) =>
                Answer.Bool(store.UploadProject(Query(request, "projectname"), ToInt(Query(request, "idweb")), body)));

            Post(app, "project/SendAccessToProject", (request, body) =>
            {
                JObject query = new JObject();
                foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> pair in request.Query)
                    query[pair.Key] = pair.Value.ToString();
                return Answer.Bool(store.SendProject(Query(request, "projectname"), ToInt(Query(request, "idweb")),
                    Query(request, "fromaddress"), Query(request, "toaddress"), query, body));
            });
            #endregion

            #region reports and specs
            foreach (string route in ReportRoutes)
                MapMail(app, store, "ReportGenerator/" + route, route);
            foreach (string route in SpecRoutes)
                MapMail(app, store, "SpecGenerator/" + route, route);
            #endregion
        }

        /// <summary>
        /// A report or spec request: written to the outbox for its "email" field and answered "true"; refused (400) without an e-mail
        /// </summary>
        private static void MapMail(WebApplication app, WebApiStore store, string route, string kind)
        {
            Post(app, route, (request, body) =>
            {
                JObject jObject = ParseObject(body);
                string to = Text(jObject, "email");
                if (string.IsNullOrWhiteSpace(to))
                    return new Answer(400, "text/plain", Encoding.UTF8.GetBytes("Bad request: no e-mail"));
                string subject = Text(jObject, "reportName");
                if (string.IsNullOrEmpty(subject))
                    subject = kind.Substring("envoyer".Length) + (!string.IsNullOrEmpty(Text(jObject, "projectName")) ? " - " + Text(jObject, "projectName") : "");
                store.WriteMail(route, kind, to, subject, jObject);
                return Answer.Text("true");
            });
        }

        private static void Post(WebApplication app, string route, Func<HttpRequest, byte[], Answer> handler)
        {
            app.MapPost(route, async (HttpContext context) =>
            {
                byte[] body;
                using (MemoryStream memory = new MemoryStream())
                {
                    await context.Request.Body.CopyToAsync(memory);
                    body = memory.ToArray();
                }
                Answer answer;
                try
                {
                    answer = handler(context.Request, body);
                }
                catch (JsonException e)
                {
                    answer = new Answer(400, "text/plain", Encoding.UTF8.GetBytes("Bad request: " + e.Message));
                }
                context.Response.StatusCode = answer.Status;
                context.Response.ContentType = answer.ContentType + "; charset=utf-8";
                context.Response.ContentLength = answer.Body.Length;
                await context.Response.Body.WriteAsync(answer.Body);
            });
        }

        #endregion

        #region Request reading

        private static JToken ParseToken(byte[] body)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(Encoding.UTF8.GetString(body))))
            {
                reader.DateParseHandling = DateParseHandling.None;
                JToken token = JToken.ReadFrom(reader);
                return token;
            }
        }

        private static JObject ParseObject(byte[] body)
        {
            JObject json = ParseToken(body) as JObject;
            if (json == null)
                throw new JsonReaderException("a JSON object is expected");
            return json;
        }

        private static T Parse<T>(byte[] body) where T : class
        {
            T value = WebApiStore.FromJson<T>(Encoding.UTF8.GetString(body));
            if (value == null)
                throw new JsonReaderException("a JSON object is expected");
            return value;
        }

        private static string Text(JObject json, string name)
        {
            JToken token = json[name];
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        private static int Number(JObject json, string name)
        {
            return ToInt(Text(json, name));
        }

        private static int ToInt(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }

        private static string Query(HttpRequest request, string name)
        {
            return request.Query.ContainsKey(name) ? request.Query[name].ToString() : null;
        }

        #endregion

        private sealed class Answer
        {
            public readonly int Status;
            public readonly string ContentType;
            public readonly byte[] Body;

            public Answer(int status, string contentType, byte[] body)
            {
                Status = status;
                ContentType = contentType;
                Body = body;
            }

            public static Answer Text(string text)
            {
                return new Answer(200, "text/plain", Encoding.UTF8.GetBytes(text));
            }

            public static Answer Bool(bool value)
            {
                return Text(value ? "true" : "false");
            }

            /// <summary>
            /// Newtonsoft JSON of the value ("null" for null)
            /// </summary>
            public static Answer Json(object value)
            {
                return new Answer(200, "application/json", Encoding.UTF8.GetBytes(WebApiStore.ToJson(value, Formatting.None)));
            }
        }
    }

    /// <summary>
    /// The stand-in web API's state, kept as files in the data folder; every access holds one lock.
    /// </summary>
    internal sealed class WebApiStore
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings();
        private readonly object gate = new object();
        private readonly string folder;
        private readonly Random random = new Random();

        public WebApiStore(string dataFolder)
        {
            folder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(Path.Combine(folder, "projects"));
            Directory.CreateDirectory(Path.Combine(folder, "outbox"));
        }

        #region Users

        public SyncUserAccountResult CreateUser(UserModel user)
        {
            lock (gate)
            {
                List<UserModel> users = Users();
                SyncUserAccountResult result = new SyncUserAccountResult();
                if (users.Any(u => SameLoginPassword(u, user.login, user.password)))
                {
                    result.UserAccountAlreadyExists = true;
                    result.LoginPasswordAlreadyExists = true;
                    result.ErrorMessage = "A web account with this login and password already exists";
                    return result;
                }
                if (!string.IsNullOrEmpty(user.email) && users.Any(u => SameEmail(u.email, user.email)))
                {
                    result.UserAccountAlreadyExists = true;
                    result.EmailAlreadyExists = true;
                    result.ErrorMessage = "A web account with this e-mail already exists";
                    return result;
                }
                user.id_web = users.Count == 0 ? 1 : users.Max(u => u.id_web ?? 0) + 1;
                users.Add(user);
                Write("users.json", users);
                result.UserAccountCreated = true;
                result.IsSynchronized = true;
                result.IdWeb = user.id_web.Value;
                return result;
            }
        }

        /// <summary>
        /// Replaces the web user of the same id_web by the one sent (is_active and mail_confirmed stay the server's)
        /// </summary>
        public SyncUserAccountResult SynchronizeUser(UserModel user)
        {
            lock (gate)
            {
                List<UserModel> users = Users();
                SyncUserAccountResult result = new SyncUserAccountResult();
                int index = user.id_web.HasValue ? users.FindIndex(u => u.id_web == user.id_web) : -1;
                if (index < 0)
                {
                    result.ErrorMessage = "No web account with id_web " + (user.id_web.HasValue ? user.id_web.Value.ToString() : "null");
                    return result;
                }
                result.UserAccountAlreadyExists = true;
                result.IdWeb = user.id_web.Value;
                if (!string.IsNullOrEmpty(user.email) && users.Any(u => u.id_web != user.id_web && SameEmail(u.email, user.email)))
                {
                    result.EmailAlreadyExists = true;
                    result.ErrorMessage = "Another web account has this e-mail";
                    return result;
                }
                if (users.Any(u => u.id_web != user.id_web && SameLoginPassword(u, user.login, user.password)))
                {
                    result.LoginPasswordAlreadyExists = true;
                    result.ErrorMessage = "Another web account has this login and password";
                    return result;
                }
                user.is_active = users[index].is_active;
                user.mail_confirmed = users[index].mail_confirmed;
                users[index] = user;
                Write("users.json", users);
                result.IsSynchronized = true;
                return result;
            }
        }

        public bool LoginPasswordExists(string login, string password)
        {
            lock (gate)
            {
                return Users().Any(u => SameLoginPassword(u, login, password));
            }
        }

        /// <summary>
        /// id_web of the user with this login, password and e-mail, 0 when none
        /// </summary>
        public int Authenticate(string login, string password, string email)
        {
            lock (gate)
            {
                UserModel user = Users().FirstOrDefault(u => SameLoginPassword(u, login, password) && SameEmail(u.email, email));
                return user == null ? 0 : user.id_web ?? 0;
            }
        }

        public UserModel GetUser(int idWeb)
        {
            lock (gate)
            {
                return idWeb <= 0 ? null : Users().FirstOrDefault(u => u.id_web == idWeb);
            }
        }

        public UserModel FindUserByEmail(string email)
        {
            lock (gate)
            {
                return string.IsNullOrWhiteSpace(email) ? null : Users().FirstOrDefault(u => SameEmail(u.email, email));
            }
        }

        public bool LogConnection(int idWeb, string version)
        {
            lock (gate)
            {
                if (GetUser(idWeb) == null)
                    return false;
                JObject connections = Read<JObject>("connections.json") ?? new JObject();
                connections[idWeb.ToString()] = new JObject { ["date"] = DateTime.UtcNow, ["version"] = version };
                Write("connections.json", connections);
                return true;
            }
        }

        #endregion

        #region Password tokens

        /// <summary>
        /// Makes a new token for the user of this e-mail (it replaces the older ones) and writes the token mail
        /// </summary>
        public bool SendPasswordToken(string email, JObject request)
        {
            lock (gate)
            {
                UserModel user = FindUserByEmail(email);
                if (user == null)
                    return false;
                string token = random.Next(100000, 1000000).ToString();
                List<PasswordToken> tokens = Read<List<PasswordToken>>("tokens.json") ?? new List<PasswordToken>();
                tokens.RemoveAll(t => t.id_web == user.id_web);
                tokens.Add(new PasswordToken { token = token, email = user.email, id_web = user.id_web ?? 0, date = DateTime.UtcNow });
                Write("tokens.json", tokens);
                WriteMail("user/SendPasswordToken", "SendPasswordToken", user.email, "QuickSize password token", request,
                    new JObject { ["token"] = token, ["login"] = user.login });
                return true;
            }
        }

        /// <summary>
        /// The user of a token given for this e-mail less than a day ago, null otherwise
        /// </summary>
        public UserModel GetUserByToken(string token, string email)
        {
            lock (gate)
            {
                if (string.IsNullOrWhiteSpace(token))
                    return null;
                List<PasswordToken> tokens = Read<List<PasswordToken>>("tokens.json") ?? new List<PasswordToken>();
                PasswordToken found = tokens.FirstOrDefault(t => t.token == token.Trim() && SameEmail(t.email, email)
                    && DateTime.UtcNow - t.date < TimeSpan.FromDays(1));
                return found == null ? null : GetUser(found.id_web);
            }
        }

        #endregion

        #region Projects

        /// <summary>
        /// Infos of the projects stored for this web user: id, name, upload_date, sender, guid
        /// </summary>
        public List<JObject> GetProjects(int idWeb)
        {
            lock (gate)
            {
                return Projects().projects.Where(p => p.id_web == idWeb).OrderBy(p => p.id)
                    .Select(p => new JObject
                    {
                        ["id"] = p.id,
                        ["name"] = p.name,
                        ["upload_date"] = p.upload_date,
                        ["sender"] = p.sender,
                        ["guid"] = p.guid
                    }).ToList();
            }
        }

        public bool DeleteProject(int id)
        {
            lock (gate)
            {
                ProjectIndex index = Projects();
                StoredProject project = index.projects.FirstOrDefault(p => p.id == id);
                if (project == null)
                    return false;
                index.projects.Remove(project);
                Write(Path.Combine("projects", "index.json"), index);
                string file = Path.Combine(folder, project.file);
                if (File.Exists(file))
                    File.Delete(file);
                return true;
            }
        }

        public byte[] ReadProject(int idWeb, int id)
        {
            lock (gate)
            {
                StoredProject project = Projects().projects.FirstOrDefault(p => p.id == id && p.id_web == idWeb);
                string file = project == null ? null : Path.Combine(folder, project.file);
                return file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
        }

        public bool UploadProject(string name, int idWeb, byte[] file)
        {
            lock (gate)
            {
                UserModel user = GetUser(idWeb);
                if (user == null || string.IsNullOrWhiteSpace(name) || file.Length == 0)
                    return false;
                StoreProject(idWeb, name, user.email, file);
                return true;
            }
        }

        /// <summary>
        /// Stores the project for the web user of toAddress and writes the share mail; false when no user has that e-mail or the sender is unknown
        /// </summary>
        public bool SendProject(string name, int fromIdWeb, string fromAddress, string toAddress, JObject query, byte[] file)
        {
            lock (gate)
            {
                UserModel recipient = FindUserByEmail(toAddress);
                if (recipient == null || GetUser(fromIdWeb) == null || string.IsNullOrWhiteSpace(name) || file.Length == 0)
                    return false;
                StoredProject project = StoreProject(recipient.id_web.Value, name, fromAddress, file);
                WriteMail("project/SendAccessToProject", "SendAccessToProject", recipient.email, "QuickSize project " + name, query,
                    new JObject { ["project_id"] = project.id, ["guid"] = project.guid, ["id_web"] = project.id_web, ["from_id_web"] = fromIdWeb });
                return true;
            }
        }

        /// <summary>
        /// Adds the project to the user's list, or replaces the file of the user's project of the same name
        /// </summary>
        private StoredProject StoreProject(int idWeb, string name, string sender, byte[] file)
        {
            ProjectIndex index = Projects();
            StoredProject project = index.projects.FirstOrDefault(p => p.id_web == idWeb && p.name == name);
            if (project == null)
            {
                project = new StoredProject
                {
                    id = Math.Max(index.next_id, index.projects.Select(p => p.id + 1).DefaultIfEmpty(1).Max()),
                    id_web = idWeb,
                    name = name
                };
                project.file = Path.Combine("projects", idWeb.ToString(), project.id + ".qsp");
                index.next_id = project.id + 1;
                index.projects.Add(project);
            }
            project.upload_date = DateTime.UtcNow;
            project.sender = sender;
            project.guid = Guid.NewGuid().ToString();
            Directory.CreateDirectory(Path.Combine(folder, "projects", idWeb.ToString()));
            File.WriteAllBytes(Path.Combine(folder, project.file), file);
            Write(Path.Combine("projects", "index.json"), index);
            return project;
        }

        #endregion

        #region Outbox

        /// <summary>
        /// Writes one mail as outbox/&lt;timestamp&gt;-&lt;route&gt;.json: date, route, kind, to, subject, body (the request), and extra fields
        /// </summary>
        public void WriteMail(string route, string kind, string to, string subject, JToken body, JObject extra = null)
        {
            lock (gate)
            {
                DateTime now = DateTime.UtcNow;
                JObject mail = new JObject
                {
                    ["date"] = now,
                    ["route"] = route,
                    ["kind"] = kind,
                    ["to"] = to,
                    ["subject"] = subject
                };
                if (extra != null)
                    foreach (JProperty property in extra.Properties())
                        mail[property.Name] = property.Value;
                mail["body"] = body;
                string name = now.ToString("yyyyMMdd'T'HHmmssfffffff") + "-" + route.Replace('/', '.');
                string path = Path.Combine(folder, "outbox", name + ".json");
                for (int i = 2; File.Exists(path); i++)
                    path = Path.Combine(folder, "outbox", name + "-" + i + ".json");
                File.WriteAllText(path, ToJson(mail, Formatting.Indented));
            }
        }

        #endregion

        #region Files and JSON

        private List<UserModel> Users()
        {
            return Read<List<UserModel>>("users.json") ?? new List<UserModel>();
        }

        private ProjectIndex Projects()
        {
            return Read<ProjectIndex>(Path.Combine("projects", "index.json")) ?? new ProjectIndex();
        }

        private T Read<T>(string relativePath) where T : class
        {
            string path = Path.Combine(folder, relativePath);
            return File.Exists(path) ? FromJson<T>(File.ReadAllText(path)) : null;
        }

        private void Write(string relativePath, object value)
        {
            string path = Path.Combine(folder, relativePath);
            string temp = path + ".tmp";
            File.WriteAllText(temp, ToJson(value, Formatting.Indented));
            File.Move(temp, path, true);
        }

        /// <summary>
        /// Newtonsoft with its own default settings (JsonConvert.DefaultSettings of the host process do not apply)
        /// </summary>
        public static string ToJson(object value, Formatting formatting)
        {
            JsonSerializer serializer = JsonSerializer.Create(settings);
            serializer.Formatting = formatting;
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T FromJson<T>(string json)
        {
            JsonSerializer serializer = JsonSerializer.Create(settings);
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                return serializer.Deserialize<T>(reader);
        }

        private static bool SameLoginPassword(UserModel user, string login, string password)
        {
            return !string.IsNullOrEmpty(login) && user.login == login && user.password == password;
        }

        private static bool SameEmail(string a, string b)
        {
            return !string.IsNullOrWhiteSpace(a) && !string.IsNullOrWhiteSpace(b)
                && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        internal sealed class PasswordToken
        {
            public string token { get; set; }
            public string email { get; set; }
            public int id_web { get; set; }
            public DateTime date { get; set; }
        }

        /// <summary>
        /// projects/index.json: the stored projects and the next project id (ids are never reused)
        /// </summary>
        internal sealed class ProjectIndex
        {
            public int next_id { get; set; } = 1;
            public List<StoredProject> projects { get; set; } = new List<StoredProject>();
        }

        internal sealed class StoredProject
        {
            public int id { get; set; }
            public int id_web { get; set; }
            public string name { get; set; }
            public DateTime upload_date { get; set; }
            public string sender { get; set; }
            public string guid { get; set; }
            /// <summary>
            /// path relative to the data folder
            /// </summary>
            public string file { get; set; }
        }
    }
}
